using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game at a scene of the example's build list as a fresh launch would, and plays the
/// host's part: keys, contacts and triggers.
/// </summary>
static class Launch
{
    public static void At(string scene)
    {
        foreach (var store in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(IAPControl).GetField(store, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Engine.Start(Scenes.BuildList, Scenes.BuildList.FindIndex(s => s.name == scene));
    }

    /// <summary>GamePlay 0 after its first frame, with the player's idle clip started.</summary>
    public static PlayerControl Level()
    {
        At("GamePlay 0");
        Engine.Frame();
        PlayerControl.Instance.gameObject.SendMessage("OnIdle");
        return PlayerControl.Instance;
    }

    public static void Tap(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame();
        Engine.Release(key);
        Engine.Frame();
    }

    public static void Send(Component to, string message, object value = null) => to.gameObject.SendMessage(message, value);
    public static void Hit(Component to, string name, params Vector2[] points) => Send(to, "OnCollisionEnter2D", new Collision2D(GameObject.Find(name), points));
    public static void Trigger(Component to, string name) => Send(to, "OnTriggerEnter2D", GameObject.Find(name).GetComponent<Collider2D>());
    public static Rigidbody2D Body(Component of) => of.GetComponent<Rigidbody2D>();
    public static List<string> Sounds => GameObject.Find("audio").GetComponent<AudioSource>().played;

    public static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");
}
