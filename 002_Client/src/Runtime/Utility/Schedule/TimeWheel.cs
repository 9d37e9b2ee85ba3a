/*
 * Runs callbacks once after a delay in milliseconds, using a layered timing wheel driven by real
 * time. Subscribe wraps the callback in a task with an absolute due time and inserts it. Each
 * update, the clock steps one millisecond at a time up to now and advances the wheels. Each task
 * taken from a due slot is added again, which either places it on a finer level or runs it.
 * Disposing the returned token skips the callback, but the task still stays queued until due, and
 * its executor is disposed then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaFen
{
    /// <summary>
    /// 时间轮：time 毫秒后执行一次，每帧由 Update 驱动
    /// </summary>
    internal class TimeWheel : Singleton<TimeWheel>
    {
        public TimeWheel()
        {
            // Three levels of 50 slots each, with ticks of 1, 50 and 2500 ms, so the top level
            // spans 125000 ms. Tasks due later still go into a top-level slot and are placed again
            // each time that slot comes round.
            timingWheel = new TimingWheelChild(3, 50);
            current = Now();
            Client.Tools.AddUpdate(UpdateTimingWheel);
        }

        private TimingWheelChild timingWheel;
        private long current;

        private static long Now()
        {
            return (long)(Time.realtimeSinceStartup * 1000);
        }

        private void UpdateTimingWheel()
        {
            var now = Now();
            // Catches up one millisecond per step so that no tick is skipped. For example, a 16 ms
            // frame makes 16 Advance calls.
            while (current < now)
            {
                current++;
                timingWheel.Advance(current, Add);
            }
        }

        /// <summary>
        /// 放入时间轮，已经到时则执行
        /// </summary>
        private void Add(TimingWheelTaskData taskData)
        {
            // The wheel refuses tasks whose due time is at or before current, so those run right
            // away.
            if (!timingWheel.Add(taskData, current))
            {
                taskData.Execut();
            }
        }

        public TimingWheelCancelledToken Subscribe(long time, ITimingWheelExecuted executed)
        {
            // The delay is at least 1 ms and current never passes Now(), so a task never runs
            // inside Subscribe. For example, time 0 at 1000 ms is due at 1001.
            TimingWheelTaskData taskData = new TimingWheelTaskData(Now() + Math.Max(time, 1), new TimingWheelCancelledToken(), executed);
            Add(taskData);
            return taskData.cancelledToken;
        }

        public TimingWheelCancelledToken Subscribe(long time, Action action)
        {
            return Subscribe(time, new SimpleTimingWheelExecuted(action));
        }

        public TimingWheelCancelledToken Subscribe<T>(long time, Action<T> action, T args)
        {
            // The closure captures args, so the value given here is the one passed when the task
            // runs.
            return Subscribe(time, new SimpleTimingWheelExecuted(() =>
            {
                action(args);
            }));
        }

        /// <summary>
        /// 取消令牌，Dispose 后任务不再执行
        /// </summary>
        public sealed class TimingWheelCancelledToken : IDisposable
        {
            public bool isCancelled { get; private set; }

            public void Dispose()
            {
                isCancelled = true;
            }
        }

        private class TimingWheelTaskData
        {
            public TimingWheelCancelledToken cancelledToken { get; }
            /// <summary>
            /// 到时的时刻(毫秒)
            /// </summary>
            public long time { get; }
            private ITimingWheelExecuted executed;

            public TimingWheelTaskData(long time, TimingWheelCancelledToken token, ITimingWheelExecuted executed)
            {
                this.time = time;
                this.cancelledToken = token;
                this.executed = executed;
            }

            public void Execut()
            {
                // The executor is disposed whether or not it ran.
                if (!cancelledToken.isCancelled)
                {
                    executed.Execut();
                }
                executed.Dispose();
            }
        }
        public interface ITimingWheelExecuted : IDisposable
        {

            void Execut();

        }
        private class SimpleTimingWheelExecuted : ITimingWheelExecuted
        {
            private Action callback;
            public SimpleTimingWheelExecuted(Action action)
            {
                callback = action;
            }
            public void Dispose()
            {
                callback = null;
            }

            public void Execut()
            {
                callback?.Invoke();
            }
        }

        /// <summary>
        /// 一层时间轮：size 个槽，每槽 tick 毫秒；放不下的交给更粗的一层(共 index 层)
        /// </summary>
        private class TimingWheelChild : IDisposable
        {
            private readonly List<TimingWheelTaskData>[] slots;
            private readonly long tick;
            private readonly TimingWheelChild overflow;

            public TimingWheelChild(int index, int size) : this(index, size, 1)
            {
            }

            private TimingWheelChild(int index, int size, long tick)
            {
                this.tick = tick;
                slots = new List<TimingWheelTaskData>[size];
                for (var i = 0; i < size; i++)
                {
                    slots[i] = new List<TimingWheelTaskData>();
                }
                // Each coarser level's tick is this level's tick times size, giving 1, 50 and 2500
                // ms.
                overflow = index > 1 ? new TimingWheelChild(index - 1, size, tick * size) : null;
            }

            /// <summary>
            /// 按到时时刻放入槽中，已到时返回 false
            /// </summary>
            public bool Add(TimingWheelTaskData taskData, long now)
            {
                if (taskData.time <= now)
                {
                    return false;
                }

                // A task at least one full rotation away goes to the coarser level. For example,
                // with tick 1 and 50 slots, a task due 60 ms ahead moves up a level.
                if (overflow != null && taskData.time - now >= tick * slots.Length)
                {
                    return overflow.Add(taskData, now);
                }

                // The slot comes from the absolute due time, so it does not depend on now.
                slots[taskData.time / tick % slots.Length].Add(taskData);
                return true;
            }

            /// <summary>
            /// 时间走到 now：取出到了的槽，重新放入(到时的执行)
            /// </summary>
            public void Advance(long now, Action<TimingWheelTaskData> add)
            {
                // A level only turns on multiples of its own tick. Coarser ticks are multiples of
                // this one, so they are checked only when this level passes.
                if (now % tick != 0)
                {
                    return;
                }

                var slot = slots[now / tick % slots.Length];
                // The slot is copied and cleared before re-adding because add may put a task back
                // into this same slot.
                var tasks = slot.ToArray();
                slot.Clear();
                foreach (var taskData in tasks)
                {
                    add(taskData);
                }
                overflow?.Advance(now, add);
            }

            public void Dispose()
            {
                foreach (var slot in slots)
                {
                    slot.Clear();
                }
                overflow?.Dispose();
            }
        }
    }
}
