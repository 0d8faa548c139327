// Plain stand-in for Unity UI (UnityEngine.UI), UnityEngine.Events, UnityEngine.EventSystems,
// UnityEngine.SceneManagement, UnityEngine.AI (no baked NavMesh: the ground is the plane y = 0),
// TextMeshPro (TMPro) and the Starter Assets (StarterAssets). Widgets keep their values; nothing is
// drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Keeps its value within [minValue, maxValue] and reports each change.</summary>
    public class Slider : Behaviour
    {
        [SerializeField] float min, max = 1f, current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>The scene's enabled EventSystem.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem e in Object.FindObjectsOfType<EventSystem>())
                    if (e.enabled) return e;
                return null;
            }
        }

        /// <summary>
        /// Returns a flag the host sets; Unity instead raycasts the pointer against the UI to
        /// decide.
        /// </summary>
        public bool IsPointerOverGameObject() => Host.pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.pendingAsync = (sceneName, new AsyncOperation());
            return Host.pendingAsync.Value.op;
        }

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The walkable ground is the plane y = 0: a point within maxDistance of it is found on it.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            // Ignores areaMask and only checks the height above y = 0; Unity searches the baked
            // NavMesh within those areas for the nearest point.
            return System.Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    /// <summary>Walks its object straight toward its destination at speed while not stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination;
        internal bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            return true;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace StarterAssets
{
    /// <summary>
    /// Empty here, so nothing moves the character; the Starter Assets controller moves it each
    /// frame from StarterAssetsInputs.
    /// </summary>
    public class ThirdPersonController : UnityEngine.MonoBehaviour { }

    public class StarterAssetsInputs : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Vector2 move;
        public bool jump;
        public bool sprint;
    }
}
