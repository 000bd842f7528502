using UnityEngine;

public class CannonControl : MonoBehaviour
{
    public Transform Gun;
    public float[] angleFix;
    Vector3 targetAngle;
    // The angle as set: Gun.eulerAngles reads back in 0 to 360, so a negative angleFix never matches it.
    Vector3 gunAngle;
    void Start()
    {
        Gun.eulerAngles = new Vector3(0, 0, angleFix[0]);
        // Target starts at the current angle, so the first frame switches it to angleFix[1].
        targetAngle = new Vector3(0, 0, angleFix[0]);
        gunAngle = targetAngle;
    }

    // Update is called once per frame
    void Update()
    {
        // Turns at most 40 degrees per second.
        gunAngle = Vector3.MoveTowards(gunAngle, targetAngle, Time.smoothDeltaTime * 40);
        Gun.eulerAngles = gunAngle;
        if (gunAngle == targetAngle)
        {
            if (targetAngle.z == angleFix[0])
                targetAngle = new Vector3(0, 0, angleFix[1]);
            else
                targetAngle = new Vector3(0, 0, angleFix[0]);
        }
    }
}
