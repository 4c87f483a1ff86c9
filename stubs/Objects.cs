// Stand-in for Unity's UnityEngine and TextMeshPro (not Unity itself): the scene's objects and
// components, with only the members the game's scripts and its start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, an object of an unloaded scene compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Alive(Object o) => o is not null && !o.destroyed;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Gives objects in creation order and each object's components in the order they were
        /// added. Unity promises no order, and the tests index these arrays.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            GameObject.all.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                EngineLoop.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            GameObject.all.Where(g => g.transform.IsChildOf(transform) && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public void StartCoroutine(IEnumerator routine) => Run(routine, null);

        public void StartCoroutine(string methodName, object value = null) =>
            Run((IEnumerator)EngineLoop.Call(this, methodName, value), methodName);

        public void StopCoroutine(string methodName) => routines.ForEach(r => r.done |= r.name == methodName);

        void Run(IEnumerator routine, string methodName)
        {
            var r = new Coroutine { routine = routine, name = methodName };
            routines.Add(r);
            r.Step();
        }
    }

    /// <summary>A running coroutine: it resumes on a later frame, once its WaitForSeconds has passed in scaled time.</summary>
    public class Coroutine
    {
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        int frame;
        float until;

        internal bool Ready => !done && EngineLoop.frameCount > frame && Time.time >= until;

        internal void Step()
        {
            done = !routine.MoveNext();
            frame = EngineLoop.frameCount;
            until = !done && routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    /// <summary>Position and scale follow the parent (rotation is kept but not applied to children).</summary>
    public class Transform : Component
    {
        internal static int version;
        Transform m_Parent;
        Vector3 m_Position, m_Scale = Vector3.one;
        public Quaternion localRotation;

        public Vector3 localPosition { get => m_Position; set { m_Position = value; version++; } }
        public Vector3 localScale { get => m_Scale; set { m_Scale = value; version++; } }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? m_Scale : Vector3.Scale(m_Parent.lossyScale, m_Scale);

        public Vector3 position
        {
            get => m_Parent == null ? m_Position : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_Position);
            set => localPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale);
        }

        /// <summary>Keeps the world position and scale, as Unity does.</summary>
        public Transform parent
        {
            get => m_Parent;
            set
            {
                Vector3 p = position, s = lossyScale;
                m_Parent = value;
                position = p;
                localScale = value == null ? s : Divide(s, value.lossyScale);
            }
        }

        public bool IsChildOf(Transform t) => this == t || (m_Parent != null && m_Parent.IsChildOf(t));

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    /// <summary>A box collider: center and size in the object's own space.</summary>
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = Vector3.one;
        int m_Version = -1;
        Bounds m_Bounds;

        public Bounds bounds
        {
            get
            {
                if (m_Version != Transform.version)
                {
                    m_Version = Transform.version;
                    m_Bounds = new Bounds(transform.position + Vector3.Scale(transform.lossyScale, center), Vector3.Scale(transform.lossyScale, size));
                }
                return m_Bounds;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1;

        public void AddForce(Vector3 force) => velocity += force * (0.02f / mass);
    }

    /// <summary>Draws nothing; its bounds are a unit cube scaled by the object, for the camera's view.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public bool isVisible { get; internal set; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class Material
    {
        public Color color = Color.white;
    }

    /// <summary>Its view is a plain box of viewSize around its position.</summary>
    public class Camera : Behaviour
    {
        public Vector3 viewSize = new Vector3(17, 16, 18);
        /// <summary>
        /// Returns the first Camera found whatever its tag, unlike Unity, which wants the
        /// MainCamera tag.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace TMPro
{
    /// <summary>Stand-in for TextMeshPro's UI text label: it only holds its text.</summary>
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
