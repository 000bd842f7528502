/*
 * Drives the main menu. On start it either shows a banner or, when the "removeAds" pref is set,
 * hides the remove-ads button and moves the sound button into its slot. Escape shows an exit ad
 * when ads are on and one is loaded; otherwise it toggles the MoreGameQuit panel, or quits if that
 * panel is unset. Play hands the target scene name to the loading panel. Other buttons start the
 * remove-ads purchase, open the store page or quit.
 */
using SDK.Api;
using UnityEngine;
using UnityEngine.UI;
public class MenuDemoControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the menu that wakes last is the one other scripts reach.
    /// </summary>
    public static MenuDemoControl Instance;
	public string NextScenes;
    public LoadingScenesControll _loading;

    private BannerAdControl bannerAd;

    public GameObject MoreGameQuit,btSoundl,btRemoveAds;
    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Play sets the time scale to zero when it shows the loading panel, so the scale is put
        // back to normal here.
        Time.timeScale = 1;
        

        if (PlayerPrefs.GetInt("removeAds") == 0)
        {
            bannerAd = new BannerAdControl();
            bannerAd.hideBanner();
            bannerAd.showBanner(2);
        }
        else
        {
            btRemoveAds.SetActive(false);
            // The sound button takes the remove-ads button's place so no gap is left, and
            // SetNativeSize resizes it to its sprite.
            btSoundl.transform.position = btRemoveAds.transform.position;
            btSoundl.GetComponent<Image>().SetNativeSize();
        }
    }
    public void removeadsCallBack()
    {
        btRemoveAds.SetActive(false);
        btSoundl.transform.position = btRemoveAds.transform.position;
        btSoundl.GetComponent<Image>().SetNativeSize();
        bannerAd.hideBanner();
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PlayerPrefs.GetInt("removeAds") == 0)
            {
                if (ConstantSdk.sdkControl.isExitAdsLoad())
                {
                    ConstantSdk.sdkControl.showExitAds();
                }
                else
                {
                    if (MoreGameQuit != null)
                    {
                        // Each Escape flips the panel's active state, so pressing it again hides
                        // an open panel.
                        MoreGameQuit.SetActive(!MoreGameQuit.activeInHierarchy);
                    }
                    else
                    {
                        Application.Quit();
                    }
                }
            }
            else
            {
                if (MoreGameQuit != null)
                {
                    MoreGameQuit.SetActive(!MoreGameQuit.activeInHierarchy);
                }
                else
                {
                    Application.Quit();
                }
            }
        }
    }
    public void Play()
    {
        // Without a loading panel the scene loads directly. With one, the panel gets the scene
        // name and time is paused while it is active.
        if (_loading == null)
        {
            Application.LoadLevel(NextScenes);
        }
        else
        {
            _loading.NextScenes = NextScenes;
            _loading.gameObject.SetActive(true);
            Time.timeScale = 0;
        }
    }
    public void removeAds()
    {
        IAPControl.Instance.BuyProductID(IAPControl.Instance.removeads);
    }
    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }
    public void qqq()
    {
        Application.Quit();
    }
}
