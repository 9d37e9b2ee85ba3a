/*
 * Forwards the MonoBehaviour messages this component receives to callbacks stored per
 * UnityEventNames value. Callers register with Add, and each Unity message calls Raise with its
 * own event name. Messages that carry data (focus, pause, Collider, Collision) pass it as the
 * single object argument; the rest pass null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaFen
{
    /// <summary>
    /// 挂在 GameObject 上，把 Unity 回调转发给 UnityHandler.AddUnityEventListener 注册的监听
    /// </summary>
    public sealed class UnityEventListener : MonoBehaviour
    {
        /// <summary>
        /// Holds one multicast delegate per event name. There is no removal method, so a callback
        /// stays registered for the life of the component.
        /// </summary>
        private readonly Dictionary<UnityEventNames, Action<object>> listeners = new Dictionary<UnityEventNames, Action<object>>();

        public void Add(UnityEventNames eventNames, Action<object> callback)
        {
            listeners.TryGetValue(eventNames, out var current);
            // When the key is missing, TryGetValue leaves current null, and null + callback is
            // just callback. Adding the same callback twice makes it run twice per event.
            listeners[eventNames] = current + callback;
        }

        /// <summary>
        /// Does nothing if nothing is registered for the name. If one handler throws, the delegates
        /// after it in the chain are not called and the exception reaches Unity's message dispatch.
        /// </summary>
        private void Raise(UnityEventNames eventNames, object args = null)
        {
            if (listeners.TryGetValue(eventNames, out var callback))
            {
                callback?.Invoke(args);
            }
        }

        private void OnEnable() => Raise(UnityEventNames.OnEnable);
        private void OnDisable() => Raise(UnityEventNames.OnDisable);
        private void OnDestroy() => Raise(UnityEventNames.OnDestroy);
        private void OnBecameVisible() => Raise(UnityEventNames.OnBecameVisible);
        private void OnBecameInvisible() => Raise(UnityEventNames.OnBecameInvisible);
        private void OnTransformParentChanged() => Raise(UnityEventNames.OnTransformParentChanged);
        private void OnTransformChildrenChanged() => Raise(UnityEventNames.OnTransformChildrenChanged);
        /// <summary>
        /// The bool is boxed, so listeners must unbox it as bool.
        /// </summary>
        private void OnApplicationFocus(bool focus) => Raise(UnityEventNames.OnApplicationFocus, focus);
        private void OnApplicationPause(bool pause) => Raise(UnityEventNames.OnApplicationPause, pause);
        private void OnApplicationQuit() => Raise(UnityEventNames.OnApplicationQuit);
        /// <summary>
        /// The Collider passed is the other object's collider, not this GameObject's.
        /// </summary>
        private void OnTriggerEnter(Collider other) => Raise(UnityEventNames.OnTriggerEnter, other);
        private void OnTriggerStay(Collider other) => Raise(UnityEventNames.OnTriggerStay, other);
        private void OnTriggerExit(Collider other) => Raise(UnityEventNames.OnTriggerExit, other);
        private void OnCollisionEnter(Collision collision) => Raise(UnityEventNames.OnCollisionEnter, collision);
        private void OnCollisionStay(Collision collision) => Raise(UnityEventNames.OnCollisionStay, collision);
        private void OnCollisionExit(Collision collision) => Raise(UnityEventNames.OnCollisionExit, collision);
        /// <summary>
        /// Unity sends the OnMouse messages only when the GameObject has a collider. OnMouseOver
        /// and OnMouseDrag repeat every frame while the condition holds.
        /// </summary>
        private void OnMouseDown() => Raise(UnityEventNames.OnMouseDown);
        private void OnMouseUp() => Raise(UnityEventNames.OnMouseUp);
        private void OnMouseUpAsButton() => Raise(UnityEventNames.OnMouseUpAsButton);
        private void OnMouseEnter() => Raise(UnityEventNames.OnMouseEnter);
        private void OnMouseOver() => Raise(UnityEventNames.OnMouseOver);
        private void OnMouseExit() => Raise(UnityEventNames.OnMouseExit);
        private void OnMouseDrag() => Raise(UnityEventNames.OnMouseDrag);
    }
}
