/*
 * Exercises the Client.Tools helpers for frame callbacks, coroutines, timers, countdowns, object
 * events, main-thread dispatch and hashing. Each test drives frames with Player and records what
 * ran in a list or a counter. The timing checks compare against Time.time and Time.frameCount, so
 * they depend on frames advancing as Player runs them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElsaFen;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void UpdateCallbacksRunEachFrameUntilRemoved()
        {
            var calls = new List<string>();
            Action update = () => calls.Add("update"), fixedUpdate = () => calls.Add("fixed"), late = () => calls.Add("late");
            Client.Tools.AddUpdate(update);
            Client.Tools.AddFixedUpdate(fixedUpdate);
            Client.Tools.LateUpdate(late);
            Player.Frames(2);
            Client.Tools.RemoveCallback(update);
            Client.Tools.RemoveCallback(fixedUpdate);
            Client.Tools.RemoveCallback(late);
            Player.Frames(1);
            // Each frame runs fixed, then update, then late. Two frames give two rounds, and the
            // third frame adds nothing because all three callbacks were removed before it.
            Assert.Equal(new[] { "fixed", "update", "late", "fixed", "update", "late" }, calls);
        }

        [Fact]
        public void CoroutinesResumeOnEachKindOfYieldAndStop()
        {
            var steps = new List<string>();
            bool flag = false;
            IEnumerator Nested()
            {
                yield return null;
                steps.Add("nested");
            }
            IEnumerator Routine()
            {
                steps.Add("start");
                yield return null;
                yield return new WaitForSeconds(0.5f);
                steps.Add("seconds");
                yield return new WaitForEndOfFrame();
                yield return Nested();
                yield return new WaitUntil(() => flag);
                steps.Add("until");
                yield return Resources.LoadAsync<TextAsset>("AppConfig");
                steps.Add("operation");
                yield return new WaitForSeconds(10);
                steps.Add("never");
            }
            Coroutine co = Client.Tools.StartCoroutine(Routine());
            // StartCoroutine runs the routine up to its first yield at once, so "start" is already
            // recorded.
            Assert.Equal(new[] { "start" }, steps);
            Player.Frames(20);
            // Twenty frames fall short of the half-second wait.
            Assert.DoesNotContain("seconds", steps);
            Player.RunUntil(() => steps.Contains("nested"));
            Assert.Equal(new[] { "start", "seconds", "nested" }, steps);
            // The routine waits at WaitUntil until flag is set, and only then reaches the async
            // load.
            flag = true;
            Player.RunUntil(() => steps.Contains("operation"));
            // The routine is stopped inside the 10-second wait, so "never" must stay absent
            // however many frames follow.
            Client.Tools.StopCoroutine(co);
            Player.Frames(700);
            Assert.DoesNotContain("never", steps);
        }

        [Fact]
        public void RegisteredCoroutineStarterTakesOverUntilCleared()
        {
            var started = new List<IEnumerator>();
            Client.Tools.RegisterConroutineStartu(started.Add, c => { });
            IEnumerator routine = new List<object>().GetEnumerator();
            // While a starter is registered, StartCoroutine hands it the routine and returns null
            // instead of a Coroutine.
            Assert.Null(Client.Tools.StartCoroutine(routine));
            Client.Tools.ClearConroutineStartup();
            Assert.NotNull(Client.Tools.StartCoroutine(new List<object>().GetEnumerator()));
            // After clearing, routines start normally, and the starter saw only the first one.
            Assert.Equal(new[] { routine }, started);
        }

        [Fact]
        public void WaitAndWaitFrameEndCallBack()
        {
            float start = Time.time;
            float waited = -1;
            int frameEnd = -1;
            Client.Tools.Wait(0.5f, () => waited = Time.time - start);
            Client.Tools.WaitFrameEnd(() => frameEnd = Time.frameCount);
            int frame = Time.frameCount;
            Player.RunUntil(() => waited >= 0);
            // The 0.05 s of slack above the 0.5 s delay allows for frame granularity.
            Assert.InRange(waited, 0.5f, 0.55f);
            // The frame-end callback records the next frame count, frame + 1.
            Assert.Equal(frame + 1, frameEnd);
        }

        [Fact]
        public void ScheduledRepeatsUntilCancelled()
        {
            int count = 0;
            ScheduleCancelToken token = Client.Tools.Scheduled(0.1f, () => count++);
            Player.Frames(32);
            // At one call per 0.1 s, 32 frames allow 4 or 5 calls; after Cancel the count stays
            // there, and a second Cancel throws.
            Assert.InRange(count, 4, 5);
            token.Cancel();
            Player.Frames(30);
            Assert.InRange(count, 4, 5);
            Assert.Throws<Exception>(() => token.Cancel());
        }

        [Fact]
        public void CountdownCountsDownAndUp()
        {
            var down = new List<int>();
            var up = new List<int>();
            Client.Tools.Countdown(3, 1, false, down.Add);
            Client.Tools.Countdown(2, 1, true, up.Add);
            Player.Frames(400);
            // Counting down from 3 in steps of 1 reports 2, 1, 0 and never the starting 3;
            // counting up to 2 reports 1, 2.
            Assert.Equal(new[] { 2, 1, 0 }, down);
            Assert.Equal(new[] { 1, 2 }, up);
        }

        [Fact]
        public void DestroyCallbackAndUnityEventListenerFire()
        {
            var go = new GameObject("listened");
            string destroyed = null;
            int disabled = 0;
            Client.Tools.DestroyCallback(go, () => destroyed += "plain;");
            Client.Tools.DestroyCallback(go, s => destroyed += s, "args;");
            Client.Tools.UnityEventListener(go, UnityEventNames.OnDisable, args => disabled++);
            go.SetActive(false);
            go.SetActive(true);
            UnityEngine.Object.Destroy(go);
            Assert.Null(destroyed);
            Player.Frames(1);
            // Both destroy callbacks wait until Destroy takes effect at frame end, then run in the
            // order added, the second with its argument "args;".
            Assert.Equal("plain;args;", destroyed);
            // OnDisable fires twice: once for SetActive(false), and again as the reactivated
            // object is destroyed.
            Assert.Equal(2, disabled);
        }

        [Fact]
        public void RunningInMainThreadRunsOnTheNextFrameFromAnyThread()
        {
            int mainThread = Environment.CurrentManagedThreadId;
            var ran = new List<int>();
            Task.Run(() =>
            {
                Client.Tools.RunningInMainThread(() => ran.Add(Environment.CurrentManagedThreadId));
                Client.Tools.RunningInMainThread(id => ran.Add(id), mainThread);
            }).Wait();
            // Calls queued from a worker thread run only on the next frame.
            Assert.Empty(ran);
            Player.Frames(1);
            // The first entry records the thread its call ran on; the second is the mainThread
            // value passed in as the argument.
            Assert.Equal(new[] { mainThread, mainThread }, ran);
        }

        [Fact]
        public void Sha256IsTheHexDigest()
        {
            // The digest is compared lowercased, so the helper may return either hex case.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Client.Tools.Sha256("abc").ToLowerInvariant());
        }
    }
}
