// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Positions compose by translation only; there is no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every GameObject is kept in Engine.objects, each with its own component list that starts
    /// with its Transform. Activity checks, lookups and Destroy all walk those lists. Each change
    /// that can bring a component to life (SetActive, AddComponent, reparenting) calls Engine.Wake.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        /// <summary>
        /// Destruction takes effect at once here, unlike Unity, which delays it until after the
        /// current update loop. A destroyed component is therefore already missing from
        /// GetComponent in the same frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!Alive(o)) return;
            var go = o as GameObject;
            if (go != null)
            {
                Engine.Remove(go);
                return;
            }
            var c = (Component)o;
            c.gameObject.components.Remove(c);
            Engine.Kill(c);
        }

        /// <summary>
        /// Only a GameObject can be cloned here, because any other Object fails the cast, unlike
        /// Unity, which also clones components.
        /// </summary>
        public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool self = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            self = value;
            Engine.Wake(this);
        }

        public void SetActiveRecursively(bool value)
        {
            foreach (var t in transform.Tree()) t.gameObject.self = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        /// <summary>
        /// Inactive children are included here, unlike Unity, whose GetComponentsInChildren without
        /// includeInactive skips them. Component.GetComponentInChildren below inherits this.
        /// </summary>
        public T[] GetComponentsInChildren<T>() { return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray(); }

        /// <summary>"/A/B/C" from a root, or a plain name anywhere; active objects only.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var g in Engine.objects)
            {
                if (g.name != parts[0] || !g.activeInHierarchy || (parts.Length > 1 && g.transform.parent != null)) continue;
                var t = parts.Length > 1 ? g.transform.Find(string.Join("/", parts.Skip(1))) : g.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>>();
        internal class Invocation
        {
            public string method;
            public float due, repeatRate;
        }

        internal readonly List<Invocation> invokes = new List<Invocation>();

        internal bool Ready { get { return !destroyed && enabled && awoken && gameObject.activeInHierarchy; } }

        public void Invoke(string method, float time) { InvokeRepeating(method, time, -1); }

        public bool IsInvoking(string method) { return invokes.Exists(i => i.method == method); }

        public void InvokeRepeating(string method, float time, float repeatRate)
        {
            invokes.Add(new Invocation { method = method, due = Time.time + time, repeatRate = repeatRate });
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add(new KeyValuePair<IEnumerator, float>(routine, Engine.ResumeAt(routine.Current)));
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        public Quaternion rotation { get { return new Quaternion(eulerAngles); } set { eulerAngles = value.eulerAngles; } }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position, e = eulerAngles;
                Detach();
                _parent = value;
                if (value != null) value.children.Add(this);
                position = p;
                eulerAngles = e;
                Engine.Wake(gameObject);
            }
        }

        internal void Detach()
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = null;
        }

        /// <summary>Finds a child by name or by an "A/B" path; inactive children included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        internal IEnumerable<Transform> Tree() { return new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree())); }
    }
}
