/*
 * Lets the player choose how many of one inventory item to sell, sends the sale to the server and
 * applies the result locally when the reply arrives. OnParam receives the item id and an optional
 * completion callback, resets the quantity to 1 and fills in the item's icon, name, unit price and
 * owned count from the config tables. All six buttons go to Click, which tells them apart by
 * object name: four buttons change the quantity, one sells and one closes the panel. The network
 * and team-join handlers are registered in Awake and removed in OnDestroy. When the server
 * confirms the sale, the owned items are reduced, the currency is credited, GainPanel is shown,
 * this panel hides and the callback runs.
 */
using System.Collections.Generic;
using UnityEngine;
using protocol.game;

namespace SHOOTER
{
    public class SellPanel : BEventListener
    {
        private LuaUIBehaviour lua_script_;
        private Transform main_panel_;
        private UILabel num_label_;
        private UILabel price_label_;

        private Transform item_icon_;
        private UILabel item_name_;
        private UILabel item_price_;
        private UILabel item_num_;
        private UISprite price_icon_;
        private UISprite sell_icon_;

        /// <summary>
        /// The chosen quantity. It starts at 1 and is kept between 1 and the owned count by AddItem
        /// and DelItem.
        /// </summary>
        private int sell_item_num_ = 1;
        private int sell_item_id_ = 0;
        private System.Action sell_func_ = null;

