/*
 * Base for the coroutine tasks: a Runnable<T> holds a result or an exception, a queue of Running
 * steps and a RunState. The constructor schedules Waitting after 0.01 s, and Waitting starts
 * DoRunning once. Steps queued by Execute before then run one after another. The runnable then
 * turns Completed and asks RunnableManager to remove it by name. Runnable is the object-typed
 * form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElsaFen.Datable;
using ElsaFen.Interface;

namespace ElsaFen.Execute
{
    public class Runnable : Runnable<object>, IRunning
    {
    }
    public class Runnable<T> : IRunning
    {
        public T result { get; protected set; }
        public RunState state { get; internal set; }
        public string name { get; set; }
        private Exception exception;
        private Queue<Running> taskList = new Queue<Running>();
        private Coroutine coroutine;

        public Runnable()
        {
            // Steps queued right after construction are picked up automatically. A step queued
            // after DoRunning has drained the queue does not run.
            Client.Tools.Wait(0.01f, () => { Client.Tools.StartCoroutine(Waitting()); });
        }

        public Runnable<T> SetResult(T result)
        {
            this.result = result;
            return this;
        }

        /// <summary>
        /// Stores the failure apart from result and leaves state unchanged.
        /// </summary>
        public Runnable<T> SetResult(Exception exception)
        {
            this.exception = exception;
            return this;
        }
        public virtual bool EnsureExecutedSuccessful()
        {
            if (exception == null)
            {
                return true;
            }
            Client.Console.WriteError(exception);
            return false;
        }

        public virtual void Dispose()
        {
            taskList.Clear();
            result = default;
            exception = null;
            if (coroutine != null)
            {
                Client.Tools.StopCoroutine(coroutine);
            }
            coroutine = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the first call starts DoRunning. Every caller, first or later, waits until the
        /// state is Completed or Canceled.
        /// </summary>
        public virtual IEnumerator Waitting()
        {
            if (state == RunState.None)
            {
                state = RunState.Running;
                coroutine = Client.Tools.StartCoroutine(DoRunning());
            }
            yield return new WaitUntil(CheckCompleted);
        }
        protected virtual bool CheckCompleted()
        {
            return state == RunState.Completed || state == RunState.Canceled;
        }
        protected virtual IEnumerator DoRunning()
        {
            // Stops early if state leaves Running, and any remaining steps are then skipped.
            while (state == RunState.Running && taskList.TryDequeue(out var task))
            {
                yield return task.Runnable();
                task.Dispose();
            }
            state = RunState.Completed;
            coroutine = null;
            // Removal calls Dispose, which resets result to default. Callers need to read result
            // within about 0.1 s of completion.
            Client.Tools.Wait(0.1f, RemoveThisRunnable);
        }

        private void RemoveThisRunnable()
        {
            Singleton<RunnableManager>.instance.Remove(name);
        }

        public virtual Runnable<T> Execute(Func<IEnumerator> func)
        {
            Running running = new Running(func);
            taskList.Enqueue(running);
            return this;
        }

    }
}
