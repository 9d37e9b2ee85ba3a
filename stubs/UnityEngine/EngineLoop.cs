// Stand-in for Unity's player loop: scene roots, MonoBehaviour messages found by reflection, coroutines, Invoke, deferred Destroy.
// The host (and the tests) call Frame() or Run(); Application.Quit ends Run().
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        private static readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static bool buildingAsset;
        internal static int mainThreadId = Thread.CurrentThread.ManagedThreadId;

        public static bool quitRequested { get; internal set; }

        private sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return roots.ToArray();
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        public static IReadOnlyList<GameObject> GetRootObjects()
        {
            return roots.FindAll(r => !r.destroyed);
        }

        /// <summary>Posts an action to run on the main thread at the start of the next frame (callable from any thread).</summary>
        public static void Post(Action action)
        {
            mainThreadQueue.Enqueue(action);
        }

        internal static void SetAsset(GameObject go, bool asset)
        {
            go.isAsset = asset;
            foreach (Transform child in go.transform.children)
            {
                SetAsset(child.gameObject, asset);
            }
        }

        internal static void RegisterOperation(AsyncOperation op)
        {
            operations.Add(op);
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.isAsset)
            {
                behaviours.Add(mb);
                if (c.gameObject.activeInHierarchy)
                {
                    Awaken(mb);
                }
            }
        }

        private static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (before == now)
            {
                return;
            }
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (now && mb.gameObject.activeInHierarchy)
                {
                    Awaken(mb);
                }
                else if (!now && mb.enabledCalled)
                {
                    mb.enabledCalled = false;
                    StopAllCoroutines(mb);
                    Call(mb, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && b.gameObject != null && b.gameObject.activeInHierarchy)
            {
                if (mb.enabled)
                {
                    Awaken(mb);
                }
                else if (mb.enabledCalled)
                {
                    mb.enabledCalled = false;
                    Call(mb, "OnDisable");
                }
            }
        }

        // ---- messages ----

        private static MethodInfo FindMethod(Type type, string name)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name), out MethodInfo m))
                {
                    return m;
                }
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == name && mi.GetParameters().Length <= 1)
                        {
                            m = mi;
                            break;
                        }
                    }
                    if (m != null)
                    {
                        break;
                    }
                }
                methodCache[(type, name)] = m;
                return m;
            }
        }

        internal static object InvokeMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0)
            {
                return;
            }
            try
            {
                object ret = m.Invoke(mb, null);
                if (ret is IEnumerator routine && name == "Start")
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
        }

        // ---- frame ----

        /// <summary>Runs one frame of deltaTime seconds: main-thread posts, Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Frame(float deltaTime)
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            Time.Advance(deltaTime);
            while (mainThreadQueue.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // FixedUpdate is sent exactly once per frame whatever deltaTime is, unlike Unity,
            // which sends it zero or more times per frame at a fixed timestep.
            ForEachActive("FixedUpdate");
            ForEachActive("Update");
            RunInvokes();
            StepCoroutines(false);
            ForEachActive("LateUpdate");
            PollOperations();
            StepCoroutines(true);
            ProcessDestroys();
        }

        private static void ForEachActive(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    Call(mb, message);
                }
            }
        }

        /// <summary>Runs frames at about 60 per second of real time until Application.Quit, or until `until` returns true, or until `timeoutSeconds` of real time pass.</summary>
        public static void Run(Func<bool> until = null, float timeoutSeconds = float.MaxValue)
        {
            Stopwatch watch = Stopwatch.StartNew();
            double last = 0;
            while (!quitRequested && (until == null || !until()) && watch.Elapsed.TotalSeconds < timeoutSeconds)
            {
                double now = watch.Elapsed.TotalSeconds;
                Frame((float)Math.Max(now - last, 0.0001));
                last = now;
                double sleep = 1.0 / 60 - (watch.Elapsed.TotalSeconds - now);
                if (sleep > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(sleep));
                }
            }
        }

        /// <summary>Removes every object, coroutine and pending call, and clears Quit: the state of a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                DestroyNow(root);
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            operations.Clear();
            while (mainThreadQueue.TryDequeue(out _))
            {
            }
            quitRequested = false;
        }

        /// <summary>Sends OnApplicationQuit to the active behaviours, as Unity does before it quits.</summary>
        internal static void Quit()
        {
            quitRequested = true;
            ForEachActive("OnApplicationQuit");
        }

        private static void PollOperations()
        {
            foreach (AsyncOperation op in operations.ToArray())
            {
                if (op.isDone)
                {
                    operations.Remove(op);
                    op.RaiseCompleted();
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Stops a coroutine; as in Unity, a coroutine that yields on it is not resumed.</summary>
        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null && !co.done)
            {
                co.stopped = true;
                Finish(co);
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && co.root == routine)
                {
                    StopCoroutine(co);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner)
                {
                    StopCoroutine(co);
                }
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner == null || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    StopCoroutine(co);
                    continue;
                }
                if (co.atEndOfFrame == endOfFrame && co.Ready())
                {
                    Step(co);
                }
            }
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(co);
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.Wait(current);
                return;
            }
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(e => e.target == mb && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Exists(e => e.target == mb && e.method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.target.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (Time.time >= e.time && e.target.isActiveAndEnabled)
                {
                    if (e.repeat > 0)
                    {
                        e.time += e.repeat;
                    }
                    else
                    {
                        invokes.Remove(e);
                    }
                    InvokeMessage(e.target, e.method, null);
                }
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            destroyQueue.Add((obj, Time.time + t));
        }

        private static void ProcessDestroys()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (Time.time >= entry.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go, true);
            }
            else if (obj is Transform)
            {
                throw new InvalidOperationException("Can't destroy Transform component.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
                obj.OnDestroyed();
            }
        }

        private static void DestroyGameObject(GameObject go, bool detach)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb.enabledCalled)
                    {
                        mb.enabledCalled = false;
                        Call(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyGameObject(child.gameObject, false);
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
            if (detach)
            {
                if (go.transform._parent != null)
                {
                    go.transform._parent.children.Remove(go.transform);
                }
                roots.Remove(go);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledCalled && !c.gameObject.destroyed)
                {
                    mb.enabledCalled = false;
                    Call(mb, "OnDisable");
                }
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            c.OnDestroyed();
        }

        // ---- scenes ----

        internal static void UnloadScene()
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dontDestroy)
                {
                    DestroyNow(root);
                }
            }
        }
    }
}
