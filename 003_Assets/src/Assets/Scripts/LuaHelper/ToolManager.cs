/*
 * Copies text to the system clipboard while remembering it, and records daily notification
 * requests in a list that cancel_notify empties in one go.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 工具管理器. 剪贴板和本地通知(没有系统通知时只记下).
    /// </summary>
    public class ToolManager : MonoBehaviour
    {
        public class Notify
        {
            public string title;
            public string text;
            public int hour;
            public int minute;
        }

        /// <summary>
        /// 最近一次复制的文本.
        /// </summary>
        public string clipboard = "";

        /// <summary>
        /// 登记的每日通知.
        /// </summary>
        public readonly List<Notify> notifies = new List<Notify>();

        public void copy(string text)
        {
            // Null becomes an empty string, so both the field and the system buffer get a non-null
            // value.
            clipboard = text ?? "";
            GUIUtility.systemCopyBuffer = clipboard;
        }

        /// <summary>
        /// 登记每天 hour:minute 的本地通知.
        /// </summary>
        public void create_notify(string title, string text, int hour, int minute)
        {
            // Only appended to the list. Duplicates and out-of-range hours are kept as given.
            notifies.Add(new Notify { title = title, text = text, hour = hour, minute = minute });
        }

        public void cancel_notify()
        {
            notifies.Clear();
        }
    }
}
