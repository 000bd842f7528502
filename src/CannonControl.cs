using UnityEngine;

public class CannonControl : MonoBehaviour
{
    public Transform Gun;
    public float[] angleFix;
    Vector3 targetAngle;
    void Start()
    {
        Gun.eulerAngles = new Vector3(0, 0, angleFix[0]);
        // Target starts at the current angle, so the first frame switches it to angleFix[1].
        targetAngle = new Vector3(0, 0, angleFix[0]);
    }

    // Update is called once per frame
    void Update()
    {
        // Turns at most 40 degrees per second.
        Gun.eulerAngles = Vector3.MoveTowards(Gun.eulerAngles, targetAngle, Time.smoothDeltaTime * 40);
        if (Gun.eulerAngles == targetAngle)
        {
            if (targetAngle.z == angleFix[0])
                targetAngle = new Vector3(0, 0, angleFix[1]);
            else
                targetAngle = new Vector3(0, 0, angleFix[0]);
        }
    }
}
