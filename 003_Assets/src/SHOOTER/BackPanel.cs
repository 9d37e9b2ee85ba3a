/*
 * Drives the top bar of resource counts and the account summary: jewel, amcp, snow and amc labels,
 * plus player name, level, experience bar and cup badge. Awake looks up every widget by a fixed
 * child path, wires all buttons to one Click dispatcher through the LuaUIBehaviour, and fills the
 * labels once. The live panel is published through the static Instance and lua_script_ fields, so
 * other code can call the static RefreshMoney, RefreshInf, LevelUp and AddResource at any time.
 * Each of these does nothing while either field is null. OnParam decides which of the level,
 * experience and cup widgets are visible.
 */
using System.Collections.Generic;
using UnityEngine;
using SHOOTER.Framework;

namespace SHOOTER
{
    ///第二层UI
    public class BackPanel : BEventListener
    {
        /// <summary>
        /// Static so the static refresh and animation methods can tell whether a panel is alive.
        /// Awake sets it, OnDestroy clears it, and it is always checked together with Instance.
        /// </summary>
        private static LuaUIBehaviour lua_script_;
        private UILabel jewel_label_;

        private UILabel gold_label_;

        private UILabel snow_label_;

        private UILabel amc_label_;
        private UILabel exp_label_;
        private UILabel lv_label_;
        private UILabel name_label_;
        private UISlider exp_slider_;
        private GameObject lv_pro_;
        private GameObject exp_pro_;



        private Transform cup_btn_;//奖杯

        /// <summary>
        /// Layout code set by OnParam. The values 0 to 4 line up with BackType, but only 0, 1 and 2
        /// turn any widget on.
        /// </summary>
        private int show_mode_ = 0;
        public enum BackType { Normal = 0, Cup = 1, Level = 2, Simple = 3, ExchangePanel = 4 }
        private TimerManager timerMgr;
        /// <summary>
        /// Holds the most recently awakened panel, and any panel's OnDestroy sets it back to null.
        /// </summary>
        public static BackPanel Instance;


