/*
 * Launches each listed 2D rigidbody at a random velocity of up to 4 with random spin, then
 * destroys the whole object after three seconds.
 */
using UnityEngine;
using System;

public class EffDieControl : MonoBehaviour
{
    public Rigidbody2D[] _rig;
    void Start()
    {
        for (int i = 0; i < _rig.Length; i++)
        {
            _rig[i].velocity = UnityEngine.Random.insideUnitCircle * 4;
            _rig[i].angularVelocity = UnityEngine.Random.Range(-300,300);
        }
        Destroy(this.gameObject,3);
    }
}
