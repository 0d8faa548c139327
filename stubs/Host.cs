// Plain stand-in for the engine's player loop: the host-facing class that runs frames, holds the
// input, marks prefabs, builds scenes on load and delivers the scripts' messages. The example and
// the tests are its only callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>One frame of real time.</summary>
        public const float Step = 1f / 60f;

        /// <summary>Every line printed: log lines, sounds and exceptions.</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<string> Gui = new List<string>();
        /// <summary>Builds the named scene's objects; the example sets it.</summary>
        public static Action<string> Builder;

        // Input: a key down or a scroll lasts one frame; the rest holds until changed.
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool mouseHeld, pointerOverUI;
        public static float scroll;
        public static Vector3 mousePosition;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string pendingScene, activeScene = "";
        internal static (string scene, AsyncOperation op)? pendingAsync;
        internal static double time, realTime;
        static int frame;
        static bool building;

        static Host() => CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        internal static void Print(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Marks an object as a prefab asset: no messages, no Find, kept over scene loads.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        internal static bool Silent(GameObject go) => building || go.IsPrefab;

        internal static IEnumerable<GameObject> Live(bool includeInactive)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.IsPrefab && (includeInactive || go.activeInHierarchy)) yield return go;
        }

        /// <summary>Destroys every object and forgets all state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            routines.Clear();
            starts.Clear();
            destroys.Clear();
            Lines.Clear();
            Gui.Clear();
            keysDown.Clear();
            mouseHeld = pointerOverUI = false;
            scroll = 0f;
            mousePosition = Vector3.zero;
            pendingScene = null;
            pendingAsync = null;
            activeScene = "";
            time = realTime = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
        }

        /// <summary>Loads a scene now: every object not kept is destroyed, then the builder makes the new one.</summary>
        public static void Load(string path)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept && !go.prefab) DestroyNow(go);
            activeScene = path.Substring(path.LastIndexOf('/') + 1);
            building = true;
            try { Builder?.Invoke(activeScene); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.destroyed && !go.IsPrefab) Activate(go);
        }

        /// <summary>Runs frames for that much real time, at least one.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / Step));
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            // Every frame's deltaTime is the fixed Step times timeScale, so one frame always
            // advances game time by exactly 1/60 s at scale 1, while Unity measures deltaTime from
            // the real time between frames.
            Time.deltaTime = Step * Time.timeScale;
            time += Time.deltaTime;
            realTime += Step;
            RunStarts();
            // Scripts get Start, Update and OnGUI here but never FixedUpdate or LateUpdate, which
            // Unity sends each physics step and after every Update pass.
            foreach (MonoBehaviour mb in Running()) Call(mb, "Update");
            Resume(false);
            foreach (GameObject go in Live(false))
            {
                // The agent slides in a straight line toward its destination at a constant speed,
                // with no path over the navmesh, no acceleration and no turning, unlike Unity's
                // NavMeshAgent, which follows a computed path.
                if (go.GetComponent<AI.NavMeshAgent>() is { } agent && agent.enabled && !agent.isStopped && agent.hasPath)
                    go.transform.position = Vector3.MoveTowards(go.transform.position, agent.destination, agent.speed * Time.deltaTime);
                // Velocity is simply added each rendered frame with no gravity, drag or
                // collisions, whereas Unity moves a non-kinematic Rigidbody in fixed physics steps
                // and makes it fall when useGravity is on.
                if (go.GetComponent<Rigidbody>() is { } body && !body.isKinematic)
                    go.transform.position += body.velocity * Time.deltaTime;
            }
            Gui.Clear();
            // OnGUI is called once per frame here, while Unity may call it several times per
            // frame, once per GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in Running()) Call(mb, "OnGUI");
            Resume(true);
            foreach (var d in destroys.ToArray())
                if (d.at <= time + 1e-6)
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }
            if (pendingAsync is { } load)
            {
                // Progress climbs a fixed 0.3 per frame to 0.9, so a load finishes on the third
                // frame after it is queued (0.3, 0.6, 0.9), whatever the scene holds; Unity's
                // progress follows the real loading work.
                load.op.progress = Math.Min(0.9f, load.op.progress + 0.3f);
                if (load.op.progress >= 0.9f)
                {
                    pendingAsync = null;
                    Load(load.scene);
                    load.op.progress = 1f;
                    load.op.isDone = true;
                }
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
            keysDown.Clear();
            scroll = 0f;
        }

        /// <summary>Sends OnApplicationQuit to every script.</summary>
        public static void Quit()
        {
            foreach (GameObject go in Live(true))
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) Call(mb, "OnApplicationQuit");
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject go in Live(false))
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy) yield return mb;
        }

        static void RunStarts()
        {
            bool ran = true;
            while (ran)
            {
                ran = false;
                foreach (MonoBehaviour mb in starts.ToArray())
                {
                    if (mb.destroyed) starts.Remove(mb);
                    if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    starts.Remove(mb);
                    mb.started = ran = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartRoutine(mb, routine);
                }
            }
        }

        /// <summary>Awake (once) and OnEnable for each script of the active objects under go.</summary>
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in root.transform.Subtree())
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed || !go.activeInHierarchy) continue;
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
                    if (mb.enabled && !mb.enableSent && go.activeInHierarchy && !mb.destroyed)
                    {
                        mb.enableSent = true;
                        Call(mb, "OnEnable");
                    }
                    if (!mb.started && !starts.Contains(mb)) starts.Add(mb);
                }
        }

        /// <summary>OnDisable for the scripts of an object that went inactive; its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    mb.StopAllCoroutines();
                }
        }

        /// <summary>OnDisable, once for each OnEnable sent.</summary>
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || Silent(mb.gameObject) || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Activate(mb.gameObject);
            else Disable(mb);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!(obj is null)) destroys.Add((obj, time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject root)
            {
                foreach (GameObject go in root.transform.Subtree())
                {
                    foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                    go.destroyed = true;
                    objects.Remove(go);
                }
                root.transform.SetParent(null, true);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        // ---- coroutines

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print($"Error: Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Report(e, c.owner.GetType().Name + " coroutine");
                more = false;
            }
            if (!more) c.done = true;
            if (c.done) return;
            c.wait = c.routine.Current;
            c.yieldFrame = frame;
            if (c.wait is WaitForSeconds w) c.wakeAt = time + w.seconds;
        }

        static void Resume(bool atEndOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.owner.destroyed) { routines.Remove(c); continue; }
                bool ready = c.wait switch
                {
                    WaitForEndOfFrame _ => atEndOfFrame,
                    WaitForSeconds _ => !atEndOfFrame && c.yieldFrame < frame && time + 1e-6 >= c.wakeAt,
                    Coroutine inner => !atEndOfFrame && inner.done,
                    AsyncOperation op => !atEndOfFrame && op.isDone,
                    _ => !atEndOfFrame && c.yieldFrame < frame,
                };
                if (ready) Advance(c);
            }
        }

        // ---- messages

        internal static MethodInfo Method(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (argCount < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == argCount))
                    {
                        found = m;
                        break;
                    }
            return methods[(type, name, argCount)] = found;
        }

        static object Call(MonoBehaviour mb, string message) =>
            Method(mb.GetType(), message, 0) is { } m ? Invoke(mb, m, new object[0]) : null;

        /// <summary>Calls a script method; an exception is printed and the frame goes on.</summary>
        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, mb.GetType().Name + "." + m.Name);
                return null;
            }
        }

        static void Report(Exception e, string where) => Print($"Exception: {e.GetType().Name}: {e.Message} (in {where})");

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // ---- Instantiate

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate needs a GameObject or Component");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(source, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (!Silent(clone) && clone.activeInHierarchy) Activate(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfField = source.activeSelfField };
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in from.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(to, false);
            return go;
        }

        /// <summary>Copies the serialised fields (public or [SerializeField]); references into the clone follow it.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialised(f.FieldType))
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        /// <summary>
        /// Any value type counts as serialised here, while Unity serialises a custom struct only
        /// when it carries [Serializable].
        /// </summary>
        static bool Serialised(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsArray && Serialised(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialised(t.GetGenericArguments()[0])
            || t.IsClass && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CloneValue(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CloneValue(item, map));
                    return copy;
            }
            if (value.GetType().IsValueType) return value;
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
