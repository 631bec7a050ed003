// Stand-in for Unity's UnityEngine.MonoBehaviour, Coroutine and the yield instructions: messages
// (Awake, Start, Update, ...) sent by reflection, coroutines and Invoke run on Host's game clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        // Runs the routine up to its first yield now; the rest on later frames. Null on an inactive object, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!go.activeInHierarchy)
            {
                Debug.Write($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Host.routines.Add(c);
            c.Step();
            return c;
        }

        // Stops the routine started with this very enumerator.
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            Host.StopRoutines(this, routine);
        }

        public void StopAllCoroutines() => Host.StopRoutines(this, null);

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.clock + time));

        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(c => c.target == this && c.method == methodName);

        public static void print(object message) => Debug.Log(message);

        internal void Enable()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (enabled && !destroyed) Send("OnEnable");
        }

        internal void Disable()
        {
            if (awoken && enabled) Send("OnDisable");
            Host.StopRoutines(this, null);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The most derived parameterless instance method of that name, public or private.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal bool Send(string message)
        {
            var m = Method(GetType(), message);
            if (m != null) Host.Guard(() => m.Invoke(this, null));
            return m != null;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    // Real time is the game clock here.
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { until = Host.clock + time; }
        public override bool keepWaiting => Host.clock + Host.Eps < until;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int yieldFrame;
        double due;
        Coroutine waitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator root) { this.owner = owner; this.root = root; stack.Push(root); }

        // Null or any other value waits one frame, WaitForSeconds until the game clock reaches it, a Coroutine until it ends.
        internal bool Due => !done && Host.frame > yieldFrame && Host.clock + Host.Eps >= due && (waitOn == null || waitOn.done);

        // Nested IEnumerators (including CustomYieldInstructions) run as sub-routines.
        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more = false;
                if (!Host.Guard(() => more = top.MoveNext())) break;
                if (done) break;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) break;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator sub) { stack.Push(sub); continue; }
                yieldFrame = Host.frame;
                due = y is WaitForSeconds w ? Host.clock + w.seconds : 0;
                waitOn = y as Coroutine;
                return;
            }
            done = true;
            Host.routines.Remove(this);
        }
    }
}
