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
        private Coroutine enumerator;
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
            if (enumerator == null)
            {
                return;
            }
            state = RunState.Canceled;
            Client.Tools.StopCoroutine(enumerator);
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
            enumerator = Client.Tools.StartCoroutine(func());

            yield return enumerator;

            state = RunState.Completed;
        }

        public void Dispose()
        {
            enumerator = null;
            func = null;
        }
    }
}
