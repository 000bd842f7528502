/*
 * A single level button on the map. Level 1 is always open; any other level is shaded black until
 * the "unlock" pref for the previous index is set. The first pick of such a level plays a rewarded
 * video before storing "unlockvd", or stores it at once when no ad is ready. Scenes are named
 * "GamePlay " plus index minus 1, so level 3 loads "GamePlay 2".
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class levelControl : MonoBehaviour
{
    public int index;
    public SpriteRenderer _render;
    // Use this for initialization
    void Start()
    {
        if (index != 1)
        {
            if (PlayerPrefs.GetInt("unlock" + (index - 1)) == 0)
            {
                _render.color = Color.black;
            }
            else
            {
                _render.color = Color.white;
            }
        }
    }
    public void pick()
    {
        if (index != 1)
        {
            if (PlayerPrefs.GetInt("unlock" + (index - 1)) != 0)
            {
                if (PlayerPrefs.GetInt("unlockvd" + index) != 0)
                {
                    Application.LoadLevel("GamePlay " + (index - 1));
                }
                else
                {
                    if (Advertisement.IsReady())
                    {
                        // The callback stores the flag and loads the scene whatever the ad result
                        // is.
                        Advertisement.Show("rewardedVideo", new ShowOptions
                        {
                            resultCallback = (re) =>
                            {
                                PlayerPrefs.SetInt("unlockvd" + index, 1);
                                Application.LoadLevel("GamePlay " + (index - 1));
                            }
                        });
                    }
                    else
                    {
                        PlayerPrefs.SetInt("unlockvd" + index, 1);
                        Application.LoadLevel("GamePlay " + (index - 1));
                    }
                }
            }
            else
            {
                // Locked: nothing loads, so the tutorial flag and the map's banner stay as they are.
                return;
            }
        }
        else
        {
            Application.LoadLevel("GamePlay " + (index - 1));
        }
        // On the ad path this runs as soon as Show returns, before the callback loads the scene.
        if (PlayerPrefs.GetInt("tur") == 0)
        {
            PlayerPrefs.SetInt("tur", 1);
        }
        if (slmapControl.banner != null)
        {
            slmapControl.banner.hideBanner();
        }
    }
}
