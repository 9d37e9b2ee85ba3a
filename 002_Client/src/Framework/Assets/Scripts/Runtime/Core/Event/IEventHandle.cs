using System;

namespace ElsaFen.Event
{
    /// <summary>
    /// 事件处理器，由 EventSystem 创建(需要无参构造)并广播
    /// </summary>
    public interface IEventHandle : IDisposable
    {
        /// <summary>
        /// 通知事件
        /// </summary>
        void Notify(string evtName, object evtData);

        /// <summary>
        /// 注册事件，isOnce 为真时触发一次后移除
        /// </summary>
        void Register(string eventName, bool isOnce, Action<object> callback);

        /// <summary>
        /// 反注册事件
        /// </summary>
        void Unregister(string eventName, Action<object> callback);

        /// <summary>
        /// 清理事件，evtName 为空时清理所有
        /// </summary>
        void Clear(string evtName);
    }
}
