/*
 * Repeats a callback every interval seconds of real time until its ScheduleCancelToken is
 * cancelled. Restart makes it run again. The token holds the single cancel action that the
 * schedule registers, and cancelling marks the schedule complete so later Execute calls return at
 * once.
 */
using System;
using UnityEngine;

namespace ElsaFen
{
    internal class IntervalTimeSchedule : ISchedule
    {
        public bool isCompletion
        {
            get;
            private set;
        }

        private float lastCheckTime;
        private float interval;
        private Action callback;
        private ScheduleCancelToken cancelToken;

        public IntervalTimeSchedule(ScheduleCancelToken cancelToken, float time, Action action)
        {
            this.lastCheckTime = Time.realtimeSinceStartup;
            cancelToken.Register(CancelSchedule);
            this.cancelToken = cancelToken;
            this.callback = action;
            this.isCompletion = false;
            this.interval = time;
        }

        void CancelSchedule()
        {
            isCompletion = true;
        }
        public void Execute()
        {
            if (isCompletion) return;
            // Elapsed time is measured from construction, from Restart, or from the previous fire.
            if (Time.realtimeSinceStartup - lastCheckTime < this.interval) return;
            lastCheckTime = Time.realtimeSinceStartup;
            callback?.Invoke();
        }
        public void Dispose()
        {
            cancelToken = null;
            callback = null;
            lastCheckTime = 0;
            interval = 0;

        }

        public void Restart()
        {
            this.isCompletion = false;
            this.lastCheckTime = Time.realtimeSinceStartup;
            // Clears the token's cancelled flag as well, so a later Cancel does not throw.
            cancelToken.Restart();
        }
    }

    public sealed class ScheduleCancelToken : IDisposable
    {
        private bool isCancel;
        Action cancelCallback;
        internal void Register(Action canceled)
        {
            // Keeps only one action, so a second Register replaces the first.
            cancelCallback = canceled;
        }
        internal void Restart() { isCancel = false; }

        public void Cancel()
        {
            // Cancelling an already cancelled token throws. TryCancel is the form that does not
            // throw.
            if (isCancel) { throw new Exception("the task is already cancelled"); }
            isCancel = true;
            cancelCallback?.Invoke();
        }

        public bool TryCancel()
        {
            if (isCancel) { return false; }
            Cancel();
            // Returns true after a successful cancel and false if the token was already cancelled.
            return isCancel;
        }

        public void Dispose()
        {
            cancelCallback = null;
            // Drops the registered action, so a later Cancel only sets the flag and no longer
            // reaches the schedule.
            isCancel = false;
        }
    }
}
