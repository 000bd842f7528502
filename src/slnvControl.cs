/*
 * Holds every character slot and, through change, has each one redraw its label from the current
 * prefs after a selection.
 */
using UnityEngine;
using UnityEngine.UI;
public class slnvControl : MonoBehaviour
{
    public static slnvControl Instance;
    public nvControl[] nv;
    private void Awake()
    {
        Instance = this;
    }
    public void change()
    {
        for(int a = 0; a < nv.Length; a++)
        {
            nv[a].ChangToSelect();
        }
    }
    
}
