using UnityEngine;

/// <summary>
/// Level manager. _render is the full-screen gravity tint; WinCall and LoseCall show the level's
/// win and lose panels.
/// </summary>
public class GameManagerDemo : MonoBehaviour
{
    public static GameManagerDemo Instance;
    public SpriteRenderer _render;
    public GameObject winPanel, losePanel;
    void Awake()
    {
        Instance = this;
    }
    public void WinCall()
    {
        winPanel.SetActive(true);
    }
    public void LoseCall()
    {
        losePanel.SetActive(true);
    }
}
