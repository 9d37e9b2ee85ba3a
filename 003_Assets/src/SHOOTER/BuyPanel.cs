/*
 * Runs the purchase dialog for one shop entry in one of two layouts: a quantity picker for
 * ordinary goods, or a one-off exchange card for the reward_type.FASHION type. OnParam stores the
 * shop id, an optional list of panel names and an optional callback, then reads the shop config to
 * pick the layout. Quantity buttons clamp buy_item_num_ and Refresh redraws the count and total.
 * Buy checks the balance and sends CMSG_ITEM_BUY. The reply handler reuses the same id and
 * quantity fields to charge and grant, and Awake and OnDestroy pair the handler registration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SHOOTER.Tool;
using protocol.game;

namespace SHOOTER
{
    public class BuyPanel : BEventListener
    {
        private Transform buy_panel_;
        private Transform exchange_panel_;

        private UILabel num_label_;
        private UILabel price_label_;

        /// <summary>
        /// Shop entry id and chosen quantity. Refresh, Buy and the reply handler all read them
        /// again, so a reply is costed against whatever they hold when it arrives.
        /// </summary>
        private int buy_item_id_;
        private int buy_item_num_;

        /// <summary>
        /// Panel names passed on to RoleGetPanel when a purchase yields roles.
        /// </summary>
        private List<string> hide_panel_ = new List<string>();

        /// <summary>
        /// Optional callback, run last after a successful reply.
        /// </summary>
        private Action buy_func_;


        /// <summary>
        /// Upper bound for the quantity picker. OnParam lowers it to 1 for role purchases, and
        /// OnDestroy sets it back to 100.
        /// </summary>
        private int max_num = 100;
        /// <summary>
        /// Buttons in both sub-panels share one Click handler and are told apart only by GameObject
        /// name, so both icon children, each named "icon", reach the same branch.
        /// </summary>
        public new void Awake()
        {
            //挂载了LuaUIBehaviour脚本的物体
            LuaUIBehaviour lua_script = this.transform.GetComponent<LuaUIBehaviour>();

            buy_panel_ = transform.Find("buy_panel");
            exchange_panel_ = transform.Find("exchange_panel");
            num_label_ = buy_panel_.Find("buy_amount/Label").GetComponent<UILabel>();
            price_label_ = buy_panel_.Find("buy_price/Label").GetComponent<UILabel>();

            //第一部分：购买窗口
            Transform num_add  = buy_panel_.Find("add_btn");
            Transform num_del  = buy_panel_.Find("del_btn");
            Transform add_ten_btn = buy_panel_.Find("add_ten_btn");
            Transform del_ten_btn = buy_panel_.Find("del_ten_btn");
            Transform ok_btn   = buy_panel_.Find("ok_btn");
            Transform no_btn   = buy_panel_.Find("no_btn");


            //第二部分：兑换窗口
            Transform exchange_close_btn = exchange_panel_.Find("close_btn");
            Transform exchange_btn = exchange_panel_.Find("exchange_btn");

            //第一部分：购买窗口-物品图标
            Transform infor_icon_btn = buy_panel_.Find("infor_panel/item_icon/icon");
            //第二部分：兑换窗口-物品图标
            Transform exchabge_icon_btn = exchange_panel_.Find("icon");

            //第一部分：购买窗口-物品图标
            lua_script.AddButtonEvent(infor_icon_btn.gameObject, "click", Click);

            //第一部分：购买窗口
            lua_script.AddButtonEvent(num_add.gameObject, "click", Click);
            lua_script.AddButtonEvent(num_del.gameObject, "click", Click);
            lua_script.AddButtonEvent(add_ten_btn.gameObject, "click", Click);
            lua_script.AddButtonEvent(del_ten_btn.gameObject, "click", Click);
            lua_script.AddButtonEvent(ok_btn.gameObject, "click", Click);
            lua_script.AddButtonEvent(no_btn.gameObject, "click", Click);

            //第二部分：兑换窗口
            lua_script.AddButtonEvent(exchange_close_btn.gameObject, "click", Click);
            lua_script.AddButtonEvent(exchange_btn.gameObject,"click",Click);

            //第二部分：兑换窗口-物品图标
            lua_script.AddButtonEvent(exchabge_icon_btn.gameObject, "click", Click);

            RegisterMessage();

            // Both sub-panels start hidden, and OnParam activates one of them.
            buy_panel_.gameObject.SetActive(false);
            exchange_panel_.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each handler added here must be removed with the same delegate in RemoveMessage, which
        /// OnDestroy calls.
        /// </summary>
        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_ITEM_BUY, SMSG_ITEM_BUY);
            //组队 加入 成功 
            Message.register_handle("team_join_msg", TeamJoin);
        }

        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_ITEM_BUY, SMSG_ITEM_BUY);
            Message.remove_handle("team_join_msg", TeamJoin);
        }

        public void OnDestroy()
        {
            buy_item_id_ = 0;
            buy_item_num_ = 1;
            max_num = 100;
            hide_panel_.Clear();
            buy_func_ = null;
            RemoveMessage();
        }
        //buy_item_id_:购买物品id    hide_panel_隐藏界面掉 buy_func_购买回调
        public override void OnParam(params object[] param)
        {
            // No parameters means a re-show, such as from cancel_func after the recharge prompt.
            // The earlier id, quantity, list and callback are kept.
            if (param.Length == 0) //cancel_func 重新显示隐藏的购买框
            {
                return;
            }
            buy_item_id_ = (int)param[0];
            // A missing or null second argument becomes an empty list. A third argument must be an
            // Action, or the cast throws.
            hide_panel_ = param.Length > 1 && param[1] != null ? (List<string>)param[1] : new List<string>();
            buy_func_ = param.Length > 2 ? (Action)param[2] : null;
            buy_item_num_ = 1;
            tdic_shop shop_item_info = Config.get_t_shop(buy_item_id_);
            // The shop entry's reward type picks the layout. Roles cap the quantity at 1, so the
            // counter reads "1/1".
            if (shop_item_info.item_type == (int)landaren.reward_type.FASHION)
            {
                InitExchangePanel();
            }
            else if (shop_item_info.item_type == (int)landaren.reward_type.ROLE)
            {
                max_num = 1;
                InitBuyPanel();
            }
            else
            {
                InitBuyPanel();
            }
        }
        //队友加入
        public void TeamJoin(s_message message)
        {
            // A successful team join closes this dialog.
            GUIRoot.HideGUI("BuyPanel");
        }

        //初始化购买框
        public void InitBuyPanel()
        {
            // The shop entry's item_type and value1 select the reward record whose icon, name and
            // colour are shown. The owned count comes from self.get_item_num.
            tdic_shop shop_item_info = Config.get_t_shop(buy_item_id_);

            tdic_reward item_info = Config.get_t_reward(shop_item_info.item_type, shop_item_info.value1);
            int crrrent_num = self.get_item_num(item_info.id);


            Transform icon_trans = buy_panel_.Find("infor_panel/item_icon/icon");
            UILabel name_label = buy_panel_.Find("infor_panel/item_name").GetComponent<UILabel>();
            UILabel digit_label = buy_panel_.Find("infor_panel/item_num").GetComponent<UILabel>();
            UILabel pice_label = buy_panel_.Find("infor_panel/item_price").GetComponent<UILabel>();

            IconPanel.Instance.ModifyIcon(icon_trans.parent, item_info.icon, item_info.color);

            UISprite pice_sprite = buy_panel_.Find("infor_panel/item_price/icon").GetComponent<UISprite>();
            UISprite pay_sprite = buy_panel_.Find("buy_price").GetComponent<UISprite>();

            tdic_resource pay_resource = Config.get_t_resource(shop_item_info.past_type);
            pice_sprite.spriteName = pay_resource.small_icon;
            pay_sprite.spriteName = pay_resource.small_icon;

            name_label.text = item_info.name;
            // The colour value modulo 10 gives the quality index, so 23 becomes 3.
            IconPanel.InitQualityLabel(name_label, item_info.color % 10);

            pice_label.text = self.font_color[pay_resource.color] + shop_item_info.price.ToString();

            digit_label.text = crrrent_num.ToString();

            Refresh();
            GUIRoot.UIEffectScalePos(this.buy_panel_.gameObject, true, 1, default(Vector3));
            //设置激活
            buy_panel_.gameObject.SetActive(true);
        }

        //初始化兑换框
        public void InitExchangePanel()
        {
            tdic_shop shop_item_info = Config.get_t_shop(buy_item_id_);

            tdic_reward item_info = Config.get_t_reward(shop_item_info.item_type, shop_item_info.value1);


            UILabel name_label = exchange_panel_.Find("name").GetComponent<UILabel>();
            UILabel cost_label = exchange_panel_.Find("cost").GetComponent<UILabel>();
            UILabel desc_label = exchange_panel_.Find("desc").GetComponent<UILabel>();
            Transform icon_trans = exchange_panel_.Find("icon");
            tdic_resource pay_resource = Config.get_t_resource(shop_item_info.past_type);

            // Types 1 and 3 get a widget 100 high at depth 4, and type 2 one 120 high at depth 2.
            // Other types keep the size and depth the widget last had.
            if(item_info.type == 1)//头像
            {
                desc_label.text = self.font_color[5] + Config.get_t_script_str("BuyPanel_001");
                icon_trans.GetComponent<UIWidget>().height = 100;
                icon_trans.GetComponent<UIWidget>().depth = 4;
            }
            else if(item_info.type == 3)//头框
            {
                desc_label.text = self.font_color[5] + Config.get_t_script_str("BuyPanel_002");
                icon_trans.GetComponent<UIWidget>().height = 100;
                icon_trans.GetComponent<UIWidget>().depth = 4;
            }
            else if(item_info.type == 2)//时装
            {
                desc_label.text = self.font_color[5] + Config.get_t_script_str("BuyPanel_003");
                icon_trans.GetComponent<UIWidget>().height = 120;
                icon_trans.GetComponent<UIWidget>().depth = 2;
            }
            icon_trans.GetComponent<UISprite>().atlas = IconPanel.Instance.GetAltas(item_info.icon);
            icon_trans.GetComponent<UISprite>().spriteName = item_info.icon;

            name_label.text = item_info.name;
            IconPanel.InitQualityLabel(name_label, item_info.color % 10);

            cost_label.text = self.font_color[1] + shop_item_info.price.ToString() + " " + pay_resource.name;
            //如果这个已经拥有 兑换按钮
            if (self.has_fashion(shop_item_info.value1))
            {
                // When the item is already owned, only the button's sprite and label change. The
                // button stays wired, so Buy runs its own ownership check.
                exchange_panel_.Find("exchange_btn").GetComponent<UISprite>().spriteName = "b1_gray";
                exchange_panel_.Find("exchange_btn/Label").GetComponent<UILabel>().text=Config.get_t_script_str("BuyPanel_004");
            }
            GUIRoot.UIEffectScalePos(this.exchange_panel_.gameObject, true, 1, default(Vector3));
            exchange_panel_.gameObject.SetActive(true);
        }
        //点击
        public void Click(UnityEngine.GameObject obj)
        {
            // Quantity buttons step by 1 or 10. ok_btn and exchange_btn both lead to Buy, while
            // no_btn and close_btn both close the dialog.
            if (obj.name == "add_btn")
            {
                //增加物品
                AddItem(1);
            }
            else if (obj.name == "del_btn")
            {
                //删除物品
                DelItem(1);
            }
            else if (obj.name == "add_ten_btn")
            {
                //增加 10物品
                AddItem(10);
            }
            else if (obj.name == "del_ten_btn")
            {
                //删除10物品
                DelItem(10);
            }
            else if (obj.name == "ok_btn")
            {
                Buy();
            }
            else if (obj.name == "no_btn")
            {
                //关闭购买界面
                ClosePanel();
            }
            else if(obj.name=="icon"){
                // Builds a "type+value" key from the shop entry, so item_type 3 and value1 12 give
                // "3+12".
                tdic_shop shop_item_info = Config.get_t_shop(buy_item_id_);
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", shop_item_info.item_type+"+"+shop_item_info.value1);
            }
            else if (obj.name == "close_btn")
            {
                ClosePanel();
            }
            else if (obj.name == "exchange_btn")
            {
                Buy();
            }
        }

        //添加物品
        public void AddItem(int num)
        {
            tdic_shop shop_item_info = Config.get_t_shop(buy_item_id_);
            // Clamps at max_num: with 95 chosen and a limit of 100, adding 10 gives 100, not 105.
            if (buy_item_num_ + num >= max_num)
            {
                buy_item_num_ = max_num;
            }
            else
            {
                buy_item_num_ += num;
            }
            Refresh();
        }
        //删除物品
        public void DelItem(int num)
        {
            // Never goes below 1: with 5 chosen, removing 10 gives 1.
            if (buy_item_num_ <= num)
            {
                buy_item_num_ = 1;
            }
            else
            {
                buy_item_num_ -= num;
            }
            Refresh();
        }
        public void cancel_func()
        {
            // Re-shows this panel with no parameters, so OnParam returns early and the earlier
            // selection stays.
            GUIRoot.ShowGUI<BuyPanel>("BuyPanel");
        }

        //购买
        public void Buy()
        {
            tdic_shop shop_item_info = Config.get_t_shop(buy_item_id_);
            // For item_type 7, an item already owned stops here with a message, and no request is
            // sent.
            if (shop_item_info.item_type == 7)//兑换的有的直接到达购买  没有的话兑换
            {
                if (self.has_fashion(shop_item_info.value1))
                {
                    string msg = Config.Format(Config.get_t_script_str("BuyPanel_004"),self.font_color[Config.get_t_fashion(shop_item_info.value1).color],Config.get_t_fashion(shop_item_info.value1).name);
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", msg);
                    return;
                }
            }
            bool can_buy = false;

            // Total cost is quantity times unit price, so 4 at 25 each costs 100.
            var pay_num = buy_item_num_ * shop_item_info.price;
            //钱号不足
            int enough_num=self.get_resource(shop_item_info.past_type);
            // A negative balance counts as zero.
            if(enough_num<=0){
                enough_num=0;
            }
            
            // Only this branch sets can_buy. Every shortage branch shows a prompt and sends
            // nothing.
            if(enough_num >= pay_num)
            {
              can_buy = true;
            }
            else if(shop_item_info.past_type == 2)
            {
                // On this one platform value, a shortage of resource 2 shows the plain shortage
                // message instead of the recharge prompt.
                if(platform_config_common.m_platform == "android_ixsalin"){
                    tdic_resource need_msg = Config.get_t_resource(shop_item_info.past_type);
                    string msg = Config.Format(Config.get_t_script_str("BuyPanel_008"),self.font_color[need_msg.color] ,need_msg.name);
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", msg);
                    return;
                }
                // Hides this panel with a false flag, then shows SelectPanel. Its two buttons call
                // Recharge or cancel_func, and cancel_func brings this panel back with its state
                // intact.
                GUIRoot.HideGUI("BuyPanel",false);
                string hint = Config.Format(Config.get_t_script_str("BuyPanel_005"),self.font_color[2], Config.get_t_resource(2).name);
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", hint, Config.get_t_script_str("BuyPanel_006"), (Action)(() => { Recharge(); }), Config.get_t_script_str("BuyPanel_007"), (Action)(() => { cancel_func(); }));
            }
            else
            {
                tdic_resource need_msg = Config.get_t_resource(shop_item_info.past_type);
                string msg = Config.Format(Config.get_t_script_str("BuyPanel_008"), self.font_color[need_msg.color], need_msg.name);
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", msg);
            }
            if(can_buy)
            {
                cmsg_item_buy request = new cmsg_item_buy();
                request.id = buy_item_id_;
                request.num = buy_item_num_;
                // Only the id and quantity go to the server. The cost is charged locally when the
                // reply arrives.
                GameTcp.Send(opclient_t.CMSG_ITEM_BUY, request, new List<int>() { 40417 });
            }
            
        }

        public void Recharge()
        {
        }

        //界面关闭
        public void ClosePanel()
        {
            GUIRoot.HideGUI("BuyPanel");
        }

        //数量变化 刷新窗口信息
        public void Refresh()
        {
            tdic_shop shop_item_info = Config.get_t_shop(buy_item_id_);
            tdic_resource pay_resource = Config.get_t_resource(shop_item_info.past_type);
            // Shows chosen over maximum quantity, such as "3/100", and a total of 3 times the unit
            // price in the paying resource's colour.
            num_label_.text = buy_item_num_.ToString() + "/" + max_num.ToString();
            price_label_.text = self.font_color[pay_resource.color] + (buy_item_num_ * shop_item_info.price).ToString();
        }

        public void SMSG_ITEM_BUY(s_net_message message)
        {
            smsg_item_buy response = new smsg_item_buy();
            // The reply body is a protobuf smsg_item_buy read from the message buffer.
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                response = ProtoBuf.Serializer.Deserialize<smsg_item_buy>(ms);
            }
            tdic_shop shop_item_info = Config.get_t_shop(buy_item_id_);
            // The cost is recomputed from the current fields, not taken from the reply.
            int cost_gold = buy_item_num_ * shop_item_info.price;
            List<Rds> rewards = self.count_reward(response.types, response.value1s, response.value2s, response.value3s);
            bool success = false;
            // If the local balance no longer covers the cost, nothing is granted, the panel stays
            // open and the callback does not run.
            if (self.get_resource(shop_item_info.past_type) >= cost_gold)
            {
                success = true;
                self.add_resource(shop_item_info.past_type, -cost_gold);
            }
            if (success)
            {
                // Shop entries of type 1 also increase a counter through add_all_type_num.
                if (shop_item_info.type == 1)
                {
                    self.add_all_type_num(40, 1);
                }
                if (rewards.Count > 0)
                {
                    for (int i = 0; i < rewards.Count; i++)
                    {
                        self.add_reward(rewards[i]);
                    }
                    // Rewards are applied to player data before GainPanel displays them.
                    GUIRoot.ShowGUI<GainPanel>("GainPanel", rewards);
                }

                if (response.roles != null && response.roles.Count > 0)
                {
                    for (int i = 0; i < response.roles.Count; i++)
                    {
                        self.add_role(response.roles[i]);
                    }
                }
                // Roles have already been added to the player. This panel hides, then RoleGetPanel
                // opens with the role list and the stored panel names.
                GUIRoot.HideGUI("BuyPanel");
               
                if (response.roles != null && response.roles.Count > 0)
                {
                    GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", response.roles, hide_panel_);
                }

                // The caller's callback runs after all grants and panels.
                if (buy_func_ != null)
                {
                    buy_func_();
                }
            }
        }

    }


}
