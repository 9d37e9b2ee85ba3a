/*
 * Runs framework callbacks from one hidden MonoBehaviour that is created on first use and kept
 * across scene loads. Static methods add actions to the Update, FixedUpdate and LateUpdate lists,
 * add ISchedule tasks to the schedules list, or start coroutines, and each Unity message runs its
 * own list. Update first drains a thread-safe queue filled by RunningInMainThread, then runs the
 * update callbacks, then steps each schedule and removes it once it is complete. Coroutine start
 * and stop can be routed to other handlers through RegisterConroutineStartu.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaFen
{
    /// <summary>
    /// Unity 驱动器：框架的 Update/FixedUpdate/LateUpdate 回调、协程、定时任务与主线程队列，第一次使用时创建（隐藏且不随场景销毁）
    /// </summary>
    public sealed class UnityHandler : MonoBehaviour
    {
        /// <summary>
        /// OnDestroy clears this field, so the next access to instance builds a new host object.
        /// </summary>
        private static UnityHandler _instance;
        /// <summary>
        /// Static so that actions can be queued from any thread before the host exists.
        /// </summary>
        private static readonly ConcurrentQueue<Action> mainThreadActions = new ConcurrentQueue<Action>();
        /// <summary>
        /// When set, OnStartCoroutine and OnStopCoroutine hand the work to these handlers instead
        /// of this component.
        /// </summary>
        private static Action<IEnumerator> coroutineStartup;
        private static Action<Coroutine> coroutineStop;

        private readonly List<Action> updates = new List<Action>();
        private readonly List<Action> fixedUpdates = new List<Action>();
        private readonly List<Action> lateUpdates = new List<Action>();
        private readonly List<ISchedule> schedules = new List<ISchedule>();

        /// <summary>
        /// Creates the host on first access. Unity objects can only be created on the main thread,
        /// which is why RunningInMainThread does not touch this property directly.
        /// </summary>
        private static UnityHandler instance
        {
            get
            {
                if (_instance == null)
                {
                    var gameObject = new GameObject(nameof(UnityHandler));
                    gameObject.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(gameObject);
                    _instance = gameObject.AddComponent<UnityHandler>();
                }
                return _instance;
            }
        }

        public static void AddUpdate(Action action)
        {
            instance.updates.Add(action);
        }

        public static void AddFixedUpdate(Action action)
        {
            instance.fixedUpdates.Add(action);
        }

        public static void AddLate(Action action)
        {
            instance.lateUpdates.Add(action);
        }

        /// <summary>
        /// Removes the action from all three lists. List.Remove matches by delegate equality and
        /// removes only one occurrence per list, so an action added twice needs two calls.
        /// </summary>
        public static void RemoveCallback(Action action)
        {
            instance.updates.Remove(action);
            instance.fixedUpdates.Remove(action);
            instance.lateUpdates.Remove(action);
        }

        public static Coroutine OnStartCoroutine(IEnumerator enumerator)
        {
            if (coroutineStartup != null)
            {
                // With a registered startup, the coroutine is handed off and no Coroutine handle
                // exists. Null is returned, and OnStopCoroutine ignores a null handle.
                coroutineStartup(enumerator);
                return null;
            }
            return instance.StartCoroutine(enumerator);
        }

        public static void OnStopCoroutine(Coroutine coroutine)
        {
            if (coroutine == null)
            {
                return;
            }
            if (coroutineStop != null)
            {
                coroutineStop(coroutine);
                return;
            }
            instance.StopCoroutine(coroutine);
        }

        public static void RegisterConroutineStartu(Action<IEnumerator> startup, Action<Coroutine> stop)
        {
            coroutineStartup = startup;
            coroutineStop = stop;
        }

        public static void UnregisterConroutineStartu()
        {
            coroutineStartup = null;
            coroutineStop = null;
        }

        /// <summary>
        /// The token is passed to the schedule, and the Update loop steps that schedule every frame
        /// until isCompletion is true.
        /// </summary>
        public static ScheduleCancelToken Scheduled(float time, Action action)
        {
            var token = new ScheduleCancelToken();
            instance.schedules.Add(new IntervalTimeSchedule(token, time, action));
            return token;
        }

        public static ScheduleCancelToken Countdown(int time, int interval, bool isUp, Action<int> callback)
        {
            var token = new ScheduleCancelToken();
            instance.schedules.Add(new CountDownSchedule(time, interval, isUp, callback, token));
            return token;
        }

        public static void Wait(float time, Action action)
        {
            // Wait and WaitFrameEnd always use this component's own StartCoroutine and ignore any
            // registered startup.
            instance.StartCoroutine(WaitTime(time, action));
        }

        public static void WaitFrameEnd(Action action)
        {
            instance.StartCoroutine(WaitEndOfFrame(action));
        }

        private static IEnumerator WaitTime(float time, Action action)
        {
            yield return new WaitForSeconds(time);
            action?.Invoke();
        }

        private static IEnumerator WaitEndOfFrame(Action action)
        {
            yield return new WaitForEndOfFrame();
            action?.Invoke();
        }

        public static void ListenDestory(GameObject gameObject, Action action)
        {
            // The argument object from the listener is discarded; only the action is run.
            AddUnityEventListener(gameObject, UnityEventNames.OnDestroy, args => action?.Invoke());
        }

        public static void ListenDestory<T>(GameObject gameObject, Action<T> action, T args)
        {
            // args is captured when the listener is added, not when the object is destroyed.
            ListenDestory(gameObject, () => action?.Invoke(args));
        }

        public static void AddUnityEventListener(GameObject gameObject, UnityEventNames eventNames, Action<object> callback)
        {
            // One UnityEventListener on each GameObject is reused for every event added to it.
            var listener = gameObject.GetComponent<UnityEventListener>();
            if (listener == null) // 引擎的 null 判断
            {
                listener = gameObject.AddComponent<UnityEventListener>();
            }
            listener.Add(eventNames, callback);
        }

        /// <summary>
        /// 在主线程的下一帧执行，可在任意线程调用
        /// </summary>
        public static void RunningInMainThread(Action action)
        {
            mainThreadActions.Enqueue(action);
            // The queue only drains once a host exists. Creating the host is posted through
            // EngineLoop, because this call may come from a worker thread.
            if (_instance == null)
            {
                EngineLoop.Post(() => { _ = instance; });
            }
        }

        private static void Invoke(List<Action> actions)
        {
            // Iterating a copy lets callbacks add or remove callbacks during the loop. Each
            // exception is logged and the remaining callbacks still run.
            foreach (var action in actions.ToArray())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Client.Console.WriteError(e);
                }
            }
        }

        private void Update()
        {
            // Queued actions run before the update callbacks in the same frame, and actions
            // enqueued while the queue is draining also run in this loop.
            while (mainThreadActions.TryDequeue(out var action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Client.Console.WriteError(e);
                }
            }
            Invoke(updates);
            // A copy is iterated, so a schedule added during Execute first runs next frame. A
            // completed schedule is removed and disposed right after the Execute that finished it.
            foreach (var schedule in schedules.ToArray())
            {
                schedule.Execute();
                if (schedule.isCompletion)
                {
                    schedules.Remove(schedule);
                    schedule.Dispose();
                }
            }
        }

        private void FixedUpdate()
        {
            Invoke(fixedUpdates);
        }

        private void LateUpdate()
        {
            Invoke(lateUpdates);
        }

        private void OnApplicationQuit()
        {
            // Other code learns about the application quitting through the "APP_QUIT" event.
            Client.Events.Notify("APP_QUIT");
        }

        private void OnDestroy()
        {
            // Only the current host clears the field, so destroying a different copy does not drop
            // the live one.
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
