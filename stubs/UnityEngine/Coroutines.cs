// Stand-in for the Unity engine: coroutines and what they yield. Renders nothing; runs scripts frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return this.keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// In Unity, Coroutine is an opaque handle with no members. Here the handle itself holds the
    /// routine and its stack of nested enumerators, and the host resumes it through Step.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int frame;
        object waitFor;
        double until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            this.stack.Push(routine);
        }

        internal bool Ready()
        {
            if (this.waitFor is Coroutine)
            {
                return ((Coroutine)this.waitFor).done;
            }
            if (this.waitFor is AsyncOperation)
            {
                return ((AsyncOperation)this.waitFor).isDone;
            }
            return Engine.Due(this.until);
        }

        internal void Step()
        {
            this.frame = Time.frameCount;
            this.waitFor = null;
            this.until = double.MinValue;
            while (!this.done)
            {
                IEnumerator top = this.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    this.Stop();
                    return;
                }
                if (this.done)
                {
                    return;
                }
                if (!more)
                {
                    this.stack.Pop();
                    if (this.stack.Count == 0)
                    {
                        this.Stop();
                        foreach (Coroutine waiting in Engine.coroutines.Where(c => c.waitFor == this).ToArray())
                        {
                            waiting.Step();
                        }
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    this.stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds)
                {
                    this.until = Time.now + ((WaitForSeconds)current).seconds;
                }
                else if (current is Coroutine || current is AsyncOperation)
                {
                    this.waitFor = current;
                }
                return;
            }
        }

        internal void Stop()
        {
            this.done = true;
            Engine.coroutines.Remove(this);
        }
    }
}
