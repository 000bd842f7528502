/*
 * These xUnit tests drive the player controller through a scripted level, one scenario per test.
 * The scenarios cover walking, jumping and wall clamping, rails, gliding and gravity pads, pushing
 * blocks, swimming, cannons, fly zones, death and respawn, and finishing. Each test builds a fresh
 * level with Level and feeds it input through the Launch helpers. It sends key presses,
 * collisions, triggers and Unity messages, advances time with Engine.Run or Engine.Frame, and then
 * checks the player's body, transform, animator flags, shared managers and the recorded Sounds
 * list.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Launch;

/// <summary>
/// Each test starts from its own Level call, so no player state carries from one test to the next.
/// </summary>
public class PlayerTests
{
    /// <summary>
    /// Positions the player directly with z fixed at 0, bypassing physics, to put it over pads,
    /// rails or inside ground.
    /// </summary>
    static void Place(Component player, float x, float y) => player.transform.position = new Vector3(x, y, 0);

    [Fact]
    public void ArrowKeysAndButtonsWalkAtSpeedFacingTheWayWithinReachOfTheCamera()
    {
        // The right arrow is held while the left button is also down, and the arrow wins. After
        // one second x is 49 × 0.06 = 2.94, facing 0.
        var player = Level();
        Send(player, "OnRun");
        player.OnLeftBt();
        Engine.Press(KeyCode.RightArrow);
        Engine.Run(1);
        Near(new Vector3(49 * 0.06f, 0.5f, 0), player.transform.position);
        Near(Vector3.zero, player.transform.eulerAngles);
        Engine.Release(KeyCode.RightArrow);
        Engine.Run(1);
        // With only the left button left, one second walks back 48 steps of 0.06 to x = 0.06,
        // turned to face 180.
        Near(new Vector3(0.06f, 0.5f, 0), player.transform.position);
        Near(new Vector3(0, 180, 0), player.transform.eulerAngles);
        player.OutLeftBt();
        player.OnRightBt();
        Engine.Run(2);
        // Two seconds of the right button end at x = 4.45, short of 0.06 + 2 × 2.94. That fits the
        // camera-reach bound in the test name.
        Near(new Vector3(4.45f, 0.5f, 0), player.transform.position);
        player.OutRightBt();
        Engine.Run(0.1f);
        Assert.Equal(0, player.GetComponent<Animator>().parameters["move"]);
    }

    [Fact]
    public void LandingGroundsTheJumpLeavesAndAWallIsCaughtAgainOnlyAfterLanding()
    {
        var player = Level();
        var body = Body(player);
        var animator = player.GetComponent<Animator>();
        body.velocity = new Vector2(0, -1);
        // Ground is only reached while falling, so the downward velocity is set before the hit.
        // The landed player is reparented under the ground object.
        Hit(player, "ground", new Vector2(0, 0));
        body.velocity = Vector2.zero;
        Assert.True(player.isGrounded);
        Assert.Equal("ground", player.transform.parent.gameObject.name);
        Tap(KeyCode.UpArrow);
        Assert.Equal(new Vector2(0, 6), body.velocity);
        Assert.False(player.isGrounded);

        body.velocity = new Vector2(0, -1);
        // Two contacts at x 0.25, one above the other, read as a side wall, so the player clamps
        // instead of landing.
        Hit(player, "fire block", new Vector2(0.25f, 0), new Vector2(0.25f, 1));
        Assert.True(animator.GetBool("isClamp"));
        Send(player, "OnClamp");
        Engine.Frame();
        // While clamped, the fall is held to -0.5.
        Assert.Equal(new Vector2(0, -0.5f), body.velocity);
        Tap(KeyCode.UpArrow);
        Assert.Equal(new Vector2(0, 6), body.velocity);
        Assert.False(animator.GetBool("isClamp"));
        body.velocity = new Vector2(0, -1);
        // After a jump off the wall, the same wall no longer clamps until the player has landed
        // again.
        Hit(player, "fire block", new Vector2(0.25f, 0), new Vector2(0.25f, 1));
        Assert.False(animator.GetBool("isClamp"));

        Hit(player, "ground", new Vector2(-0.2f, 0), new Vector2(0.2f, 0));
        Assert.True(player.isGrounded);
        // Grounding is cleared on the next frame, so the following wall hit happens airborne but
        // after a landing, and it clamps again.
        Engine.Frame();
        Assert.False(player.isGrounded);
        Hit(player, "fire block", new Vector2(0.25f, 0), new Vector2(0.25f, 1));
        Assert.True(animator.GetBool("isClamp"));
        Send(player, "OnJump");
        Engine.Press(KeyCode.LeftArrow);
        Engine.Frame();
        Assert.False(animator.GetBool("isClamp"));
        // Only landings, wall catches and the slide are expected to make sounds, in exactly this
        // order.
        Assert.Equal(new[] { "land", "connect", "wall-slide", "connect", "land" }, Sounds);
    }

    [Fact]
    public void FallingAcrossARailRidesItUntilUpDownOrItsEnd()
    {
        var player = Level();
        var body = Body(player);
        // Two frames at falling heights carry the player down across the rail at x 1 with a
        // downward velocity, which must end in the slide state.
        void Ride()
        {
            Place(player, 1, 4);
            Engine.Frame();
            Place(player, 1, 3.2f);
            body.velocity = new Vector2(0, -3);
            Engine.Frame();
            Assert.Equal(PlayerControl.PlayerState.slide, player.playerState);
        }
        Send(player, "OnRun");
        Ride();
        Near(new Vector3(1, 3.95f, 0), player.CheckSlide.position);
        // Riding the rail moves left at 2 with gravity off, facing 180. Up jumps off with (0, 6)
        // and gravity back to 1.
        Assert.Equal(new Vector2(-2, 0), body.velocity);
        Assert.Equal(0, body.gravityScale);
        Near(new Vector3(0, 180, 0), player.transform.eulerAngles);
        Tap(KeyCode.UpArrow);
        Assert.Equal(new Vector2(0, 6), body.velocity);
        Assert.Equal(1, body.gravityScale);

        Ride();
        var y = player.transform.position.y;
        Tap(KeyCode.DownArrow);
        // Down drops the player 0.12 below the rail and back into run.
        Assert.Equal(y - 0.12f, player.transform.position.y, 4);
        Assert.Equal(PlayerControl.PlayerState.run, player.playerState);

        Ride();
        // Leaving the rail's trigger stops the player dead in run, and a further frame must not
        // restart the slide.
        Send(player, "OnTriggerExit2D", GameObject.Find("rail").GetComponent<Collider2D>());
        Assert.Equal(PlayerControl.PlayerState.run, player.playerState);
        Assert.Equal(Vector2.zero, body.velocity);
        Engine.Frame();
        Assert.Equal(PlayerControl.PlayerState.run, player.playerState);
    }

    [Fact]
    public void DownGlidesAndOnAGravityPadChangesGravityAndTintForTenSeconds()
    {
        var player = Level();
        var body = Body(player);
        var tint = GameManagerDemo.Instance._render;
        // The pad at x -6 only glides while down is held, with half gravity and a blue tint.
        // Releasing down clears the glide flag.
        Place(player, -6, 0.5f);
        Engine.Press(KeyCode.DownArrow);
        Engine.Frame();
        Assert.True(player.GetComponent<Animator>().GetBool("isGli"));
        Assert.Equal(0.5f, body.gravityScale);
        Assert.True(tint.gameObject.activeInHierarchy);
        Assert.Equal((Color)new Color32(29, 130, 216, 100), tint.color);
        Engine.Release(KeyCode.DownArrow);
        Engine.Frame();
        Assert.False(player.GetComponent<Animator>().GetBool("isGli"));
        Place(player, -8, 0.5f);
        Tap(KeyCode.DownArrow);
        // The pad at x -8 sets gravity 1.5 with a red tint. It still holds after 9.9 s and has
        // reverted to 1 with the tint hidden by 10.1 s.
        Assert.Equal(1.5f, body.gravityScale);
        Assert.Equal((Color)new Color32(255, 0, 0, 100), tint.color);
        Engine.Run(9.9f);
        Assert.Equal(1.5f, body.gravityScale);
        Engine.Run(0.2f);
        Assert.Equal(1, body.gravityScale);
        Assert.False(tint.gameObject.activeInHierarchy);
    }

    [Fact]
    public void DownOnAFireBlockPushesItTheWayThePlayerFacesOnlyWhileGrounded()
    {
        var player = Level();
        var block = Body(GameObject.Find("fire block").transform);
        Place(player, -10, 0.5f);
        // Before any ground hit the player is airborne, so down leaves the block still.
        Tap(KeyCode.DownArrow);
        Assert.Equal(Vector2.zero, block.velocity);
        Hit(player, "fire block", new Vector2(-10, 0));
        player.transform.eulerAngles = new Vector3(0, 180, 0);
        Tap(KeyCode.DownArrow);
        // Facing 180 after landing on the block pushes it at (-5, 0). Unity's Vector2 == tolerates
        // small float error here.
        Assert.True(block.velocity == new Vector2(-5, 0));
    }

    [Fact]
    public void WaterBrakesTheFallThenUpSwimsForwardSideKeysTurnAndLeavingJumpsOut()
    {
        var player = Level();
        var body = Body(player);
        Place(player, 10, -5);
        body.velocity = new Vector2(0, -4);
        Trigger(player, "water");
        // Entering water while falling waits 0.4 s still sinking, then switches to swim with the
        // body stopped by 0.6 s.
        Engine.Run(0.4f);
        Assert.Equal(PlayerControl.PlayerState.wait, player.playerState);
        Assert.True(body.velocity.y < 0);
        Engine.Run(0.2f);
        Assert.Equal(PlayerControl.PlayerState.swim, player.playerState);
        Assert.Equal(Vector2.zero, body.velocity);
        Engine.Press(KeyCode.UpArrow);
        Engine.Run(0.5f);
        Engine.Release(KeyCode.UpArrow);
        // Half a second of up swims 24 × 0.06 = 1.44 upward.
        Near(new Vector3(10, -5 + 24 * 0.06f, 0), player.transform.position);
        Engine.Press(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        // Half a second of left turns the swimmer to 48 degrees about z.
        Assert.Equal(48, player.transform.eulerAngles.z, 2);
        Send(player, "OnTriggerExit2D", GameObject.Find("water").GetComponent<Collider2D>());
        // Leaving the water launches the same (0, 6) jump as the ground and plays "connect".
        Assert.Equal(new Vector2(0, 6), body.velocity);
        Assert.Equal(PlayerControl.PlayerState.run, player.playerState);
        Assert.Equal("connect", Sounds.Last());
    }

    [Fact]
    public void CannonLoadsThePlayerUpFiresItAlongTheMuzzleAndEachExitFlipsIt()
    {
        var player = Level();
        var cannon = GameObject.Find("cannon");
        var muzzle = cannon.transform.GetChild(0).GetChild(0);
        Hit(player, "cannon", new Vector2(-12, 1));
        // The cannon parents the player to the muzzle and slides it onto the muzzle within half a
        // second. Up then fires it at 8 along muzzle.right and unparents it.
        Assert.Equal(muzzle, player.transform.parent);
        Engine.Run(0.5f);
        Near(muzzle.position, player.transform.position);
        var aim = muzzle.right;
        Engine.Press(KeyCode.UpArrow);
        Engine.Frame();
        Near(aim * 8, Body(player).velocity);
        Assert.Null(player.transform.parent);
        Assert.Equal("connect", Sounds.Last());
        Send(player, "OnCollisionExit2D", new Collision2D(cannon));
        // The first exit retags the cannon "uncannon", so the next hit does not load the player.
        // The second exit restores the tag.
        Assert.Equal("uncannon", cannon.tag);
        Hit(player, "cannon", new Vector2(-12, 1));
        Assert.Null(player.transform.parent);
        Send(player, "OnCollisionExit2D", new Collision2D(cannon));
        Assert.Equal("cannon", cannon.tag);
    }

    [Fact]
    public void FlyZonePushesAlongItsUpWithinFiveAcrossAndTenUpAndDown()
    {
        var player = Level();
        var body = Body(player);
        GameObject.Find("fly zone").transform.eulerAngles = new Vector3(0, 0, 90);
        Trigger(player, "fly zone");
        body.velocity = new Vector2(-4.99f, 12);
        Engine.Frame();
        // Rotated 90°, the zone's up is -x. Each frame adds -0.02 along it, so -4.99 - 0.02 is
        // clamped to -5, and y is clamped to ±10.
        Assert.Equal(new Vector2(-5, 10), body.velocity);
        body.velocity = new Vector2(0, -10.5f);
        Engine.Frame();
        Assert.Equal(new Vector2(-0.02f, -10), body.velocity);
        Send(player, "OnTriggerExit2D", GameObject.Find("fly zone").GetComponent<Collider2D>());
        body.velocity = Vector2.zero;
        Engine.Frame();
        // Once outside the zone, a resting body is no longer pushed.
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void DieTakesAHeartAndRespawnsAtTheCheckpointUntilNoHeartIsLeft()
    {
        var player = Level();
        var hearts = GameObject.Find("hearts").GetComponent<hpControl>().hp;
        Trigger(player, "checkpoint");
        Assert.Equal("CPRun", GameObject.Find("checkpoint").GetComponent<Animator>().state);
        Place(player, -4, 0.5f);
        Trigger(player, "spikes");
        // The first death hides the last of three hearts, hides the sprite, spawns the effect and
        // leaves the player waiting.
        Assert.Equal(new[] { true, true, false }, hearts.Select(h => h.activeInHierarchy));
        Assert.Equal(PlayerControl.PlayerState.wait, player.playerState);
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(GameObject.Find("death effect(Clone)"));
        Assert.Equal("death2", Sounds.Last());
        Engine.Run(0.6f);
        // After 0.6 s the player and camera are back at the checkpoint at (2, 0.5), the camera at
        // z -10.
        Near(new Vector3(2, 0.5f, 0), player.transform.position);
        Near(new Vector3(2, 0.5f, -10), Camera.main.transform.position);
        Assert.True(player.GetComponent<SpriteRenderer>().enabled);

        // The first death left the player in the wait state, so OnIdle is sent before each further
        // death. The third death empties _hp and the lose panel follows.
        Send(player, "OnIdle");
        Hit(player, "spikes", new Vector2(-4, 0.5f));
        Engine.Run(0.6f);
        Send(player, "OnIdle");
        Trigger(player, "spikes");
        Assert.Equal(0, player._hp);
        Engine.Run(0.6f);
        Assert.True(GameManagerDemo.Instance.losePanel.activeInHierarchy);
    }

    [Fact]
    public void APlayerInsideGroundLosesEveryHeartAtOnce()
    {
        var player = Level();
        // This point lies inside ground, and a single frame there takes every heart.
        Place(player, 5, -0.5f);
        Engine.Frame();
        Assert.Equal(0, player._hp);
        Assert.DoesNotContain(GameObject.Find("hearts").GetComponent<hpControl>().hp, h => h.activeInHierarchy);
        Engine.Run(0.6f);
        Assert.True(GameManagerDemo.Instance.losePanel.activeInHierarchy);
    }

    [Fact]
    public void FinishShowsTheWinPanelAndUnlocksTheNextLevel()
    {
        var player = Level();
        Trigger(player, "finish");
        Assert.True(GameManagerDemo.Instance.winPanel.activeInHierarchy);
        // Finishing stores unlock1 = 1 in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("unlock1"));
    }
}
