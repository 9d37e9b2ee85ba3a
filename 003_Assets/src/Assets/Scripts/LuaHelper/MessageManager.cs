/*
 * Buffers messages in a queue and hands them to Message.OnMessage from Update, in arrival order; a
 * handler exception is logged and the remaining messages still run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 本地消息管理器. Message.add_message 投递的消息在下一帧交给 Message.OnMessage.
    /// </summary>
    public class MessageManager : MonoBehaviour
    {
        private readonly Queue<s_message> messages_ = new Queue<s_message>();

        public void AddMessage(s_message message)
        {
            messages_.Enqueue(message);
        }

        void Update()
        {
            // Count is read first so messages queued by a handler wait for the next frame instead
            // of extending this loop.
            int count = messages_.Count;
            for (int i = 0; i < count; i++)
            {
                s_message message = messages_.Dequeue();
                try
                {
                    Message.OnMessage(message);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("message " + message.name + ": " + e);
                }
            }
        }
    }
}
