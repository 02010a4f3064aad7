// Stand-in for the Unity engine: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Holds only listeners added at run time; Unity's persistent listeners set in the
        /// Inspector have no counterpart here.
        /// </summary>
        List<Delegate> calls;

        protected void Add(Delegate d) => (calls ??= new List<Delegate>()).Add(d);
        protected void Remove(Delegate d) => calls?.Remove(d);
        public void RemoveAllListeners() => calls?.Clear();

        // Calls every listener on a snapshot; a listener that throws is reported and the rest still run.
        protected void Call(Action<Delegate> call)
        {
            if (calls == null) return;
            foreach (Delegate d in calls.ToArray())
            {
                try { call(d); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Call(d => ((UnityAction)d)());
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Call(d => ((UnityAction<T0>)d)(arg0));
    }
}
