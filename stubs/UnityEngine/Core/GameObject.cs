// Stand-in for UnityEngine's GameObject: named node with components, tag, layer, active state and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal static bool creatingAssets;
        internal readonly bool isAsset;
        internal bool live;
        internal bool dontDestroyOnLoad;
        internal bool activeSelfField = true;
        internal readonly List<Component> components = new List<Component>();

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        /// <summary>
        /// While creatingAssets is set, new GameObjects are made as assets that are never
        /// registered with PlayerLoop, so they get no lifecycle messages and Destroy refuses them;
        /// Unity has no such switch.
        /// </summary>
        public GameObject(string name) : this(name, creatingAssets, true) { }
        internal GameObject(string name, bool asset, bool register)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            if (!asset && register) PlayerLoop.Register(this);
        }

        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; (object)t != null; t = t.parentField)
                    if (!t.go.activeSelfField) return false;
                return true;
            }
        }
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            Lifecycle.ActiveChanged(this, was);
        }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Lifecycle.Added(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, l);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> l)
        {
            foreach (var c in g.components) if (c is T t) l.Add(t);
            foreach (var child in g.transform.children)
                if (includeInactive || child.go.activeSelfField) Collect(child.go, includeInactive, l);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; (object)t != null; t = t.parentField)
            {
                if (!t.go.activeInHierarchy) continue;
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in PlayerLoop.LiveObjects())
            {
                if (go.name != first || (rooted && (object)go.transform.parentField != null) || !go.activeInHierarchy) continue;
                if (slash < 0) return go;
                var t = go.transform.Find(path.Substring(slash + 1));
                if ((object)t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && Lifecycle.CallWithArg(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
