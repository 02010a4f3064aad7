// Stand-in for the Unity engine: game objects, components and behaviours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool asset, kept;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        /// <summary>
        /// Objects built inside EngineHost.Prefab stay out of the scene list, so they get no
        /// messages and their roots are never active in hierarchy, unlike Unity, where a new
        /// GameObject always joins the scene.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            asset = Engine.makingAsset;
            Attach(new Transform());
            if (!asset) Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null ? !asset : transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.SyncTree(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is Transform t) transform = t;
        }

        internal void MakeRect()
        {
            if (transform is RectTransform) return;
            var old = transform;
            var r = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, p = old.p, children = old.children };
            foreach (var ch in r.children) ch.p = r;
            if (old.p is object) old.p.children[old.p.children.IndexOf(old)] = r;
            comps[comps.IndexOf(old)] = r;
            transform = r;
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t == typeof(RectTransform)) MakeRect();
                return transform;
            }
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (t.Namespace == "UnityEngine.UI" || t == typeof(Canvas)) MakeRect();
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            Engine.Sync(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is object; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }

        public void SendMessage(string methodName) => Send(methodName, null, false);
        public void SendMessage(string methodName, object value) => Send(methodName, value, true);
        /// <summary>
        /// Delivers to every undestroyed behaviour even when the object is inactive or the script
        /// is disabled, whereas Unity sends no messages to inactive objects.
        /// </summary>
        void Send(string m, object v, bool hasArg)
        {
            if (!Engine.Broadcast(this, m, v, hasArg)) Debug.LogError("SendMessage " + m + " has no receiver!");
        }

        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var g in Engine.objects)
            {
                if (!g.activeInHierarchy) continue;
                var t = g.transform;
                int i = parts.Length - 1;
                for (; i >= 0; i--, t = t.parent)
                    if (parts[i] == "" && i == 0 ? t is object : t is null || t.name != parts[i]) break;
                if (i < 0) return g;
            }
            return null;
        }
        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; Engine.Sync(this); }
        }
        public bool isActiveAndEnabled => _enabled && go is object && go.activeInHierarchy;
    }
}
