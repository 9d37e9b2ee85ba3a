/*
 * Shows chat and system lines as a capped rolling log in one label and sends typed chat text to
 * the server. Awake binds both buttons to the single Click handler and replays NoticePanel's
 * buffered messages, so a newly opened panel shows earlier traffic; every line then goes through
 * AddLine.
 */
using System.Collections.Generic;
using protocol.game;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 聊天界面(大厅 chat_btn 打开). 显示世界聊天和系统消息: 每条一行写在 content 文字上, 最多 max_line 行. 关闭按钮 close_btn.
    /// chat_input 里的文字由 send_btn 发往世界聊天(CMSG_CHAT), 服务器以 SMSG_CHAT 发给每个在线玩家.
    /// </summary>
    public class ChatPanel : BEventListener
    {
        public static ChatPanel Instance;

        public int max_line = 50;

        private LuaUIBehaviour lua_script_;
        private UILabel content_;
        private UIInput chat_input_;
        private readonly List<string> lines_ = new List<string>();

        void Awake()
        {
            Instance = this;
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            Transform content = transform.Find("content");
            if (content != null)
            {
                content_ = content.GetComponent<UILabel>();
            }
            Transform close_btn = transform.Find("close_btn");
            if (close_btn != null)
            {
                lua_script_.AddButtonEvent(close_btn.gameObject, "click", Click);
            }
            // chat_input and send_btn must exist in the prefab, since they are looked up without a
            // null check; content and close_btn may be absent.
            chat_input_ = transform.Find("chat_input").GetComponent<UIInput>();
            lua_script_.AddButtonEvent(transform.Find("send_btn").gameObject, "click", Click);
            // NoticePanel.Instance must already be set. Entries with type_id 1 are formatted as
            // player chat with the sender's name; any other type shows its text alone.
            foreach (chat_msg msg in NoticePanel.Instance.GetMsg())
            {
                if (msg.type_id == 1)
                {
                    SMSG_CHAT(msg.data);
                }
                else
                {
                    AddLine(msg.data.text);
                }
            }
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void Click(GameObject obj)
        {
            if (obj.name == "close_btn")
            {
                GUIRoot.HideGUI("ChatPanel", true);
            }
            else if (obj.name == "send_btn")
            {
                // Only the exact empty string is refused; text made only of spaces is still sent.
                if (chat_input_.value == "")
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("FriendPanel_019"));
                    return;
                }
                // Nothing is added to the log here; the text appears only if an SMSG_CHAT for it
                // arrives.
                GameTcp.Send<cmsg_chat>(opclient_t.CMSG_CHAT, new cmsg_chat { text = chat_input_.value });
                chat_input_.value = "";
            }
        }

        /// <summary>
        /// 玩家聊天.
        /// </summary>
        public void SMSG_CHAT(smsg_chat msg)
        {
            AddLine(msg.player_name + ": " + msg.text);
        }

        /// <summary>
        /// 系统消息.
        /// </summary>
        public void SMSG_SYS_INFO(smsg_sys_info msg)
        {
            AddLine(msg.text);
        }

        private void AddLine(string line)
        {
            lines_.Add(line);
            // Only one line is removed per call: with max_line 50, adding the 51st line drops the
            // first. If max_line is lowered at runtime, the list shrinks by one line per new
            // message.
            if (lines_.Count > max_line)
            {
                lines_.RemoveAt(0);
            }
            if (content_ != null)
            {
                // Without a content label the lines are still collected but never shown.
                content_.text = string.Join("\n", lines_);
            }
        }
    }
}
