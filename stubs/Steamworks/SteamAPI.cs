// Stand-in for the Steam client library: start-up and the queue of results handed out by RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        static readonly List<Action> pending = new List<Action>();
        static ulong lastCall;

        internal static bool Initialized { get; private set; }

        static bool Off => Environment.GetEnvironmentVariable("STEAM_OFF") == "1";

        public static bool Init()
        {
            // Whether Steam starts depends only on the STEAM_OFF environment variable here, not on
            // a running Steam client as in the real library.
            Initialized = !Off;
            return Initialized;
        }

        public static void Shutdown()
        {
            Initialized = false;
            pending.Clear();
        }

        public static bool IsSteamRunning() => !Off;

        public static void RunCallbacks()
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var deliver in due)
                deliver();
        }

        internal static SteamAPICall_t Call<T>(T result)
        {
            if (!Initialized)
                return new SteamAPICall_t(0);
            var call = new SteamAPICall_t(++lastCall);
            pending.Add(() => CallResult<T>.Deliver(call, result));
            return call;
        }

        internal static void Post<T>(T result)
        {
            if (Initialized)
                pending.Add(() => Callback<T>.Deliver(result));
        }
    }

    public class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        static readonly Dictionary<ulong, CallResult<T>> waiting = new Dictionary<ulong, CallResult<T>>();
        APIDispatchDelegate func;
        ulong call;

        public CallResult(APIDispatchDelegate func = null)
        {
            this.func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T>(func);

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
                this.func = func;
            if (waiting.TryGetValue(call, out var old) && old == this)
                waiting.Remove(call);
            call = hAPICall.m_SteamAPICall;
            if (call != 0)
                waiting[call] = this;
        }

        internal static void Deliver(SteamAPICall_t hAPICall, T result)
        {
            if (!waiting.Remove(hAPICall.m_SteamAPICall, out var target))
                return;
            target.call = 0;
            // The I/O-failure flag is always false here, while the real library sets it when the
            // call failed.
            target.func?.Invoke(result, false);
        }
    }

    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<DispatchDelegate> registered = new List<DispatchDelegate>();

        public static Callback<T> Create(DispatchDelegate func)
        {
            registered.Add(func);
            return new Callback<T>();
        }

        internal static void Deliver(T result)
        {
            foreach (var func in registered.ToArray())
                func(result);
        }
    }
}
