/*
 * Tests Client.Running's runnables on the simulated player loop: tasks queued under a key,
 * ready-made results and failures, combining, a throwing task and cancelling. Each frame advances
 * 1/60 s of simulated time, so the coroutine delays here pass in frames, not in waited-out time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElsaFen;
using ElsaFen.Execute;
using ElsaFen.Interface;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class RunningTests
    {
        private static IEnumerator Delay(List<string> log, string name, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            log.Add(name);
        }

        [Fact]
        public void TryGetOrCreateQueuesTasksInOrderAndSharesTheKey()
        {
            var log = new List<string>();
            // The first call creates the runnable and returns false. The second finds it under the
            // same key and returns true with the same instance.
            Assert.False(Client.Running.TryGetOrCreate("queue", out Runnable<int> runnable));
            Assert.True(Client.Running.TryGetOrCreate("queue", out Runnable<int> same));
            Assert.Same(runnable, same);
            // second waits 0 s and first waits 0.2 s, yet the log shows first, then second, then
            // the callback. So each queued task starts only after the one before it ends. The
            // callback sets the result to 42.
            runnable.Execute(() => Delay(log, "first", 0.2f)).Execute(() => Delay(log, "second", 0f))
                .Execute(r => { r.SetResult(42); log.Add("callback"); });
            Player.RunUntil(() => runnable.state == RunState.Completed);
            Assert.Equal(new[] { "first", "second", "callback" }, log);
            Assert.Equal(42, runnable.result);
            Assert.True(runnable.EnsureExecutedSuccessful());
        }

        [Fact]
        public void FromResultAndFromExceptionComplete()
        {
            Runnable<string> ok = Client.Running.FromResult("done");
            Runnable<string> failed = Client.Running.FromException<string>(new InvalidOperationException("typed"));
            Runnable okObject = Client.Running.FromResult((object)7);
            Runnable failedObject = Client.Running.FromException(new InvalidOperationException("plain"));
            Player.RunUntil(() => ok.state == RunState.Completed && failed.state == RunState.Completed
                && okObject.state == RunState.Completed && failedObject.state == RunState.Completed);
            Assert.Equal("done", ok.result);
            Assert.True(ok.EnsureExecutedSuccessful());
            Assert.False(failed.EnsureExecutedSuccessful());
            Assert.Equal(7, okObject.result);
            Assert.False(failedObject.EnsureExecutedSuccessful());
        }

        [Fact]
        public void CombineCompletesWhenAllHave()
        {
            var log = new List<string>();
            Client.Running.TryGetOrCreate("slow", out Runnable slow);
            Client.Running.TryGetOrCreate("fast", out Runnable fast);
            // These are two separate runnables running side by side, so fast (0.1 s) logs before
            // slow (0.5 s). The combined one runs its task only after both have completed.
            slow.Execute(() => Delay(log, "slow", 0.5f));
            fast.Execute(() => Delay(log, "fast", 0.1f));
            Runnable combined = Client.Running.Combine(slow, fast);
            combined.Execute(() => log.Add("combined"));
            Player.RunUntil(() => log.Contains("combined"));
            Assert.Equal(new[] { "fast", "slow", "combined" }, log);
        }

        [Fact]
        public void ThrowingTaskIsReportedAndTheCallbackStillSeesTheFailure()
        {
            bool? succeeded = null;
            Client.Running.TryGetOrCreate("throws", out Runnable<string> runnable);
            // The cast picks the Action overload. The callback still runs after the throw, and its
            // runnable reports no success.
            runnable.Execute((Action)(() => throw new InvalidOperationException("boom")))
                .Execute(r => succeeded = r.EnsureExecutedSuccessful());
            Player.RunUntil(() => runnable.state == RunState.Completed);
            Assert.False(succeeded);
        }

        [Fact]
        public void CancelStopsARunningTaskOnly()
        {
            var log = new List<string>();
            var running = new Running(() => Delay(log, "ran", 1f));
            // TryCancel returns false before the task has started and true once its coroutine
            // runs. The 90 frames are 1.5 s of simulated time, past the 1 s delay, yet nothing is
            // logged.
            Assert.False(running.TryCancel());
            Client.Tools.StartCoroutine(running.Runnable());
            Assert.True(running.TryCancel());
            Player.Frames(90);
            Assert.Empty(log);
            Assert.Equal(RunState.Canceled, running.state);
        }
    }
}
