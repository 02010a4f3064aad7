// Stand-in for the Unity engine: the base object, destruction, search and Instantiate (deep copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string _name;
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject?.name : _name;
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }
        public HideFlags hideFlags { get; set; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a is null || b is null ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object o)
        {
            if (Alive(o) && !Engine.toDestroy.Contains(o)) Engine.toDestroy.Add(o);
        }
        public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);
        /// <summary>
        /// Any game object is marked here, root or child, while Unity keeps only root objects, or
        /// components on them, across loads and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (g is T gt) list.Add(gt);
                foreach (var c in g.comps) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

        static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // An object that is neither a game object nor a component is copied shallowly
                // here, so its reference fields, collections included, stay shared with the
                // original, whereas Unity copies its serialized data.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var copies = new List<GameObject>();
            foreach (var s in src.transform.Subtree())
            {
                var d = new GameObject(s.name) { tag = s.tag, layer = s.layer };
                if (s.transform is RectTransform) d.MakeRect();
                d.activeSelf = s.activeSelf;
                map[s] = d;
                map[s.transform] = d.transform;
                if (s != src) d.transform.Link((Transform)map[s.transform.parent]);
                foreach (var c in s.comps)
                {
                    if (c is Transform) continue;
                    var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    d.Attach(nc);
                    map[c] = nc;
                }
                copies.Add(d);
            }
            foreach (var kv in map)
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            var root = copies[0].transform;
            root.lp = pos ?? src.transform.position;
            root.lr = rot ?? src.transform.rotation;
            root.name = src.name + "(Clone)";
            foreach (var d in copies)
                foreach (var c in d.comps.ToArray()) Engine.Sync(c);
            return original is GameObject ? root.gameObject : map[original];
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (t.Assembly != typeof(Object).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            var t = v.GetType();
            if (v is Delegate del && del.Target is Object to && map.TryGetValue(to, out var nt) && del.GetInvocationList().Length == 1)
                return Delegate.CreateDelegate(t, nt, del.Method);
            if (v is Array a && a.Rank == 1)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) l.Add(CopyValue(x, map, depth));
                return l;
            }
            // Nested serializable classes are rebuilt only eight levels deep here and shared
            // beyond that, whereas Unity's serializer goes ten levels.
            if (depth < 8 && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !Engine.IsSystem(t.Assembly.GetName().Name))
            {
                var n2 = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n2, map, depth + 1);
                return n2;
            }
            // Any other reference, such as a dictionary or a class without [Serializable], is
            // shared with the clone here, whereas Unity skips such fields and the clone keeps its
            // own initial value.
            return v;
        }
    }
}