        public void Awake()
        {
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            main_panel_ = transform.Find("main_panel");

            GUIRoot.UIEffectScalePos(main_panel_.gameObject);

            num_label_ = main_panel_.Find("sell_amount/Label").GetComponent<UILabel>();
            price_label_ = main_panel_.Find("sell_price/Label").GetComponent<UILabel>();
            sell_icon_ = main_panel_.Find("sell_price").GetComponent<UISprite>();
            item_icon_ = main_panel_.Find("infor_panel/item_icon");
            price_icon_ = main_panel_.Find("infor_panel/item_price/icon").GetComponent<UISprite>();
            item_name_ = main_panel_.Find("infor_panel/item_name").GetComponent<UILabel>();
            item_num_ = main_panel_.Find("infor_panel/item_num").GetComponent<UILabel>();
            item_price_ = main_panel_.Find("infor_panel/item_price").GetComponent<UILabel>();

            Transform add = main_panel_.Find("add_btn");
            Transform del = main_panel_.Find("del_btn");
            Transform add_ten = main_panel_.Find("add_ten_btn");
            Transform del_ten = main_panel_.Find("del_ten_btn");
            Transform ok = main_panel_.Find("ok_btn");
            Transform no = main_panel_.Find("no_btn");

            lua_script_.AddButtonEvent(add.gameObject, "click", Click);
            lua_script_.AddButtonEvent(del.gameObject, "click", Click);
            lua_script_.AddButtonEvent(add_ten.gameObject, "click", Click);
            lua_script_.AddButtonEvent(del_ten.gameObject, "click", Click);
            lua_script_.AddButtonEvent(ok.gameObject, "click", Click);
            lua_script_.AddButtonEvent(no.gameObject, "click", Click);

            RegisterMessage();
        }

        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_ITEM_SELL, SMSG_ITEM_SELL);
            Message.register_handle("team_join_msg", TeamJoin);
        }

        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_ITEM_SELL, SMSG_ITEM_SELL);
            Message.remove_handle("team_join_msg", TeamJoin);
        }

        public override void OnParam(params object[] param)
        {
            // Expects exactly an int item id followed by an Action, which may be null.
            sell_item_id_ = (int)param[0];
            sell_func_ = (System.Action)param[1];
            sell_item_num_ = 1;

            tdic_item item_table = Config.get_t_item(sell_item_id_);
            tdic_resource currency_table = Config.get_t_resource(item_table.sell_type);

            price_icon_.spriteName = currency_table.small_icon;
            sell_icon_.spriteName = currency_table.small_icon;

            int total_num = self.get_item_num(sell_item_id_);

            IconPanel.Instance.ModifyIcon(item_icon_, item_table.icon, item_table.color);
            item_name_.text = item_table.name;
            // Passes only the last decimal digit of the item's color value.
            IconPanel.InitQualityLabel(item_name_, item_table.color % 10);
            item_price_.text = self.font_color[currency_table.color] + item_table.sell.ToString();
            item_num_.text = total_num.ToString();

            Refresh();
        }

        public void OnDestroy()
        {
            sell_item_id_ = 0;
            sell_item_num_ = 1;
            sell_func_ = null;
            RemoveMessage();
        }

        /// <summary>
        /// Joining a team closes the sell dialog.
        /// </summary>
        public void TeamJoin(s_message message)
        {
            GUIRoot.HideGUI("SellPanel");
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
                Sell();
            }
            else if (obj.name == "no_btn")
            {
                ClosePanel();
            }
        }

        public void AddItem(int num)
        {
            int total_num = self.get_item_num(sell_item_id_);

            // Clamps to the owned count. For example, with 15 owned and 8 chosen, adding 10 gives
            // 18, which is at least 15, so the quantity becomes 15.
            if (sell_item_num_ + num >= total_num)
                sell_item_num_ = total_num;
            else
                sell_item_num_ += num;

            Refresh();
        }

        public void DelItem(int num)
        {
            // Never goes below 1. For example, 8 minus 10 gives 1, and 12 minus 10 gives 2.
            if (sell_item_num_ <= num)
                sell_item_num_ = 1;
            else
                sell_item_num_ -= num;

            Refresh();
        }

        public void Sell()
        {
            // Checks the owned count again before sending, because the inventory may have changed
            // since the quantity was chosen.
            if (self.get_item_num(sell_item_id_) >= sell_item_num_)
            {
                cmsg_item_sell req = new cmsg_item_sell();
                req.id = sell_item_id_;
                req.num = sell_item_num_;

                // The last argument lists the reply opcode expected for this request.
                GameTcp.Send(opclient_t.CMSG_ITEM_SELL, req, new List<int>() { (int)opclient_t.SMSG_ITEM_SELL });
            }
        }

        public void ClosePanel()
        {
            GUIRoot.HideGUI("SellPanel");
        }

        public void Refresh()
        {
            int total_num = self.get_item_num(sell_item_id_);
            tdic_item item_table = Config.get_t_item(sell_item_id_);
            tdic_resource currency_table = Config.get_t_resource(item_table.sell_type);

            // For example, 3 chosen out of 15 owned shows "3/15". The price is the quantity times
            // the unit sell price, so 3 × 20 shows 60, with the currency's color prefix.
            num_label_.text = sell_item_num_.ToString() + "/" + total_num.ToString();
            price_label_.text = self.font_color[currency_table.color] + (sell_item_num_ * item_table.sell).ToString();
        }

        /// <summary>
        /// Uses the panel's current item id and quantity, not any fields of the reply. The quantity
        /// deducted is therefore whatever the panel holds when the reply arrives.
        /// </summary>
        public void SMSG_ITEM_SELL(s_net_message message)
        {
            var item_table = Config.get_t_item(sell_item_id_);
            int sell_count = sell_item_num_ * item_table.sell;

            if (self.get_item_num(sell_item_id_) >= sell_item_num_)
            {
                self.delete_item_num(sell_item_id_, sell_item_num_);

                Rds rds = new Rds();
                // The reward is the sell currency (value1), with the total sale value (value2) as
                // the amount.
                rds.type = (int)landaren.reward_type.RESOURCE;
                rds.value1 = item_table.sell_type;
                rds.value2 = sell_count;
                rds.value3 = 0;
                self.add_reward(rds);

                // Box items also add 1 to a counter through add_all_type_num.
                if(item_table.type == (int)E_ITEMTYPE.E_ITEMTYPE_BOX)
                    self.add_all_type_num(240, 1);

                GUIRoot.ShowGUI<GainPanel>("GainPanel", new List<Rds>() { rds });
                GUIRoot.HideGUI("SellPanel");

                // Runs only after a successful local deduction, and after this panel has been
                // hidden.
                if (sell_func_ != null) 
                    sell_func_();
            }
        }
    }
}
