/*
 * Checks the Splash and Menu scenes: the splash's timed fallback and SDK finish, banner and button
 * layout with ads on or removed, the back key, Play, and in-app purchases. Each case starts fresh
 * with At and writes saved settings, or replaces ConstantSdk.sdkControl, before the first Frame.
 * Outcomes are read from loadedLevel, Debug.logs, PlayerPrefs and the recorded ads, URLs and
 * quits.
 */
using System;
using System.Linq;
using SDK.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Launch;

public class MenuTests
{
    [Fact]
    public void SplashOpensTheMenuAfterItsFallbackAndNotBefore()
    {
        At("Splash");
        // After 295 frames (5.9 s) the splash is still shown; after 305 (6.1 s) the menu, index 1,
        // is open.
        Engine.Run(5.9f);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    public void FinishedSdkShowsTheStartAdWhileAdsAreOnAndOpensTheMenuOnlyOnce(int removeAds, int startAds)
    {
        At("Splash");
        PlayerPrefs.SetInt("removeAds", removeAds);
        Engine.Run(5.5f);
        // When the SDK finishes at 5.5 s, the splash is still shown at 6.1 s, when the plain
        // fallback would already have opened the menu; the menu opens by 6.3 s.
        GameObject.Find("splash").GetComponent<splControl>().HandleOnFinish(ConstantSdk.sdkControl, EventArgs.Empty);
        Assert.Equal(startAds, InterstitialAdControl.shown.Count(p => p == "start_app"));
        Assert.True(ConstantSdk.sdkControl.isExitAdsLoad());
        Engine.Run(0.6f);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MenuShowsTheBannerWhileAdsAreOnElseTheSoundButtonTakesTheRemoveAdsPlace()
    {
        At("Menu");
        Engine.Frame();
        Assert.Single(BannerAdControl.showing);
        Assert.NotNull(GameObject.Find("remove ads button"));
        At("Menu");
        PlayerPrefs.SetInt("removeAds", 1);
        Engine.Frame();
        Assert.Empty(BannerAdControl.showing);
        Assert.Null(GameObject.Find("remove ads button"));
        Near(new Vector3(1, -3, 0), GameObject.Find("sound button").transform.position);
    }

    [Fact]
    public void BackKeyShowsTheExitAdElseTogglesTheQuitPanelElseQuits()
    {
        At("Menu");
        ConstantSdk.sdkControl = new SDKControl();
        Engine.Frame();
        var menu = MenuDemoControl.Instance;
        // The taps show the order. With no exit ad loaded, the panel toggles. A loaded ad is shown
        // instead of the panel. Once ads are removed, the loaded ad is passed over for the panel.
        // With no panel, the game quits.
        Tap(KeyCode.Escape);
        Assert.True(menu.MoreGameQuit.activeInHierarchy);
        Tap(KeyCode.Escape);
        Assert.False(menu.MoreGameQuit.activeInHierarchy);
        ConstantSdk.sdkControl.loadExitAds();
        Tap(KeyCode.Escape);
        Assert.Equal(1, ConstantSdk.sdkControl.exitAdsShown);
        Assert.False(menu.MoreGameQuit.activeInHierarchy);
        PlayerPrefs.SetInt("removeAds", 1);
        Tap(KeyCode.Escape);
        Assert.True(menu.MoreGameQuit.activeInHierarchy);
        menu.MoreGameQuit = null;
        Tap(KeyCode.Escape);
        Assert.Equal(1, Application.quits);
        Assert.Equal(1, ConstantSdk.sdkControl.exitAdsShown);
    }

    [Fact]
    public void PlayShowsTheLoadingScreenWithTimeFrozenThenTheMapLoadsAndTimeRuns()
    {
        At("Menu");
        Engine.Frame();
        var menu = MenuDemoControl.Instance;
        menu.Play();
        Assert.True(menu._loading.gameObject.activeInHierarchy);
        Assert.Equal(0, Time.timeScale);
        // The map is loaded by the end of this frame, though the frame adds no time, since
        // deltaTime is step times timeScale.
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);

        At("Menu");
        Engine.Frame();
        MenuDemoControl.Instance._loading = null;
        // With no loading screen, Play still loads the map.
        MenuDemoControl.Instance.Play();
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
        MenuDemoControl.Instance.Rate();
        Assert.Single(Application.openedURLs);
        MenuDemoControl.Instance.qqq();
        Assert.Equal(1, Application.quits);
    }

    [Fact]
    public void RemoveAdsFailsUnpaidAndOnceApprovedHidesTheButtonAndTheBanner()
    {
        At("Menu");
        Engine.Frame();
        MenuDemoControl.Instance.removeAds();
        Assert.Equal("fails", Debug.logs.Last());
        Assert.Equal(0, PlayerPrefs.GetInt("removeAds"));
        Assert.NotNull(GameObject.Find("remove ads button"));
        UnityPurchasing.Approve("removeads");
        // After removeads is approved, the same call stores removeAds = 1, removes the button and
        // moves the sound button into its place.
        MenuDemoControl.Instance.removeAds();
        Assert.Equal(1, PlayerPrefs.GetInt("removeAds"));
        Assert.Null(GameObject.Find("remove ads button"));
        Near(new Vector3(1, -3, 0), GameObject.Find("sound button").transform.position);
        Assert.Empty(BannerAdControl.showing);
    }

    [Fact]
    public void StoreRefusesPurchasesBeforeSetUpOrOfUnknownProductsAndApprovedCharactersAreEquipped()
    {
        At("Menu");
        GameObject.Find("store").GetComponent<IAPControl>().BuyProductID("removeads");
        // Before the first Frame the store is not set up, so buying only logs fails; Engine.Start
        // cleared the log, hence the single entry.
        Assert.Equal(new object[] { "fails" }, Debug.logs);
        Engine.Frame();
        Assert.Equal("Pass", Debug.logs.Last());
        UnityPurchasing.Approve("buy_character9");
        IAPControl.Instance.BuyProductID("buy_character9");
        // A product id the store does not know still fails, even when approved.
        Assert.Equal("fails", Debug.logs.Last());

        MenuDemoControl.Instance.Play();
        Engine.Run(0.04f);
        for (var product = 1; product <= 4; product++)
        {
            UnityPurchasing.Approve("buy_character" + product);
            // Products 1 to 4 map to cards 3 to 6; each purchase sets unlocknv for its card's
            // index, equips that card and puts on the hat of that index.
            slnvControl.Instance.nv[product + 2].CLick();
            Assert.Equal(1, PlayerPrefs.GetInt("unlocknv" + (product + 2)));
            Assert.Equal("Equid", slnvControl.Instance.nv[product + 2]._text.text);
            Assert.Equal("hat" + (product + 2), PlayerControl.Instance.mu.GetComponent<SpriteRenderer>().sprite.name);
        }
        // Only the card bought last stays equipped.
        Assert.Equal(new[] { "Select", "Select", "Select", "Equid" }, slnvControl.Instance.nv.Skip(3).Select(c => c._text.text));
    }
}
