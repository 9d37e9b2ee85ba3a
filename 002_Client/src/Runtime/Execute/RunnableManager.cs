/*
 * Registry of named runnables. TryGetOrCreate returns an existing runnable or creates one under
 * the key, and Remove disposes and forgets it. The From helpers create runnables under fresh GUID
 * keys. Each one holds a given value or exception and completes with no steps, so callers can wait
 * on an outcome that is already known.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElsaFen.Datable;
using ElsaFen.Interface;

namespace ElsaFen.Execute
{
    sealed class RunnableManager : Singleton<RunnableManager>
    {
        private Dictionary<string, IRunning> runnables = new Dictionary<string, IRunning>();

        /// <summary>
        /// True means the caller got an existing instance. False means a new one was made through
        /// its parameterless constructor and registered. If the stored runnable has another type,
        /// the cast throws InvalidCastException.
        /// </summary>
        public bool TryGetOrCreate<T>(string key, out T result) where T : IRunning
        {
            // Empty keys throw here, matching Remove, which ignores them.
            if (key.IsNullOrEmpty())
            {
                throw new ArgumentNullException("key");
            }
            if (runnables.TryGetValue(key, out IRunning val))
            {
                result = (T)val;
                return true;
            }
            val = (T)Activator.CreateInstance(typeof(T));
            val.name = key;
            result = (T)val;
            runnables.Add(key, val);
            Client.Console.WriteLine("[CREATE RUNNABLE] " + key);
            return false;
        }

        /// <summary>
        /// Unknown keys are ignored, so a second call for the same key has no further effect.
        /// </summary>
        public void Remove(string key)
        {
            if (key.IsNullOrEmpty())
            {
                return;
            }
            if (runnables.TryGetValue(key, out var val))
            {
                val.Dispose();
                runnables.Remove(key);
                Client.Console.WriteLine("[DISPOSE RUNNABLE] " + key);
            }
        }


        public Runnable<T> FromCompleted<T>(T args)
        {
            // StartCoroutine runs StartRunning up to its first yield at once, so the result is set
            // before this method returns. After 0.01 s, Waitting runs the empty step queue and
            // marks the runnable Completed; the base class then removes it about 0.1 s later.
            this.TryGetOrCreate<Runnable<T>>(Guid.NewGuid().ToString(), out var result);
            Client.Tools.StartCoroutine(StartRunning());
            return result;

            IEnumerator StartRunning()
            {
                result.SetResult(args);
                yield return new WaitForSeconds(0.01f);
                yield return result.Waitting();
            }
        }


        public Runnable<T> FromException<T>(Exception args)
        {
            // Same flow, but the exception is stored instead, so EnsureExecutedSuccessful returns
            // false and result stays default.
            this.TryGetOrCreate<Runnable<T>>(Guid.NewGuid().ToString(), out var result);
            Client.Tools.StartCoroutine(StartRunning());
            return result;

            IEnumerator StartRunning()
            {
                result.SetResult(args);
                yield return new WaitForSeconds(0.01f);
                yield return result.Waitting();
            }
        }


        /// <summary>
        /// Non-generic forms of the two helpers above, for object results.
        /// </summary>
        public Runnable FromCompleted(object args)
        {
            this.TryGetOrCreate<Runnable>(Guid.NewGuid().ToString(), out var result);
            Client.Tools.StartCoroutine(StartRunning());
            return result;

            IEnumerator StartRunning()
            {
                result.SetResult(args);
                yield return new WaitForSeconds(0.01f);
                yield return result.Waitting();
            }
        }


        public Runnable FromException(Exception args)
        {
            this.TryGetOrCreate<Runnable>(Guid.NewGuid().ToString(), out var result);
            Client.Tools.StartCoroutine(StartRunning());
            return result;

            IEnumerator StartRunning()
            {
                result.SetResult(args);
                yield return new WaitForSeconds(0.01f);
                yield return result.Waitting();
            }
        }
    }
}