        /// <summary>
        /// Each Find uses a hard-coded hierarchy path. If a child is renamed or moved, Find returns
        /// null and the next GetComponent or gameObject access throws.
        /// </summary>
        public new void Awake()
        {
            Instance = this;
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            timerMgr = LuaHelper.GetTimerManager();
            jewel_label_ = transform.Find("Anchor_top_right/jewel_pro/num").GetComponent<UILabel>();
            gold_label_  = transform.Find("Anchor_top_right/gold_pro/num").GetComponent<UILabel>();
            snow_label_ = transform.Find("Anchor_top_right/snow_pro/num").GetComponent<UILabel>();
            amc_label_ = transform.Find("Anchor_top_right/amc_pro/num").GetComponent<UILabel>();

            lv_pro_ = transform.Find("Anchor_top_left/account_info/lv").gameObject;
            exp_pro_ = transform.Find("Anchor_top_left/account_info/exp").gameObject;
            exp_slider_ = transform.Find("Anchor_top_left/account_info/exp").GetComponent<UISlider>();
            exp_label_ = transform.Find("Anchor_top_left/account_info/exp/Label").GetComponent<UILabel>();
            lv_label_ = transform.Find("Anchor_top_left/account_info/lv/Label").GetComponent<UILabel>();
            name_label_ = transform.Find("Anchor_top_left/account_info/user_name").GetComponent<UILabel>();

            GameObject jewel_pro_btn_   = transform.Find("Anchor_top_right/jewel_pro/jewel").gameObject;
            GameObject gold_pro_btn_    = transform.Find("Anchor_top_right/gold_pro/amcp").gameObject;
            GameObject snow_pro_btn_ = transform.Find("Anchor_top_right/snow_pro/snow").gameObject;
            GameObject amc_pro_btn_ = transform.Find("Anchor_top_right/amc_pro/amc").gameObject;


            Animator gold_anim = transform.Find("Anchor_top_right/gold_pro").GetComponent<Animator>();
            Animator jewel_anim = transform.Find("Anchor_top_right/jewel_pro").GetComponent<Animator>();
            Animator snow_anim = transform.Find("Anchor_top_right/snow_pro").GetComponent<Animator>();
            Animator exp_anim = transform.Find("Anchor_top_left/account_info/exp").GetComponent<Animator>();
            Animator lv_anim = transform.Find("Anchor_top_left/account_info/lv").GetComponent<Animator>();

            // Keys are the type codes used by AddResource and LevelUp: 1 gold, 2 jewel, 3
            // experience, 4 snow, 5 level. Dictionary.Add throws on a duplicate key, so Awake must
            // run only once per instance.
            res_anim_.Add(1,gold_anim);
            res_anim_.Add(2,jewel_anim);
            res_anim_.Add(3,exp_anim);
            res_anim_.Add(4,snow_anim);
            res_anim_.Add(5,lv_anim);


            // The recharge and withdraw buttons are hidden here but still get click handlers
            // below, so they respond if something re-enables them.
            Transform recharg_btn_ = transform.Find("Anchor_top_right/jewel_pro/rechag_btn");
            recharg_btn_.gameObject.SetActive(false);

            Transform withdraw_btn_ = transform.Find("Anchor_top_right/amc_pro/withdraw_btn");
            withdraw_btn_.gameObject.SetActive(false);

            Transform back_btn_ = transform.Find("Anchor_top_left/top_left_panel/back_btn");
            cup_btn_ = transform.Find("Anchor_top_left/account_info/cup_btn");

            lua_script_.AddButtonEvent(back_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(recharg_btn_.gameObject, "click", Click);

            lua_script_.AddButtonEvent(cup_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(jewel_pro_btn_, "click", Click);
            lua_script_.AddButtonEvent(gold_pro_btn_, "click", Click);
            lua_script_.AddButtonEvent(snow_pro_btn_, "click", Click);
            lua_script_.AddButtonEvent(amc_pro_btn_, "click", Click);


            lua_script_.AddButtonEvent(withdraw_btn_.gameObject, "click", Click);
            
            RefreshMoney();
            RefreshInf();
            RegisterMessage();
        }

        public void RegisterMessage()
        {
        }

        public void RemoveMessage()
        {
        }

        /// <summary>
        /// Reverses Awake. It clears the animator map, resets the mode, drops any repeating timer
        /// keyed "BackPanel" and nulls both statics, so later static calls return early.
        /// </summary>
        public void OnDestroy()
        {
            RemoveMessage();
            res_anim_.Clear();
            show_mode_ = 0;
            timerMgr.RemoveRepeatTimer("BackPanel");
            lua_script_ = null;
            Instance = null;
        }
        /// <summary>
        /// A null or empty parameter list falls back to mode 0. Otherwise the first parameter must
        /// be a boxed int, or the cast throws.
        /// </summary>
        public override void OnParam(params object[] param)
        {
            if (param == null || param.Length == 0)
            {
                show_mode_ = 0;
            }
            else
            {
                show_mode_ = (int)param[0];
            }

            //C#里面控制显示不同的UI
            cup_btn_.gameObject.SetActive(false);
            lv_pro_.SetActive(false);
            exp_pro_.SetActive(false);

            // All three widgets were just hidden and are re-enabled per mode: 0 shows level,
            // experience and cup; 1 shows only the cup; 2 shows level and experience. Any other
            // value, such as 3 for Simple, leaves all three hidden.
            if (show_mode_ == 0)
            {
                lv_pro_.SetActive(true);
                exp_pro_.SetActive(true);
                cup_btn_.gameObject.SetActive(true);
            
            }
            else if(show_mode_ == 1)
            {
                cup_btn_.gameObject.SetActive(true);
            }
            else if ( show_mode_ == 2)
            {
                lv_pro_.SetActive(true);
                exp_pro_.SetActive(true);
            }

            RefreshMoney();
            RefreshInf();
        }
        /// <summary>
        /// Routes by obj.name, matched against the child names in Awake's Find paths. A name with
        /// no branch does nothing.
        /// </summary>
        public void Click(UnityEngine.GameObject obj)
        {
            if (obj.name == "back_btn")
            {
                Back();
            }
            else if (obj.name == "rechag_btn")
            {
            	jewelRechg();
            }
            else if (obj.name == "withdraw_btn")
            {
            	//提钱
                
            }
            else if (obj.name == "cup_btn")
            {
                GUIRoot.ShowGUI<CupPanel>("CupPanel");
            }
            else if (obj.name == "jewel")
            {
                // Each resource button opens DetailPanel with a "type+value" string key, the same
                // form BuyPanel builds from a shop entry's item_type and value1.
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+2");
            }
            else if (obj.name == "gold")
            {
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+1");
            }
            else if (obj.name == "snow")
            {
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+4");
            }
            else if( obj.name == "amcp")
            {
            	GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+10");
            }
            else if( obj.name == "amc")
            {
            	GUIRoot.ShowGUI<DetailPanel>("DetailPanel", "1+9");
            }
        }
        //钻石充值
        public void jewelRechg()
        {
        	// Posts a named message instead of opening a recharge screen, so the work is done by
        	// whatever handler is registered under that name.
        	Message.add_message(new s_message { name = "back_panel_recharge" });	
        }
        //刷新金钱刷新
        public static void RefreshMoney()
        {
            if(Instance == null || lua_script_ == null)
            {
                return;
            }
            Instance.jewel_label_.text = self.player.jewel.ToString();
            // amcp and amc go through self.getNumRate for display, while jewel and snow show the
            // raw integer.
            Instance.gold_label_.text = self.getNumRate(self.player.amcp);
            Instance.snow_label_.text = self.player.snow.ToString();
            Instance.amc_label_.text = self.getNumRate(self.player.amc);
        }
        //刷新账户信息
        public static void RefreshInf()
        {
            if (Instance == null || lua_script_ == null)
            {
                return;
            }
            int color=NoticePanel.Instance.GetVipNameColor(self.player);
            Instance.name_label_.text = self.player.name;
            IconPanel.InitVipLabel(Instance.name_label_,color);


            // Progress is measured against the entry for level+1. With exp 150 and a requirement
            // of 300, the slider reads 0.5 and the label "150/300". The float cast keeps the
            // division from truncating to 0.
            t_exp next_lv_exp_info=Config.get_t_exp(self.player.level+1);
            if(next_lv_exp_info != null){
                Instance.exp_slider_.value = self.player.exp/( (float)next_lv_exp_info.exp);
                Instance.exp_label_.text = self.player.exp.ToString()+"/"+next_lv_exp_info.exp.ToString();
            }
            else{
                // A missing entry for the next level is treated as the top level: full bar and
                // empty text.
                Instance.exp_slider_.value = 1f;
                Instance.exp_label_.text = "";
            }
            Instance.lv_label_.text = self.player.level.ToString();
            

            // The result is used without a null check, so Config.get_t_cup must return an entry
            // for the player's cup value.
            t_cup current_cup=Config.get_t_cup(self.player.cup);
            //奖杯
            Instance.cup_btn_.GetComponent<UISprite>().atlas = IconPanel.Instance.GetAltas(current_cup.icon);
            Instance.cup_btn_.GetComponent<UISprite>().spriteName = current_cup.icon;
            
            UILabel cup_name = Instance.cup_btn_.Find("name").GetComponent<UILabel>();
            UILabel cup_num = Instance.cup_btn_.Find("num").GetComponent<UILabel>();
            Transform star_root = Instance.cup_btn_.Find("star_root");
            
            
            cup_name.text = current_cup.name;
            cup_num.text = "";
            IconPanel.InitCupLabel(current_cup.dai_icon,cup_name);
            //初始化
            for(int i=0;i<star_root.childCount;i++)
            {
                // Resets every star to the lit sprite and hides it, so stars left over from an
                // earlier refresh with more stars do not stay visible.
                star_root.GetChild(i).GetComponent<UISprite>().spriteName = "star_icon1";
                star_root.GetChild(i).gameObject.SetActive(false);
            }
            
            // When the entry's id equals the player's cup value, max_star stars show and those
            // above the current star are dimmed. For example, max_star 3 and star 1 give one lit
            // star and two background stars.
            if(current_cup.id==self.player.cup){
                for(int i=1;i<=current_cup.max_star;i++)
                {
                    star_root.Find(i+"").gameObject.SetActive(true);
                    if(current_cup.star < i)
                    {
                        star_root.Find(i+"").GetComponent<UISprite>().spriteName = "star_bg01";
                    }
                }
            }
            else
            {
                star_root.Find("1").gameObject.SetActive(true);
                // Otherwise one star shows next to a count: star 5, player cup 12 and entry id 10
                // give 7.
                cup_num.text=(current_cup.star+self.player.cup-current_cup.id).ToString();
                IconPanel.InitCupLabel(current_cup.dai_icon,cup_num);
            }
        }

        public void Back()
        {
            
             Message.add_message(new s_message { name = "back_panel_msg" });
            
        }

        //播放升级动画
        public static void LevelUp(){
            if(lua_script_ == null || Instance==null){
                return;
            }
            Instance.res_anim_[5].Play("lv_up");
        }

        //播放增加资源动画
        public static void AddResource(int type)
        {
            if(lua_script_ == null || Instance==null){
                return;
            }
            // Types 1, 2 and 4 play the same "jewel_up" clip, each on its own animator. Type 3
            // plays "exp_add", and any other type does nothing.
            if(type==1)
            {
                Instance.res_anim_[type].Play("jewel_up");
            }
            else if(type==2)
            {
                Instance.res_anim_[type].Play("jewel_up");
            }
            else if(type==3)
            {
                Instance.res_anim_[type].Play("exp_add");
            }
            else if( type == 4)
            {
                Instance.res_anim_[type].Play("jewel_up");
            }
        }

        /// <summary>
        /// Filled in Awake, keyed by resource type. It is initialized at declaration, so it exists
        /// before Awake runs.
        /// </summary>
        private Dictionary<int,Animator> res_anim_ = new Dictionary<int, Animator>();
        //获取动画资源trasform
        public Transform GetResourceTransform(int type)
        {
            Transform temp;
            // For types 1 to 4, returns the parent node of that resource's label; type 3 maps to
            // the level node. Any other type returns null, so callers must check the result.
            if(type==1)
            {
                temp = gold_label_.gameObject.transform.parent;
            }
            else if(type==2)
            {
                temp = jewel_label_.gameObject.transform.parent;
            }
            else if(type==3)//经验
            {
                temp = lv_label_.gameObject.transform.parent;
            }
            else if( type == 4)
            {
                temp = snow_label_.gameObject.transform.parent;
            }
            else
            {
                return null;
            }
            return temp;
        }

    }
}
