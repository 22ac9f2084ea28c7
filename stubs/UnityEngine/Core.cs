// Part of the Unity engine stand-in (not the real engine): objects, components, transforms, message
// methods, the frame step, scenes and resources. Written from what the game's scripts call and rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        internal string m_name = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Host.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        /// <summary>
        /// Unity names the copy after the original with " (Clone)" appended. Here the copy keeps
        /// the original's name unchanged, so GameObject.Find by that name can return either object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        { return Host.Clone(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Host.Clone(original, null, null, parent); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_dontDestroy;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            m_name = name;
            m_isAsset = Host.assetMode;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Host.Register(this);
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return !m_destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Host.ActivationChanged(this, now);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(m_transform is RectTransform))
            {
                RectTransform rt = new RectTransform();
                m_transform.MoveTo(rt);
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Host.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in m_components) if (c is T t && !c.m_destroyed) return t; return default(T); }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components) if (c is T t && !c.m_destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components) if (c is T t && !c.m_destroyed) list.Add(t);
            foreach (Transform child in go.m_transform.m_children.ToArray()) Collect(child.m_gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                T found = t.m_gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Unity treats a name containing '/' as a path through the hierarchy. Here the whole
        /// string must equal one object's name. The first live, active match in creation order is
        /// returned.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
                if (!go.m_destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }
        internal override string GetName() { return m_gameObject.name; }
        internal override void SetName(string value) { m_gameObject.name = value; }
        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_awoken && !m_destroyed && m_gameObject.activeInHierarchy)
                    Host.Send(this, value ? "OnEnable" : "OnDisable");
                if (!value && this is Collider2D col) Physics2D.Detach(col);
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        internal void MoveTo(Transform other)
        {
            other.m_gameObject = m_gameObject;
            other.m_parent = m_parent;
            other.m_children.AddRange(m_children);
            foreach (Transform c in m_children) c.m_parent = other;
            m_children.Clear();
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = other;
            other.m_localPosition = m_localPosition; other.m_localRotation = m_localRotation; other.m_localScale = m_localScale;
            int i = m_gameObject.m_components.IndexOf(this);
            m_gameObject.m_components[i] = other;
            m_gameObject.m_transform = other;
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_localScale;
                for (Transform t = m_parent; t != null; t = t.m_parent)
                    s = new Vector3(s.x * t.m_localScale.x, s.y * t.m_localScale.y, s.z * t.m_localScale.z);
                return s;
            }
        }
        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_localPosition + m_localRotation * new Vector3(p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z);
            return m_parent == null ? local : m_parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_localRotation) * (local - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            bool was = m_gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else Host.roots.Remove(m_gameObject);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else if (!m_gameObject.m_isAsset) Host.roots.Add(m_gameObject);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = m_gameObject.activeInHierarchy;
            if (was != now) Host.ActivationChanged(m_gameObject, now);
        }

        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
        public void Rotate(Vector3 eulers) { m_localRotation = m_localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// Unity's rect depends on the pivot, and anchoredPosition is measured from the anchors.
        /// Here the pivot is always the centre and anchoredPosition is just localPosition's x and
        /// y. For example, sizeDelta (200, 50) gives a rect at (-100, -25) of size 200 by 50.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            const double d = Math.PI / 360.0;
            Quaternion qx = new Quaternion((float)Math.Sin(x * d), 0, 0, (float)Math.Cos(x * d));
            Quaternion qy = new Quaternion(0, (float)Math.Sin(y * d), 0, (float)Math.Cos(y * d));
            Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(z * d), (float)Math.Cos(z * d));
            return qy * qx * qz;
        }
        public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m20 = 2 * (x * z - w * y), m00 = 1 - 2 * (y * y + z * z);
                double ax = Math.Asin(Math.Max(-1, Math.Min(1, -m12))), ay, az;
                if (Math.Abs(m12) < 0.9999999) { ay = Math.Atan2(m02, m22); az = Math.Atan2(m10, m11); }
                else { ay = Math.Atan2(-m20, m00); az = 0; }
                return new Vector3(Deg(ax), Deg(ay), Deg(az));
            }
        }
        static float Deg(double r)
        {
            double d = r * 180.0 / Math.PI;
            d %= 360.0;
            if (d < 0) d += 360.0;
            if (d >= 359.99995) d = 0;
            return (float)d;
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + (q.y * tz - q.z * ty), v.y + q.w * ty + (q.z * tx - q.x * tz), v.z + q.w * tz + (q.x * ty - q.y * tx));
        }
    }

    public static class Time
    {
        /// <summary>
        /// Unity's Time values are read-only properties that the engine sets. Here they are plain
        /// fields: deltaTime stays at 1/60 unless a test assigns it, and only Host.Step advances
        /// the others.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
        /// <summary>
        /// This value advances by deltaTime on each step, not by wall-clock time as in Unity. It is
        /// therefore equal to time unless a test assigns one of the two.
        /// </summary>
        public static float realtimeSinceStartup;
        public static int frameCount;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Host.objects)
                {
                    if (go.m_destroyed || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }
        /// <summary>
        /// Unlike Unity, the conversion ignores the camera's rotation and projection. Every camera
        /// is treated as an unrotated orthographic one centred on its position. For example, with
        /// height 600 and orthographicSize 5, one pixel is 10/600 units.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.resources.TryGetValue(path, out Object o) && o ? o : null; }
    }

    /// <summary>The part of the engine that the host program drives: the frame step, scene builders,
    /// registered resources and prefabs. Not a Unity API.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static List<Component> deferredAwake;
        internal static bool assetMode;
        internal static int activeScene = -1;
        static int pendingScene = -1;

        /// <summary>Exceptions thrown by the game's message methods (logged and passed over, as the engine does).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        /// <summary>Frames run since the start.</summary>
        public static int frame;

        /// <summary>The live (not destroyed, not asset) GameObjects, in creation order.</summary>
        public static GameObject[] Objects { get { return objects.ToArray(); } }

        public static void RegisterScene(int buildIndex, Action builder) { sceneBuilders[buildIndex] = builder; }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        /// <summary>Builds a prefab: objects created inside build are assets (never awoken or updated,
        /// not in the scene) that Instantiate copies.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            bool old = assetMode;
            assetMode = true;
            try { return build(); } finally { assetMode = old; }
        }

        /// <summary>Destroys everything, resources and scene builders included (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
            objects.Clear(); roots.Clear(); behaviours.Clear(); coroutines.Clear(); resources.Clear();
            sceneBuilders.Clear(); pendingDestroy.Clear(); exceptions.Clear();
            Physics2D.Clear();
            deferredAwake = null; assetMode = false; activeScene = -1; pendingScene = -1; frame = 0;
            Time.time = 0; Time.realtimeSinceStartup = 0; Time.frameCount = 0;
        }

        internal static void Register(GameObject go)
        {
            if (go.m_isAsset) return;
            objects.Add(go);
            roots.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.m_gameObject.m_isAsset) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider2D col) Physics2D.colliders.Add(col);
            if (c is Rigidbody2D rb) Physics2D.bodies.Add(rb);
            if (deferredAwake != null) deferredAwake.Add(c);
            else if (c.m_gameObject.activeInHierarchy) AwakeAndEnable(c);
        }

        static void AwakeAndEnable(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_destroyed) return;
                if (!b.m_awoken)
                {
                    b.m_awoken = true;
                    if (b is MonoBehaviour) Send(b, "Awake");
                }
                if (b.m_enabled && !b.m_destroyed && b.m_gameObject.activeInHierarchy) Send(b, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.m_isAsset) return;
            if (active)
            {
                if (deferredAwake != null) return;
                Walk(go, c => { if (c is Behaviour b && (!b.m_awoken || b.m_enabled)) AwakeAndEnable(c); });
            }
            else Walk(go, c =>
            {
                if (c is Behaviour b && b.m_awoken && b.m_enabled) Send(b, "OnDisable");
                if (c is Collider2D col) Physics2D.Detach(col);
            });
        }

        // Visits the components of go and its children that are active in the hierarchy.
        static void Walk(GameObject go, Action<Component> visit, bool top = true)
        {
            if (!top && !go.m_activeSelf) return;
            foreach (Component c in go.m_components.ToArray()) if (!c.m_destroyed) visit(c);
            foreach (Transform t in go.m_transform.m_children.ToArray()) Walk(t.m_gameObject, visit, false);
        }

        // ---------- messages ----------
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t.Namespace != "UnityEngine"; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                if (m != null) break;
            }
            methodCache[(type, name)] = m;
            return m;
        }

        internal static bool Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour)) return false;
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                object r = m.Invoke(c, args);
                // Unity runs a returned IEnumerator as a coroutine only for Start and some event
                // messages; it rejects an Update that returns one. Here any message method that
                // returns an IEnumerator, Update included, starts a coroutine.
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Fail(ex.InnerException ?? ex); }
            return true;
        }

        internal static void Fail(Exception ex)
        {
            exceptions.Add(ex);
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }

        /// <summary>Sends a message to every MonoBehaviour of a GameObject (enabled or not, as the
        /// engine does for physics messages).</summary>
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            if (go == null) return;
            foreach (Component c in go.m_components.ToArray()) if (!c.m_destroyed && c is MonoBehaviour) Send(c, message, arg);
        }

        /// <summary>Sends an application message (OnApplicationQuit, OnApplicationFocus) to every live script.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_gameObject.activeInHierarchy) Send(mb, message, arg);
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            if (Advance(co)) coroutines.Add(co);
            return co;
        }

        // Runs a coroutine to its next yield; false once it has ended.
        static bool Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Fail(ex); return false; }
                if (!more) { co.stack.Pop(); continue; }
                // A yielded IEnumerator runs nested until it ends, then the outer routine resumes.
                // Any other yielded value, including ones Unity would wait on such as a Coroutine
                // or a YieldInstruction, only waits until the next frame's coroutine pass.
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                return true;
            }
            return false;
        }

        // ---------- the frame step ----------
        static bool Live(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_awoken && mb.m_enabled && mb.m_gameObject.activeInHierarchy;
        }

        static void EnsureStarted(MonoBehaviour mb)
        {
            if (mb.m_started) return;
            mb.m_started = true;
            Send(mb, "Start");
        }

        /// <summary>One frame: Start, FixedUpdate, physics, mouse enter/exit, Update, coroutines,
        /// destroys, then a scene load if one was asked for.</summary>
        public static void Step()
        {
            frame++;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.deltaTime;
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour mb in all) if (Live(mb)) EnsureStarted(mb);
            // Unity runs FixedUpdate zero or more times per frame on its own fixed timestep, 0.02
            // s by default. Here it runs exactly once per step, and physics advances by deltaTime.
            foreach (MonoBehaviour mb in all) if (Live(mb) && mb.m_started) Send(mb, "FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            Physics2D.UpdateMouse();
            // Unlike Unity, no LateUpdate or OnGUI message is sent in a frame. Scripts added
            // during FixedUpdate or physics still get Start just before their first Update.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Live(mb)) { EnsureStarted(mb); Send(mb, "Update"); }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.m_destroyed || !co.owner.m_gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (!Advance(co)) coroutines.Remove(co);
            }
            FlushDestroys();
            Input.EndFrame();
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadSceneNow(s); }
        }

        /// <summary>Runs frames for the given number of seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        internal static void RequestScene(int index) { pendingScene = index; }

        /// <summary>Unloads the scene (all but DontDestroyOnLoad objects) and builds scene index.</summary>
        public static void LoadSceneNow(int index)
        {
            foreach (GameObject go in roots.ToArray()) if (!go.m_dontDestroy) QueueDestroy(go);
            FlushDestroys();
            activeScene = index;
            if (!sceneBuilders.TryGetValue(index, out Action builder)) throw new InvalidOperationException("no scene builder for build index " + index);
            deferredAwake = new List<Component>();
            try { builder(); }
            finally
            {
                List<Component> list = deferredAwake;
                deferredAwake = null;
                foreach (Component c in list) if (!c.m_destroyed && c.m_gameObject.activeInHierarchy) AwakeAndEnable(c);
            }
            FlushDestroys(); // what destroyed itself in Awake is gone before the first Start
        }

        // ---------- destroy ----------
        internal static void QueueDestroy(Object o) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list)
                {
                    if (o.m_destroyed) continue;
                    if (o is GameObject go) DestroyObject(go, true);
                    else if (o is Transform t) DestroyObject(t.m_gameObject, true);
                    else if (o is Component c) DestroyComponent(c);
                    else o.m_destroyed = true;
                }
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.m_awoken)
            {
                if (b.m_enabled && c.m_gameObject.activeInHierarchy) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            if (c is Collider2D col) Physics2D.Detach(col);
            c.m_destroyed = true;
            c.m_gameObject.m_components.Remove(c);
            Forget(c);
        }

        static void DestroyObject(GameObject go, bool top)
        {
            if (go.m_destroyed) return;
            if (top && go.activeInHierarchy) ActivationChanged(go, false);
            foreach (Transform child in go.m_transform.m_children.ToArray()) DestroyObject(child.m_gameObject, false);
            foreach (Component c in go.m_components.ToArray())
                if (c is Behaviour b && b.m_awoken) Send(b, "OnDestroy");
            go.m_destroyed = true;
            foreach (Component c in go.m_components) { c.m_destroyed = true; Forget(c); }
            if (top)
            {
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
                else roots.Remove(go);
            }
            objects.Remove(go);
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour mb) { behaviours.Remove(mb); coroutines.RemoveAll(co => co.owner == mb); }
            if (c is Collider2D col) Physics2D.colliders.Remove(col);
            if (c is Rigidbody2D rb) Physics2D.bodies.Remove(rb);
        }

        // ---------- Instantiate ----------
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            bool oldAsset = assetMode;
            assetMode = true; // build the copy quietly, then bring it to life
            GameObject copy;
            try { copy = CopyTree(source, map, pairs); }
            finally { assetMode = oldAsset; }
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            Transform root = copy.m_transform;
            if (parent != null) { root.m_parent = parent; parent.m_children.Add(root); }
            if (position.HasValue) root.position = position.Value;
            if (rotation.HasValue) root.rotation = rotation.Value;
            if (!assetMode)
            {
                MarkLive(copy, parent == null);
                List<Component> wake = new List<Component>();
                foreach ((Component _, Component to) in pairs) if (!(to is Transform)) { wake.Add(to); ComponentAddedLive(to); }
                if (deferredAwake != null) deferredAwake.AddRange(wake);
                else if (copy.activeInHierarchy) Walk(copy, c => AwakeAndEnable(c));
            }
            return (T)map[original];
        }

        static void ComponentAddedLive(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider2D col) Physics2D.colliders.Add(col);
            if (c is Rigidbody2D rb) Physics2D.bodies.Add(rb);
        }

        static void MarkLive(GameObject go, bool root)
        {
            go.m_isAsset = false;
            objects.Add(go);
            if (root) roots.Add(go);
            foreach (Transform t in go.m_transform.m_children) MarkLive(t.m_gameObject, false);
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(src.m_name);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            if (src.m_transform is RectTransform) go.AddComponent(typeof(RectTransform));
            Transform st = src.m_transform, dt = go.m_transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            map[st] = dt;
            pairs.Add((st, dt));
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = go;
                go.m_components.Add(n);
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                GameObject cc = CopyTree(child.m_gameObject, map, pairs);
                cc.m_transform.m_parent = dt;
                dt.m_children.Add(cc.m_transform);
            }
            return go;
        }

        static readonly HashSet<Type> coreTypes = new HashSet<Type> {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        // Copies what the engine would serialize: all state of engine components; the public and
        // [SerializeField] fields of game scripts. References into the copied tree point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !coreTypes.Contains(t); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized && !engine) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is string || v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) n.Add(CopyValue(e, map));
                return n;
            }
            Type type = v.GetType();
            if (!type.IsSerializable || v is Delegate) return v;
            object copy = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// As in Unity, the load happens later, at the end of the current Host.Step. A build index
        /// with no registered builder throws InvalidOperationException from that step, whereas
        /// Unity logs an error and stays in the current scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }
    }
}
