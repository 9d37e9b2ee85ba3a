/*
 * Lets the player choose how many of one item to use and sends the use request to the server.
 * OnParam receives the item id and a callback, shows the item and resets the count to 1. The step
 * buttons move the count between 1 and the owned amount, and OK sends cmsg_item_apply. The reply
 * handler SMSG_ITEM_APPLY applies the rewards, removes the used items locally, shows GainPanel and
 * runs the callback. The panel also closes itself when a team_join_msg message arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using protocol.login;
using protocol.game;
using protocol;
using UnityEngine;

namespace SHOOTER
{
    public class UsePanel : BEventListener
    {
        private LuaUIBehaviour lua_script_;
        private Transform main_panel_;
        private UILabel num_label_;
        private Transform item_icon_;
        private UILabel item_name_;
        private UILabel item_num_;
        /// <summary>
        /// Both are reset in OnParam and OnDestroy; AddItem caps the count at the owned amount and
        /// DelItem floors it at 1.
        /// </summary>
        private int use_item_id_ = 0;   //使用物品的ID
        private int use_item_num_ = 1;  //使用物品的数量
        /// <summary>
        /// Callback from the opener, run after a successful use reply.
        /// </summary>
        private Action use_func_;

        public void Awake()
        {
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            main_panel_ = transform.Find("main_panel");
            GUIRoot.UIEffectScalePos(main_panel_.gameObject, true, 1);
            num_label_ = main_panel_.Find("sell_amount/Label").GetComponent<UILabel>();
            item_icon_ = main_panel_.Find("infor_panel/item_icon");
            item_name_ = main_panel_.Find("infor_panel/item_name").GetComponent<UILabel>();
            item_num_ = main_panel_.Find("infor_panel/item_num").GetComponent<UILabel>();
            Transform add_btn = main_panel_.Find("add_btn");
            Transform del_btn = main_panel_.Find("del_btn");
            Transform add_ten_btn = main_panel_.Find("add_ten_btn");
            Transform del_ten_btn = main_panel_.Find("del_ten_btn");
            Transform ok_btn = main_panel_.Find("ok_btn");
            Transform no_btn = main_panel_.Find("no_btn");
            lua_script_.AddButtonEvent(add_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(del_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(add_ten_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(del_ten_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(ok_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(no_btn.gameObject, "click", Click);

            RegisterMessage();
        }
        public void RegisterMessage()
        {
            Message.register_handle("team_join_msg", new Action<s_message>(TeamJoin));

            // Net handler for the use reply; it stays registered for the panel's lifetime and is
            // removed in OnDestroy.
            Message.register_net_handle(opclient_t.SMSG_ITEM_APPLY, SMSG_ITEM_APPLY);
        }
        public void RemoveMessage()
        {
            Message.remove_handle("team_join_msg", new Action<s_message>(TeamJoin));

            Message.remove_net_handle(opclient_t.SMSG_ITEM_APPLY, SMSG_ITEM_APPLY);
        }
        public override void OnParam(params object[] param)
        {
            // param[0] must be the int item id and param[1] an Action or null; the casts throw on
            // other types.
            use_item_id_ = (int)param[0];
            use_func_ = (Action)param[1];
            use_item_num_ = 1;

            tdic_item t_item = Config.get_t_item(use_item_id_);
            int item_num = self.get_item_num(use_item_id_);

            IconPanel.Instance.ModifyIcon(item_icon_, t_item.icon, t_item.color);
            item_name_.text = t_item.name;
            // The quality colour uses the last decimal digit of the item's color value, e.g. 23
            // gives 3.
            IconPanel.InitQualityLabel(item_name_, t_item.color % 10);
            item_num_.text = item_num.ToString();

            Refresh();
        }
        public void OnDestroy()
        {
            use_item_id_ = 0;
            use_item_num_ = 1;
            use_func_ = null;

            RemoveMessage();
        }
        public void TeamJoin(s_message message)
        {
            GUIRoot.HideGUI("UsePanel");
        }


        public void Click(GameObject obj)
        {
            if (obj.name == "add_btn")
            {
                AddItem(1);
            }
            else if (obj.name == "del_btn")
            {
                DelItem(1);
            }
            else if (obj.name == "add_ten_btn")
            {
                AddItem(10);
            }
            else if (obj.name == "del_ten_btn")
            {
                DelItem(10);
            }
            else if (obj.name == "ok_btn")
            {
                Use();
            }
            else if (obj.name == "no_btn")
            {
                ClosePanel();
            }
        }

        /// <summary>
        /// Caps the count at the current owned amount, e.g. count 5, owned 12 and +10 gives 12;
        /// when nothing is owned the count becomes 0.
        /// </summary>
        public void AddItem(int num)
        {
            int item_num = self.get_item_num(use_item_id_);
            if (use_item_num_ + num >= item_num)
            {
                use_item_num_ = item_num;
            }
            else
            {
                use_item_num_ = use_item_num_ + num;
            }
            Refresh();
        }
        /// <summary>
        /// Floors the count at 1, e.g. count 5 and -10 gives 1, while count 15 and -10 gives 5.
        /// </summary>
        public void DelItem(int num)
        {
            if (use_item_num_ <= num)
            {
                use_item_num_ = 1;
            }
            else
            {
                use_item_num_ = use_item_num_ - num;
            }
            Refresh();
        }

        /// <summary>
        /// Sends only when the owned amount covers the count and the player's level reaches the
        /// item's level, and only for type 3001 items, with item_index taken from the item box
        /// entry named by def1. The list passed to GameTcp.Send names SMSG_ITEM_APPLY as the reply.
        /// Failing any check does nothing and shows no message.
        /// </summary>
        public void Use()
        {
            int item_num = self.get_item_num(use_item_id_);
            tdic_item t_item = Config.get_t_item(use_item_id_);

            if (item_num >= use_item_num_ && self.player.level >= t_item.level)
            {
                if (t_item.type == 3001)
                {
                    cmsg_item_apply msg = new cmsg_item_apply();
                    msg.item_id = use_item_id_;
                    msg.num = use_item_num_;
                    msg.item_index = Config.get_t_item_box(t_item.def1).index;
                    GameTcp.Send(opclient_t.CMSG_ITEM_APPLY, msg, new List<int> { (int)opclient_t.SMSG_ITEM_APPLY });
                }
            }
        }

        public void ClosePanel()
        {
            GUIRoot.HideGUI("UsePanel");
        }

        public void Refresh()
        {
            int item_num = self.get_item_num(use_item_id_);
            tdic_item t_item = Config.get_t_item(use_item_id_);

            // Shows chosen over owned, e.g. 3/12.
            num_label_.text = use_item_num_.ToString() + "/" + item_num.ToString();
        }

        /// <summary>
        /// Handles the server reply: it rechecks that enough items are still owned, turns the four
        /// parallel reward arrays into Rds entries, applies each one and deducts the used count
        /// from the local inventory.
        /// </summary>
        public void SMSG_ITEM_APPLY(s_net_message message)
        {
            smsg_item_apply smsg = new smsg_item_apply();
            using (MemoryStream rms = new MemoryStream(message.buffer))
            {
                smsg = Serializer.Deserialize<smsg_item_apply>(rms);
            }

            tdic_item t_item = Config.get_t_item(use_item_id_);
            if (self.get_item_num(use_item_id_) >= use_item_num_)
            {
                List<Rds> rewards = self.count_reward(smsg.types, smsg.value1s, smsg.value2s, smsg.value3s);
                for (int i = 0; i < rewards.Count; i++)
                {
                    self.add_reward(rewards[i]);
                }

                self.delete_item_num(use_item_id_, use_item_num_);

                if (rewards.Count > 0)
                {
                    // GainPanel is shown only when the reply carried rewards.
                    GUIRoot.ShowGUI<GainPanel>("GainPanel", rewards);
                }
                GUIRoot.HideGUI("UsePanel");
                // The panel is hidden before the opener's callback runs.
                if (use_func_ != null) { use_func_.Invoke(); }
            }
        }
    }
}
