using UnityEngine;

/// <summary>
/// Loading screen. Once its object is made active it loads NextScenes and lets time run again.
/// </summary>
public class LoadingScenesControll : MonoBehaviour
{
    public string NextScenes;
    void Start()
    {
        Time.timeScale = 1;
        Application.LoadLevel(NextScenes);
    }
}
