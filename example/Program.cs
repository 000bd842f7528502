using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game from its first scene, as Unity would, and plays it as a person would: the
/// splash, Play on the menu, Down on door 1 of the map, a walk to the finish of level 1. The
/// host's part also sends the triggers that Unity's physics would. Each step is printed.
/// </summary>
public static class Program
{
    static int frames;

    public static void Main()
    {
        Engine.Start(Scenes.BuildList, 0);
        Say("the splash sets up ads; no ad server answers");
        Until(() => Application.loadedLevel == 1);
        Say("the splash's fallback opened the menu");
        Until(() => MenuDemoControl.Instance != null);
        MenuDemoControl.Instance.Play();
        Say($"Play: the loading screen shows, time scale {Time.timeScale}");
        Until(() => Application.loadedLevel == 2);
        Say($"the map loaded, time scale {Time.timeScale}");
        Step();
        PlayerControl.Instance.gameObject.SendMessage("OnIdle");
        Engine.Press(KeyCode.DownArrow);
        Until(() => Application.loadedLevel == 3);
        Engine.Release(KeyCode.DownArrow);
        Say("Down on door 1 opened level 1");
        Step();
        var player = PlayerControl.Instance;
        player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("ground"), new Vector2(0, 0)));
        player.gameObject.SendMessage("OnRun");
        Engine.Press(KeyCode.RightArrow);
        var touching = new HashSet<Collider2D>();
        Until(() =>
        {
            var box = player.GetComponent<BoxCollider2D>();
            var now = Physics2D.OverlapBoxAll((Vector2)player.transform.position + box.offset, box.size, 0).Where(c => c != box).ToHashSet();
            foreach (var entered in now.Except(touching)) player.gameObject.SendMessage("OnTriggerEnter2D", entered);
            foreach (var left in touching.Except(now)) player.gameObject.SendMessage("OnTriggerExit2D", left);
            touching = now;
            return GameManagerDemo.Instance.winPanel.activeInHierarchy;
        });
        Engine.Release(KeyCode.RightArrow);
        Say($"the player walked to x {player.transform.position.x:F2}: the win panel shows, unlock1 = {PlayerPrefs.GetInt("unlock1")}");
    }

    static void Until(Func<bool> done)
    {
        for (var limit = frames + 1000; !done(); Step())
        {
            if (frames == limit) throw new TimeoutException("the game did not get there");
        }
    }

    static void Step()
    {
        Engine.Frame();
        frames++;
    }

    static void Say(string what)
    {
        Console.WriteLine($"[{frames * Engine.step,5:F2} s] {Engine.scenes[Application.loadedLevel].name}: {what}");
    }
}
