/*
 * Builds and runs a tabbed shop screen. Awake lays out five page buttons and the scroll view, and
 * SelectPage clears the view and fills it with shop items of one config type, with recharge
 * offers, or with a ring of ten chest rewards. Item, role and fashion purchases go to BuyPanel,
 * recharges go to the platform payment call, and chest draws send a CMSG_DUOBAO request. The
 * SMSG_DUOBAO and SMSG_RECHARGE replies apply rewards to the shared self player state. A draw
 * reply also starts a repeating timer that steps a highlight around the ring until it stops on the
 * drawn slot. While that animation runs, page switches, back messages and the open button first
 * cut it short through StopRoll.
 */
using protocol.game;
using SHOOTER.Tool;
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;

namespace SHOOTER
{
    public class ShopPanel : BEventListener
    {
        /// <summary>
        /// Points at the live panel between Awake and OnDestroy, and is null otherwise.
        /// </summary>
        public static ShopPanel Instance;

        /// <summary>
        /// Scroll view whose children are the generated shop or recharge cells; SelectPage destroys
        /// them all before each refill.
        /// </summary>
        private Transform shop_view_;
        /// <summary>
        /// Lua bridge used for every button binding and for the roll sounds.
        /// </summary>
        private LuaUIBehaviour lua_script_;

        private Transform chest_panel_;
        /// <summary>
        /// Hidden templates cloned per cell: shop_res_ for the item and role pages, effect_res_ for
        /// the fashion page, chest_res_ for ring slots and recharge_res_ for recharge offers.
        /// </summary>
        private Transform shop_res_;
        private Transform effect_res_;
        private Transform chest_res_;
        private Transform recharge_res_;
        private List<Transform> page_btn_ = new List<Transform>();
        /// <summary>
        /// Offsets of the clipped panel, set in Awake from the screen size and reused by CountLine
        /// to place the first cell.
        /// </summary>
        private float view_offset_x = 0;
        private float view_offset_y = 0;

        /// <summary>
        /// CountLine overwrites shop_space_x_ and shop_x_line (the column count) from the screen
        /// width, while the row pitch and the cell size stay fixed.
        /// </summary>
        private float shop_space_x_ = 240;
        private float shop_space_y_ = 260;
        private float shop_x_line = 0;
        private int shop_width = 160;
        private int shop_height = 240;
        /// <summary>
        /// Local position of the first cell, computed by CountLine; every cell is offset from it by
        /// column and row.
        /// </summary>
        private Vector3 shop_pos = new Vector3(0, 0, 0);
        private Vector2 view_softness = new Vector2(0, 20);
        /// <summary>
        /// Content height of the current list, recomputed after each fill and compared with the
        /// scroll offset in OnDragFinished.
        /// </summary>
        private float view_max = 0;
        private Transform shop_arrow_;
        /// <summary>
        /// Recharge id of the payment in progress; set by Recharge and reset to 0 on cancel or
        /// after the server's recharge reply.
        /// </summary>
        private int recharge_id_ = 0;
        private string recharge_order_id = "";
        /// <summary>
        /// Button names in page order; Click matches these names, and index plus one is the page
        /// number passed to SelectPage.
        /// </summary>
        private List<string> page_name_ = new List<string>() { "item_btn", "role_btn", "effect_btn", "chest_btn", "recharge_btn" };
        /// <summary>
        /// One text key per page, plus a sixth key that the recharge tab uses on one platform.
        /// </summary>
        private List<string> page_text = new List<string>()
        { "ShopPanel_001", "ShopPanel_002", "ShopPanel_003", "ShopPanel_004", "ShopPanel_005", "ShopPanel_020", };
        private List<string> page_icon = new List<string>() { "daoju", "js", "xueqiu", "bx", "zs", };
        /// <summary>
        /// Cell frame sprites indexed by shop colour minus one, so colours must run from 1 to 4.
        /// </summary>
        private List<string> dj_frame = new List<string>() { "djd-bule", "djd-pul", "djd-gold", "djd-geeen", };
        private List<string> bx_frame = new List<string>() { "", "bsd-pul", "bsd-gold", };

        /// <summary>
        /// Bitmap fonts copied from three hidden labels in Awake and used to colour prices by
        /// currency.
        /// </summary>
        private UIFont purple_font;
        private UIFont yellow_font;
        private UIFont blue_font;

        /// <summary>
        /// Refresh runs every time_speed seconds and adds time_speed to roll_time, moving the
        /// highlight once roll_time reaches roll_speed.
        /// </summary>
        private float time_speed = 0.01f;
        private float chest_space = 160;

        /// <summary>
        /// True from a draw reply until RollEnd; while it is set, back messages, page switches and
        /// the open button stop the roll instead of acting.
        /// </summary>
        private bool is_rolling = false;
        private float roll_speed = 0.01f;
        private float roll_time = 0;
        private float speed_add = 0.01f;
        private float max_speed = 0.05f;
        /// <summary>
        /// 1-based slot indices into chest_list: roll_id is the highlighted slot and target_id is
        /// the slot sent by the server.
        /// </summary>
        private int roll_id = 1;
        private int target_id = 1;
        /// <summary>
        /// The ring has max_x_num slots on each of the top and bottom rows and max_y_num on each
        /// side; Awake derives roll_num from them as 4*2 + 1*2 = 10.
        /// </summary>
        private int max_x_num = 4;
        private int max_y_num = 1;
        private int roll_num = 10;

        /// <summary>
        /// Ring slot transforms in clockwise order from the top-left, rebuilt by InitChestPanel.
        /// </summary>
        private List<Transform> chest_list = new List<Transform>();
        /// <summary>
        /// Rewards from the latest draw, kept so that RollEnd can show them after the animation.
        /// </summary>
        private List<Rds> roll_rewards = new List<Rds>();
        private List<t_role> roll_roles = new List<t_role>();

        private object purchase_id_ = null;

