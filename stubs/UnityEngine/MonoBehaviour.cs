// Stand-in for the Unity engine: script behaviours, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, enabledSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartByName(methodName, null, false);
        public Coroutine StartCoroutine(string methodName, object value) => StartByName(methodName, value, true);

        Coroutine StartByName(string name, object value, bool hasArg)
        {
            if (!Runnable()) return null;
            var m = Engine.Pick(GetType(), name, hasArg, value);
            if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
            return Engine.Call(this, m, value) is IEnumerator e ? Begin(e, name) : null;
        }

        bool Runnable()
        {
            if (gameObject.activeInHierarchy) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }

        Coroutine Begin(IEnumerator routine, string name)
        {
            if (!Runnable()) return null;
            var co = new Coroutine { owner = this, name = name, root = routine };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Coroutine.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Kill(); }
        public void StopCoroutine(IEnumerator routine) => Stop(c => c.root == routine);
        public void StopCoroutine(string methodName) => Stop(c => c.name == methodName);
        public void StopAllCoroutines() => Stop(c => true);
        void Stop(Predicate<Coroutine> match)
        {
            foreach (var c in Engine.coroutines.ToArray()) if (c.owner == this && match(c)) c.Kill();
        }

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, due = Time.t + time });
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.name == methodName);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { until = Time.ut + time; }
        public override bool keepWaiting => Time.ut < until;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress stays at a fixed 0.9 until isDone here, whereas Unity reports the operation's
        /// actual progress as it goes.
        /// </summary>
        public float progress => isDone ? 1 : 0.9f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;

        internal void Kill()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (endOfFrame || wait is WaitForEndOfFrame) return endOfFrame && wait is WaitForEndOfFrame;
            if (frame >= Time.frameCount) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.t >= until;
                case Coroutine c: return c.done;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); co.Kill(); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.Kill();
                    foreach (var w in Engine.coroutines.ToArray()) if (w.wait == co && !w.done) Step(w);
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                if (y is Coroutine c && c.done) continue;
                co.wait = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds ws) co.until = Time.t + ws.seconds;
                return;
            }
        }
    }
}
