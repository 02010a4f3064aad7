// Stand-in for the Unity engine: the host API, the frame loop, scenes and script messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
        public static void Start(string entry, string prefsPath)
        {
            Engine.Reset();
            PlayerPrefs.Load(prefsPath);
            // Runs each parameterless static method marked RuntimeInitializeOnLoadMethod once per
            // process, before the entry scene is built, whatever load type the attribute names;
            // Unity's default load type runs them after the first scene has loaded.
            Engine.RunInitMethods();
            Engine.Load(entry);
        }
        public static void Frame() => Engine.Frame();
        public static void LoadScene(string name) => Engine.Load(name);
        public static GameObject Prefab(string name, params Type[] components)
        {
            Engine.makingAsset = true;
            try { return new GameObject(name, components); }
            finally { Engine.makingAsset = false; }
        }
        public static void Press(KeyCode key) => Input.keys.presses.Add(key);
        public static void Hold(KeyCode key) => Input.keys.holds.Add(key);
        public static void Release(KeyCode key) => Input.keys.holds.Remove(key);
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void SetMouse(float x, float y) => Input.mouse = new Vector3(x, y, 0);
        public static void MouseDown(int button) { Input.buttons.holds.Add(button); Input.buttons.presses.Add(button); }
        public static void MouseUp(int button) => Input.buttons.holds.Remove(button);
        public static void Focus(bool focused) => Engine.focus.Add(focused);
        public static void Quit() => PlayerPrefs.Save();
    }

    internal static class Engine
    {
        internal class Invocation { internal MonoBehaviour owner; internal string name; internal double due; }

        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<bool> focus = new List<bool>();
        internal static bool building, makingAsset;
        internal static string sceneName = "", pendingLoad;
        internal static AsyncOperation pendingOp;
        static GameObject mouseTarget;
        static bool initDone;

        internal static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent is null) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); focus.Clear();
            building = makingAsset = false;
            sceneName = "";
            pendingLoad = null;
            pendingOp = null;
            mouseTarget = null;
            Time.Reset();
            Input.Reset();
            Physics2D.pairs.Clear();
            // Every start sets a 1080 by 1920 windowed screen and the invariant culture, whereas
            // Unity takes the screen from the device and leaves the culture alone.
            Screen.SetResolution(1080, 1920, false);
            AudioListener.pause = false;
            Cursor.visible = true;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        internal static bool IsSystem(string n) =>
            n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";

        internal static void RunInitMethods()
        {
            if (initDone) return;
            initDone = true;
            var seen = new HashSet<string>();
            var todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            var found = new List<Assembly>();
            while (todo.Count > 0)
            {
                var a = todo.Dequeue();
                if (IsSystem(a.GetName().Name) || !seen.Add(a.FullName)) continue;
                found.Add(a);
                foreach (var r in a.GetReferencedAssemblies())
                    if (!IsSystem(r.Name)) try { todo.Enqueue(Assembly.Load(r)); } catch (Exception) { }
            }
            foreach (var a in found)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    if (!t.ContainsGenericParameters)
                        foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && m.GetParameters().Length == 0)
                                Call(null, m, null);
            }
        }

        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            foreach (var g in objects.ToArray())
                if (g.transform.parent is null && !g.kept) DestroyNow(g);
            Physics2D.pairs.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            sceneName = name;
            building = true;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { building = false; }
            foreach (var g in objects.ToArray())
                foreach (var c in g.comps.ToArray()) Sync(c);
        }

        /// <summary>
        /// Runs exactly one FixedUpdate and one physics step per frame, and none while timeScale is
        /// 0, where Unity runs as many fixed steps as the elapsed time needs; end-of-frame
        /// coroutines resume right after LateUpdate, with no rendering in between.
        /// </summary>
        internal static void Frame()
        {
            Time.Advance();
            Input.Step();
            var f = focus.ToArray();
            focus.Clear();
            foreach (var v in f)
                foreach (var mb in Behaviours()) if (mb.isActiveAndEnabled) Send(mb, "OnApplicationFocus", v, true);
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in Behaviours())
                    if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = any = true; Send(mb, "Start"); }
            }
            if (Time.timeScale > 0)
            {
                Time.inFixed = true;
                Each("FixedUpdate");
                Time.inFixed = false;
                Physics2D.Step();
            }
            Mouse();
            Each("Update");
            foreach (var i in invokes.ToArray())
                if (i.due <= Time.t && invokes.Remove(i) && !i.owner.destroyed) Send(i.owner, i.name);
            Resume(false);
            Each("LateUpdate");
            Resume(true);
            var d = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (var o in d) DestroyNow(o);
            if (pendingLoad != null)
            {
                var n = pendingLoad;
                var op = pendingOp;
                pendingLoad = null;
                pendingOp = null;
                Load(n);
                if (op != null) op.isDone = true;
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects) foreach (var c in g.comps) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static void Each(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, message);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.Kill();
                else if (co.Ready(endOfFrame)) Coroutine.Step(co);
            }
        }

        /// <summary>
        /// Picks the active object lowest in z whose enabled Collider2D covers the click, not a
        /// physics raycast as in Unity, and sends only OnMouseDown and OnMouseUp, never
        /// OnMouseDrag, OnMouseEnter, OnMouseExit or OnMouseUpAsButton.
        /// </summary>
        static void Mouse()
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = null;
                var cam = Camera.main;
                if (cam != null)
                {
                    Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
                    float best = float.MaxValue;
                    foreach (var g in objects)
                        if (g.activeInHierarchy && g.transform.position.z < best && g.comps.Any(c => c is Collider2D k && k.enabled && k.OverlapPoint(p)))
                        {
                            best = g.transform.position.z;
                            mouseTarget = g;
                        }
                }
                if (mouseTarget != null) Broadcast(mouseTarget, "OnMouseDown", null, false);
            }
            if (Input.GetMouseButtonUp(0) && mouseTarget != null)
            {
                var t = mouseTarget;
                mouseTarget = null;
                Broadcast(t, "OnMouseUp", null, false);
            }
        }

        internal static void SyncTree(GameObject root)
        {
            foreach (var g in root.transform.Subtree())
                foreach (var c in g.comps.ToArray()) Sync(c);
            foreach (var co in coroutines.ToArray())
                if (!co.owner.gameObject.activeInHierarchy) co.Kill();
        }

        // Sends Awake / OnEnable / OnDisable as the behaviour's state requires.
        internal static void Sync(Component c)
        {
            if (building || c.destroyed || !(c is MonoBehaviour mb)) return;
            if (mb.gameObject.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool on = mb.isActiveAndEnabled && !mb.destroyed;
            if (on != mb.enabledSent)
            {
                mb.enabledSent = on;
                Send(mb, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                var all = go.transform.Subtree();
                foreach (var g in all) foreach (var c in g.comps.ToArray()) End(c);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.comps) c.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.Link(null);
            }
            else if (o is Component c && !(o is Transform))
            {
                End(c);
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void End(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb.enabledSent) { mb.enabledSent = false; Send(mb, "OnDisable"); }
            if (mb.awoken) Send(mb, "OnDestroy");
            invokes.RemoveAll(i => i.owner == mb);
            foreach (var co in coroutines.ToArray()) if (co.owner == mb) co.Kill();
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        // The method a message of that name reaches on the script type (its bases too, any visibility).
        internal static MethodInfo Pick(Type type, string name, bool hasArg, object arg)
        {
            if (!methods.TryGetValue((type, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
                methods[(type, name)] = found = list.ToArray();
            }
            MethodInfo none = null;
            foreach (var m in found)
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) none ??= m;
                else if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
            }
            return none;
        }

        internal static object Call(object target, MethodInfo m, object arg)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (Exception e) { Report(e); return null; }
        }

        // Calls a message on one behaviour (an IEnumerator result runs as a coroutine); false when it has no such method.
        internal static bool Send(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            var m = Pick(mb.GetType(), name, hasArg, arg);
            if (m == null) return false;
            if (Call(mb, m, arg) is IEnumerator e) mb.StartCoroutine(e);
            return true;
        }

        internal static bool Broadcast(GameObject go, string name, object arg, bool hasArg)
        {
            bool any = false;
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= Send(mb, name, arg, hasArg);
            return any;
        }

        /// <summary>
        /// Writes the innermost exception's type, its message and the first line of its stack trace
        /// to standard output, not to a Unity log.
        /// </summary>
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            var line = e.StackTrace?.Split('\n')[0].Trim();
            if (!string.IsNullOrEmpty(line)) Console.WriteLine("  " + line);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.pendingLoad = sceneName;
            else Engine.Load(sceneName);
        }
    }
}
