/*
 * Fills each scene of the game in code: BuildList pairs a scene name with the method that builds
 * it, and the two GamePlay entries share one method, so both levels get the same layout. Make, Box
 * and Hidden create positioned, tagged objects; Box adds a sized BoxCollider2D and Hidden leaves
 * the object inactive. Each scene method then adds the game's components and wires their public
 * fields to those objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code what the game's scenes would hold. Sprites and clips are blank
/// placeholders with names. BuildList is the build order.
/// </summary>
public static class Scenes
{
    public static readonly List<(string name, Action build)> BuildList = new List<(string name, Action build)>
    {
        ("Splash", Splash), ("Menu", Menu), ("Map", Map), ("GamePlay 0", GamePlay), ("GamePlay 1", GamePlay),
    };

    /// <summary>
    /// The parent is set before the position, and position is a world position in Unity, so x and y
    /// are world coordinates even for a child.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged", int layer = 0)
    {
        var made = new GameObject(name) { tag = tag, layer = layer };
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// The collider is centred on (x, y) with the full width and height given; for example, the
    /// ground at (0, -0.5), 40 by 1, spans x -20 to 20 and y -1 to 0, so its top is at y 0.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, string tag, int layer = 0)
    {
        var made = Make(name, x, y, null, tag, layer);
        made.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return made;
    }

    /// <summary>
    /// The object is inactive from the start, so its components' Start does not run until the game
    /// activates it; the loading screen depends on this, since it loads the next scene from Start.
    /// </summary>
    static GameObject Hidden(string name, Transform parent = null)
    {
        var made = Make(name, 0, 0, parent);
        made.SetActive(false);
        return made;
    }

    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();

    static void Splash()
    {
        Make("splash").AddComponent<splControl>();
    }

    static void Camera()
    {
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    }

    static void Audio()
    {
        var audio = Make("audio");
        audio.AddComponent<AudioSource>();
        // These clip names are what AudioControl.OpenSound matches against; a name missing here
        // plays nothing.
        audio.AddComponent<AudioControl>().clips = new[] { "land", "connect", "slide", "wall-slide", "death2", "bounce1" }.Select(n => new AudioClip { name = n }).ToArray();
    }

    static void Menu()
    {
        Camera();
        var menu = Make("menu").AddComponent<MenuDemoControl>();
        // A scene name, matching the Map entry of BuildList.
        menu.NextScenes = "Map";
        menu._loading = Hidden("loading screen").AddComponent<LoadingScenesControll>();
        menu.MoreGameQuit = Hidden("quit panel");
        menu.btSoundl = Make("sound button", -1, -3);
        menu.btSoundl.AddComponent<Image>();
        menu.btRemoveAds = Make("remove ads button", 1, -3);
        menu.btRemoveAds.AddComponent<Image>();
        var iap = Make("store").AddComponent<IAPControl>();
        iap.removeads = "removeads";
        iap.buy1 = "buy_character1";
        iap.buy2 = "buy_character2";
        iap.buy3 = "buy_character3";
        iap.buy4 = "buy_character4";
    }

    static void Player(hpControl hearts)
    {
        var body = Make("player", 0, 0.5f, tag: "Player");
        body.AddComponent<Animator>();
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<SpriteRenderer>();
        // The player's box is 0.5 by 1 and centred at y 0.5, so it spans y 0 to 1 and stands on
        // the ground's top.
        body.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1);
        var player = body.AddComponent<PlayerControl>();
        player.speed = 3;
        player.hightJump = 6;
        player.hpcon = hearts;
        // These are the feet and head markers: CheckGround at world y 0 is the bottom of the
        // player's box, and CheckSlide at y 1 is its top.
        player.CheckSlide = Make("CheckSlide", 0, 1, body.transform).transform;
        player.CheckGround = Make("CheckGround", 0, 0, body.transform).transform;
        player.mu = Make("hat", 0, 1, body.transform);
        player.mu.AddComponent<SpriteRenderer>();
        player.ImgMu = Sprites("hat1", "hat2", "hat3", "hat4", "hat5", "hat6");
        player.EffDie = Hidden("death effect");
        player.EffDie.AddComponent<EffDieControl>()._rig = Enumerable.Range(1, 4).Select(i => Make("piece " + i, 0, 0, player.EffDie.transform).AddComponent<Rigidbody2D>()).ToArray();
    }

    static void Map()
    {
        Camera();
        Audio();
        Make("map").AddComponent<slmapControl>();
        // The map has no hearts, so hpcon stays null there.
        Player(null);
        Box("ground", 0, -0.5f, 40, 1, "ground");
        for (var index = 1; index <= 2; index++)
        {
            // Door n is centred at x 3(n - 1): door 1 at 0, right under the player's start, and
            // door 2 at 3; both are on layer 15, not the ground's layer 0.
            var door = Box("level " + index, 3 * (index - 1), -0.25f, 1, 0.5f, "Untagged", 15);
            var level = door.AddComponent<levelControl>();
            level.index = index;
            level._render = door.AddComponent<SpriteRenderer>();
        }
        var cards = Make("characters").AddComponent<slnvControl>();
        cards.nv = Enumerable.Range(0, 7).Select(index =>
        {
            var card = Make("card " + index).AddComponent<nvControl>();
            card._sl = cards;
            card.index = index;
            // Of the seven cards, 0 to 6, card 1 gets indexUnlock 1, card 2 gets 2 and the rest
            // get 0.
            card.indexUnlock = index == 1 || index == 2 ? index : 0;
            card._text = card.gameObject.AddComponent<Text>();
            card.img = card.gameObject.AddComponent<Image>();
            card._spr = Sprites("card", "buy");
            return card;
        }).ToArray();
    }

    static void GamePlay()
    {
        Camera();
        Audio();
        var manager = Make("game manager").AddComponent<GameManagerDemo>();
        manager._render = Hidden("gravity tint").AddComponent<SpriteRenderer>();
        manager.winPanel = Hidden("win panel");
        manager.losePanel = Hidden("lose panel");
        var hearts = Make("hearts").AddComponent<hpControl>();
        hearts.hp = new[] { Make("heart 1"), Make("heart 2"), Make("heart 3") };
        Player(hearts);
        Box("ground", 0, -0.5f, 40, 1, "ground");
        // With the player 0.5 wide, walking right from x 0 touches the checkpoint (x 1.75 to 2.25)
        // from x 1.5 on, and the finish (x 3.75 to 4.25) from x 3.5 on.
        Box("checkpoint", 2, 0.5f, 0.5f, 1, "checkpoint").AddComponent<Animator>();
        Box("finish", 4, 0.5f, 0.5f, 1, "Finish");
        Box("spikes", -4, 0.25f, 1, 0.5f, "die");
        Box("rail", 0, 4, 6, 0.1f, "ware", 10);
        Box("gravity down", -6, -0.25f, 1, 0.5f, "down", 14);
        Box("gravity up", -8, -0.25f, 1, 0.5f, "up", 14);
        Box("fire block", -10, -0.25f, 1, 0.5f, "ground", 11).AddComponent<Rigidbody2D>();
        Box("water", 10, -5, 4, 4, "water");
        var cannon = Box("cannon", -12, 1, 1, 1, "cannon").AddComponent<CannonControl>();
        cannon.Gun = Make("barrel", -12, 1, cannon.transform).transform;
        // The muzzle sits one unit to the right of the barrel, as a child that turns with it.
        Make("muzzle", -11, 1, cannon.Gun);
        cannon.angleFix = new float[] { 20, 80 };
        Box("fly zone", 12, 3, 2, 4, "fly");
        var moving = Box("moving platform", 0, 8, 2, 0.5f, "ground").AddComponent<GroundMoveControl>();
        moving.speed = 2;
        moving.DistanceMove = new Vector3(2, 0, 0);
        moving.StartDirection = true;
        var circle = Make("circle", 6, 8).AddComponent<GroundCircleMove>();
        circle._targetParent = circle.transform;
        circle._target = Make("circle target", 6, 8, circle.transform).transform;
        circle.Ground = Box("circling platform", 6, 8, 2, 0.5f, "ground").transform;
        circle.radius = 2;
        Make("spinner", -6, 8).AddComponent<rotationControl>().speed = 90;
        var spawner = Make("shuriken spawner", 8, 1).AddComponent<SpawnTieuControl>();
        // A hidden template for the spawner, tagged die like the spikes.
        spawner.tieu = Hidden("shuriken");
        spawner.tieu.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        spawner.tieu.AddComponent<phitieuControl>();
        spawner.tieu.tag = "die";
        spawner.speed = 4;
        spawner.delayDes = 2;
        spawner.delaySpawn = 1;
        spawner.TimeRangeTieu = 0.5f;
        spawner.countTieu = 3;
        var bounce = Box("bounce platform", -14, -0.25f, 1, 0.5f, "bounceGround");
        bounce.AddComponent<Animator>();
        bounce.AddComponent<bounceGroundControl>();
        var ice = Box("ice platform", -16, -0.25f, 1, 0.5f, "iceGround");
        ice.AddComponent<Animator>();
        ice.AddComponent<iceGroundControl>();
        var background = Make("background");
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<changbgControl>().img = Sprites("background 1", "background 2", "background 3");
    }
}
