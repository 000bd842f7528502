/*
 * Shows the first _index heart objects and hides the rest, then plays the player's death.
 */
using UnityEngine;

public class hpControl : MonoBehaviour
{
    public GameObject[] hp;
    int index;
    public void change(int _index)
    {
        index = _index;
        for(int a = 0; a < hp.Length; a++)
        {
            if (a < index) hp[a].SetActive(true);
            else hp[a].SetActive(false);
        }
        PlayerControl.Instance.Die();
        // After half a second, rs ends the level if no hearts remain or calls the player's Hs; it
        // is found by name, so renaming it breaks this call.
        Invoke("rs", 0.5f);
    }
    void rs()
    {
        if (index <= 0) GameManagerDemo.Instance.LoseCall();
        else PlayerControl.Instance.Hs();
    }
}
