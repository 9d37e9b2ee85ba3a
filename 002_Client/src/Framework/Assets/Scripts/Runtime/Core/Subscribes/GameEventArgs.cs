/*
 * Gives each event payload type T a static API that adds, removes and fires subscriptions through
 * the SubjectManager singleton, keyed by typeof(T). Plain Action<T> callbacks are wrapped in a
 * DefaultSubscribe that is remembered per T, so the same delegate can later be found and
 * unsubscribed. ExecuteSubscribe with loose values creates a fresh T and queues the values in
 * order, and handlers read them back with GetEventData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaFen.Subscribes
{
    /// <summary>
    /// 可重用事件数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class GameEventArgs<T>:IDisposable where T : GameEventArgs<T>
    {

        /// <summary>
        /// Values are consumed as they are read, and every subscriber of one execution gets the
        /// same instance, so whatever one handler dequeues is no longer there for the next.
        /// </summary>
        private Queue<System.Object>  paramsList = new Queue<System.Object>();
        protected GameEventArgs()
        {
        }

        /// <summary>
        /// 清理所有
        /// </summary>
        public virtual void Dispose()
        {
            this.paramsList.Clear();
        }



        public TR GetEventData<TR>()
        {
            // Reading past the end yields default(TR), such as 0 for int or null for a reference
            // type; asking for the wrong TR makes the cast below throw.
            if (paramsList .Count ==0)
            {
                return default (TR);
            }
            return (TR)paramsList .Dequeue ();
        }

        class DefaultSubscribe : ISubscribe, IDisposable
        {
            /// <summary>
            /// Because this is a static field in a nested class of a generic type, each closed T
            /// has its own wrapper list.
            /// </summary>
            private static List<DefaultSubscribe> _list = new List<DefaultSubscribe>();
            private Action<T> callback;

            #region 回调控制

            public static DefaultSubscribe Create(Action<T> callback)
            {
                // Returning the existing wrapper makes a second Subscribe with the same delegate a
                // no-op, since SubjectManager.Add skips a wrapper that is already in its list.
                var exists = GetSubscribe(callback);
                if (exists != null)
                {
                   Client.Console.WriteLine("The Event Subscribe is already exits");
                   return exists;
                }

                var subscribe = new DefaultSubscribe() { callback = callback };
                _list.Add(subscribe);
                return subscribe;
            }

            public static DefaultSubscribe GetSubscribe(Action<T> callback)
            {
                return _list.Find(x => x.callback == callback);
            }

            public static void Remove(Action<T> callback)
            {
                var sub = GetSubscribe(callback);
                if (sub == null)
                {
                    return;
                }

                _list.Remove(sub);
            }

            #endregion

            public void Execute(object args)
            {
                try
                {
                    this.callback?.Invoke((T)args);
                }
                catch (Exception ex)
                {
                    Client.Console.WriteLine(ex);
                    throw;
                }
            }

            public void Dispose()
            {
                // After this, Execute does nothing because of the null-conditional call.
                this.callback = null;
            }
        }

        #region 事件源基础操作

        public static void Subscribe(Action<T> callback)
        {
            Subscribe(DefaultSubscribe.Create(callback));
        }

        public static void Subscribe(ISubscribe callback)
        {
            Singleton<SubjectManager>.instance.Add<T>(callback);
        }

        public static void Unsubscribe(Action<T> callback)
        {
            // Drops the wrapper from the manager first and then from the static list; for a
            // callback that was never subscribed, the manager is asked to remove null.
            Singleton<SubjectManager>.instance.Remove(DefaultSubscribe.GetSubscribe(callback));
            DefaultSubscribe.Remove(callback);
        }

        public static void Unsubscribe(ISubscribe callback)
        {
            //游戏事件管理器
            Singleton<SubjectManager>.instance.Remove(callback);
        }
        /// <summary>
        /// Only the manager's entry for T is removed; wrappers stay in the static list and are
        /// reused if the same callback subscribes again.
        /// </summary>
        public static void Clear()
        {
            //游戏事件管理器
            Singleton<SubjectManager>.instance.Clear<T>();
        }
        /// <summary>
        /// 外部调用事件
        /// </summary>
        /// <param name="args"></param>
        public static void ExecuteSubscribe(T args)
        {
            //游戏事件管理器
            Singleton<SubjectManager>.instance.Execute(args);
        }

        public static void ExecuteSubscribe(params System.Object [] dataList)
        {
            //游戏事件管理器
            var value = Activator.CreateInstance<T>();
            foreach(var data in dataList)
            {
                value.paramsList.Enqueue(data);
            }
            Singleton<SubjectManager>.instance.Execute(value);
        }

        #endregion
    }
}
