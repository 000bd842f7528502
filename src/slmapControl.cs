/*
 * Shows a banner on the map screen when the "removeAds" pref is 0, and keeps it in a static field
 * so level buttons can hide it.
 */
using SDK.Api;
using UnityEngine;

public class slmapControl : MonoBehaviour
{
    public static BannerAdControl banner;
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("removeAds") == 0)
        {
            banner = new BannerAdControl();
            banner.showBanner(2);
        }
    }
}
