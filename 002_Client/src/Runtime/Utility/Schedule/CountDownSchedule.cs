/*
 * Counts an integer up or down in fixed steps and calls the callback with each new value. Each
 * Execute fires at most once per interval seconds of real time. It sets completion once the count
 * reaches or passes the target. Cancelling through the token registered at construction stops all
 * further ticks.
 */
using System;
using UnityEngine;

namespace ElsaFen
{
    //只执行一次就表示已完成的倒计时任务,倒计时支持正数扣减,也可以支持负数增加,扣减与增加分别填写目标数
    internal class CountDownSchedule : ISchedule
    {
        public int target;

        public int current;

        public int interval; //间隔

        public bool isUp;//是否向上加

        public Action<int> callback;

        private bool completed;//控制只执行一次

        private bool isCanceled;//检查是有取消了任务

        private float lastCheckTime;
        private ScheduleCancelToken cancelToken;

        public CountDownSchedule(int time, int interval, bool isUp, Action<int> action, ScheduleCancelToken cancelToken)
        {
            this.isUp = isUp;
            this.callback = action;
            this.interval = interval;
            // Counting up runs from 0 to time, and counting down runs from time to 0. For example,
            // counting up with time 10 and interval 3 calls back with 3, 6, 9 and 12, then
            // completes at 12.
            this.target = isUp ? time : 0;
            this.current = isUp ? 0 : time;
            this.cancelToken = cancelToken;
            cancelToken.Register(CancelSchedule);
        }

        public bool isCompletion => completed;


        public void Dispose()
        {

            this.cancelToken.Dispose();
            this.cancelToken = null;
            this.callback = null;

        }

        private void CancelSchedule()
        {
            isCanceled = true;
        }

        public void Execute()
        {
            if (isCanceled) return;
            // Once Dispose has cleared the callback, the next Execute only marks the task
            // complete.
            if (callback == null)
            {
                completed = true;
                return;
            }

            // interval is both the number of seconds between ticks and the step size.
            // lastCheckTime starts at 0, so the first tick waits until realtimeSinceStartup
            // reaches interval.
            if (Time.realtimeSinceStartup - lastCheckTime < this.interval) return;
            lastCheckTime = Time.realtimeSinceStartup;
            if (isUp)
            {
                this.current += interval;
                callback.Invoke(this.current);
                this.completed = this.current >= this.target;
            }
            else
            {
                this.current -= interval;
                callback.Invoke(this.current);
                this.completed = this.current <= this.target;
            }
        }

        public bool HasCanceled()
        {
            return isCanceled;
        }

        public void Restart()
        {
        }
    }
}
