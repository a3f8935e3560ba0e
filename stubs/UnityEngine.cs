// A plain stand-in for the Unity engine, which these machines lack: only the members that src/ and
// example/ call, written from those callers, and a frame loop that runs the scripts as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The scene and its frame: Awake, Start, Update, coroutines and LateUpdate, each in scene order.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        private static int _frame;

        /// <summary>
        /// Empties the scene, as loading a new one does.
        /// </summary>
        public static void LoadScene()
        {
            Roots.Clear();
        }

        /// <summary>
        /// The active objects: the root objects in the order they were made, each followed by its
        /// children, depth first.
        /// </summary>
        public static IEnumerable<GameObject> Objects()
        {
            return Active(Roots);
        }

        private static IEnumerable<GameObject> Active(List<GameObject> level)
        {
            return level.ToList().Where(o => o.activeSelf).SelectMany(o => Active(o.transform.Children).Prepend(o));
        }

        public static void RunFrame(float deltaTime)
        {
            _frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Running(false).ForEach(b => { if (!b.Awoken) { b.Awoken = true; b.Call("Awake"); } });
            Running(false).ForEach(b => { if (!b.Started && b.enabled) { b.Started = true; b.Call("Start"); } });
            Running(true).ForEach(b => b.Call("Update"));
            Running(false).ForEach(b => b.ResumeCoroutines());
            Running(true).ForEach(b => b.Call("LateUpdate"));
        }

        private static List<MonoBehaviour> Running(bool started)
        {
            return Objects().SelectMany(o => o.Components.OfType<MonoBehaviour>())
                .Where(b => !started || b.Started && b.enabled).ToList();
        }

        /// <summary>
        /// An exception in a script is logged and the rest goes on.
        /// </summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        internal static int Frame => _frame;
    }

    public class Object
    {
        private string _name;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static implicit operator bool(Object o) => o != null;

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Objects().SelectMany(o => o.Components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Copies the object with its components and children under parent, keeping its active state.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // The copy's scripts wake in the next RunFrame; Unity calls Awake on an active copy
            // before Instantiate returns.
            return Copy(original, parent, original.name + "(Clone)");
        }

        private static GameObject Copy(GameObject original, Transform parent, string name)
        {
            var copy = new GameObject(name) { layer = original.layer };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.Components.AddRange(original.Components.Skip(1).Select(c => c.CopyTo(copy)));
            original.transform.Children.ForEach(c => Copy(c, copy.transform, c.name));
            copy.SetActive(original.activeSelf);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _active = true;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Roots.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf => _active;

        public void SetActive(bool value)
        {
            _active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next RunFrame, while Unity runs it inside AddComponent on an
            // active object; Unity also adds components named by RequireComponent, which this stub
            // does not.
            var component = new T { gameObject = this };
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Calls the method on every MonoBehaviour of the object; logs an error when none has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            var receivers = gameObject.Components.OfType<MonoBehaviour>()
                .Select(b => (b, method: b.GetType().GetMethod(methodName, MonoBehaviour.Flags)))
                .Where(r => r.method != null).ToList();
            if (receivers.Count == 0) Debug.LogError("SendMessage " + methodName + " has no receiver!");
            foreach (var (behaviour, method) in receivers)
            {
                var arguments = method.GetParameters().Length == 0 ? null : new[] { value };
                Engine.Guard(() => method.Invoke(behaviour, arguments));
            }
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private List<(IEnumerator routine, int frame, float resumeAt)> _coroutines = new List<(IEnumerator, int, float)>();
        internal bool Awoken;
        internal bool Started;

        /// <summary>
        /// Runs to the first yield at once; the rest goes on in the frames that follow.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Guard(() =>
            {
                if (routine.MoveNext())
                {
                    var wait = routine.Current as WaitForSeconds;
                    _coroutines.Add((routine, Engine.Frame, Time.time + (wait?.Seconds ?? 0)));
                }
            });
        }

        internal void ResumeCoroutines()
        {
            var due = _coroutines.Where(c => c.frame < Engine.Frame && c.resumeAt <= Time.time).ToList();
            _coroutines.RemoveAll(due.Contains);
            due.ForEach(c => StartCoroutine(c.routine));
        }

        internal void Call(string methodName)
        {
            var method = GetType().GetMethod(methodName, Flags, Type.EmptyTypes);
            if (method != null) Engine.Guard(() => method.Invoke(this, null));
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.Awoken = false;
            copy.Started = false;
            copy._coroutines = new List<(IEnumerator, int, float)>();
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<GameObject> Children = new List<GameObject>();
        private Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            // Keeps localPosition, so the world position moves with the new parent; Unity's parent
            // setter keeps the world position instead.
            set
            {
                (_parent == null ? Engine.Roots : _parent.Children).Remove(gameObject);
                _parent = value;
                (value == null ? Engine.Roots : value.Children).Add(gameObject);
            }
        }

        public Vector3 position
        {
            // Only the parents' positions add up here; Unity also applies their rotation and
            // scale.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Transform Find(string name)
        {
            // Only a direct child with that exact name matches; Unity's Find also follows paths
            // such as "a/b".
            return Children.FirstOrDefault(c => c.name == name)?.transform;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>
        /// True when the two are closer than 1e-5, as the engine's is.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);

        public static Color operator *(Color x, Color y) => new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);

        public static Color Lerp(Color x, Color y, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    /// <summary>
    /// Blank art: a sprite is only its name.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material = new Material();
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract bool OverlapPoint(Vector2 point);
    }

    /// <summary>
    /// A box of size, centred on its object.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Ignores the object's scale and rotation, which Unity's BoxCollider2D applies.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            var centre = transform.position;
            return Math.Abs(point.x - centre.x) <= size.x / 2 && Math.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Holds only the bools that scripts set; in Unity the controller defines the parameters,
        /// parameters returns AnimatorControllerParameter objects, and SetBool on an undefined name
        /// only logs a warning.
        /// </summary>
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        /// <summary>
        /// The names of the bools set so far.
        /// </summary>
        public IEnumerable<string> parameters => _bools.Keys;

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(name, out var value) && value;
        }
    }

    /// <summary>
    /// One screen unit is one world unit, offset by the camera's x and y.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first Camera in scene order; Unity's Camera.main is the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        /// <summary>
        /// A ray from the near plane, 0.3 in front of the camera, along +z.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // Screen x and y are world offsets here; Unity reads them as pixels and projects them
            // through the camera.
            var camera = transform.position;
            return new Ray(new Vector3(position.x + camera.x, position.y + camera.y, camera.z + 0.3f), new Vector3(0, 0, 1));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position + transform.position;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest enabled collider on an active object, on a layer in the mask, whose box holds
        /// the ray's point at the collider's depth, no further than distance along the ray.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var hits = from o in Engine.Objects()
                       where (layerMask & 1 << o.layer) != 0
                       from c in o.Components.OfType<Collider2D>()
                       let d = (c.transform.position.z - ray.origin.z) / ray.direction.z
                       let point = ray.origin + ray.direction * d
                       where c.enabled && d >= 0 && d <= distance && c.OverlapPoint(new Vector2(point.x, point.y))
                       orderby d
                       select c;
            return new RaycastHit2D { collider = hits.FirstOrDefault() };
        }
    }

    public static class LayerMask
    {
        private static readonly List<string> Layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name is added as a new layer; Unity returns -1 for a layer that is not
            // defined.
            if (!Layers.Contains(layerName)) Layers.Add(layerName);
            return Layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed)
        {
            // A seed gives System.Random's sequence, not the one Unity's generator gives for the
            // same seed.
            _random = new System.Random(seed);
        }

        /// <summary>
        /// An int from min to max, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return _random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        public readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class CreateAssetMenu : Attribute
    {
        public string menuName;
        public string fileName;
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        private readonly object _value;

        public InputValue(object value)
        {
            _value = value;
        }

        public bool isPressed => Convert.ToSingle(_value, CultureInfo.InvariantCulture) >= 0.5f;

        public T Get<T>()
        {
            return (T)_value;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
