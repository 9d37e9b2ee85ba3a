/*
 * Wraps one coroutine factory so it can be started once, waited on and cancelled. Runnable() moves
 * the state from None to Running, runs func on Client.Tools and yields until it ends, then marks
 * it Completed; a second call does nothing. Cancel stops the coroutine only while it is running.
 */
using System;
using System.Collections;
using UnityEngine;
using ElsaFen.Datable;
using ElsaFen.Interface;

namespace ElsaFen.Execute
{
    public class Running : IDisposable
    {
        public RunState state { get; private set; }
        private Coroutine coroutine;
        private Func<IEnumerator> func;
        public Running(Func<IEnumerator> func)
        {
            this.func = func;
            state = RunState.None;
        }

        public void Cancel()
        {
            if (state == RunState.Completed || state == RunState.Canceled)
            {
                return;
            }
            // Before start there is no coroutine to stop, so the state stays None and TryCancel
            // returns false.
            if (coroutine == null)
            {
                return;
            }
            state = RunState.Canceled;
            Client.Tools.StopCoroutine(coroutine);
        }

        public bool TryCancel()
        {
            Cancel();
            return state == RunState.Canceled;
        }
        public IEnumerator Runnable()
        {
            if (state != RunState.None)
            {
                yield break;
            }
            state = RunState.Running;
            coroutine = Client.Tools.StartCoroutine(func());

            yield return coroutine;

            state = RunState.Completed;
        }

        public void Dispose()
        {
            // State is kept, so owners can still see how the work ended after disposing it.
            coroutine = null;
            func = null;
        }
    }
}
