/*
 * Keeps the top bar in sync with the player's data: avatar, name, level, experience bar, cup rank
 * with stars, and four currency counts. Awake finds every label by child path, publishes the
 * component through the static Instance, wires the buttons to Click and subscribes to
 * "switch_success", then fills the bar once. Other code refreshes or animates the bar through the
 * static methods, which do nothing before Awake has run or after OnDestroy clears Instance. Clicks
 * either open another panel or, for the currency icons, a DetailPanel with a fixed key.
 */
using protocol.login;
using System.Collections.Generic;
using SHOOTER.Framework;
using UnityEngine;

namespace SHOOTER
{
    public class TopPanel : BEventListener
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the static refresh and animation methods reach
        /// the live panel through it and return early while it is null.
        /// </summary>
        public static TopPanel Instance;

        /// <summary>
        /// Static so the static methods can test it as well; each of them requires both this and
        /// Instance to be non-null.
        /// </summary>
        private static LuaUIBehaviour lua_script_;

        private Transform avatar_icon_;
        private UILabel jewel_label_;   //宝石数量
        private UILabel gold_label_;    //金币数量
        private UILabel snow_label_;    //冰雪数量
        private UILabel amc_label_;     //金币数量   
        private UILabel name_label_;    //玩家名字
        private UILabel exp_label_;     //玩家经验文本信息
        private UILabel lv_label_;      //玩家等级
        private UISlider exp_slider_;   //玩家经验条
        private Transform cup_btn_;
        /// <summary>
        /// Filled in Awake in a fixed order that AddResource and LevelUp index into: 0 gold, 1
        /// jewel, 2 exp, 3 snow, 4 lv.
        /// </summary>
        public List<Animator> res_anim_ = new List<Animator>();
        
        private int eff_exp = 0;