        /// <summary>
        /// Sets up the panel once. It stores Instance, reads fonts and child objects, sizes the
        /// clipped scroll panel to the screen minus a 210-wide left strip and 140 of height, and
        /// creates the page buttons. It then computes the grid and opens page 1. CountLine must run
        /// after view_offset_x and view_offset_y are set, because it builds shop_pos from them. It
        /// must also run before SelectPage, which lays out the cells.
        /// </summary>
        public void Awake()
        {
            Instance = this;
            // The ring size must not exceed the ten entries that RefreshRollReward puts in
            // self.chest_rewards, because InitChestPanel reads that list for every slot.
            roll_num = max_x_num * 2 + max_y_num * 2;
            GUIRoot.UIEffectScalePos(gameObject, true);
            GUIRoot.ShowGUI<BackPanel>("BackPanel", 3);

            lua_script_ = transform.GetComponent<LuaUIBehaviour>();

            purple_font = transform.Find("purple_font").GetComponent<UILabel>().bitmapFont;
            yellow_font = transform.Find("yellow_font").GetComponent<UILabel>().bitmapFont;
            blue_font = transform.Find("blue_font").GetComponent<UILabel>().bitmapFont;

            chest_panel_ = transform.Find("Anchor_top/chest_panel");
            shop_view_ = transform.Find("shop_view");
            shop_res_ = transform.Find("shop_res");
            effect_res_ = transform.Find("effect_res");
            chest_res_ = chest_panel_.Find("chest_res");
            recharge_res_ = transform.Find("recharge_res");
            shop_arrow_ = transform.Find("shop_arrow");
            // The scroll arrow sits near the bottom edge, and its tween moves it between 60 and 40
            // units above that edge.
            shop_arrow_.localPosition = new Vector3(70, 60 - GUIRoot.height / 2, 0);
            shop_arrow_.GetComponent<TweenPosition>().from = new Vector3(70, 60 - GUIRoot.height / 2, 0);
            shop_arrow_.GetComponent<TweenPosition>().to = new Vector3(70, 40 - GUIRoot.height / 2, 0);
            // On a 1280×720 screen the panel is 1070 wide, so view_offset_x = 175 - (640 - 535) =
            // 70, and view_offset_y = 360 - 290 - 50 = 20.
            view_offset_x = 175 - (GUIRoot.width / 2 - (GUIRoot.width - 210) / 2);
            view_offset_y = GUIRoot.height / 2 - (GUIRoot.height - 140) / 2 - 50;
            shop_view_.GetComponent<UIScrollView>().panel.SetRect(view_offset_x, view_offset_y, GUIRoot.width - 210, GUIRoot.height - 140);
            shop_view_.GetComponent<UIScrollView>().panel.clipSoftness = view_softness;

            GameObject shop_btn_res = transform.Find("Anchor_left/left_panel/shop_btn_res").gameObject;
            Transform goto_page_res = transform.Find("Anchor_left/left_panel");

            // Buttons stack downward 80 units apart, starting 160 below the top edge; SelectPage
            // redraws the same layout and shifts the selected button.
            int begin_y = GUIRoot.height / 2 - 160;
            for (int i = 0; i < page_name_.Count; i++)
            {
                GameObject page_btn = LuaHelper.Instantiate(shop_btn_res);
                page_btn.transform.parent = goto_page_res;
                page_btn.transform.localPosition = new Vector3(-36, begin_y - i * 80, 0);
                page_btn.transform.localScale = Vector3.one;
                page_btn.name = page_name_[i];
                page_btn.transform.GetComponent<UISprite>().spriteName = "zuolan1";
                page_btn.transform.Find("Label").GetComponent<UILabel>().text = "[c2e5ed]" + Config.get_t_script_str(page_text[i]);
                if (i == 5 && platform_config_common.m_platform == "android_ixsalin") {
                    page_btn.transform.Find("Label").GetComponent<UILabel>().text = "[c2e5ed]" + Config.get_t_script_str(page_text[i + 1]);
                }
                page_btn.transform.Find("icon").GetComponent<UISprite>().spriteName = page_icon[i];
                page_btn.SetActive(true);
                page_btn_.Add(page_btn.transform);
            }
            // All page buttons and the open button share Click, which picks its action by object
            // name.
            for (int i = 0; i < page_btn_.Count; i++)
            {
                lua_script_.AddButtonEvent(page_btn_[i].gameObject, "click", Click);
            }
            GameObject open_btn = chest_panel_.Find("open_btn").gameObject;
            lua_script_.AddButtonEvent(open_btn, "click", Click);
            // When a drag ends, the panel rechecks whether the scroll arrow should still show.
            lua_script_.AddButtonEvent(shop_view_.gameObject, "onDragFinished", obj => OnDragFinished());

            // The chest panel stays hidden until page 4 is selected.
            chest_panel_.gameObject.SetActive(false);
            RegisterMessage();
            CountLine();
            SelectPage(1);
            purchase_id_ = null;
        }

        /// <summary>
        /// Subscribes to two server replies and three UI messages; RemoveMessage lists the same
        /// pairs, so each handler is detached when the panel is destroyed.
        /// </summary>
        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_RECHARGE, SMSG_RECHARGE);
            Message.register_net_handle(opclient_t.SMSG_DUOBAO, SMSG_DUOBAO);

