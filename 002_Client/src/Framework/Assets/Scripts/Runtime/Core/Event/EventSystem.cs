/*
 * Routes named events through a list of handler objects, and a GameEventDispatcher is subscribed
 * as soon as the singleton is constructed. Register, Unregister, Clear and NotiflyEvent on
 * EventSystem forward to every subscriber. The dispatcher keeps one GameEventHandler per event
 * name, and each handler holds its callbacks with their once flags. Subscribing a type replaces
 * any instance of exactly that type, and the old instance's registrations are not carried over.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Object = System.Object;

namespace ElsaFen.Event
{
    //全局管理器
    internal sealed class EventSystem : Singleton<EventSystem>
    {
        /// <summary>
        /// 通过连续广播方式穿透处理
        /// </summary>
        private List<IEventHandle> subscribers = new List<IEventHandle>();

        public EventSystem()
        {
            // Without this default dispatcher the subscriber list would start empty, and Register
            // and NotiflyEvent would have no effect.
            this.Subscribe<GameEventDispatcher>();
        }

        /// <summary>
        /// 通知所有处理器有新事件
        /// </summary>
        /// <param name="evtName"></param>
        /// <param name="args"></param>
        public void NotiflyEvent(string  evtName, Object args = null)
        {
            Client.Console.WriteLine($"[NOTIFLY EVENT]{evtName} [EVENT DATA]:" + args);
            // Subscribers are visited from the last added to the first, so a handler type
            // subscribed after the default dispatcher sees each event before it.
            for (var i = subscribers.Count - 1; i >= 0; i--)
            {
                this.subscribers[i].Notify(evtName,args);
            }
        }

        #region 泛型
        /// <summary>
        /// 注册处理程序
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T Subscribe<T>() where T : IEventHandle
        {
            return (T)this.Subscribe(typeof(T));
        }

        /// <summary>
        /// 注销处理程序
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public void Unsubscribe<T>() where T : IEventHandle
        {
            this.Unsubscribe(typeof(T));
        }
        #endregion

        #region 订阅池
        /// <summary>
        /// 注册一个新的处理器，返回注册出来的实例
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public IEventHandle Subscribe(Type type)
        {
            // Removing first keeps at most one instance per type in the list; the new instance
            // starts with no registered callbacks.
            this.Unsubscribe(type);
            // Activator needs a public parameterless constructor on the type; without one,
            // creation throws and nothing is added.
            var sub = (IEventHandle)Activator.CreateInstance(type);
            this.subscribers.Add(sub);
            return sub;
        }

        public void Unsubscribe(Type type)
        {
            // Matches the exact runtime type only, so a derived handler type is not removed
            // through its base type, and only the first match is removed.
            var item = this.subscribers.Find(x => x.GetType() == type);
            if (item == null)
            {
                return;
            }

            this.subscribers.Remove(item);
        }
        #endregion

        #region 订阅方法
        /// <summary>
        /// 注册事件当有对应存在时则忽略
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="callback"></param>
        public void Register(string  eventName,bool isOnce, Action<object > callback)
        {
            foreach (var item in this.subscribers)
            {
                item.Register(eventName,isOnce, callback);
            }
        }

        /// <summary>
        /// 反注册事件
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="callback"></param>
        public void Unregister(string  eventName, Action<object > callback)
        {
            foreach (var item in this.subscribers)
            {
                item.Unregister(eventName, callback);
            }
        }

        public void Clear(string  evtName)
        {
            // The name is passed through unchanged; the dispatcher treats a null or empty name as
            // a request to drop every event.
            for (var i = 0; i < this.subscribers.Count; i++)
            {
                this.subscribers[i].Clear(evtName);
            }
        }

        #endregion

        /// <summary>
        /// 广播退出所有处理程序
        /// </summary>
        public void Dispose()
        {
            // Each subscriber is disposed and then the list is emptied, including the default
            // dispatcher, so later Register and NotiflyEvent calls reach nothing.
            this.subscribers.ForEach(x => { x.Dispose(); });
            this.subscribers.Clear();
        }
    }

    /// <summary>
    /// 游戏事件处理器
    /// </summary>
    internal sealed class GameEventDispatcher : IEventHandle, IDisposable
    {
        private Dictionary<string , GameEventHandler> handles = new Dictionary<string , GameEventHandler>();

        public void Notify(string  evtName, object  evtData)
        {
            if (!this.handles.TryGetValue(evtName, out var handle))
            {
                return;
            }

            handle.OnTigger(evtData);
        }

        /// <summary>
        /// 注册委托事件
        /// </summary>
        /// <param name="evtName"></param>
        /// <param name="callback"></param>
        /// <param name="isOnce"></param>
        public void Register(string  eventName, bool isOnce, Action<object> callback)
        {
            if (!this.handles.TryGetValue(eventName, out var handle))
            {
                // The per-name handler is created on the first registration for that name and kept
                // until Clear removes the name.
                this.handles.Add(eventName, handle = new GameEventHandler());
            }

            // There is no duplicate check here: registering the same callback twice stores two
            // entries, and it runs twice per event.
            handle.Add(callback, isOnce);
        }

        /// <summary>
        /// 反注册事件
        /// </summary>
        /// <param name="evtName"></param>
        /// <param name="callback"></param>
        public void Unregister(string  eventName, Action<object> callback)
        {
            if (!this.handles.TryGetValue(eventName, out var handle))
            {
                return;
            }

            handle.Remove(callback);
        }

        /// <summary>
        /// 反注册所有事件
        /// </summary>
        public void Clear(string evtName)
        {
            // A null or empty name drops every event; Dispose relies on this by passing
            // string.Empty.
            if (evtName.IsNullOrEmpty())
            {
                this.handles.Clear();
                return;
            }

            if (this.handles.ContainsKey(evtName))
            {
                this.handles.Remove(evtName);
            }
        }

        public void Dispose()
        {
            this.Clear(string.Empty);
        }
    }

    /// <summary>
    /// 事件处理程序
    /// </summary>
    internal sealed class GameEventHandler
    {
        private class ActionUnlit
        {
            public bool isOnce;
            public Action<Object> callback;
        }

        private List<ActionUnlit> actions = new List<ActionUnlit>();

        public void Add(Action<object> action, bool isOnce)
        {
            this.actions.Add(new ActionUnlit() { callback = action, isOnce = isOnce });
        }

        public void Remove(Action<object> action)
        {
            // Delegate equality compares target and method, and only the first equal entry is
            // removed, so a callback added twice needs two Remove calls.
            var item = this.actions.Find(x => x.callback.Equals(action));
            if (item == null)
            {
                return;
            }

            this.actions.Remove(item);
        }

        public void OnTigger(object args)
        {
            ///处理程序里可能注册或反注册同一事件，按触发前的列表逐个处理
            var list = actions.ToArray();
            // Works on a snapshot, so callbacks may register or unregister during the loop. The
            // last added callback runs first: entries A, B, C run as C, B, A.
            for (var i = list.Length - 1; i >= 0; i--)
            {
                ///当存在非一次性事件需要穿透性触发处理程序时
                ///当发生意外异常时跳过当意外处理程序
                SafeInvoke(list[i], args);
                // A once entry is removed after its call even when the callback threw, because
                // SafeInvoke swallows the exception. Removing from the live list does nothing if
                // the callback already unregistered itself.
                if (list[i].isOnce)
                {
                    actions.Remove(list[i]);
                }
            }
        }

        private void  SafeInvoke(ActionUnlit  unlit, object  args)
        {
            try
            {
                unlit.callback(args);
            }
            catch (Exception ex)
            {
                // Logging instead of rethrowing lets the remaining callbacks for the same event
                // still run.
                Client.Console.WriteError(ex);
            }
        }
    }
}
