// Stand-in for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds and AsyncOperation, and for Unity's
// coroutine/Invoke scheduler (Unity engine, not available here). A coroutine runs at once up to its first
// yield, then once per frame after Update (Host.Step) when what it waits for is over: null = the next frame,
// WaitForSeconds = scaled time, a Coroutine = until it ends, an AsyncOperation = until isDone, a nested
// IEnumerator = runs inside it until it ends. Coroutines stop when their object is destroyed or deactivated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float waitUntil;
        internal bool done;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    /// <summary>
    /// Only isDone and progress are modelled; Unity's AsyncOperation also has priority and
    /// allowSceneActivation, which this stub lacks.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        internal AsyncOperation() { }
        internal static AsyncOperation Done() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public float due, rate;
            public bool cancelled;
        }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal static void Reset()
        {
            foreach (Coroutine c in running) c.done = true;
            running.Clear();
            invokes.Clear();
        }

        // ---------------- coroutines ----------------
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
            if (owner.go is null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static Coroutine Start(MonoBehaviour owner, string methodName, bool hasArg, object value)
        {
            MethodInfo m = Engine.Choose(Engine.Methods(owner.GetType(), methodName), hasArg, value);
            IEnumerator routine = null;
            if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                try { routine = (IEnumerator)m.Invoke(owner, m.GetParameters().Length == 1 ? new[] { value } : null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            }
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Start(owner, routine, methodName);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in running.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; running.Remove(c); }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            for (int i = running.Count - 1; i >= 0; i--)
                if (running[i].owner == (object)owner) { running[i].done = true; running.RemoveAt(i); }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
                if (y is Coroutine other && !other.done) other.waiters.Add(c);
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            foreach (Coroutine w in c.waiters.ToArray())
                if (!w.done && w.wait == c && Object.Alive(w.owner)) Advance(w);
            c.waiters.Clear();
        }

        static bool Ready(Coroutine c)
        {
            object y = c.wait;
            if (y is WaitForSeconds) return Time.frameCount > c.waitFrame && Time.time >= c.waitUntil;
            if (y is Coroutine other) return other.done;
            if (y is AsyncOperation op) return op.isDone;
            return Time.frameCount > c.waitFrame;
        }

        internal static void TickCoroutines()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (!Object.Alive(c.owner) || !c.owner.go.activeInHierarchy) { c.done = true; running.Remove(c); continue; }
                if (Ready(c)) Advance(c);
            }
        }

        // ---------------- Invoke ----------------
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            MethodInfo m = null;
            foreach (MethodInfo mi in Engine.Methods(owner.GetType(), name))
                if (mi.GetParameters().Length == 0) { m = mi; break; }
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { owner = owner, name = name, method = m, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            for (int i = invokes.Count - 1; i >= 0; i--)
                if (invokes[i].owner == (object)owner && (name == null || invokes[i].name == name))
                {
                    invokes[i].cancelled = true;
                    invokes.RemoveAt(i);
                }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in invokes)
                if (e.owner == (object)owner && (name == null || e.name == name)) return true;
            return false;
        }

        internal static void TickInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (!Object.Alive(e.owner)) { invokes.Remove(e); continue; }
                int guard = 0;
                while (!e.cancelled && Time.time >= e.due && guard++ < 1000)
                {
                    if (e.rate < 0f) { e.cancelled = true; invokes.Remove(e); }
                    else e.due += e.rate > 0f ? e.rate : 0.0001f;
                    Engine.Invoke(e.owner, e.method, null);
                    if (!Object.Alive(e.owner)) { e.cancelled = true; invokes.Remove(e); }
                }
            }
        }
    }
}