            Message.register_handle("back_panel_msg", Back);
            Message.register_handle("back_panel_recharge", BackRecharge);
            Message.register_handle("team_join_msg", TeamJoin);
        }

        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_RECHARGE, SMSG_RECHARGE);
            Message.remove_net_handle(opclient_t.SMSG_DUOBAO, SMSG_DUOBAO);

            Message.remove_handle("back_panel_msg", Back);
            Message.remove_handle("back_panel_recharge", BackRecharge);
            Message.remove_handle("team_join_msg", TeamJoin);
        }

        /// <summary>
        /// Clears Instance so static callers see no panel, and detaches every handler that Awake
        /// registered.
        /// </summary>
        public void OnDestroy()
        {
            Instance = null;
            page_btn_.Clear();
            chest_list.Clear();
            roll_rewards.Clear();
            roll_roles.Clear();
            RemoveMessage();
            recharge_order_id = "";
        }

        /// <summary>
        /// A first parameter, when present, must be a boxed int from 1 to 5, because SelectPage
        /// uses it as an index into the page lists.
        /// </summary>
        override public void OnParam(params object[] parm)
        {
            if (parm == null || parm.Length == 0)
            {
                SelectPage(1);
            }
            else
            {
                SelectPage((int)parm[0]);
            }
        }

        /// <summary>
        /// While a draw is animating, the first back message only skips to the result; a second one
        /// hides this panel and the back panel and shows the hall.
        /// </summary>
        public void Back(s_message message)
        {
            if (is_rolling)
            {
                StopRoll();
                return;
            }
            GUIRoot.HideGUI("ShopPanel");
            GUIRoot.ShowGUI<HallPanel>("HallPanel");
            GUIRoot.HideGUI("BackPanel");
        }

        /// <summary>
        /// Uses the same skip-first rule as Back, then opens the recharge page; Click also calls it
        /// with null from the not-enough-currency dialog.
        /// </summary>
        public void BackRecharge(s_message message)
        {
            if (is_rolling)
            {
                StopRoll();
                return;
            }
            SelectPage(5);
        }

        /// <summary>
        /// Hides this panel when a team is joined, unless a roll is running, in which case it only
        /// stops the roll.
        /// </summary>
        public void TeamJoin(s_message message)
        {
            if (is_rolling)
            {
                StopRoll();
                return;
            }
            GUIRoot.HideGUI("ShopPanel");
        }

        /// <summary>
        /// Re-marks owned fashions in the current view after a purchase, without rebuilding the
        /// view. Each child name is parsed as a shop id, which InitItemList provides for fashion
        /// cells by naming them after their id. The visibility test mirrors InitItemList, but only
        /// type 3 (fashion) cells are changed.
        /// </summary>
        public void RefreshCurrentEffectInfo()
        {
            if(lua_script_ == null)
            {
                return;
            }
            //根据当前选择的角色来刷新道具信息，主要用于显示时装的已拥有状态
            for (int i = 0; i < shop_view_.childCount; i++)
            {
                GameObject item = shop_view_.GetChild(i).gameObject;
                tdic_shop shop_info = Config.get_t_shop(int.Parse(item.name));
                bool visible = true;
                // An entry with a prerequisite counts as visible only once the player owns the
                // role sold by the prerequisite shop entry.
                if (shop_info.pre_item != 0)
                {
                    if (self.get_role_id(Config.get_t_shop(shop_info.pre_item).value1) == null)
                    {
                        visible = false;
                    }
                }
                // Role entries are hidden once that role is owned.
                if (shop_info.item_type == (int)landaren.reward_type.ROLE)
                {
                    if (self.get_role_id(shop_info.value1) != null)
                    {
                        visible = false;
                    }
                }
                if (shop_info.type == 3 && visible)
                {
                    UISprite currency = item.transform.Find("price_icon").GetComponent<UISprite>();
                    UILabel price = item.transform.Find("price").GetComponent<UILabel>();
                    // An owned fashion swaps its price and currency icon for the tip object.
                    if (self.has_fashion(shop_info.value1))
                    {
                        currency.gameObject.SetActive(false);
                        price.gameObject.SetActive(false);
                        item.transform.Find("tip").gameObject.SetActive(true);
                    }
                }

            }
        }


        /// <summary>
        /// Fills the view with every shop config entry whose type matches; the type defaults to 2.
        /// SelectPage maps page 1 to type 2, page 2 to type 1 and page 3 to type 3. count advances
        /// only for shown entries, so hidden entries leave no gaps in the grid.
        /// </summary>
        public void InitItemList(int? type = null)
        {
            if (!type.HasValue){
                type = 2;
            }
            int count = 0;
            foreach (KeyValuePair<int, tdic_shop> pair in Config.tdic_shopDic)
            {
                tdic_shop shop_info = pair.Value;
                bool visible = true;
                if (shop_info.pre_item != 0)
                {
                    if (self.get_role_id(Config.get_t_shop(shop_info.pre_item).value1) == null)
                    {
                        visible = false;
                    }
                }
                if (shop_info.item_type == (int)landaren.reward_type.ROLE)
                {
                    if (self.get_role_id(shop_info.value1) != null)
                    {
                        visible = false;
                    }
                }
                if (shop_info.type == type && visible)
                {
                    tdic_reward reward_info = Config.get_t_reward(shop_info.item_type, shop_info.value1);

                    Transform res_need = shop_res_;
                    // Fashion entries use the effect template; all other entries use the plain
                    // shop template.
                    if (type == 3)
                    {
                        res_need = effect_res_;
                    }
                    GameObject item = LuaHelper.Instantiate(res_need.gameObject);
                    item.transform.parent = shop_view_.transform;
                    // Cells fill rows left to right. With 6 columns, count 7 lands in column 7 % 6
                    // = 1 and row floor(7 / 6) = 1, so its position is shop_pos + (shop_space_x_,
                    // -260).
                    item.transform.localPosition = new Vector3(count % shop_x_line * shop_space_x_, -(Mathf.FloorToInt(count / shop_x_line) * shop_space_y_), 0) + shop_pos;
                    item.transform.localScale = Vector3.one;
                    UILabel item_name = item.transform.Find("name").GetComponent<UILabel>();
                    UISprite currency = item.transform.Find("price_icon").GetComponent<UISprite>();
                    UISprite frame = item.transform.Find("frame").GetComponent<UISprite>();
                    UISprite bg = item.transform.Find("bg").GetComponent<UISprite>();
                    UILabel price = item.transform.Find("price").GetComponent<UILabel>();

                    tdic_resource curency_info = Config.get_t_resource(shop_info.past_type);
                    UISprite icon = item.transform.Find("icon").GetComponent<UISprite>();
                    icon.atlas = IconPanel.Instance.GetAltas(reward_info.icon);
                    icon.gameObject.SetActive(true);
                    currency.spriteName = curency_info.small_icon;
                    // The price colour follows the paying currency: purple for JEWEL, blue for
                    // SNOW and yellow otherwise.
                    price.bitmapFont = yellow_font;
                    int color_id = shop_info.color;
                    if (shop_info.past_type == (int)landaren.resource_type.JEWEL)
                    {
                        price.bitmapFont = purple_font;
                    }
                    if (shop_info.past_type == (int)landaren.resource_type.SNOW)
                    {
                        price.bitmapFont = blue_font;
                    }

                    // Fashion cells always use frame colour 4 and show the owned tip instead of a
                    // price; rewards of type 2 get a 135-high icon drawn at depth 1.
                    if (type == 3)
                    {
                        color_id = 4;
                        if (self.has_fashion(shop_info.value1))
                        {
                            currency.gameObject.SetActive(false);
                            price.gameObject.SetActive(false);
                            item.transform.Find("tip").gameObject.SetActive(true);
                        }
                        if (reward_info.type == 2)
                        {
                            icon.transform.GetComponent<UIWidget>().height = 135;
                            icon.transform.GetComponent<UIWidget>().depth = 1;
                        }
                    }
                    // color_id must be 1 to 4 here, or the frame lookup throws.
                    frame.spriteName = dj_frame[color_id - 1];
                    icon.spriteName = reward_info.icon;
                    // The icon's name carries the shop id back to BuyItem on click.
                    icon.gameObject.name = shop_info.id.ToString();
                    item_name.text = reward_info.name;
                    // Only the last decimal digit of the reward colour is used as the label
                    // quality, so 23 gives quality 3.
                    IconPanel.InitQualityLabel(item_name, reward_info.color%10);
                    price.text = shop_info.price.ToString();
                    lua_script_.AddButtonEvent(icon.gameObject, "click", BuyItem);
                    if (type == 3)
                    {
                        // Only fashion cells are named by shop id, and RefreshCurrentEffectInfo
                        // relies on those names.
                        item.name = shop_info.id.ToString();
                    }
                    item.SetActive(true);
                    count++;
                }
            }
            // Content height is the number of full rows above the last one times the row pitch,
            // plus one cell and a 20 margin. For example, 7 items in 6 columns give 1 * 260 + 240
            // + 20 = 520.
            view_max = Mathf.FloorToInt((count - 1) / shop_x_line) * shop_space_y_ + shop_height + 20;
            OnDragFinished();
        }

        /// <summary>
        /// Fills the view with recharge offers, skipping those whose check is 2, in the same grid
        /// as InitItemList. Offers tied to an active time pass are covered by a mask that shows the
        /// time left, and their name is greyed.
        /// </summary>
        public void InitRechargeList()
        {
            int count = 0;
            List<tdic_recharge> sort_list = new List<tdic_recharge>();
            foreach (KeyValuePair<int, tdic_recharge> pair in Config.tdic_rechargeDic)
            {
                if(pair.Value.check != 2) {
                    sort_list.Add(pair.Value);
                }
            }
            foreach (tdic_recharge shop_info in sort_list)
            {
                GameObject item = LuaHelper.Instantiate(recharge_res_.gameObject);
                item.transform.parent = shop_view_.transform;
                item.transform.localPosition = new Vector3(count % shop_x_line * shop_space_x_, -(Mathf.FloorToInt(count / shop_x_line) * shop_space_y_), 0) + shop_pos;
                item.transform.localScale = Vector3.one;
                UILabel item_name = item.transform.Find("name").GetComponent<UILabel>();
                UILabel price = item.transform.Find("price").GetComponent<UILabel>();
                UISprite icon = item.transform.Find("icon").GetComponent<UISprite>();
                Transform icon_mask = item.transform.Find("mask");
                icon.spriteName = shop_info.icon;
                icon.gameObject.name = shop_info.id.ToString();
                item_name.text = shop_info.name;
                IconPanel.InitQualityLabel(item_name, 2);
                price.text = shop_info.price.ToString();
                icon.MakePixelPerfect();

                //显示月卡或季卡按钮
                if (self.player.yue_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()) && shop_info.type == 2)
                {
                    // Time left is the stored expiry minus the timer manager's current time
                    // string, parsed as a number.
                    ulong time = self.player.yue_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                    icon_mask.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("ShopPanel_006") + "\n" + TimeUtil.count_time_day(time, 1);
                    icon_mask.gameObject.SetActive(true);
                    HallPanel.GrayLabel(item_name);
                }
                // Offers of any type above 1 are masked while nian_time is ahead of now. This
                // check runs after the yue_time check, so its text wins when both apply.
                if (self.player.nian_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()) && shop_info.type > 1)
                {
                    ulong time = self.player.nian_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                    icon_mask.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("ShopPanel_006") + "\n" + TimeUtil.count_time_day(time, 1);
                    icon_mask.gameObject.SetActive(true);
                    HallPanel.GrayLabel(item_name);
                }

                // Icon names hold the recharge id, which Recharge reads back.
                lua_script_.AddButtonEvent(icon.gameObject, "click", Recharge);
                item.SetActive(true);
                count++;
            }
            view_max = Mathf.FloorToInt((count - 1) / shop_x_line) * shop_space_y_ + shop_height + 20;
            OnDragFinished();
        }

        /// <summary>
        /// Rebuilds the chest page. It destroys the old ring slots and shows the draw price from
        /// shop entry 5001, the weekly countdown and the draw count. It then creates one slot per
        /// ring position from self.chest_rewards. It also clears is_rolling, which lets StopRoll
        /// use it to reset the ring after an interrupted roll.
        /// </summary>
        public void InitChestPanel()
        {
            shop_arrow_.gameObject.SetActive(false);
            is_rolling = false;
            if (chest_list.Count > 0)
            {
                for (int i = 0; i < chest_list.Count; i++)
                {
                    UnityEngine.Object.Destroy(chest_list[i].gameObject);
                }
            }
            //计算按钮花费的货币
            tdic_shop shop_info = Config.get_t_shop(5001);
            tdic_resource curency_info = Config.get_t_resource(shop_info.past_type);
            Transform open_btn = chest_panel_.Find("open_btn");
            UISprite currency = open_btn.Find("cost").GetComponent<UISprite>();
            UILabel price = open_btn.Find("cost/price").GetComponent<UILabel>();
            price.bitmapFont = yellow_font;
            // The price font follows the paying currency by the same rule as InitItemList.
            if (shop_info.past_type == (int)landaren.resource_type.JEWEL)
            {
                price.bitmapFont = purple_font;
            }
            if (shop_info.past_type == (int)landaren.resource_type.SNOW)
            {
                price.bitmapFont = blue_font;
            }
            currency.spriteName = curency_info.small_icon;
            price.text = shop_info.price.ToString();
            UILabel time_label = chest_panel_.Find("time").GetComponent<UILabel>();
            // Counts down to last_week_time plus 604800000, which is 7 × 86400000, the same
            // multiplier that SMSG_RECHARGE applies per pass unit.
            ulong week_time = self.player.last_week_time + (ulong)604800000 - ulong.Parse(LuaHelper.GetTimerManager().now_string());
            time_label.text = Config.get_t_script_str("ShopPanel_007") + " " + TimeUtil.count_time_day(week_time, 1);

            // The draw counter uses font colour 6 below the 10-draw limit that Click enforces, and
            // colour 4 once the limit is reached.
            if (self.player.duobao_num < 10)
            {
                string content = Config.Format(Config.get_t_script_str("ShopPanel_008"), self.font_color[1], self.font_color[6], self.player.duobao_num);
                chest_panel_.Find("num").GetComponent<UILabel>().text = content;
            }
            else
            {
                string content = Config.Format(Config.get_t_script_str("ShopPanel_008"), self.font_color[1], self.font_color[4], self.player.duobao_num);
                chest_panel_.Find("num").GetComponent<UILabel>().text = content;
            }

            chest_list = new List<Transform>();
            // With a 4 × 1 ring and spacing 160, begin_x = -240 and begin_y = 0. Slots 1-4 form
            // the top row at y 160, from x -240 to 240. Slot 5 is the right side at (240, 0).
            // Slots 6-9 form the bottom row at y -160, running from x 240 back to -240. Slot 10 is
            // the left side at (-240, 0), which closes a clockwise loop.
            float begin_x = -(max_x_num - 1) / 2f * chest_space;
            float begin_y = (max_y_num - 1) / 2f * chest_space;
            for (int i = 1; i <= roll_num; i++)
            {
                GameObject chest = LuaHelper.Instantiate(chest_res_.gameObject);
                chest.transform.parent =  chest_panel_;
                chest.transform.localScale = Vector3.one;
                Vector3 pos = new Vector3(0, 0, 0);
                if (i <= max_x_num)
                {
                    pos = new Vector3((i - 1) * chest_space + begin_x, begin_y + chest_space, 0);
                }
                else if (i <= max_x_num + max_y_num)
                {
                    pos = new Vector3(begin_x + (max_x_num - 1) * chest_space, begin_y - (i - max_x_num - 1) * chest_space, 0);
                }
                else if (i <= max_x_num * 2 + max_y_num)
                {
                    pos = new Vector3(-begin_x - (i - max_x_num - max_y_num - 1) * chest_space, begin_y - max_y_num * chest_space, 0);
                }
                else
                {
                    pos = new Vector3(begin_x, (roll_num - i) * chest_space + begin_y - (max_y_num - 1) * chest_space, 0);
                }

                chest.transform.localPosition = pos;
                // Slot i shows self.chest_rewards[i - 1], so the server's 1-based draw id maps
                // straight to a slot.
                tdic_reward reward_info = Config.get_t_reward(self.chest_rewards[i-1].type, self.chest_rewards[i - 1].value1);

                UISprite icon_sprite = chest.transform.Find("icon").GetComponent<UISprite>();
                UILabel num_label = chest.transform.Find("num").GetComponent<UILabel>();
                UILabel reward_name = chest.transform.Find("name").GetComponent<UILabel>();
                num_label.text = "";
                // The amount label stays empty unless value2 is positive.
                if (self.chest_rewards[i - 1].value2 > 0)
                {
                    num_label.text = "x" + self.chest_rewards[i - 1].value2.ToString();
                }

                // Non-fashion rewards use the plain slot background.
                if (self.chest_rewards[i - 1].type != (int)landaren.reward_type.FASHION)
                {
                    chest.transform.GetComponent<UISprite>().spriteName = "xyzpdb_01";
                }
                reward_name.text = reward_info.name;

                icon_sprite.atlas = IconPanel.Instance.GetAltas(reward_info.icon);
                icon_sprite.spriteName = reward_info.icon;
                IconPanel.InitQualityLabel(reward_name, reward_info.color);
                IconPanel.InitQualityLabel(num_label, reward_info.color);
                // The icon name joins type and value1 with '+'; CheckItem passes it to
                // DetailPanel.
                icon_sprite.gameObject.name = self.chest_rewards[i-1].type.ToString() + "+" + self.chest_rewards[i - 1].value1.ToString();
                lua_script_.AddButtonEvent(icon_sprite.gameObject, "click", CheckItem);
                chest_list.Add(chest.transform);
                chest.SetActive(true);
            }

            chest_panel_.gameObject.SetActive(true);
        }

        /// <summary>
        /// Timer tick for the draw animation, driven by the repeating timer that SMSG_DUOBAO
        /// starts. Each tick adds time_speed to roll_time, and when roll_time reaches roll_speed
        /// the highlight moves one slot clockwise with a sound. After each full lap roll_speed
        /// grows by 0.01. The first lap therefore moves on every tick, and later laps slow down
        /// until the 0.05 cap.
        /// </summary>
        public void Refresh()
        {
            if(chest_list.Count > 0 && is_rolling == true)
            {
                roll_time += time_speed;
                if (roll_time >= roll_speed)
                {
                    roll_time = 0;
                    roll_id++;
                    lua_script_.PlaySoundEX("du");
                    // Passing the last slot ends a lap. The clamp assigns max_speed exactly, and
                    // the equality test below depends on that.
                    if(roll_id > roll_num)
                    {
                        roll_id = 1;
                        roll_speed += speed_add;
                        if (roll_speed >= max_speed)
                        {
                            roll_speed = max_speed;
                        }
                    }
                    // The previous slot is the one before roll_id, with slot 1 wrapping back to
                    // roll_num, so only one highlight is on at a time.
                    int last_id = 0;
                    if(roll_id == 1)
                    {
                        last_id = roll_num;
                    }
                    else
                    {
                        last_id = roll_id - 1;
                    }
                    chest_list[last_id - 1].Find("select").gameObject.SetActive(false);
                    chest_list[roll_id - 1].Find("select").gameObject.SetActive(true);
                    // The roll stops only on the target slot during a lap at the slowest speed.
                    // The repeating timer is removed and RollEnd runs 0.7 seconds later, leaving
                    // the winning slot highlighted with its effect on.
                    if (roll_id == target_id && roll_speed == max_speed)
                    {
                        chest_list[roll_id - 1].Find("effect").gameObject.SetActive(true);
                        lua_script_.PlaySoundEX("ding");
                        LuaHelper.GetTimerManager().RemoveRepeatTimer("ShopPanel");
                        LuaHelper.GetTimerManager().AddTimer("RollEnd", RollEnd, 0.7f);
                    }
                }
            }
        }

        public bool IsRolling()
        {
            return is_rolling;
        }

        /// <summary>
        /// Finishes a draw: turns off the win effect, refreshes the draw counter, clears is_rolling
        /// and shows the rewards. SMSG_DUOBAO has already added the rewards to the player, so this
        /// method only displays them and refreshes the back panel's info and money.
        /// </summary>
        public void RollEnd()
        {
            chest_list[target_id - 1].Find("effect").gameObject.SetActive(false);
            if (self.player.duobao_num < 10)
            {
                string content = Config.Format(Config.get_t_script_str("ShopPanel_008"), self.font_color[1], self.font_color[6], self.player.duobao_num);
                chest_panel_.Find("num").GetComponent<UILabel>().text = content;
            }
            else
            {
                string content = Config.Format(Config.get_t_script_str("ShopPanel_008"), self.font_color[1], self.font_color[4], self.player.duobao_num);
                chest_panel_.Find("num").GetComponent<UILabel>().text = content;
            }
            is_rolling = false;
            if (roll_rewards.Count > 0)
            {
                GUIRoot.ShowGUI<GainPanel>("GainPanel", roll_rewards);
            }
            if (roll_roles.Count > 0)
            {
                GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", roll_roles, new List<string>() {"ShopPanel","BackPanel"});
            }
            BackPanel.RefreshInf();
            BackPanel.RefreshMoney();
        }

        /// <summary>
        /// Skips the rest of the animation. It shows the result through RollEnd, rebuilds the ring,
        /// then highlights the drawn slot on the new objects.
        /// </summary>
        public void StopRoll()
        {
            RollEnd();
            InitChestPanel();
            chest_list[target_id - 1].Find("select").gameObject.SetActive(true);
        }

        /// <summary>
        /// Static because it only rebuilds the shared self.chest_rewards list. It takes the first
        /// reward of each of the ten item boxes listed in duobao_items, so it needs at least ten
        /// ids there.
        /// </summary>
        public static void RefreshRollReward()
        {
            self.chest_rewards = new List<Rds>();
            for (int i=1; i<=10; i++)
            {
                //本周的奖池: duobao_items 为 10 个礼包(t_itembox) id
                self.chest_rewards.Add(Config.get_t_item_box(self.player.duobao_items[i - 1]).rewards[0]);
            }
        }

        /// <summary>
        /// Routes clicks by object name: page buttons switch pages, and open_btn requests a draw.
        /// </summary>
        public void Click(GameObject obj)
        {
            if(obj.name == "item_btn")
            {
                SelectPage(1);
                return;
            }
            else if (obj.name == "role_btn")
            {
                SelectPage(2);
                return;
            }
            else if (obj.name == "chest_btn")
            {
                SelectPage(4);
                return;
            }
            else if (obj.name == "recharge_btn")
            {
                SelectPage(5);
                return;
            }
            else if (obj.name == "effect_btn")
            {
                SelectPage(3);
                return;
            }
            else if(obj.name == "open_btn")
            {
                // A click during the animation skips it instead of starting another draw.
                if (is_rolling)
                {
                    StopRoll();
                    return;
                }
                // Draws are capped at 10, matching the counter colour rule in InitChestPanel.
                if (self.player.duobao_num >= 10)
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("ShopPanel_009"));
                    return;
                }
                //计算按钮花费的货币
                tdic_shop shop_info = Config.get_t_shop(5001);
                // Affordability is checked here on the client; the cost is deducted only when
                // SMSG_DUOBAO arrives.
                if(self.get_resource(shop_info.past_type) >= shop_info.price)
                {
                    //协议请求抽取
                    GameTcp.Send(opclient_t.CMSG_DUOBAO, new List<int>() { 40448 });
                }
                else
                {
                    // When the cost currency is resource 2, the shortfall dialog offers a jump to
                    // the recharge page through BackRecharge. On the platform where recharge is
                    // refused, a plain message is shown instead.
                    if(shop_info.past_type == 2)
                    {
                        if (platform_config_common.m_platform == "android_ixsalin")
                        {
                            tdic_resource resource_info = Config.get_t_resource(shop_info.past_type);
                            string content_1 = Config.Format(Config.get_t_script_str("ShopPanel_013"), self.font_color[resource_info.color], resource_info.name);
                            GUIRoot.ShowGUI<MessagePanel>("MessagePanel", content_1);
                            return;
                        }
                        //带跳转货币不足的提示 提示开会员或者充值
                        string content_2 = Config.Format(Config.get_t_script_str("ShopPanel_010"), self.font_color[2], Config.get_t_resource(2).name);
                        GUIRoot.ShowGUI<SelectPanel>("SelectPanel", content_2, Config.get_t_script_str("ShopPanel_011"), new Action(() => { BackRecharge(null); }), Config.get_t_script_str("ShopPanel_012"));
                        return;
                    }
                    //普通提示货币不足
                    tdic_resource curency = Config.get_t_resource(shop_info.past_type);
                    string content = Config.Format(Config.get_t_script_str("ShopPanel_013"), self.font_color[curency.color], curency.name);
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", content);
                }
            }
        }
        /// <summary>
        /// Shows the scroll arrow while more content lies below. The arrow is on when the absolute
        /// vertical clip offset is less than view_max - screen height + 40. With view_max 520 on a
        /// 720-high screen the limit is -160, so the arrow stays hidden.
        /// </summary>
        public void OnDragFinished()
        {
            if(Math.Abs(shop_view_.GetComponent<UIScrollView>().panel.clipOffset.y) < view_max - GUIRoot.height + 40)
            {
                shop_arrow_.gameObject.SetActive(true);
            }
            else
            {
                shop_arrow_.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Central page switch. While a roll runs it only stops the roll, so one click stops it and
        /// the next click switches. Otherwise it hides the chest panel, destroys all cells, resets
        /// the scroll position, redraws every tab as unselected, marks the chosen tab and fills the
        /// page. page must be 1 to 5, because it indexes page_btn_, page_icon and page_text.
        /// </summary>
        public void SelectPage(int page)
        {
            if (is_rolling)
            {
                StopRoll();
                return;
            }
            chest_panel_.gameObject.SetActive(false);
            if (shop_view_.childCount>0)
            {
                for (int i=0; i< shop_view_.childCount; i++)
                {
                    // Destroy is deferred to the end of the frame, so childCount stays the same
                    // while this loop walks the children.
                    UnityEngine.Object.Destroy(shop_view_.GetChild(i).gameObject);
                }
            }
            UIScrollView scrollview = shop_view_.GetComponent<UIScrollView>();
            // Disabling a running SpringPanel keeps it from pulling the view away from the reset
            // offset.
            if (shop_view_.GetComponent<SpringPanel>() != null)
            {
                shop_view_.GetComponent<SpringPanel>().enabled = false;
            }
            scrollview.panel.clipOffset = new Vector2(0f, 0f);
            shop_view_.localPosition = new Vector3(0, 0, 0);

            int begin_y = GUIRoot.height / 2 - 160;
            for (int i = 0; i < page_btn_.Count; i++)
            {
                page_btn_[i].localPosition = new Vector3(-36, begin_y - i * 80, 0);
                page_btn_[i].GetComponent<UISprite>().spriteName = "zuolan1";
                page_btn_[i].Find("Label").GetComponent<UILabel>().text = "[c2e5ed]" + Config.get_t_script_str(page_text[i]);
                if (i == 5 && platform_config_common.m_platform == "android_ixsalin") {
                    page_btn_[i].Find("Label").GetComponent<UILabel>().text = "[c2e5ed]" + Config.get_t_script_str(page_text[i+1]);
                }
                page_btn_[i].Find("icon").GetComponent<UISprite>().spriteName = page_icon[i];
            }
            // The selected tab moves 20 units right and gets the second background sprite, the
            // icon name with suffix 1 and a gold label.
            page_btn_[page - 1].localPosition = new Vector3(-16, begin_y - (page-1) * 80, 0);
            page_btn_[page - 1].GetComponent<UISprite>().spriteName = "zuolan2";
            page_btn_[page - 1].Find("icon").GetComponent<UISprite>().spriteName = page_icon[page - 1] + "1";
            page_btn_[page - 1].Find("Label").GetComponent<UILabel>().text = "[eebe6c]" + Config.get_t_script_str(page_text[page - 1]);

            // On that platform the selected recharge tab shows the sixth text key, and the
            // recharge page is replaced by a message.
            if (page == 5 && platform_config_common.m_platform == "android_ixsalin") {
                page_btn_[page - 1].Find("Label").GetComponent<UILabel>().text = "[c2e5ed]" + Config.get_t_script_str(page_text[page]);
            }

            if (page == 1)
            {
                InitItemList(2);
            }
            else if (page == 2)
            {
                InitItemList(1);
            }
            else if (page == 3)
            {
                InitItemList(3);
            }
            else if (page == 4)
            {
                InitChestPanel();
            }
            else if (page == 5)
            {
                if(platform_config_common.m_platform == "android_ixsalin") { 
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("ShopPanel_019"));
                    return;
                } 
                InitRechargeList();
            }
        }

        /// <summary>
        /// Rebuilds the fashion page from the config.
        /// </summary>
        public void RefreshEffectList()
        {
            SelectPage(3);
        }

        /// <summary>
        /// Rebuilds the role page; BuyItem's role callback uses it so that a bought role drops out
        /// of the list.
        /// </summary>
        public void RefreshRoleList()
        {
            SelectPage(2);
        }

        /// <summary>
        /// Opens BuyPanel for the shop id stored in the icon name. Fashion purchases refresh only
        /// the owned marks in place. Role purchases rebuild the role page and also pass the panel
        /// names ShopPanel and BackPanel. Other items get no callback.
        /// </summary>
        public void BuyItem(GameObject obj)
        {
            int item_id = int.Parse(obj.name);
            tdic_shop shop_info = Config.get_t_shop(item_id);
            if(shop_info.item_type == (int)landaren.reward_type.FASHION)
            {
                //购买时装
                GUIRoot.ShowGUI<BuyPanel>("BuyPanel", item_id, null, new Action(() => { RefreshCurrentEffectInfo(); }));
            }
            else if(shop_info.item_type == (int)landaren.reward_type.ROLE)
            {
                GUIRoot.ShowGUI<BuyPanel>("BuyPanel", item_id, new List<string>() { "ShopPanel", "BackPanel" }, new Action(() => { RefreshRoleList(); }));
            }
            else
            {
                GUIRoot.ShowGUI<BuyPanel>("BuyPanel", item_id);
            }
        }

        public void CheckItem(GameObject obj)
        {
            // Passes the type+value1 icon name built in InitChestPanel to DetailPanel.
            GUIRoot.ShowGUI<DetailPanel>("DetailPanel", obj.name);
        }

        /// <summary>
        /// Starts a payment for the recharge id stored in the icon name. It records the id and an
        /// order string built from the share id and the current time. It refuses passes that would
        /// overlap one still running. It then calls the platform payment with CanelRecharge as the
        /// cancel callback; success comes back through SMSG_RECHARGE.
        /// </summary>
        public void Recharge(GameObject obj)
        {
            int shop_id = int.Parse(obj.name);
            tdic_recharge recharge_info = Config.get_t_recharge(shop_id);
            if (recharge_info == null)
            {
                return;
            }
            recharge_id_ = shop_id;
            recharge_order_id = LuaHelper.GetShareManager().GetShareID(self.guid) + "-" + LuaHelper.GetTimerManager().now_string();

            // A type 2 pass is refused while either pass is active, and a type 3 pass only while
            // nian_time is active; the message shows the time left.
            if (recharge_info.type == 2)
            {
                if(self.player.nian_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()))
                {
                    ulong time = self.player.nian_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                    string text = Config.Format(Config.get_t_script_str("ShopPanel_014"), TimeUtil.count_time_day((int)time, 1));
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", text);
                    return;
                }
                else if (self.player.yue_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()))
                {
                    ulong time = self.player.yue_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                    string text = Config.Format(Config.get_t_script_str("ShopPanel_014"), TimeUtil.count_time_day((int)time, 1));
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", text);
                    return;
                }
            }else if (recharge_info.type == 3)
            {
                if (self.player.nian_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()))
                {
                    ulong time = self.player.nian_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                    string text = Config.Format(Config.get_t_script_str("ShopPanel_014"), TimeUtil.count_time_day(time, 1));
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", text);
                    return;
                }
            }

            // Outside the test and ios_ixsalin platforms, the android_ixsalin platform refuses
            // recharge with a message.
            if (platform_config_common.m_platform != "test" && platform_config_common.m_platform != "ios_ixsalin")
            {
                if(platform_config_common.m_platform == "android_ixsalin")
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("ShopPanel_019"));
                    return;
                }

                print("lua test pur print");
            }
            platform._instance.on_game_pay(recharge_id_, CanelRecharge);
        }
        /// <summary>
        /// Runs when the payment is cancelled: clears the pending id, tells the player and hides
        /// the mask panel.
        /// </summary>
        public void CanelRecharge()
        {
            recharge_id_ = 0;
            GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("ShopPanel_017"));
            GUIRoot.HideGUI("MaskPanel");
        }

        public void RechargeDone(string platform, List<string> code)
        {
            cmsg_recharge msg = new cmsg_recharge();
        }

        /// <summary>
        /// Picks the column count and spacing for the grid from the screen width. shop_x_line ends
        /// as one more than the largest x_num for which the width left after the first cell, split
        /// x_num ways, is at least 180. With width 1280 the usable width is 1070, and 910 / x &gt;=
        /// 180 holds up to x = 5. That gives 6 columns, spaced ceil(910 / 5) = 182 apart.
        /// </summary>
        public void CountLine()
        {
            for (int x_num = 1; x_num <= Mathf.Ceil((GUIRoot.width - 210) / shop_width); x_num++)
            {
                if ((GUIRoot.width-210-shop_width)/x_num >= (shop_width + 20))
                {
                    shop_x_line = x_num + 1;
                }
            }
            //find space between 2 items
            shop_space_x_ = Mathf.CeilToInt((GUIRoot.width - 210 - shop_width) / (shop_x_line - 1));

            // The first cell centre is the left edge of the clipped area plus half a cell, moved
            // by the panel offset and the clip softness. With width 1280, x = -535 + 80 + 70 =
            // -385.
            float x = -(GUIRoot.width - 210)/2 + shop_width/2 + view_offset_x;
            float y = (GUIRoot.height - 140) / 2 - shop_height / 2 + view_offset_y - 10;

            shop_pos = new Vector3(x + view_softness.x,  y- view_softness.y , 0);
        }

        /// <summary>
        /// Handles the draw reply. It starts the repeating Refresh timer, reads the 1-based slot id
        /// and begins the roll at the fastest speed. The draw count and the cost are applied here,
        /// and the reward is granted at once, before the animation. A fashion the player already
        /// owns is replaced by SNOW resource equal to that fashion's buchang value.
        /// </summary>
        public void SMSG_DUOBAO(s_net_message message)
        {
            LuaHelper.GetTimerManager().AddRepeatTimer("ShopPanel", Refresh, time_speed, time_speed);
            smsg_duobao msg = new smsg_duobao();
            using (var ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_duobao>(ms);
            }
            // msg.id must be 1 to 10, because it indexes both chest_list and self.chest_rewards.
            target_id = msg.id;
            //开始转动
            roll_speed = 0.01f;
            is_rolling = true;
            roll_rewards.Clear();
            self.player.duobao_num += 1;
            tdic_shop shop_info = Config.get_t_shop(5001);
            self.add_resource(shop_info.past_type, -(shop_info.price));
            Rds reward = self.chest_rewards[msg.id - 1];
            if (reward.type == (int)landaren.reward_type.FASHION && self.has_fashion(reward.value1))
            {
                Rds temp_reward = new Rds();
                temp_reward.type = (int)landaren.reward_type.RESOURCE;
                temp_reward.value1 = (int)landaren.resource_type.SNOW;
                temp_reward.value2 = Config.get_t_fashion(reward.value1).buchang;
                temp_reward.value3 = 0;
                roll_rewards.Add(temp_reward);
            }
            else
            {
                roll_rewards.Add(reward);
            }
            //开宝箱必须发的奖励
            for (int i = 0; i < roll_rewards.Count; i++)
            {
                self.add_reward(roll_rewards[i], false);
            }
        }
        /// <summary>
        /// Handles the payment result. It confirms the purchase, marks the first recharge, grants
        /// rewards and updates pass expiries, then redraws the recharge page.
        /// </summary>
        public void SMSG_RECHARGE(s_net_message message)
        {
            smsg_recharge msg = new smsg_recharge();
            using (var ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_recharge>(ms);
            }
            
            GUIRoot.HideGUI("MaskPanel");

            if(platform_config_common.m_platform == "android_ixsalin")
            {
                GUIRoot.HideGUI("MaskPanel");
            }

            GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("ShopPanel_018"));

            if (self.player.first_recharge == 0)
            {
               self.player.first_recharge = 1;
            }

            tdic_recharge recharge_info = Config.get_t_recharge(msg.rid);
            List<Rds> rewards = new List<Rds>();
            // Type 1 offers grant a reward of type 1, value1 2, for the recharge value; other
            // offers take their rewards from the server lists.
            if(recharge_info.type == 1)
            {
                rewards.Add(new Rds() { type = 1, value1 = 2, value2 = recharge_info.value, value3 = 0 });
            }
            else
            {
                rewards = self.count_reward(msg.types, msg.value1s, msg.value2s, msg.value3s);
                if (recharge_info.type == 2)
                {
                    // The pass expiry is the current time plus value × 86400000, so value 30 adds
                    // 2,592,000,000.
                    self.player.yue_time = ulong.Parse(LuaHelper.GetTimerManager().now_string()) + 86400000UL * (ulong)recharge_info.value;
                }
                else
                {
                    // Any other pass type sets nian_time, turns the remaining yue_time into an
                    // extra reward and then clears yue_time.
                    self.player.nian_time = ulong.Parse(LuaHelper.GetTimerManager().now_string()) + 86400000UL * (ulong)recharge_info.value;
                    if (self.player.yue_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()))
                    {
                        rewards.Add(new Rds() { type = 1, value1 = 2, value2 = (int)Mathf.CeilToInt((float)((self.player.yue_time - ulong.Parse(LuaHelper.GetTimerManager().now_string()))/8640000)), value3 = 0 });
                        self.player.yue_time = 0;
                    }
                }
            }

            for (int i = 0; i < rewards.Count; i++)
            {
                self.add_reward(rewards[i]);
            }

            for(int i=0; i< msg.roles.Count; i++)
            {
                self.add_role(msg.roles[i]);
            }
            // Gained roles take precedence: RoleGetPanel receives the rewards too, and GainPanel
            // shows them only when no role was gained.
            if (msg.roles.Count>0)
            {
                GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", msg.roles, new List<string>() { "ShopPanel", "BackPanel" }, rewards);
            }
            else if (rewards.Count > 0)
            {
                GUIRoot.ShowGUI<GainPanel>("GainPanel", rewards);
            }
            // Adds the offer value to the running total and clears the pending id before the page
            // is rebuilt.
            self.player.total_recharge += recharge_info.value;
            recharge_id_ = 0;
            SelectPage(5);
        }

    }
}
