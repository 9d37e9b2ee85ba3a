// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitUntil, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal bool stopped;
        internal bool atEndOfFrame;
        private object waitFor;
        private int resumeFrame;
        private float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Wait(object current)
        {
            waitFor = current;
            atEndOfFrame = current is WaitForEndOfFrame;
            resumeFrame = Time.frameCount + (atEndOfFrame ? 0 : 1);
            if (current is WaitForSeconds s)
            {
                resumeTime = Time.time + s.seconds;
            }
        }

        internal bool Ready()
        {
            if (Time.frameCount < resumeFrame)
            {
                return false;
            }
            switch (waitFor)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeTime;
                case Coroutine other:
                    return other.done && !other.stopped;
                case AsyncOperation op:
                    return op.isDone;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Ready has no case for this type, so it resumes like a null yield, after Update on the next
    /// frame; Unity resumes it after the next physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => predicate();
    }

    /// <summary>An operation the player loop polls each frame; `completed` is raised on the main thread once isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;
        private bool raised;
        private bool _done;

        public AsyncOperation()
        {
            EngineLoop.RegisterOperation(this);
        }

        public virtual bool isDone => _done;
        /// <summary>
        /// Progress jumps from 0 to 1 here, while Unity reports values in between as the work goes
        /// on.
        /// </summary>
        public virtual float progress => isDone ? 1f : 0f;
        /// <summary>
        /// This flag is stored, but nothing shown reads it, so the operation still completes when
        /// it is false; in Unity a scene load holds at 0.9 progress with isDone false until the
        /// flag is set.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        internal void SetDone()
        {
            _done = true;
        }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (raised)
                {
                    value(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove => _completed -= value;
        }

        internal void RaiseCompleted()
        {
            raised = true;
            _completed?.Invoke(this);
        }
    }
}
