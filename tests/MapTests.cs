/*
 * Checks the Map scene: door colours, entering doors, the locked second door and its video, and
 * the character cards. Each case launches fresh, writes saved settings and calls the scene's
 * components directly. Engine.Start clears PlayerPrefs and no behaviour runs before the first
 * Frame, so settings are written between At and that Frame.
 */
using System.Linq;
using SDK.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Launch;

public class MapTests
{
    static SpriteRenderer Door(int index) => GameObject.Find("level " + index).GetComponent<SpriteRenderer>();

    [Fact]
    public void DoorTwoIsBlackUntilLevelOneIsFinishedAndTheBannerShowsWhileAdsAreOn()
    {
        At("Map");
        Engine.Frame();
        Assert.Equal(Color.black, Door(2).color);
        Assert.Equal(Color.white, Door(1).color);
        Assert.Single(BannerAdControl.showing);
        At("Map");
        PlayerPrefs.SetInt("unlock1", 1);
        PlayerPrefs.SetInt("removeAds", 1);
        Engine.Frame();
        Assert.Equal(Color.white, Door(2).color);
        Assert.Empty(BannerAdControl.showing);
    }

    [Fact]
    public void DownOnDoorOneOpensLevelOneAndHidesTheBanner()
    {
        At("Map");
        Engine.Frame();
        Send(PlayerControl.Instance, "OnIdle");
        // Tap holds the key for one frame and releases it on the next, so GetKeyDown is true in
        // exactly one frame.
        Tap(KeyCode.DownArrow);
        Assert.Equal(3, Application.loadedLevel);
        Assert.Empty(BannerAdControl.showing);
        Assert.Equal(1, PlayerPrefs.GetInt("tur"));
    }

    [Fact]
    public void DoorTwoStaysShutWhileLockedThenItsFirstEntryPlaysAVideo()
    {
        At("Map");
        Advertisement.Initialize("game");
        Engine.Frame();
        var door = GameObject.Find("level 2").GetComponent<levelControl>();
        door.pick();
        Engine.Frame();
        // 2 is the Map's own index, so picking the locked door loaded nothing.
        Assert.Equal(2, Application.loadedLevel);
        PlayerPrefs.SetInt("unlock1", 1);
        // Once level one is finished, the first entry plays the rewarded video, stores unlockvd2
        // and loads index 4. When unlockvd2 is already set, the later launch loads the level with
        // no video.
        door.pick();
        Engine.Frame();
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        Assert.Equal(1, PlayerPrefs.GetInt("unlockvd2"));
        Assert.Equal(4, Application.loadedLevel);

        At("Map");
        Advertisement.Initialize("game");
        PlayerPrefs.SetInt("unlock1", 1);
        PlayerPrefs.SetInt("unlockvd2", 1);
        Engine.Frame();
        GameObject.Find("level 2").GetComponent<levelControl>().pick();
        Engine.Frame();
        Assert.Empty(Advertisement.shown);
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void CardsShowTheirLabelsAndColours()
    {
        At("Map");
        PlayerPrefs.SetInt("unlock1", 1);
        PlayerPrefs.SetInt("unlocknv3", 1);
        PlayerPrefs.SetInt("slnv", 3);
        Engine.Frame();
        var cards = slnvControl.Instance.nv;
        // Labels follow the card indices; card 3 is unlocked by unlocknv3 and chosen by slnv = 3,
        // which gives it the asserted colour and the Equid label.
        Assert.Equal(new[] { "Select", "Unlock", "Unlock level 2", "Equid", "Buy 1$", "Buy 1$", "Buy 1$" }, cards.Select(c => c._text.text));
        Assert.Equal(new Color(19 / 255f, 1, 0, 1), cards[3].img.color);
        Assert.Equal(Color.white, cards[4].img.color);
        Assert.Equal("buy", cards[4].img.sprite.name);
        Assert.Equal("card", cards[1].img.sprite.name);
    }

    [Fact]
    public void ChoosingACharacterEquipsItAndPutsOnItsHatButLockedOrUnpaidOnesChangeNothing()
    {
        At("Menu");
        PlayerPrefs.SetInt("unlock1", 1);
        Advertisement.Initialize("game");
        Engine.Frame();
        MenuDemoControl.Instance.Play();
        // Two frames: Play's scene load happens at the end of the first, and the map's behaviours
        // get Awake and Start in the second.
        Engine.Run(0.04f);
        var cards = slnvControl.Instance.nv;
        var hat = PlayerControl.Instance.mu;
        Assert.False(hat.activeInHierarchy);
        cards[1].CLick();
        Assert.Equal(new[] { "Select", "Equid" }, cards.Take(2).Select(c => c._text.text));
        Assert.True(hat.activeInHierarchy);
        Assert.Equal("hat1", hat.GetComponent<SpriteRenderer>().sprite.name);
        cards[0].CLick();
        Assert.Equal(new[] { "Equid", "Select" }, cards.Take(2).Select(c => c._text.text));
        Assert.False(hat.activeInHierarchy);
        cards[1].CLick();
        Assert.Equal(1, PlayerPrefs.GetInt("slnv"));
        // Of the three clicks, exactly one shows an ad.
        Assert.Single(Advertisement.shown);

        cards[2].CLick();
        cards[4].CLick();
        // Card 2 is locked and card 4 unpaid, so neither click changes slnv, the labels or the
        // unlock settings; the unpaid purchase logs fails.
        Assert.Equal("fails", Debug.logs.Last());
        Assert.Equal(1, PlayerPrefs.GetInt("slnv"));
        Assert.Equal(new[] { "Unlock level 2", "Buy 1$" }, new[] { cards[2], cards[4] }.Select(c => c._text.text));
        Assert.Equal(0, PlayerPrefs.GetInt("unlocknv2") + PlayerPrefs.GetInt("unlocknv4"));
    }
}
