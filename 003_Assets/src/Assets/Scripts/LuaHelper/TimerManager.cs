/*
 * Runs named delayed and repeating callbacks from Update using unscaled frame time, and keeps an
 * offset that turns the local clock into server time. The Add and Remove methods only edit the two
 * dictionaries. Update counts each timer down and fires it through Call, which logs exceptions.
 * The server-time methods share server_offset_, so now and its variants follow the server only
 * after set_server_time has been called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 定时器管理器. 按名字登记一次性定时器和重复定时器, 在主循环里计时; 另外保存服务器时间.
    /// 一次性定时器和重复定时器各用一张表, 同名互不覆盖.
    /// </summary>
    public class TimerManager : MonoBehaviour
    {
        /// <summary>
        /// left is the seconds remaining until the next call; interval is 0 for one-shot timers.
        /// </summary>
        private class Timer
        {
            public Action func;
            public float left;
            public float interval;
        }

        private readonly Dictionary<string, Timer> timers_ = new Dictionary<string, Timer>();
        private readonly Dictionary<string, Timer> repeat_timers_ = new Dictionary<string, Timer>();

        /// <summary>
        /// 服务器时间减本地时间(毫秒).
        /// </summary>
        private long server_offset_ = 0;

        /// <summary>
        /// 一次性定时器: delay 秒后调用 func 一次. 同名的旧定时器被替换.
        /// </summary>
        public void AddTimer(string name, Action func, float delay)
        {
            timers_[name] = new Timer { func = func, left = delay, interval = 0 };
        }

        public void RemoveTimer(string name)
        {
            timers_.Remove(name);
        }

        /// <summary>
        /// 重复定时器: delay 秒后第一次调用 func, 之后每 interval 秒一次. 同名的旧定时器被替换.
        /// </summary>
        public void AddRepeatTimer(string name, Action func, float delay, float interval)
        {
            repeat_timers_[name] = new Timer { func = func, left = delay, interval = interval };
        }

        public void RemoveRepeatTimer(string name)
        {
            repeat_timers_.Remove(name);
        }

        public bool HasTimer(string name)
        {
            return timers_.ContainsKey(name) || repeat_timers_.ContainsKey(name);
        }

        public void RemoveAll()
        {
            timers_.Clear();
            repeat_timers_.Clear();
        }

        void Update()
        {
            // Unscaled time keeps timers running while Time.timeScale is 0.
            float dt = Time.unscaledDeltaTime;

            // Iterating a snapshot lets callbacks add or remove timers without breaking the loop.
            // The identity check skips any timer that an earlier callback in this frame removed or
            // replaced under the same name.
            foreach (KeyValuePair<string, Timer> pair in new List<KeyValuePair<string, Timer>>(timers_))
            {
                Timer timer = pair.Value;
                timer.left -= dt;
                if (timer.left <= 0 && timers_.TryGetValue(pair.Key, out Timer cur) && cur == timer)
                {
                    // Removing the timer before calling lets the callback re-add a timer with the
                    // same name.
                    timers_.Remove(pair.Key);
                    Call(pair.Key, timer.func);
                }
            }

            foreach (KeyValuePair<string, Timer> pair in new List<KeyValuePair<string, Timer>>(repeat_timers_))
            {
                Timer timer = pair.Value;
                timer.left -= dt;
                if (timer.left <= 0 && repeat_timers_.TryGetValue(pair.Key, out Timer cur) && cur == timer)
                {
                    // Adding the interval keeps the schedule. Clamping to 0 caps firing at once
                    // per frame. Example: interval 0.1, left 0.05, dt 0.4 gives -0.35, then -0.25,
                    // clamped to 0, so the timer fires now and again next frame. An interval of 0
                    // fires every frame.
                    timer.left += timer.interval;
                    if (timer.left < 0)
                    {
                        timer.left = 0;
                    }
                    Call(pair.Key, timer.func);
                }
            }
        }

        private static void Call(string name, Action func)
        {
            try
            {
                if (func != null)
                {
                    func();
                }
            }
            catch (Exception e)
            {
                // Logging instead of rethrowing keeps the remaining timers of this Update running.
                Debug.LogError("timer " + name + ": " + e);
            }
        }

        #region 服务器时间

        private static long LocalMs()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// 记下服务器时间(自 1970 年起的毫秒).
        /// </summary>
        public void set_server_time(ulong server_time)
        {
            // Example: server 10000 and local 9400 give an offset of 600. When the local clock
            // later reads 9500, now returns 10100.
            server_offset_ = (long)server_time - LocalMs();
        }

        public void set_server_time(long server_time)
        {
            server_offset_ = server_time - LocalMs();
        }

        /// <summary>
        /// 服务器当前时间(自 1970 年起的毫秒).
        /// </summary>
        public ulong now()
        {
            // Before any set_server_time the offset is 0, so this is the local UTC clock.
            return (ulong)(LocalMs() + server_offset_);
        }

        /// <summary>
        /// 服务器当前时间(毫秒)的十进制文本.
        /// </summary>
        public string now_string()
        {
            return now().ToString();
        }

        /// <summary>
        /// 服务器当前时间, 本地时区.
        /// </summary>
        public DateTime dtnow()
        {
            return DateTimeOffset.FromUnixTimeMilliseconds((long)now()).LocalDateTime;
        }

        #endregion
    }
}
