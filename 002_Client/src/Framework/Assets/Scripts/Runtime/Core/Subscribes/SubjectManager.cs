/*
 * Keeps a list of subscriptions per event type and fires them by the type of the argument. A
 * subscription is stored at most once per type, and Remove searches every type's list. Execute
 * walks a copy of the list, so subscribers may change it while running. An exception is logged and
 * rethrown, which stops the remaining subscribers.
 */
using System;
using System.Collections.Generic;

namespace ElsaFen.Subscribes
{
    /// <summary>
    /// 事件处理器
    /// </summary>
    class SubjectManager : Singleton<SubjectManager>
    {
        private Dictionary<Type, List<ISubscribe>> _subs = new Dictionary<Type, List<ISubscribe>>();

        public void Add<T>(ISubscribe subscribe)
        {
            if (!this._subs.TryGetValue(typeof(T), out var list))
            {
                this._subs.Add(typeof(T), list = new List<ISubscribe>());
            }

            if (!list.Contains(subscribe))
            {
                list.Add(subscribe);
            }
        }

        public void Remove(ISubscribe subscribe)
        {
            foreach (var list in _subs.Values)
            {
                list.Remove(subscribe);
            }
        }

        public void Clear<T>()
        {
            if (!this._subs.TryGetValue(typeof(T), out var list))
            {
                return;
            }

            list.Clear();
            _subs.Remove(typeof(T));
        }

        public void Execute<T>(T args)
        {
            // T is the compile-time type at the call, so a subclass instance passed as its base
            // type reaches the base type's subscribers.
            if (!this._subs.TryGetValue(typeof(T), out var list))
            {
                return;
            }
           
            foreach (var subscribe in list.ToArray())
            {
                try
                {
                    subscribe.Execute(args);
                }
                catch (Exception ex)
                {
                    Client.Console.WriteLine(ex);
                    throw;
                }
            }
        }
    }
}
