// The engine's stand-in (not Unity): the object model (Object, GameObject, Component, Transform,
// MonoBehaviour with its messages and coroutines), only the members that src/ uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value ?? ""; }

        // Unity's null check: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.pendingDestroy.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        internal virtual void OnDestroyObject() { destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _active = true;
        internal string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }
        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any number is stored here, while Unity logs an error for a layer outside the range 0 to
        /// 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            if (destroyed) return null;
            if (typeof(T) == typeof(RectTransform)) return (T)(Component)Engine.MakeRect(this);
            foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
                if (FindComponent(r.type) == null && typeof(Component).IsAssignableFrom(r.type)) Add(r.type);   // a type that is no component is not added
            return (T)Add(typeof(T));
        }
        Component FindComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        Component Add(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
            return c;
        }
        public T GetComponent<T>() where T : class
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }
        public void SetActive(bool value)
        {
            if (value == _active) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy) Engine.HierarchyActiveChanged(this, !was);
        }
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform; bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.gameObject.name == parts[i]; }
                if (ok && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject?.name; set { if (gameObject != null) gameObject.name = value; } }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws a UnityException when the tag
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject?.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && mb.awoken)
                    mb.Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _lp, _ls = Vector3.one;
        Quaternion _lr = Quaternion.identity;
        public bool hasChanged { get; set; } = true;

        void Changed() { hasChanged = true; foreach (var c in children) c.Changed(); }

        public Transform parent
        {
            get => _parent;
            set
            {
                if (value == _parent || value == this) return;
                // Unity keeps the world pose when parenting through this property.
                Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
                bool was = gameObject.activeInHierarchy;
                SetParentRaw(value);
                rotation = wr; position = wp;
                Vector3 ps = _parent != null ? _parent.lossyScale : Vector3.one;
                _ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                Changed();
                if (was != gameObject.activeInHierarchy) Engine.HierarchyActiveChanged(gameObject, !was);
            }
        }
        static float Div(float a, float b) => Math.Abs(b) < 1e-8f ? a : a / b;
        internal void SetParentRaw(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }
        internal void CopyFrom(Transform t)
        {
            _lp = t._lp; _lr = t._lr; _ls = t._ls;
            SetParentRaw(t._parent); t.SetParentRaw(null);
            foreach (var c in t.children.ToArray()) c.SetParentRaw(this);
        }
        internal IEnumerable<Transform> Children => children;

        public Vector3 localPosition { get => _lp; set { _lp = value; Changed(); } }
        public Quaternion localRotation { get => _lr; set { _lr = value; Changed(); } }
        public Vector3 localScale { get => _ls; set { _ls = value; Changed(); } }
        public Vector3 localEulerAngles { get => _lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Quaternion rotation
        {
            get => _parent == null ? _lr : _parent.rotation * _lr;
            set => localRotation = _parent == null ? value : _parent.rotation.inverse * value;
        }
        public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);
        public Vector3 position
        {
            get => _parent == null ? _lp : _parent.TransformPoint(_lp);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 l = _lp + _lr * Vector3.Scale(_ls, p);
            return _parent == null ? l : _parent.TransformPoint(l);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = _lr.inverse * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - _lp);
            return new Vector3(Div(v.x, _ls.x), Div(v.y, _ls.y), Div(v.z, _ls.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 euler) => localRotation = _lr * Quaternion.Euler(euler);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(Vector3 v) => position += rotation * v;
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        internal Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin
        {
            get => (Vector2)localPosition - Mul(sizeDelta, pivot);
            set { Vector2 d = value - offsetMin; sizeDelta -= d; localPosition += (Vector3)Mul(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => (Vector2)localPosition + Mul(sizeDelta, Vector2.one - pivot);
            set { Vector2 d = value - offsetMax; sizeDelta += d; localPosition += (Vector3)Mul(d, pivot); }
        }
        static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
        /// <summary>
        /// The size here is sizeDelta alone, and anchors and parent size are ignored. In Unity the
        /// size also adds the anchor span times the parent's size, so the two agree only when
        /// anchorMin equals anchorMax.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) => Debug.Log(message);

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (messages)
            {
                if (messages.TryGetValue((type, name), out var m)) return m;
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == name);
                return messages[(type, name)] = m;
            }
        }
        // Calls a message (private ones too); an exception is logged, as Unity does, and the frame goes on.
        internal void Send(string message, params object[] args)
        {
            var m = FindMethod(GetType(), message);
            if (m == null || m.GetParameters().Length > args.Length) return;
            try { if (m.Invoke(this, m.GetParameters().Length == 0 ? null : args) is IEnumerator e) Start(e, message); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal void Activate()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (enabled && !destroyed && gameObject.activeInHierarchy) Send("OnEnable");
        }
        internal bool Runs => !destroyed && enabled && awoken && gameObject != null && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            IEnumerator e;
            try { e = (IEnumerator)m.Invoke(this, args); }
            catch (TargetInvocationException x) { Debug.LogException(x.InnerException); return null; }
            return Start(e, methodName);
        }
        public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);
        Coroutine Start(IEnumerator routine, string name)
        {
            // Starting a coroutine on an inactive or missing game object returns null here with no
            // message, while Unity logs an error saying the coroutine couldn't be started because
            // the game object is inactive.
            if (routine == null || destroyed || gameObject == null || !gameObject.activeInHierarchy) return null;
            var c = new Coroutine(this, routine, name);
            coroutines.Add(c);
            c.MoveNext();
            return c;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.ToArray()) if (c.name == methodName) c.Stop();
        }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string name;
        internal bool done;
        Func<bool> wait;      // resume when this returns true
        int frame;            // `yield return null` resumes on a later frame

        internal Coroutine(MonoBehaviour owner, IEnumerator e, string name) { this.owner = owner; this.name = name; stack.Push(e); }
        internal void Stop() { done = true; owner.coroutines.Remove(this); }
        internal bool Ready => !done && (wait == null ? Time.frameCount > frame : wait());

        internal void MoveNext()
        {
            wait = null;
            while (!done)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogException(x); Stop(); return; }
                if (!more) { stack.Pop(); if (stack.Count == 0) { Stop(); return; } continue; }
                object y = e.Current;
                frame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w: float until = Time.time + w.seconds; wait = () => Time.time >= until; return;
                    case WWW www: wait = () => www.isDone; return;
                    case Coroutine c: wait = () => c.done; return;
                    case IEnumerator inner: stack.Push(inner); continue;
                    default: return; // null or anything else: next frame
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
