// Stand-in for the Unity engine: objects, game objects, components and behaviours, as plain state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Object {
        public string name;
        internal bool destroyed;

        // A destroyed object reads as null, as in the engine.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return !a && !b || ReferenceEquals(a, b) && a; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        /// <summary>
        /// Only GameObjects can be copied here, since any other Object fails the cast. The rotation
        /// is ignored and the copy keeps the same name, whereas Unity accepts any Object, applies
        /// the rotation and adds "(Clone)" to the name.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var map = new Dictionary<Object, Object>();
            var copy = ((GameObject)original).Copy(map);
            copy.transform.localPosition = position;
            // Links among the copied objects point at the copies.
            foreach (var component in map.Values.OfType<Component>()) {
                for (var t = component.GetType(); t != null; t = t.BaseType) {
                    foreach (var field in t.GetFields(Host.Members)) {
                        if (field.GetValue(component) is Object o && map.TryGetValue(o, out var linked)) {
                            field.SetValue(component, linked);
                        }
                    }
                }
            }
            copy.Awake();
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (obj) Host.destroys.Add((obj, Time.time + t)); }
        /// <summary>
        /// Takes only a GameObject, so passing a component throws here; Unity keeps the component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }

    public class GameObject : Object {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true, kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) {
            this.name = name;
            all.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        internal bool active { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.active); } }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        Component AddComponent(Type type) {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            }
            var c = Attach((Component)Activator.CreateInstance(type));
            if (active) Awake();
            return c;
        }

        Component Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Behaviours of an inactive object wake when it is first activated.
        internal void Awake() {
            foreach (var b in GetComponentsInChildren<MonoBehaviour>()) {
                if (Host.awoken.Add(b)) Host.Send(b, "Awake");
            }
        }

        internal GameObject Copy(Dictionary<Object, Object> map) {
            var copy = (GameObject)Clone();
            map[this] = copy;
            all.Add(copy);
            copy.components = components.Select(c => { var cc = (Component)c.Clone(); cc.gameObject = copy; map[c] = cc; return cc; }).ToList();
            copy.transform.children = new List<Transform>();
            copy.transform.parent = null;
            foreach (var child in transform.children) child.gameObject.Copy(map).transform.SetParent(copy.transform);
            return copy;
        }

        internal IEnumerable<GameObject> Tree() {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return Tree().Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToArray(); }

        /// <summary>
        /// No OnEnable or OnDisable message is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) {
            activeSelf = value;
            if (active) Awake();
        }

        /// <summary>The components of that type on every active object, as they stand now.</summary>
        internal static List<T> Active<T>() { return all.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToList(); }

        /// <summary>
        /// Matches the whole name only; Unity also takes a path with '/'.
        /// </summary>
        public static GameObject Find(string name) { return all.FirstOrDefault(g => g.active && g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return all.FirstOrDefault(g => g.active && g.tag == tag); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public void Invoke(string methodName, float time) { Host.invokes.Add((this, methodName, Time.time + time)); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }
        public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine, null); }
        public void StartCoroutine(string methodName) { Host.StartCoroutine(this, (IEnumerator)Host.Send(this, methodName), methodName); }
        public void StopCoroutine(string methodName) {
            foreach (var r in Host.routines.Where(r => r.owner == this && r.name == methodName)) r.stopped = true;
        }
        public void StopAllCoroutines() {
            foreach (var r in Host.routines.Where(r => r.owner == this)) r.stopped = true;
        }
    }

    public class Transform : Component {
        public Vector3 localPosition;
        internal Transform parent { get; set; }
        internal List<Transform> children = new List<Transform>();

        // World position: the parent's plus the local one; no rotation or scale.
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Keeps the local position, so the world position moves with the new parent, unlike Unity,
        /// whose SetParent(Transform) keeps the world position.
        /// </summary>
        public void SetParent(Transform p) {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform Find(string path) {
            Transform t = this;
            foreach (var part in path.Split('/')) {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform {
        public Rect rect;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
