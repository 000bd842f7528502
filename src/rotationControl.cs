/*
 * Spins the object about its Z axis at speed degrees per second, using the smoothed frame time.
 */
using UnityEngine;

public class rotationControl : MonoBehaviour {
    public float speed;
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, speed * Time.smoothDeltaTime));
    }
}