        /// <summary>
        /// Fetched in Awake; here it is used only to drop the "TopPanel" repeat timer on destroy.
        /// </summary>
        private TimerManager timerMgr;
        public void Awake()
        {
            Instance = this;
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            timerMgr = LuaHelper.GetTimerManager();
            jewel_label_ = transform.Find("Anchor_top_right/jewel_pro/num").GetComponent<UILabel>();
            amc_label_ = transform.Find("Anchor_top_right/amc_pro/num").GetComponent<UILabel>();
            gold_label_ = transform.Find("Anchor_top_right/gold_pro/num").GetComponent<UILabel>();
            snow_label_ = transform.Find("Anchor_top_right/snow_pro/num").GetComponent<UILabel>();
            name_label_ = transform.Find("Anchor_top_left/account_info/user_name").GetComponent<UILabel>();
            avatar_icon_ = transform.Find("Anchor_top_left/account_info/avatar_inf");
            exp_slider_ = transform.Find("Anchor_top_left/account_info/exp").GetComponent<UISlider>();
            exp_label_ = transform.Find("Anchor_top_left/account_info/exp/Label").GetComponent<UILabel>();
            lv_label_ = transform.Find("Anchor_top_left/account_info/lv/Label").GetComponent<UILabel>();
            cup_btn_ = transform.Find("Anchor_top_left/account_info/cup_btn");
            // These four icon objects are registered with Click below, which tells them apart by
            // their object names: jewel, amcp, snow and amc.
            GameObject jewel_add = transform.Find("Anchor_top_right/jewel_pro/jewel").gameObject;
            GameObject amc_pro_add = transform.Find("Anchor_top_right/gold_pro/amcp").gameObject;
            GameObject snow_add = transform.Find("Anchor_top_right/snow_pro/snow").gameObject;
            GameObject amc_add = transform.Find("Anchor_top_right/amc_pro/amc").gameObject;

            //UI无数量变化的动画
            Animator gold_pro_anim = transform.Find("Anchor_top_right/gold_pro").GetComponent<Animator>();
            Animator jewel_pro_anim = transform.Find("Anchor_top_right/jewel_pro").GetComponent<Animator>();
            Animator snow_pro_anim = transform.Find("Anchor_top_right/snow_pro").GetComponent<Animator>();
            Animator exp_anim = transform.Find("Anchor_top_left/account_info/exp").GetComponent<Animator>();
            Animator lv_anim = transform.Find("Anchor_top_left/account_info/lv").GetComponent<Animator>();

            res_anim_.Add(gold_pro_anim);
            res_anim_.Add(jewel_pro_anim);
            res_anim_.Add(exp_anim);
            res_anim_.Add(snow_pro_anim);
            res_anim_.Add(lv_anim);

            // The recharge and withdraw buttons are set active every time the panel wakes,
            // whatever their state in the prefab.
            Transform recharge_btn = transform.Find("Anchor_top_right/jewel_pro/rechag_btn");
            recharge_btn.gameObject.SetActive(true);
            Transform cashout_btn = transform.Find("Anchor_top_right/amc_pro/withdraw_btn");
            cashout_btn.gameObject.SetActive(true);

            //添加按钮事件
            lua_script_.AddButtonEvent(avatar_icon_.Find("avatar").gameObject, "click", Click);
            lua_script_.AddButtonEvent(recharge_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(cup_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(jewel_add, "click", Click);
            lua_script_.AddButtonEvent(amc_pro_add, "click", Click);
            lua_script_.AddButtonEvent(snow_add, "click", Click);
            lua_script_.AddButtonEvent(amc_add, "click", Click);
            lua_script_.AddButtonEvent(cashout_btn.gameObject, "click", Click);

            // Subscribing here means a later switch_success message re-fills the bar through
            // SwitchSuccess.
            RegisterMessage(); 

            // Instance and lua_script_ are already set at this point, so the static refreshers
            // pass their guard and fill the bar immediately.
            RefreshInf();
            RefreshMoney();
        }

        public void RegisterMessage()
        {
            Message.register_handle("switch_success", new System.Action<s_message>(SwitchSuccess));
        }
        public void RemoveMessage()
        {
            Message.remove_handle("switch_success", new System.Action<s_message>(SwitchSuccess));
        }
        public void OnDestroy()
        {
            // Unregisters the handler added in Awake; clearing Instance and lua_script_ afterwards
            // turns every later static refresh or animation call into a no-op.
            RemoveMessage();

            res_anim_.Clear();
            timerMgr.RemoveRepeatTimer("TopPanel");
            lua_script_ = null;
            Instance = null;
        }

        /// <summary>
        /// Routes each registered button by the clicked GameObject's name; a name matching no
        /// branch is ignored. Recharge and withdraw hide HallPanel and open ExchangePanel on the
        /// matching tab, the avatar goes through OpenUserZonePanel, and the currency icons open
        /// DetailPanel with a key string.
        /// </summary>
        public void Click(GameObject obj)
        {
            if (obj.name == "avatar")
            {
                OpenUserZonePanel();
            }
            else if (obj.name == "rechag_btn")
            {
                GUIRoot.HideGUI("HallPanel");
                GUIRoot.ShowGUI<ExchangePanel>("ExchangePanel", (int)Exchange_Panel.E_RECHARGE);
            }
            else if (obj.name == "withdraw_btn")
            {
                GUIRoot.HideGUI("HallPanel");
                GUIRoot.ShowGUI<ExchangePanel>("ExchangePanel", (int)Exchange_Panel.E_WITHDRAW);
            }
            else if(obj.name == "cup_btn")
            {
                GUIRoot.ShowGUI<CupPanel>("CupPanel");
            }
            else if(obj.name == "jewel")
            {
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+2");//钻石获得途径
            }
            else if (obj.name == "gold")
            {
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+1");//金币获得途径
            }
            else if (obj.name == "snow")
            {
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+4");//冰雪获得途径
            }
            else if (obj.name == "amcp")
            {
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+10");//AMC获得途径
            }
            else if (obj.name == "amc")
            {
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+9");//AMC获得途径
            }
        }

        public void OpenUserZonePanel()
        {
            GUIRoot.HideGUI("HallPanel");
            // Passes the current player record and battle results to ZonePanel as its parameters.
            GUIRoot.ShowGUI<ZonePanel>("ZonePanel", self.player, self.battle_results);
        }

        /// <summary>
        /// Static so any code can push new currency values; it returns at once if the panel is not
        /// alive. Gold and AMC text goes through self.getNumRate, while jewel and snow use plain
        /// integer text.
        /// </summary>
        public static void RefreshMoney()
        {
            if (Instance == null || lua_script_ == null)
                return;
            Instance.jewel_label_.text = self.player.jewel.ToString();
            Instance.gold_label_.text = self.getNumRate(self.player.amcp);//金币可以显示小数点后两位
            Instance.snow_label_.text = self.player.snow.ToString();
            Instance.amc_label_.text = self.getNumRate(self.player.amc);//金币可以显示小数点后两位
        }

        public static void RefreshInf()
        {
            if (Instance == null || lua_script_ == null)
                return;

            // Rebuilds the avatar icon from self.player.avatar_on and toukuang_on.
            AvaIconPanel.Instance.ModifyAvatar(Instance.avatar_icon_, self.player.avatar_on, "", self.player.toukuang_on);

            int vip_name_color = NoticePanel.Instance.GetVipNameColor(self.player);
            Instance.name_label_.text = self.player.name;
            IconPanel.InitVipLabel(Instance.name_label_, vip_name_color);

            // Progress is measured against the entry for the next level: with exp 150 and a
            // next-level requirement of 600 the slider is 0.25 and the label reads 150/600. If no
            // entry exists for level + 1, the bar is shown full with empty text.
            t_exp t_exp = Config.get_t_exp(self.player.level + 1);
            if (t_exp != null)
            {
                Instance.exp_slider_.value = self.player.exp * 1.0f / t_exp.exp;
                Instance.exp_label_.text = string.Format("{0}/{1}", self.player.exp, t_exp.exp);
            }
            else
            {
                Instance.exp_slider_.value = 1;
                Instance.exp_label_.text = "";
            }

            // t_cup is looked up by the player's cup value; when the returned entry's id differs
            // from that value, the stars are shown as one star with a count instead of a row of
            // icons.
            t_cup t_cup = Config.get_t_cup(self.player.cup);
            Instance.cup_btn_.GetComponent<UISprite>().atlas = IconPanel.Instance.GetAltas(t_cup.icon);
            Instance.cup_btn_.GetComponent<UISprite>().spriteName = t_cup.icon;

            UILabel name_label = Instance.cup_btn_.Find("name").GetComponent<UILabel>();
            UILabel num_label = Instance.cup_btn_.Find("num").GetComponent<UILabel>();
            Transform star_root = Instance.cup_btn_.Find("star_root");
            name_label.text = t_cup.name;
            num_label.text = "";

            IconPanel.InitCupLabel(t_cup.dai_icon, name_label);

            // Every star child is reset to the filled sprite and hidden, so nothing from an
            // earlier refresh stays visible.
            for (int i = 0; i < star_root.childCount; i++)
            {
                star_root.GetChild(i).GetComponent<UISprite>().spriteName = "star_icon1";
                star_root.GetChild(i).gameObject.SetActive(false);
            }
            if (t_cup.id == self.player.cup)
            {
                // Stars 1 to max_star are found by child name; those above t_cup.star switch to
                // the empty background sprite, e.g. max_star 5 and star 3 shows three filled and
                // two empty stars.
                for (int i = 1; i <= t_cup.max_star; i++)
                {
                    star_root.Find(i.ToString()).gameObject.SetActive(true);
                    if (t_cup.star < i)
                    {
                        star_root.Find(i.ToString()).GetComponent<UISprite>().spriteName = "star_bg01";
                    }
                }
            }
            else
            {
                // One star with a number: t_cup.star plus how far the player's cup exceeds the
                // entry id, e.g. star 3, id 20 and cup 25 gives 8.
                star_root.Find("1").gameObject.SetActive(true);
                if (self.player.cup == 0)
                {
                    self.player.cup = 0;
                }
                num_label.text = (t_cup.star+self.player.cup-t_cup.id).ToString();

                IconPanel.InitCupLabel(t_cup.dai_icon, num_label);
            }
            Instance.lv_label_.text = self.player.level.ToString();
        }

        public static void LevelUp()
        {
            if (lua_script_ == null || Instance == null)
                return;
            // Index 4 is the level Animator, added last in Awake.
            Instance.res_anim_[4].Play("lv_up");   
        }

        /// <summary>
        /// Plays a gain animation by taking the Animator at index type - 1 in res_anim_, so each
        /// RES constant must equal its list position plus one (gold 1, jewel 2, exp 3, snow 4) for
        /// the right part of the bar to animate. Any other type plays nothing.
        /// </summary>
        public static void AddResource(int type)
        {
            if (lua_script_ == null || Instance == null)
                return;

            if (type == self.RES_GOLD)
            {
                Instance.res_anim_[type - 1].Play("jewel_up");  //铜币上涨的动画
            }
            else if (type == self.RES_JEWEL)
            {
                Instance.res_anim_[type - 1].Play("jewel_up");  //钻石上涨的动画
            }
            else if (type == self.RES_EXP)
            {
                Instance.res_anim_[type - 1].Play("exp_add");
            }
            else if (type == self.RES_SNOW)
            {
                Instance.res_anim_[type - 1].Play("jewel_up"); //冰雪上涨的动画
            }
        }

        /// <summary>
        /// Returns the container node of the matching label, e.g. jewel_pro for jewel; experience
        /// resolves to the lv box rather than the exp bar. Any other type gives null.
        /// </summary>
        public Transform GetResourceTransform(int type)
        {
            Transform resourcePos = null;
            if (type == self.RES_GOLD)
            {
                resourcePos = gold_label_.gameObject.transform.parent;
            }
            else if (type == self.RES_JEWEL)
            {
                resourcePos = jewel_label_.gameObject.transform.parent;
            }
            else if (type == self.RES_EXP)
            {
                resourcePos = lv_label_.gameObject.transform.parent;
            }
            else if (type == self.RES_SNOW)
            {
                resourcePos = snow_label_.gameObject.transform.parent;
            }
            else
            {
                return null;
            }
            return resourcePos;
        }

        /// <summary>
        /// Handler for the switch_success message; redraws both the account info and the currency
        /// counts.
        /// </summary>
        public void SwitchSuccess(s_message message)
        {
            RefreshInf();
            RefreshMoney();
        }
    }
}
