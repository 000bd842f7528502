/*
 * Spawns waves of countTieu projectiles at this object's position, TimeRangeTieu seconds apart,
 * then waits delaySpawn before the next wave. Each projectile gets the speed, the lifetime
 * delayDes and this transform's facing through Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnTieuControl : MonoBehaviour
{
    public GameObject tieu;
    public float speed;
    public float delayDes, delaySpawn, TimeRangeTieu;
    public int countTieu;
    void Start()
    {
        StartCoroutine(Spawn());
    }
    IEnumerator Spawn()
    {
        for(int a = 0; a <countTieu; a++)
        {
            GameObject _t = Instantiate(tieu, transform.position, Quaternion.identity);
            _t.GetComponent<phitieuControl>().Init(speed, delayDes, transform);
            yield return new WaitForSeconds(TimeRangeTieu);
        }
        yield return new WaitForSeconds(delaySpawn); 
        // Starting a fresh coroutine keeps waves coming for as long as this object lives.
        StartCoroutine(Spawn());
    }
}
