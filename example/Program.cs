/*
 * Runs a text console over the engine host. Main opens a scene, GoatScene unless a name is given,
 * then reads standard input one line at a time and hands the words to Run. The key, hold, release,
 * scroll and mouse commands set an input field on Host and run one Host.Frame, and wait passes
 * seconds to Host.Run. The remaining commands invoke button listeners, set sliders, send trigger
 * and controller-hit messages, or write members through reflection and then send OnValidate. Find,
 * Active and Get print why a lookup failed, so Run only checks for null, and bad lines are caught
 * one at a time.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: starts a scene and turns typed commands into what a player, the
/// physics, the animation events and the inspector would send. No game logic lives here.
/// </summary>
public static class Program
{
    /// <summary>
    /// Invariant culture makes every number read with a dot as the decimal separator, so "0.5"
    /// parses the same under any machine locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Main(string[] args)
    {
        Scenes.Open(args.Length > 0 ? args[0] : "GoatScene");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries treats runs of spaces as one separator; a blank or all-space line
            // yields no words and is skipped.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "quit") break;
            try { Run(w); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine($"Cannot read '{line}': see the commands in the README.");
            }
            catch (Exception e)
            {
                Console.WriteLine($"Exception: {e.GetType().Name}: {e.Message}");
            }
        }
        Host.Quit();
    }

    static float Number(string s) => float.Parse(s, Inv);

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait": Host.Run(Number(w[1])); break;
            case "key":
                // Enum.TryParse without ignoreCase is case-sensitive, so "w" is rejected while "W"
                // matches; an unknown key prints a message and runs no frame.
                if (!Enum.TryParse(w[1], out KeyCode key)) { Console.WriteLine($"Unknown key {w[1]}"); return; }
                Host.keysDown.Add(key);
                Host.Frame();
                break;
            case "hold":
            case "release":
                // The held state persists until the opposite command arrives.
                Host.mouseHeld = w[0] == "hold";
                Host.Frame();
                break;
            case "scroll":
                Host.scroll = Number(w[1]);
                Host.Frame();
                break;
            case "mouse":
                Host.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0f);
                Host.Frame();
                break;
            // Sets pointerOverUI without running a frame; any word other than "on" clears it.
            case "ui": Host.pointerOverUI = w[1] == "on"; break;
            // Joins all remaining words so names with spaces, such as "Main Camera", resolve; the
            // listeners run directly, with no frame.
            case "click": Get<Button>(Rest(w, 1))?.onClick.Invoke(); break;
            case "slide":
                if (Get<Slider>(w[1]) is { } slider) slider.value = Number(w[2]);
                break;
            case "send":
                // An optional fourth word becomes the single argument through Arg; a false result
                // is reported as the object lacking that method.
                if (Find(w[1]) is { } target && !target.SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null))
                    Console.WriteLine($"{target.name} has no method {w[2]}");
                break;
            case "set": SetMember(w); break;
            case "enter":
                // The zone must be active, but the other collider is found through Get, so an
                // inactive object can still be the one entering.
                if (Active(w[1]) is { } zone && Get<Collider>(w[2]) is { } other) zone.SendMessage("OnTriggerEnter", other);
                break;
            case "hit":
                // Words three to five give the move direction, e.g. "hit Ch40 Crate 1 0 0" sends
                // Ch40 a hit on Crate's collider with direction (1, 0, 0).
                if (Active(w[1]) is { } mover && Get<Collider>(w[2]) is { } hit)
                    mover.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = hit, moveDirection = new Vector3(Number(w[3]), Number(w[4]), Number(w[5])) });
                break;
            case "show":
                if (Find(Rest(w, 1)) is { } shown) Show(shown);
                break;
            case "list":
                foreach (Transform t in All()) Console.WriteLine(Path(t) + (t.gameObject.activeInHierarchy ? "" : " (inactive)"));
                break;
            case "gui": Host.Gui.ForEach(Console.WriteLine); break;
            case "scene": Console.WriteLine(SceneManager.GetActiveScene().name); break;
            default: Console.WriteLine($"Unknown command {w[0]}"); break;
        }
    }

    /// <summary>
    /// E.g. Rest(["click", "Main", "Camera"], 1) gives "Main Camera".
    /// </summary>
    static string Rest(string[] w, int from) => string.Join(" ", w.Skip(from));

    /// <summary>
    /// A number becomes a boxed double, e.g. "3" gives 3.0; any other word stays a string.
    /// </summary>
    static object Arg(string s) => double.TryParse(s, NumberStyles.Float, Inv, out double d) ? d : s;

    static Transform[] All() => UnityEngine.Object.FindObjectsOfType<Transform>(true);

    /// <summary>
    /// Recurses up to the root, e.g. "InventoryUI/InventoryPanel/Slots".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>"name:N" is the N-th active object of that name; otherwise a name or path, active ones first.</summary>
    static GameObject Find(string name)
    {
        // "Spider:1" skips one match and returns the second active Spider, counting from zero; a
        // colon before a non-integer, as in "mixamorig:Hips", falls through to the plain lookup.
        string[] parts = name.Split(':');
        GameObject found;
        if (parts.Length == 2 && int.TryParse(parts[1], out int n))
            found = All().Where(t => t.name == parts[0] && t.gameObject.activeInHierarchy).Skip(n).FirstOrDefault()?.gameObject;
        else
            found = GameObject.Find(name) ?? All().FirstOrDefault(t => t.name == name || Path(t).EndsWith("/" + name))?.gameObject;
        if (found == null) Console.WriteLine($"No object named {name}");
        return found;
    }

    /// <summary>Physics reaches active objects only.</summary>
    static GameObject Active(string name)
    {
        GameObject go = Find(name);
        // An inactive match is reported and dropped, so the physics commands never reach it.
        if (go != null && !go.activeInHierarchy) Console.WriteLine($"{go.name} is inactive");
        return go != null && go.activeInHierarchy ? go : null;
    }

    static T Get<T>(string name) where T : Component
    {
        GameObject go = Find(name);
        if (go == null) return null;
        T component = go.GetComponent<T>();
        if (component == null) Console.WriteLine($"{go.name} has no {typeof(T).Name}");
        return component;
    }

    /// <summary>set object Component member value: a field or property, as the inspector would, then OnValidate.</summary>
    static void SetMember(string[] w)
    {
        GameObject go = Find(w[1]);
        if (go == null) return;
        // The value is everything from the fifth word on, so a string value may contain spaces.
        string value = Rest(w, 4);
        // GameObject is not a component, so its active flag is handled separately; bool.Parse
        // accepts "true" or "false" in any letter case.
        if (w[2] == "GameObject" && w[3] == "active")
        {
            go.SetActive(bool.Parse(value));
            return;
        }
        // Matches the simple type name, e.g. "Ch40Controller"; with several components of one
        // type, the first wins.
        Component c = go.transform.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == w[2]);
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = c?.GetType().GetField(w[3], all);
        // A field is preferred, and a property is looked up only when no field has that name;
        // non-public members are included, so [SerializeField] fields can be set too.
        PropertyInfo property = field == null ? c?.GetType().GetProperty(w[3], all) : null;
        Type type = field?.FieldType ?? property?.PropertyType;
        if (type == null)
        {
            Console.WriteLine(c == null ? $"{go.name} has no {w[2]}" : $"{w[2]} has no member {w[3]}");
            return;
        }
        // Vector3 takes "x,y,z", enums take a member name, and other types go through
        // Convert.ChangeType, e.g. "0.5" for a float field gives 0.5f; a type that is not
        // IConvertible throws, and the general handler prints it.
        object parsed = type == typeof(Vector3) ? Vector(value)
            : type.IsEnum ? Enum.Parse(type, value)
            : Convert.ChangeType(value, type, Inv);
        if (field != null) field.SetValue(c, parsed);
        else property.SetValue(c, parsed);
        go.SendMessage("OnValidate");
    }

    static Vector3 Vector(string s)
    {
        // Fewer than three parts throws IndexOutOfRangeException, which is reported as an
        // unreadable line.
        float[] p = s.Split(',').Select(Number).ToArray();
        return new Vector3(p[0], p[1], p[2]);
    }

    static void Show(GameObject go)
    {
        // activeSelf true with activeInHierarchy false means an ancestor is inactive.
        Console.WriteLine($"{go.name}: {(go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (a parent is)" : "inactive")}, position {go.transform.position}, rotation {go.transform.rotation.eulerAngles}, scale {go.transform.localScale}");
        foreach (Component c in go.transform.GetComponents<Component>().Where(x => !(x is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
            // Walks from the concrete type up through its bases and stops at Behaviour or
            // Component, so engine base members are not listed; DeclaredOnly keeps each member to
            // the class declaring it, so nothing prints twice.
            for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    Console.WriteLine($"    {f.Name} = {Format(f.GetValue(c))}");
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (p.GetIndexParameters().Length == 0) Console.WriteLine($"    {p.Name} = {Format(p.GetValue(c))}");
            }
            if (c is Animator a)
                Console.WriteLine("    layer weights = " + string.Join(", ", a.layers.Select((l, i) => $"{l} {a.GetLayerWeight(i).ToString(Inv)}")));
        }
    }

    /// <summary>
    /// Order matters: string and IDictionary are both IEnumerable, so they must match before it; a
    /// UnityEngine.Object prints its name, or "null" once destroyed, through its bool conversion;
    /// collections recurse into Format.
    /// </summary>
    static string Format(object v) => v switch
    {
        null => "null",
        UnityEngine.Object o => o ? o.name : "null",
        string s => '"' + s + '"',
        IFormattable f => f.ToString(null, Inv),
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => $"{k}: {Format(d[k])}")) + "}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => v.ToString(),
    };
}
