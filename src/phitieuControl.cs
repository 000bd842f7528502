/*
 * Moves the object along its local right axis at speed units per second, facing the way trs faced
 * at Init. The object is destroyed timedestroy seconds after Init.
 */
using UnityEngine;

public class phitieuControl : MonoBehaviour
{
    private float speed;
    public void Init(float _speed, float timedestroy, Transform trs)
    {
        Destroy(gameObject, timedestroy);
        speed = _speed;
        transform.right = trs.right;
    }
    private void Update()
    {
        transform.Translate(Vector3.right * speed * Time.smoothDeltaTime);
    }
}
