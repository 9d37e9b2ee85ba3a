/*
 * Runs all added work at the same time, then a set of finishing steps one after another. Execute
 * collects Running items into a list instead of the base queue. DoRunning starts each item as its
 * own coroutine and waits until none is still running. It then drains finishs in order, marks
 * itself Completed and leaves RunnableManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElsaFen.Datable;
using ElsaFen.Interface;

namespace ElsaFen.Execute
{
    public class ParallelRunnable : Runnable<object>
    {
        private Exception _ex;
        private List<Running> runnings = new List<Running>();
        private Queue<Running> finishs = new Queue<Running>();

        public override void Dispose()
        {
            runnings.Clear();
            runnings = null;
            finishs.Clear(); finishs = null;
            GC.SuppressFinalize(this);
        }

        protected override IEnumerator DoRunning()
        {
            for (int i = 0; i < runnings.Count; i++)
            {
                Client.Tools.StartCoroutine(OnStartRunnig(runnings[i]));
            }
            // Passes once every item is Completed or Canceled, and passes at once for an empty
            // list. A disposed Running keeps its state, so the check still works after
            // OnStartRunnig disposes it.
            yield return new WaitUntil(CheckCompleted);
            while (finishs.TryDequeue(out var running))
            {
                yield return OnStartRunnig(running);
            }
            state = RunState.Completed;
            // Removed straight away, without the short delay the base class waits.
            Singleton<RunnableManager>.instance.Remove(name);
        }

        IEnumerator OnStartRunnig(Running running)
        {
            if (running == null)
            {
                yield break;
            }
            yield return running.Runnable();
            running.Dispose();
        }

        protected override bool CheckCompleted()
        {
            if (state == RunState.Completed || state == RunState.Canceled)
            {
                return true;
            }
            return runnings.Find(x => x.state != RunState.Completed && x.state != RunState.Canceled) == null;
        }
        public override Runnable<object> Execute(Func<IEnumerator> func)
        {
            var running = new Running(func);
            runnings.Add(running);
            return this;
        }
        /// <summary>
        /// Finishing steps start only after all parallel work ends, and each one waits for the one
        /// before it.
        /// </summary>
        public ParallelRunnable DoFinish(Func<IEnumerator> action)
        {
            var running = new Running(action);
            finishs.Enqueue(running);
            return this;
        }
    }
}
