/*
 * Helpers that find scene objects by name, hidden ones included, and act on them as a player or
 * the engine would: sending messages, entering trigger zones, clicking buttons, pressing keys,
 * moving the mouse and advancing frames through Host. The test classes import it with using
 * static, so each test reads as a series of player actions followed by checks on components and
 * logged lines.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives a scene as a player, the physics or an animation event would.</summary>
static class Game
{
    /// <summary>
    /// Searches Transforms because FindObjectsOfType only looks at components; passing true
    /// includes inactive objects, so hidden panels and pooled clones are found too.
    /// </summary>
    public static GameObject[] All(string name) =>
        Object.FindObjectsOfType<Transform>(true).Where(t => t.name == name).Select(t => t.gameObject).ToArray();
    /// <summary>
    /// Throws IndexOutOfRangeException when no object has the name; with several matches it takes
    /// the first one found.
    /// </summary>
    public static GameObject Obj(string name) => All(name)[0];
    public static GameObject[] Active(string name) => All(name).Where(g => g.activeInHierarchy).ToArray();
    public static T Get<T>(string name) => Obj(name).GetComponent<T>();
    /// <summary>
    /// Tries a TextMeshPro label first and falls back to a UI Text; when neither is present the
    /// fallback throws NullReferenceException.
    /// </summary>
    public static string Text(string name) => Get<TextMeshProUGUI>(name)?.text ?? Get<Text>(name).text;
    public static Animator Anim(string name) => Get<Animator>(name);
    public static Ch40Controller Hero => Ch40Controller.Instance;
    public static void Send(string name, string method, object arg = null) => Obj(name).SendMessage(method, arg);
    /// <summary>
    /// Hands the zone the other object's Collider, just as a physics overlap would deliver it.
    /// </summary>
    public static void Enter(string zone, string other) => Obj(zone).SendMessage("OnTriggerEnter", Get<Collider>(other));
    public static void Click(string name) => Get<Button>(name).onClick.Invoke();
    /// <summary>
    /// Counts logged lines containing the text, which lets tests check that a sound or warning
    /// happened exactly once.
    /// </summary>
    public static int Count(string text) => Host.Lines.Count(l => l.Contains(text));

    public static void Key(KeyCode key)
    {
        Host.keysDown.Add(key);
        Host.Frame();
    }

    public static void Scroll(float delta)
    {
        Host.scroll = delta;
        Host.Frame();
    }

    public static void Mouse(float x, float y)
    {
        Host.mousePosition = new Vector3(x, y, 0f);
        Host.Frame();
    }

    public static void Place(string name, float x, float y, float z) => Obj(name).transform.position = new Vector3(x, y, z);

    /// <summary>MainMenu, Play, and the three seconds until Level1 has loaded with the Vampire.</summary>
    public static GameObject EnterLevel1()
    {
        Scenes.Open("MainMenu");
        Click("PlayButton");
        // The extra 0.1 s beyond the three seconds makes sure the load has finished before the
        // Vampire clone is looked up.
        Host.Run(3.1f);
        return Obj("Vampire(Clone)");
    }
}
