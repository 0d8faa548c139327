// Plain stand-in for the Unity engine's modules that the scripts call: Time, Input, Debug, the
// Animator, audio (a device: it prints what it plays), physics bodies and colliders (no physics
// engine: bodies move by their velocity), cameras, GUILayout, the inspector attributes and the
// Profiler (figures from .NET's GC). Nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public enum KeyCode
    {
        None, Space, Alpha1, I, W
    }

    public static class Input
    {
        /// <summary>
        /// Only "Mouse ScrollWheel" is read, from Host.scroll, and every other axis name gives 0;
        /// Unity reads the configured axes and throws for names it does not have.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? Host.scroll : 0f;
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && Host.mouseHeld;
        public static Vector3 mousePosition => Host.mousePosition;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString());
        public static void LogWarning(object message) => Host.Print("Warning: " + message);
        public static void LogError(object message) => Host.Print("Error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    /// <summary>Keeps parameters and layer weights; nothing is played.</summary>
    public class Animator : Behaviour
    {
        /// <summary>The layer names of the controller asset, set by the host.</summary>
        public string[] layers = { "Base Layer" };
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public static int StringToHash(string name)
        {
            int h = 17;
            foreach (char c in name) h = unchecked(h * 31 + c);
            names[h] = name;
            return h;
        }

        public IReadOnlyDictionary<string, object> parameters => values;
        public void SetBool(string name, bool value) => values[name] = value;
        /// <summary>
        /// An id works only if StringToHash produced it here; any other id throws
        /// KeyNotFoundException, unlike Unity, where an unknown id sets nothing.
        /// </summary>
        public void SetBool(int id, bool value) => values[names[id]] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values[name] = false;
        public int GetLayerIndex(string layerName) => Array.IndexOf(layers, layerName);
        public float GetLayerWeight(int layerIndex) => weights.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1f : 0f;

        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (layerIndex >= 0 && layerIndex < layers.Length) weights[layerIndex] = weight;
        }

        public void Rebind()
        {
            values.Clear();
            weights.Clear();
        }

        /// <summary>
        /// Ignores deltaTime and evaluates nothing, unlike Unity's Animator.Update, which advances
        /// the animator.
        /// </summary>
        public void Update(float deltaTime) { }
    }

    public class AudioClip : Object
    {
        /// <summary>Length in seconds.</summary>
        public float length;
    }

    public class Sprite : Object { }

    /// <summary>A sound device: keeps its state and prints one line for each sound it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        double playedAt;

        public bool isPlaying => playing && (loop || clip == null || Host.realTime - playedAt < clip.length);

        public void Play()
        {
            playing = true;
            playedAt = Host.realTime;
            Host.Print($"Sound: {clip?.name} plays on {name}{(loop ? ", looping" : "")}");
        }

        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) => Host.Print($"Sound: {clip?.name} plays once on {name}");
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Host.Print($"Sound: {clip?.name} plays once at {position}");
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour { }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>No physics engine: a non-kinematic body moves by its velocity each frame.</summary>
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public bool detectCollisions = true;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float m = mode == ForceMode.Acceleration || mode == ForceMode.VelocityChange ? 1f : mass;
            float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.deltaTime : 1f;
            velocity += force / m * dt;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public override string ToString() => value.ToString();
    }

    public static class Physics
    {
        /// <summary>The enabled colliders of active objects whose position lies within radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            // Tests only each object's position against the radius, so collider size and shape
            // count for nothing; Unity instead checks collider volumes against the sphere.
            foreach (GameObject go in Host.Live(false))
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && Vector3.Distance(go.transform.position, position) <= radius)
                        found.Add(col);
            return found.ToArray();
        }
    }

    public static class GUILayout
    {
        public static void Label(string text) => Host.Gui.Add(text);
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalAllocatedBytes();
        public static long GetMonoUsedSizeLong() => GC.GetTotalMemory(false);
    }
}
