/*
 * Checks the moving parts of the first level scene by launching it fresh, running whole 0.02 s
 * frames and reading transforms, Animator states, sprites and played sounds. Level() has already
 * run one frame, and Engine.Run(s) adds Math.Round(s / 0.02) frames, so one second is 50 frames;
 * expected values are written as frame counts times a per-frame step.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Launch;

public class LevelObjectTests
{
    static Transform Find(string name) => GameObject.Find(name).transform;

    [Fact]
    public void CannonBarrelSwingsBetweenItsAnglesAtFortyDegreesASecond()
    {
        Level();
        var barrel = Find("barrel");
        // The values fit 0.8 degrees a frame between 20 and 80. Run(1)'s 50 frames take 20 to 60.
        // Of Run(1.24)'s 62 frames, 25 reach 80 and 37 come back to 50.4. Of the next 100 frames,
        // 38 reach 20 and 62 climb to 69.6.
        Assert.Equal(20, barrel.eulerAngles.z, 3);
        Engine.Run(1);
        Assert.Equal(60, barrel.eulerAngles.z, 3);
        Engine.Run(1.24f);
        Assert.Equal(80 - 37 * 0.8f, barrel.eulerAngles.z, 3);
        Engine.Run(2);
        Assert.Equal(20 + 62 * 0.8f, barrel.eulerAngles.z, 3);

        At("GamePlay 0");
        // The limits are set between At and the first Frame, before any behaviour of the scene has
        // run. The later expected value has 360 added because the angle is read in the range 0 to
        // 360.
        GameObject.Find("cannon").GetComponent<CannonControl>().angleFix = new float[] { -30, 30 };
        Engine.Frame();
        barrel = Find("barrel");
        Engine.Run(1);
        Assert.Equal(10, barrel.eulerAngles.z, 3);
        Engine.Run(1.5f);
        Assert.Equal(360 + 30 - 49 * 0.8f, barrel.eulerAngles.z, 3);
    }

    [Fact]
    public void MovingPlatformGoesToOneEndThenTheOtherAndBack()
    {
        Level();
        var platform = Find("moving platform");
        Engine.Run(1.5f);
        // The values fit 0.04 a frame between x = -2 and 2: starting from 0.96, 74 of Run(2)'s 100
        // frames reach -2 and the other 26 bring it back to -0.96.
        Near(new Vector3(2 - 26 * 0.04f, 8, 0), platform.position);
        Engine.Run(2);
        Near(new Vector3(-2 + 26 * 0.04f, 8, 0), platform.position);
    }

    [Fact]
    public void CirclingPlatformStartsAboveTheCentreAndFollowsTheTurningTarget()
    {
        Level();
        var platform = Find("circling platform");
        // After one frame the platform is one degree round from straight above the centre (6, 8),
        // at radius 2. Run(1.78) adds 89 frames, one degree each, making 90 degrees in all, which
        // puts it at (4, 8).
        Near(new Vector3(6 - 2 * (float)Math.Sin(Math.PI / 180), 8 + 2 * (float)Math.Cos(Math.PI / 180), 0), platform.position);
        Engine.Run(1.78f);
        Near(new Vector3(4, 8, 0), platform.position);
    }

    [Fact]
    public void SpinnerTurnsItsSpeedInDegreesASecond()
    {
        Level();
        Engine.Run(1);
        // 51 frames, counting Level's first one, at 1.8 degrees a frame.
        Assert.Equal(51 * 1.8f, Find("spinner").eulerAngles.z, 3);
    }

    [Fact]
    public void SpawnerFiresRoundsOfShurikensAlongItsRightEachGoneAfterItsTime()
    {
        Launch.At("GamePlay 0");
        // Turned 90 degrees before its first frame, the spawner's right points along +y.
        Find("shuriken spawner").eulerAngles = new Vector3(0, 0, 90);
        Engine.Frame();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<phitieuControl>());
        Engine.Run(1.1f);
        // FindObjectsOfType lists objects in creation order, so the oldest shuriken comes first
        // and, per the asserts below, is the highest.
        var flying = UnityEngine.Object.FindObjectsOfType<phitieuControl>().Select(s => s.transform.position).ToArray();
        Assert.Equal(3, flying.Length);
        Assert.All(flying, p => Assert.Equal(8, p.x, 3));
        Assert.InRange(flying[0].y - flying[1].y, 1.9f, 2.1f);
        Assert.InRange(flying[1].y - flying[2].y, 1.9f, 2.1f);
        Engine.Run(1);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<phitieuControl>().Length);
        Engine.Run(0.5f);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<phitieuControl>(), s => s.transform.position.y < 1.5f);
    }

    [Fact]
    public void DeathEffectPiecesFlyOffAndTheEffectIsGoneAfterThreeSeconds()
    {
        var player = Level();
        player.Die();
        Engine.Frame();
        var pieces = GameObject.Find("death effect(Clone)").GetComponent<EffDieControl>()._rig;
        Assert.All(pieces, p => Assert.InRange(p.velocity.magnitude, 0, 4));
        Assert.All(pieces, p => Assert.InRange(p.angularVelocity, -300, 299));
        Assert.True(pieces.Select(p => p.velocity).Distinct().Count() > 1);
        // 146 frames (2.92 s) after Die the effect remains; 156 frames (3.12 s) after, it is gone.
        Engine.Run(2.9f);
        Assert.NotNull(GameObject.Find("death effect(Clone)"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("death effect(Clone)"));
    }

    [Fact]
    public void BouncePlatformThrowsThePlayerUpAndIceRunsOnceUntilItsIdleEvent()
    {
        var player = Level();
        var body = Body(player);
        var bounce = GameObject.Find("bounce platform").GetComponent<Animator>();
        body.velocity = new Vector2(0, -2);
        Hit(player, "bounce platform", new Vector2(-14, 0));
        Assert.Equal("bounceRun", bounce.state);
        Assert.Equal(new Vector2(0, 12), body.velocity);
        Assert.Equal("bounce1", Sounds.Last());
        Send(bounce, "Idle");
        Assert.Equal("bounceIdle", bounce.state);

        var ice = GameObject.Find("ice platform").GetComponent<Animator>();
        body.velocity = new Vector2(0, -2);
        Hit(player, "ice platform", new Vector2(-16, 0));
        Assert.Equal("iceRun", ice.state);
        // With the state set by hand to a name other than the idle one, the next contact changes
        // nothing; a run starts again only after the Idle event restores the idle state.
        ice.state = "running";
        Hit(player, "ice platform", new Vector2(-16, 0));
        Assert.Equal("running", ice.state);
        Send(ice, "Idle");
        Assert.Equal("iceIdle", ice.state);
        Hit(player, "ice platform", new Vector2(-16, 0));
        Assert.Equal("iceRun", ice.state);
    }

    [Fact]
    public void BackgroundShowsOneOfItsSpritesPickedAtRandom()
    {
        // Select is lazy, so the 30 fresh launches happen while Distinct().Count() enumerates
        // them.
        var shown = Enumerable.Range(0, 30).Select(_ =>
        {
            Level();
            var background = GameObject.Find("background");
            Assert.Contains(background.GetComponent<SpriteRenderer>().sprite, background.GetComponent<changbgControl>().img);
            return background.GetComponent<SpriteRenderer>().sprite.name;
        });
        Assert.True(shown.Distinct().Count() > 1);
    }
}
