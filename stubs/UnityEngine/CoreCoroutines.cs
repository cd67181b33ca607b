// Stand-in for the Unity engine: coroutines, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
        public WaitForFixedUpdate() { }
    }

    // Driven like a nested IEnumerator: the coroutine waits a frame at a time while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_WaitTime;
        float m_WaitUntil = -1f;

        public WaitForSecondsRealtime(float time) { m_WaitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + m_WaitTime;
                // Lets the wait end up to 1e-5 seconds before the set time, where Unity's own
                // WaitForSecondsRealtime compares the clock with the end time and no margin.
                if (Time.realtimeSinceStartup + 1e-5f < m_WaitUntil) return true;
                m_WaitUntil = -1f;
                return false;
            }
        }

        public override void Reset() { m_WaitUntil = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Coroutine, Async }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int waitFrame;
        internal double waitUntil;
        internal object waitFor;
        List<Coroutine> m_Waiters;   // coroutines that yielded this one

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        // Is the coroutine ready to go on in this phase of the frame?
        internal bool Ready(Wait phase)
        {
            switch (wait)
            {
                case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
                case Wait.FixedUpdate: return phase == Wait.FixedUpdate;
            }
            if (phase != Wait.Frame || Time.s_FrameCount <= waitFrame) return false;
            switch (wait)
            {
                case Wait.Seconds: return Time.s_Time + 1e-5 >= waitUntil;
                case Wait.Coroutine: return ((Coroutine)waitFor).done;
                case Wait.Async: return ((AsyncOperation)waitFor).isDone;
                default: return true;
            }
        }

        // A coroutine that yielded this one goes on as soon as this one ends, as in Unity.
        void ResumeWaiters()
        {
            if (m_Waiters == null) return;
            List<Coroutine> waiters = m_Waiters;
            m_Waiters = null;
            foreach (Coroutine w in waiters)
            {
                if (w.done || w.wait != Wait.Coroutine || w.waitFor != this) continue;
                if (w.owner.destroyed || !w.owner.m_GameObject.activeInHierarchy) { w.done = true; continue; }
                w.Advance();
            }
        }

        // Runs the coroutine until its next yield and records what it waits for.
        internal void Advance()
        {
            int guard = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Engine.LogException(e, owner, "coroutine " + (methodName ?? top.GetType().Name));
                    done = true;
                    return;
                }
                if (done) return; // stopped from inside
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        ResumeWaiters();
                    }
                    continue;
                }
                object y = top.Current;
                waitFrame = Time.s_FrameCount;
                if (y == null) wait = Wait.Frame;
                else if (y is WaitForSeconds ws)
                {
                    wait = Wait.Seconds;
                    waitUntil = Time.s_Time + ws.m_Seconds;
                }
                else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
                else if (y is WaitForFixedUpdate) wait = Wait.FixedUpdate;
                else if (y is Coroutine c)
                {
                    wait = Wait.Coroutine;
                    waitFor = c;
                    if (!c.done) (c.m_Waiters ?? (c.m_Waiters = new List<Coroutine>())).Add(this);
                }
                else if (y is AsyncOperation op)
                {
                    wait = Wait.Async;
                    waitFor = op;
                }
                else if (y is IEnumerator nested)
                {
                    if (++guard > 100000) { wait = Wait.Frame; return; }
                    stack.Push(nested);
                    continue;
                }
                else wait = Wait.Frame;
                return;
            }
        }
    }
}
