/*
 * Shows a chest, lets the player start, speed up, buy or claim it, and then reveals the rewards
 * the server sends back one card at a time. OnParam stores the mode and slot and lays out the open
 * panel through RefreshChest, BattleOpen or ShareOpen. Button taps go through Click to OpenChest,
 * PayChest, BattleChest or ShareChest, and each of these sends a request. The matching SMSG
 * handler decodes the reply, applies the rewards through CountReward, shows one chest prefab,
 * starts the "Effect_num" repeat timer and calls ShowReward. Each tap on the background then
 * reveals the next card until reward_pos_ reaches the reward count, and a further tap hands the
 * list to GainPanel.
 */
using protocol.game;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// A GUI panel driven through BEventListener, which delivers its start-up arguments to the
    /// OnParam override after Awake has cached the child objects.
    /// </summary>
    public class ChestPanel : BEventListener
    {
        public static ChestPanel Instance;
        /// <summary>
        /// Used both to bind button callbacks and to play the reward sounds, so it must be present
        /// on the same GameObject before Awake runs.
        /// </summary>
        private LuaUIBehaviour lua_script_;
        private Transform open_panel_;
        private Transform reward_panel_;
        //宝箱
        private Transform chest_panel_;
        /// <summary>
        /// The variant layout picked whenever the chest's treasure_num is above zero; chest_panel_
        /// is used otherwise.
        /// </summary>
        private Transform chest_panel_rare_;
        private UISprite chest_icon_;
        private Transform chest_bg_;
        private UILabel chest_name_;
        private Transform open_btn_;
        private Transform lock_btn_;
        private Transform unlock_btn_;
        private Transform buy_btn_;
        private UILabel lock_tip_;
        /// <summary>
        /// Its meaning depends on open_mode_. In mode 0 it is a 1-based index into
        /// self.player.box_ids, so slot 1 reads box_ids[0]. In modes 2 and 3 it is passed straight
        /// to Config.get_t_chest as a chest id. PayChest and SMSG_ITEM_BUY_BOX use it as a shop id.
        /// </summary>
        private int chest_slot_ = 0; //宝箱位置
        /// <summary>
        /// Key into chest_prefabs_ that picks which chest animation plays. It is set in every
        /// success handler: GetChestId for a slot chest, 7 for the battle chest, id % 100 for a
        /// bought chest and 8 for the share chest. If the key is missing, ShowReward skips every
        /// card.
        /// </summary>
        private int chest_id_ = 0;//奖励宝箱
        /// <summary>
        /// 0 runs the slot chest flow with its countdown, 2 the battle chest and 3 the share chest.
        /// Mode 1 lays nothing out in OnParam, and in Recharge it leads to ShopPanel page 5.
        /// </summary>
        private int open_mode_; // 显示模式

        //奖励
        private Transform chest_reward_res_;
        private Transform chest_gold_;
        /// <summary>
        /// Index of the next reward to reveal, and therefore also the number already revealed. When
        /// it equals chest_rewards_.Count, the next ShowReward call closes the panel and opens
        /// GainPanel.
        /// </summary>
        private int reward_pos_ = 0;//奖励排序数返回值
        /// <summary>
        /// CountReward replaces this list with a new one from each server reply. Its order is the
        /// order in which the cards appear.
        /// </summary>
        private List<Rds> chest_rewards_ = new List<Rds>();
        /// <summary>
        /// Filled in Awake from children named chest_1 to chest_8. Only the children that exist are
        /// added, so every lookup checks ContainsKey first.
        /// </summary>
        private Dictionary<int, Transform> chest_prefabs_ = new Dictionary<int, Transform>();
        /// <summary>
        /// effect_num_start_ is the value currently shown on the card and effect_num_end_ is the
        /// target. Effect_num moves start up toward end.
        /// </summary>
        private int effect_num_end_ = 0;
        private int effect_num_start_ = 0;
        //值的上限，用于进度条跳转
        private int effect_num_max_ = 0;
        /// <summary>
        /// Counts Effect_num calls since the card's animation finished. The counting only begins
        /// once this reaches 3, and AddNum resets it for each card.
        /// </summary>
        private float shake_time_ = 0.0f;
        /// <summary>
        /// While is_lock is true, ShowReward ignores taps. Effect_num sets the lock once per card
        /// when the card animation ends, and lock_time counts calls until the lock is released.
        /// </summary>
        private float lock_time = 0.0f;
        private bool is_lock = false;
        /// <summary>
        /// Makes sure the tap lock is taken only once per card. AddNum sets it back to true for
        /// every new card.
        /// </summary>
        private bool is_first = true;
        private Transform reward_view_;
        private Transform reward_content;
        /// <summary>
        /// Keyed by reward quality (the config color % 10). Any other quality falls back to key 1,
        /// and the same key picks the light sprite from light_color_.
        /// </summary>
        private Dictionary<int, string> particle_color_ = new Dictionary<int, string>()
        {
            {1,"lg"},{2,"zg"},{3,"jg" }
        };
        private Dictionary<int, string> light_color_ = new Dictionary<int, string>()
        {
            {1,"light-blue"},{2,"light-purple"},{3,"light-yellow"}
        };
        /// <summary>
        /// 有翻宝按钮的回调事件，如好友助力
        /// </summary>
        private Action RefreshAction;

        /// <summary>
        /// The reward on the card currently shown. Effect_num reads its type and value1 to decide
        /// whether to format the running number through getNumRate.
        /// </summary>
        public Rds chestReward;
        /// <summary>
        /// Caches the child transforms and fills chest_prefabs_. The unlock button's icon is set to
        /// the jewel resource, because finishing a countdown early costs jewels. All buttons are
        /// wired, and everything stays hidden until OnParam decides what to show. The server
        /// handlers are registered here and removed again in OnDestroy.
        /// </summary>
        public void Awake()
        {
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            open_panel_ = transform.Find("open_panel");
            reward_panel_ = transform.Find("reward_panel");

            GUIRoot.UIEffectScalePos(open_panel_.gameObject);
            chest_panel_ = open_panel_.Find("chest_panel");
            chest_panel_rare_ = open_panel_.Find("chest_panel_rare");

            reward_view_ = reward_panel_.Find("reward_view");
            reward_content = reward_view_.Find("content");
            chest_reward_res_ = reward_panel_.Find("chest_reward_res");

            // Looks for chest_1 to chest_8 and skips any that do not exist.
            for (int i = 1; i <= 8; i++)
            {
                Transform chest_prefab = reward_panel_.Find(string.Format("chest_{0}", i));
                if (chest_prefab != null)
                {
                    chest_prefabs_.Add(i, chest_prefab);
                }
            }

            chest_icon_ = open_panel_.Find("chest_icon").GetComponent<UISprite>();
            chest_bg_ = open_panel_.Find("baseboard");
            chest_name_ = open_panel_.Find("chest_icon/chest_name").GetComponent<UILabel>();

            open_btn_ = open_panel_.Find("open_btn");
            lock_btn_ = open_panel_.Find("lock_btn");
            unlock_btn_ = open_panel_.Find("unlock_btn");
            buy_btn_ = open_panel_.Find("buy_btn");
            lock_tip_ = open_panel_.Find("inf_bg/lock_tip").GetComponent<UILabel>();

            var unlock_btn_icon = unlock_btn_.Find("icon").GetComponent<UISprite>();
            var jewel_resource = Config.get_t_resource((int)landaren.resource_type.JEWEL);
            unlock_btn_icon.spriteName = jewel_resource.small_icon;

            unlock_btn_icon.MakePixelPerfect();

            var bg_mask = transform.Find("bg");
            var close_btn = open_panel_.Find("close_btn");

            // Every button shares Click, which tells them apart by GameObject name, so the
            // children must keep the names open_btn, lock_btn, unlock_btn, buy_btn and close_btn.
            lua_script_.AddButtonEvent(open_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(lock_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(unlock_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(buy_btn_.gameObject, "click", Click);
            // A tap on the background mask is what moves the reward reveal forward.
            lua_script_.AddButtonEvent(bg_mask.gameObject, "click", ShowReward);
            lua_script_.AddButtonEvent(close_btn.gameObject, "click", Click);

            // Everything starts hidden, and OnParam and the SMSG handlers enable only the parts
            // each state needs.
            open_panel_.gameObject.SetActive(false);
            reward_panel_.gameObject.SetActive(false);
            buy_btn_.gameObject.SetActive(false);
            open_btn_.gameObject.SetActive(false);
            lock_btn_.gameObject.SetActive(false);
            unlock_btn_.gameObject.SetActive(false);
            lock_tip_.gameObject.SetActive(false);
            RegisterMessage();

        }
        /// <summary>
        /// Must stay in step with RemoveMessage: each handler registered here is removed there with
        /// the same opcode and method.
        /// </summary>
        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_START_OPEN_BOX, SMSG_START_OPEN_BOX);
            Message.register_net_handle(opclient_t.SMSG_END_OPEN_BOX, SMSG_END_OPEN_BOX);
            Message.register_net_handle(opclient_t.SMSG_OPEN_BATTLE_BOX, SMSG_OPEN_BATTLE_BOX);
            Message.register_net_handle(opclient_t.SMSG_ITEM_BUY_BOX, SMSG_ITEM_BUY_BOX);
            Message.register_net_handle(opclient_t.SMSG_OPEN_FENXIANG_BOX, SMSG_OPEN_FENXIANG_BOX);
            Message.register_handle("team_join_msg", TeamJoin);
        }
        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_START_OPEN_BOX, SMSG_START_OPEN_BOX);
            Message.remove_net_handle(opclient_t.SMSG_END_OPEN_BOX, SMSG_END_OPEN_BOX);
            Message.remove_net_handle(opclient_t.SMSG_OPEN_BATTLE_BOX, SMSG_OPEN_BATTLE_BOX);
            Message.remove_net_handle(opclient_t.SMSG_ITEM_BUY_BOX, SMSG_ITEM_BUY_BOX);
            Message.remove_net_handle(opclient_t.SMSG_OPEN_FENXIANG_BOX, SMSG_OPEN_FENXIANG_BOX);
            Message.remove_handle("team_join_msg", TeamJoin);
        }
        /// <summary>
        /// Clears the reveal state, unregisters the handlers and removes both named repeat timers.
        /// Without this, a timer could keep calling RefreshChest or Effect_num on a destroyed
        /// panel.
        /// </summary>
        public void OnDestroy()
        {
            chest_slot_ = 0;
            reward_pos_ = 0;
            chest_id_ = 0;
            effect_num_start_ = 0;
            effect_num_max_ = 0;
            effect_num_end_ = 0;
            shake_time_ = 0.0f;
            lock_time = 0.0f;
            is_lock = false;
            chest_prefabs_.Clear();
            chest_rewards_.Clear();
            RemoveMessage();
            LuaHelper.GetTimerManager().RemoveRepeatTimer("ChestPanel");
            LuaHelper.GetTimerManager().RemoveRepeatTimer("Effect_num");
        }
        /// <summary>
        /// Argument 0 is the mode, 1 is the slot and 2 is the refresh callback. Any argument that
        /// is missing keeps its previous value. The arguments are unboxed with casts, so passing a
        /// non-int for the mode or slot throws InvalidCastException. The open panel is shown at the
        /// end for every mode.
        /// </summary>
        public override void OnParam(params object[] parm)
        {
            if (parm != null && parm.Length > 0)
            {
                open_mode_ = (int)parm[0];
            }
            if (parm != null && parm.Length > 1)
            {
                chest_slot_ = (int)parm[1];
            }
            //背包直接翻开的时候点击后，刷新背包
            if (parm != null && parm.Length > 2)
            {
                RefreshAction = (Action)parm[2];
            }
            if (open_mode_ == 0)
            {
                // box_open_slot is non-zero while some slot is counting down. The repeat timer
                // named "ChestPanel" then redraws the chest so the remaining time and jewel cost
                // stay current. CanOpen removes the timer again when the countdown belongs to
                // another slot or has finished.
                if (self.player.box_open_slot != 0)
                {
                    RefreshChest();
                    LuaHelper.GetTimerManager().AddRepeatTimer("ChestPanel", RefreshChest, 1, 1);
                }
                else
                {
                    RefreshChest();
                }
            }
            else if (open_mode_ == 1)
            {
            }
            else if (open_mode_ == 2)
            {
                // In battle and share modes the slot value is itself the chest config id.
                tdic_chest chest_temp = Config.get_t_chest(chest_slot_);
                BattleOpen(chest_temp);

            }
            else if (open_mode_ == 3)
            {
                tdic_chest chest_temp = Config.get_t_chest(chest_slot_);
                ShareOpen(chest_temp);
            }

            open_panel_.gameObject.SetActive(true);
        }
        /// <summary>
        /// Closes the panel whenever a "team_join_msg" event arrives.
        /// </summary>
        public void TeamJoin(s_message message)
        {
            GUIRoot.HideGUI("ChestPanel", true);
        }
        /// <summary>
        /// Each call reveals at most one reward. The first tap on a card that is still animating
        /// (normalizedTime &lt;= 1) speeds it up tenfold and returns, and the next tap destroys it
        /// and builds the following card. With 3 rewards, taps move reward_pos_ 0→1→2→3, and a
        /// further tap opens GainPanel with the whole list. With no rewards, the panel closes only
        /// if the open panel is already hidden.
        /// </summary>
        public void ShowReward(UnityEngine.GameObject obj = null)
        {
            // Effect_num holds this lock for a few calls after a card lands, so a fast tap cannot
            // skip the card before its count starts.
            if (is_lock)
            {
                return;
            }
            //如果存在上一个奖励文本框，快速翻完
            if (reward_panel_.Find("reward") != null)
            {
                Animator animator = reward_panel_.Find("reward").GetComponent<Animator>();
                reward_panel_.Find("reward/num_slider").gameObject.SetActive(false);
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
                {
                    animator.speed = 10;
                    return;
                }
                else
                {
                    // DestroyImmediate is needed because the next card is also named "reward". An
                    // object removed with Destroy stays until the end of the frame, and
                    // Find("reward") could return it instead of the new card.
                    GameObject.DestroyImmediate(reward_panel_.Find("reward").gameObject);
                }
            }

            if (reward_pos_ < chest_rewards_.Count)
            {
                Transform chest_prefab = null;
                if (chest_prefabs_.ContainsKey(chest_id_))
                {
                    chest_prefab = chest_prefabs_[chest_id_];
                }
                // Without a prefab for chest_id_, reward_pos_ jumps to the end so that the next
                // tap goes straight to GainPanel.
                if (chest_prefab == null)
                {
                    reward_pos_ = chest_rewards_.Count;
                    return;
                }

                Animator animator = chest_prefab.GetComponent<Animator>();  
                // The first and last rewards play the full open clip, and the middle ones play the
                // opening and continue clips. Example with 3 rewards: index 0 plays open, index 1
                // plays opening and then copen, and index 2 plays open.
                if (reward_pos_ == 0)
                {
                    animator.Play("chest_silver_open");
                }
                else if (reward_pos_ < chest_rewards_.Count - 1)
                {
                    animator.Play("chest_silver_opening");
                    animator.Play("chest_silver_copen");//继续动画
                }
                else
                {
                    animator.Play("chest_silver_open");
                }
                // The index is captured before the increment. The label therefore shows how many
                // rewards are left: with 3 rewards, it reads 2 after the first card.
                int ind = reward_pos_;
                reward_pos_ += 1;
                SetText(chest_prefab.Find("num/Label"), (chest_rewards_.Count - reward_pos_).ToString());
                Rds reward_r = chest_rewards_[ind];
                chestReward = reward_r;
                // The reward config is keyed by reward type plus value1, which is the resource or
                // item id.
                tdic_reward reward_t = Config.get_t_reward(reward_r.type, reward_r.value1);
                string type_name = "";
                // Resources get label 001. Items whose config type is 1001 get label 002 and other
                // items get label 003. Any other reward type leaves the label empty.
                if (reward_r.type == (int)landaren.reward_type.RESOURCE)
                {
                    type_name = Config.get_t_script_str("ChestPanel_001");
                }
                else if (reward_r.type == (int)landaren.reward_type.ITEM)
                {
                    if (reward_t.type == 1001)
                    {
                        type_name = Config.get_t_script_str("ChestPanel_002");//碎片
                    }
                    else
                    {
                        type_name = Config.get_t_script_str("ChestPanel_003");//道具
                    }
                }
                // Cloned from the chest_reward_res_ template and named "reward". That name is how
                // ShowReward, AddNum and Effect_num find the card currently on screen.
                var reward_obj = LuaHelper.Instantiate(chest_reward_res_.gameObject);
                reward_obj.name = "reward";
                reward_obj.transform.parent = reward_panel_;
                reward_obj.transform.localPosition = new UnityEngine.Vector3(170, 0, 0);
                reward_obj.transform.localScale = UnityEngine.Vector3.one;

                UnityEngine.GameObject icon_temp = IconPanel.Instance.GetIcon("reward_res", null, reward_t.icon, reward_t.color, 1);
                icon_temp.transform.parent = reward_obj.transform;
                icon_temp.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
                icon_temp.transform.localScale = UnityEngine.Vector3.one;
                // The icon child is renamed to "type+id", for example "2+1005", so that handlers
                // on the icon can identify the reward.
                icon_temp.transform.Find("icon").name = reward_r.type.ToString() + "+" + reward_t.id.ToString();
                icon_temp.SetActive(true);
                // QUALITY_1 plays get_chest2 and QUALITY_2 plays get_chest3. Every other quality
                // value plays get_chest4.
                if (reward_t.color == (int)landaren.quality_type.QUALITY_1)
                {
                    lua_script_.PlaySound("get_chest2");
                }
                else if (reward_t.color == (int)landaren.quality_type.QUALITY_2)
                {
                    lua_script_.PlaySound("get_chest3");
                }
                else
                {
                    lua_script_.PlaySound("get_chest4");
                }

                UILabel name_label = reward_obj.transform.Find("name").GetComponent<UILabel>();
                UILabel num_label = reward_obj.transform.Find("num").GetComponent<UILabel>();
                UILabel type_label = reward_obj.transform.Find("type").GetComponent<UILabel>();
                type_label.text = type_name;
                name_label.text = reward_t.name;
                // The quality is the last digit of the config color, so a color of 23 gives
                // quality 3.
                IconPanel.InitQualityLabel(name_label, reward_t.color % 10);
                // An amount of 1 is hidden, and exactly 10 goes through getNumRate. Other amounts
                // print as they are, but the AMCP resource is always reformatted through
                // getNumRate.
                if (reward_r.value2 == 1)
                {
                    num_label.text = "";
                }
                else if (reward_r.value2 == 10)
                {
                    num_label.text = self.getNumRate(reward_r.value2);
                }
                else
                {
                    num_label.text = reward_r.value2.ToString();
                }
                if (reward_r.type == (int)landaren.reward_type.RESOURCE && reward_r.value1 == (int)landaren.resource_type.AMCP)
                {
                    num_label.text = self.getNumRate((ulong)reward_r.value2);
                }

                // Drops the first sprite of the chest's star particle and appends the quality
                // sprite. The sprites list must not be empty, or RemoveAt(0) throws. Example: a
                // color of 15 gives quality 5, which is not in the table, so key 1 is used and
                // gives "lg" and "light-blue".
                Particle2D new_particle = chest_prefab.Find("star").GetComponent<Particle2D>();
                new_particle.sprites.RemoveAt(0);
                int color = reward_t.color % 10;
                if (!particle_color_.ContainsKey(color))
                {
                    color = 1;
                }
                new_particle.sprites.Add(particle_color_[color]);

                UISprite new_light = reward_obj.transform.Find("light/effect/effect").GetComponent<UISprite>();
                new_light.spriteName = light_color_[color];

                // The card's own star particle gets the same quality sprite swap as the chest's
                // particle.
                Particle2D then_particle = reward_obj.transform.Find("star").GetComponent<Particle2D>();
                then_particle.sprites.RemoveAt(0);
                then_particle.sprites.Add(particle_color_[color]);

                reward_obj.SetActive(true);

                // Sets the start and end values and the slider for this card before Effect_num
                // begins counting.
                AddNum(reward_obj, ind);
            }
            else
            {
                // Reached only once every reward has been shown, or when there were none.
                if (chest_rewards_.Count > 0)
                {
                    if (reward_pos_ >= chest_rewards_.Count)
                    {
                        GUIRoot.HideGUI("ChestPanel", true); 
                        // GainPanel receives the same list that CountReward already applied, and
                        // TopPanel and BackPanel then redraw the currencies.
                        GUIRoot.ShowGUI<GainPanel>("GainPanel", chest_rewards_);
                        TopPanel.RefreshMoney();
                        BackPanel.RefreshMoney();
                    }
                }
                else
                {
                    if (!open_panel_.gameObject.activeSelf)
                    {
                        GUIRoot.HideGUI("ChestPanel", true);
                    }
                }
            }
        }
        /// <summary>
        /// CountReward has already added every reward to the player, so the start value is the
        /// current total minus this reward's amount, and the end value is the current total.
        /// Example: with gold at 1500 after a 300 gold reward, the card counts from 1200 to 1500.
        /// The method also picks the tip text and the slider state.
        /// </summary>
        public void AddNum(UnityEngine.GameObject reward_t, int index)
        {
            //宝箱开出来直接快速跳转
            if (reward_panel_.Find("reward") == null)
            {
                return;
            }
            Rds reward_r = chest_rewards_[index];
            chestReward = reward_r;
            UILabel tip_label = reward_t.transform.Find("tip").GetComponent<UILabel>();
            UnityEngine.GameObject num_slider = reward_t.transform.Find("num_slider").gameObject;
            num_slider.SetActive(false);
            UILabel num_label = reward_t.transform.Find("num_slider/Label").GetComponent<UILabel>();
            UISprite num_icon = reward_t.transform.Find("num_slider/icon").GetComponent<UISprite>();
            tip_label.text = " ";
            
            // Only GOLD and JEWEL set the start and end values here. Other resource types keep the
            // values left from the previous card.
            if (reward_r.type == (int)landaren.reward_type.RESOURCE)  //奖励的是资源类型(1 金币; 2 钻石)
            {
                num_icon.gameObject.SetActive(true);
                num_slider.GetComponent<UISlider>().value = 0.0f;
                num_slider.transform.Find("arr").gameObject.SetActive(false);
                effect_num_max_ = 0;
                tdic_resource resource_temp = Config.get_t_resource(reward_r.value1);
                num_icon.spriteName = resource_temp.mid_icon;
                if (reward_r.value1 == (int)landaren.resource_type.GOLD)
                {
                    effect_num_start_ = self.player.gold - reward_r.value2;
                    effect_num_end_ = self.player.gold;
                }
                else if (reward_r.value1 == (int)landaren.resource_type.JEWEL)
                {
                    effect_num_start_ = self.player.jewel - reward_r.value2;
                    effect_num_end_ = self.player.jewel;
                }
                num_label.text = effect_num_start_.ToString();

            }
            else if (reward_r.type == (int)landaren.reward_type.ITEM) //奖励的是道具(碎片,宝物)
            {
                tdic_item item_temp = Config.get_t_item(reward_r.value1);
                // The item count read here already includes this reward.
                int nums = self.get_item_num(reward_r.value1);
                effect_num_start_ = nums - reward_r.value2;
                effect_num_end_ = nums;
                //碎片数量，(0是不可升级，满级是纯碎片)
                if (item_temp.type == 1001)
                {
                    t_role role_temp = Config.get_t_role(item_temp.def1);
                    landaren.role_t role = self.get_role_id(role_temp.id);
                    if (role == null)//没有这个将领
                    {
                        // get_type 0 is the case that unlocks with fragments. Example: cost 50,
                        // now 30, reward 10 gives a start of 20, a slider of 0.4 and the label
                        // "20/50". Once the total reaches the cost, the arrow and bar turn green.
                        if (role_temp.get_type == 0)
                        {
                            tip_label.text = Config.get_t_script_str("ChestPanel_004");
                            effect_num_max_ = role_temp.suipian_cost;
                            num_slider.GetComponent<UISlider>().value = effect_num_start_ / (role_temp.suipian_cost * 1.0f);
                            num_label.text = effect_num_start_.ToString() + "/" + effect_num_max_.ToString();
                            if (nums >= role_temp.suipian_cost)
                            {
                                tip_label.text = Config.get_t_script_str("ChestPanel_005");
                                num_slider.transform.Find("arr").GetComponent<UISprite>().spriteName = "jiantou-g";
                                num_slider.transform.Find("fg_y").GetComponent<UISprite>().spriteName = "jdt-30-green";
                            }
                        }
                        else
                        {
                            // For get_type 1 or 2, only a tip is shown. The bar is full and
                            // effect_num_max_ is 0, so the number is shown plainly.
                            if (role_temp.get_type == 1)
                            {
                                tip_label.text = Config.get_t_script_str("ChestPanel_006");
                            }
                            else if (role_temp.get_type == 2)
                            {
                                tip_label.text = Config.get_t_script_str("ChestPanel_007");
                            }
                            num_label.text = effect_num_start_.ToString();
                            num_slider.GetComponent<UISlider>().value = 1.0f;
                            effect_num_max_ = 0;
                        }
                    }
                    else
                    {
                        // For a role the player already has, the cost comes from the level table
                        // at level + 1. A null row means no further level, and that case falls
                        // into the else branch below.
                        tdic_role_level upgrade_temp = Config.get_t_role_level(role.level + 1);
                        if (upgrade_temp != null)  //可以继续升级
                        {
                            num_slider.GetComponent<UISlider>().value = effect_num_start_ / (upgrade_temp.suipian_cost * 1.0f);
                            effect_num_max_ = upgrade_temp.suipian_cost;
                            num_label.text = effect_num_start_.ToString() + "/" + effect_num_max_.ToString();
                            if (nums >= upgrade_temp.suipian_cost)
                            {
                                tip_label.text = Config.get_t_script_str("ChestPanel_008");
                                num_slider.transform.Find("arr").GetComponent<UISprite>().spriteName = "jiantou-g";
                                num_slider.transform.Find("fg_y").GetComponent<UISprite>().spriteName = "jdt-30-green";
                            }
                        }
                        else//满级
                        {
                            tip_label.text = Config.get_t_script_str("ChestPanel_009");
                            num_label.text = effect_num_start_.ToString();
                            num_slider.GetComponent<UISlider>().value = 1.0f;
                            effect_num_max_ = 0;
                        }
                    }
                }
                else  //宝物
                {
                    if (nums == 0)
                    {
                        tip_label.text = Config.get_t_script_str("ChestPanel_010");
                    }
                    num_slider.GetComponent<UISlider>().value = 0.0f;
                    num_label.text = effect_num_start_.ToString();
                    num_slider.transform.Find("arr").gameObject.SetActive(false);
                    effect_num_max_ = 0;
                }
            }
            // Resets the wait counter and the first-run flag, so Effect_num waits and takes the
            // tap lock again for this card.
            shake_time_ = 0.0f;
            is_first = true;
        }

        /// <summary>
        /// Runs on the "Effect_num" repeat timer and does nothing until the current card's
        /// animation passes normalizedTime 1. It then locks taps for 3 calls and waits 3 calls.
        /// After that it moves the shown value toward the end value and writes it to the label, and
        /// to the slider if there is a fragment cost.
        /// </summary>
        public void Effect_num()
        {
            if (reward_panel_.Find("reward") != null)
            {
                Transform reward_t = reward_panel_.Find("reward");
                Transform num_slider = reward_t.Find("num_slider");
                UILabel num_label = num_slider.Find("Label").GetComponent<UILabel>();
                num_slider.gameObject.SetActive(false);
                AnimatorStateInfo info = reward_t.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
                if (info.normalizedTime > 1)
                {
                    // The lock is taken only on the first call after the card lands. It is
                    // released after lock_time reaches 3, that is, three calls later.
                    if (!is_lock && is_first)
                    {
                        is_lock = true;
                        is_first = false;
                        lock_time = 0.0f;
                    }
                    if (is_lock)
                    {
                        lock_time += 1.0f;
                        if (lock_time >= 3.0f)
                        {
                            is_lock = false;
                        }
                    }
                    if (effect_num_start_ < effect_num_end_)
                    {
                        shake_time_ += 1.0f;
                        if (shake_time_ < 3.0f)
                        {
                            return;
                        }
                        num_slider.GetComponent<Animator>().Play("slider_shake");
                        // The step depends on the remaining gap, and no step can pass the end
                        // value. A gap of 1000 or more moves by 200, 100 or more by 50, 10 or more
                        // by 5, and anything smaller by 1. Example: a gap of 1250 goes to 1050,
                        // 850, 650, 450, then 400 and on down.
                        int gap_num = effect_num_end_ - effect_num_start_;
                        if (gap_num >= 1000)
                        {
                            effect_num_start_ += 200;
                        }
                        else if (gap_num >= 100)
                        {
                            effect_num_start_ += 50;
                        }
                        else if (gap_num >= 10)
                        {
                            effect_num_start_ += 5;
                        }
                        else
                        {
                            effect_num_start_ += 1;
                        }
                    }
                    else
                    {
                        // Here the start value is already at or past the end value, and both
                        // branches leave it exactly equal to effect_num_end_.
                        if (chestReward.type == (int)landaren.reward_type.RESOURCE || chestReward.value1 == (int)landaren.resource_type.AMCP) //金币单独处理，加速累加
                        {
                            if (effect_num_start_ >= effect_num_end_)
                            {
                                effect_num_start_ = effect_num_end_;
                            }
                            else
                            {
                                effect_num_start_ += 500;
                                if (effect_num_start_ >= effect_num_end_)
                                {
                                    effect_num_start_ = effect_num_end_;
                                }
                            }

                        }
                        else
                        {
                            effect_num_start_ = effect_num_end_;
                        }
                    }


                    // Without a fragment cost only the number is updated, and for resources it
                    // goes through getNumRate. With a cost, the slider and the "x/max" label
                    // follow the running value, so 30 of 50 gives 0.6.
                    if (effect_num_max_ == 0)
                    {
                        if (chestReward.type == (int)landaren.reward_type.RESOURCE || chestReward.value1 == (int)landaren.resource_type.AMCP)
                        {
                            num_label.text = self.getNumRate(effect_num_start_);
                        }
                        else
                        {
                            num_label.text = effect_num_start_.ToString();
                        }
                    }
                    else if (effect_num_max_ > 0)  //碎片类
                    {
                        num_slider.GetComponent<UISlider>().value = effect_num_start_ / (effect_num_max_ * 1.0f);
                        num_label.text = effect_num_start_.ToString() + "/" + effect_num_max_.ToString();
                    }
                    else
                    {
                        if (effect_num_end_ >= effect_num_max_ && effect_num_max_ > 0)
                        {
                            reward_t.GetComponent<Animator>().speed = 1;
                            reward_t.GetComponent<Animator>().Play("reward_up");
                        }
                        if ((effect_num_end_ < effect_num_max_ && effect_num_max_ > 0) || effect_num_max_ == 0)
                        {
                            reward_t.GetComponent<Animator>().speed = 1;
                            reward_t.GetComponent<Animator>().Play("reward_normal");
                        }
                    }
                }

            }
            if (reward_pos_ > chest_rewards_.Count)
            {
                if (is_lock)
                {
                    lock_time += 1.0f;
                    if (lock_time >= 30.0f)
                    {
                        is_lock = false;
                    }
                }
            }
        }
        // 初始化宝箱
        public void InitOpenPanel(tdic_chest chest_temp, Transform panel)
        {
            // Hides both layouts and the open, lock and unlock buttons, then fills the given panel
            // with the chest's gold range, card count, icon, name and treasure count. Callers
            // enable their own button after this call. Turning a button on before calling it would
            // be undone. The gold row is hidden when both bounds are 0 or less, and otherwise
            // reads like "100 - 300" through getNumRate.
            chest_panel_.gameObject.SetActive(false);
            chest_panel_rare_.gameObject.SetActive(false);
            open_btn_.gameObject.SetActive(false);
            lock_btn_.gameObject.SetActive(false);
            unlock_btn_.gameObject.SetActive(false);
            //gold_num,card_num
            if (chest_temp.get_gold_min() <= 0 && chest_temp.get_gold_max() <= 0)
            {
                panel.Find("gold_num").gameObject.SetActive(false);
            }
            else
            {
                panel.Find("gold_num").gameObject.SetActive(true);
                panel.Find("gold_num/Label").GetComponent<UILabel>().text = self.getNumRate((ulong)chest_temp.get_gold_min()) + " - " + self.getNumRate((ulong)chest_temp.get_gold_max());
            }

            if (chest_temp.item_num > 0)
            {
                panel.Find("card_num").gameObject.SetActive(true);
                panel.Find("card_num/Label").GetComponent<UILabel>().text = "x" + chest_temp.item_num;
            }
            else
            {
                panel.Find("card_num").gameObject.SetActive(false);
            }
            chest_icon_.atlas = IconPanel.Instance.GetAltas(chest_temp.icon);
            chest_icon_.spriteName = chest_temp.icon;
            chest_name_.text = chest_temp.name;
            // Only chests with treasure_num above zero use the rare panel, which is the panel that
            // has a least_gain row.
            if (chest_temp.treasure_num > 0)
            {
                panel.Find("least_gain/Label").GetComponent<UILabel>().text = "x" + chest_temp.treasure_num;
            }
        }
        //首页翻宝
        public void RefreshChest()
        {
            // Redraws the slot chest in one of three states. If no countdown is running, or it
            // belongs to another slot, CanOpen handles it. If this slot's countdown has passed,
            // the open button is shown. Otherwise the unlock button shows the remaining time and
            // the jewel cost. chest_slot_ must be between 1 and box_ids.Count or the index throws.
            // An id of 0 in the slot falls back to chest_id_.
            chest_panel_.gameObject.SetActive(false);
            chest_panel_rare_.gameObject.SetActive(false);

            int id = self.player.box_ids[chest_slot_ - 1];
            if (id == 0)
            {
                id = chest_id_;
            }
            tdic_chest chest_temp = Config.get_t_chest(id);
            chest_icon_.spriteName = chest_temp.icon;
            chest_name_.text = chest_temp.name;

            Transform panel = chest_temp.treasure_num > 0 ? chest_panel_rare_ : chest_panel_;
            if (self.player.box_open_slot == 0 || self.player.box_open_slot != chest_slot_)
            {//可以开启
                CanOpen(chest_temp);
            }
            else if (ulong.Parse(LuaHelper.GetTimerManager().now_string()) >= self.player.box_open_time)
            {//可以打开
                ModifyPanel(panel, 1);
                CanOpen(chest_temp);
                open_btn_.gameObject.SetActive(true);
                lock_btn_.gameObject.SetActive(false);
                unlock_btn_.gameObject.SetActive(false);
            }
            else//正在开启中
            {
                InitOpenPanel(chest_temp, panel);
                ModifyPanel(panel, 0);
                UILabel time_label = unlock_btn_.Find("bg/time").GetComponent<UILabel>();
                UILabel jewel_label = unlock_btn_.Find("icon/cost").GetComponent<UILabel>();
                // This cannot wrap, because the branch runs only when the current time is below
                // box_open_time.
                UInt64 off_time = self.player.box_open_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                //剩余时间向上取整换算宝石
                int jewel_temp = Mathf.CeilToInt((off_time + 179999) / 180000);
                // The price shows in the quality-2 font color when the player can afford it and in
                // font_color[4] when not.
                if (self.player.jewel >= jewel_temp)
                {
                    jewel_label.text = self.font_color[(int)landaren.quality_type.QUALITY_2] + jewel_temp.ToString();
                }
                else
                {
                    jewel_label.text = self.font_color[4] + jewel_temp.ToString();
                }

                // The remaining time text comes from the same off_time value that the cost was
                // derived from.
                time_label.text = TimeUtil.count_time(off_time);
                unlock_btn_.gameObject.SetActive(true);
                open_btn_.gameObject.SetActive(false);
                lock_btn_.gameObject.SetActive(false);
            }

            panel.gameObject.SetActive(true);
        }

        //可以开启的宝箱
        public void CanOpen(tdic_chest chest_temp)
        {
            // Lays out the chosen panel. If no countdown is running, the lock button shows how
            // long the chest takes (get_time() seconds, times 1000). Otherwise the refresh timer
            // is stopped. If the running countdown belongs to another slot, tip 011 is shown
            // instead of a button. When the countdown is this slot's own, RefreshChest adds the
            // open button after this call.
            Transform panel = null;
            if (chest_temp.treasure_num > 0)
            {
                panel = chest_panel_rare_;
            }
            else
            {
                panel = chest_panel_;
            }
            InitOpenPanel(chest_temp, panel);
            Debug.LogError("self.player.box_open_slot:" + self.player.box_open_slot);
            if (self.player.box_open_slot == 0)
            {
                ModifyPanel(panel, 1);
                lock_btn_.Find("lock/time").GetComponent<UILabel>().text = TimeUtil.count_time((ulong)(chest_temp.get_time() * 1000));
                lock_btn_.gameObject.SetActive(true);
            }
            else
            {
                LuaHelper.GetTimerManager().RemoveRepeatTimer("ChestPanel");
                if (self.player.box_open_slot != chest_slot_)
                {
                    ModifyPanel(panel, 2);
                    lock_tip_.text = Config.get_t_script_str("ChestPanel_011");//同一时间只能开启一件物品，解锁免费开启
                    lock_tip_.gameObject.SetActive(true);
                }
            }
            panel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Lays out a chest bought for a resource. The icon and cost come from the resource type,
        /// and the cost is shown in the resource's own color when affordable, otherwise in
        /// font_color[4]. InitOpenPanel does not touch buy_btn_, so the buy button shown here stays
        /// visible.
        /// </summary>
        public void PayOpen(tdic_chest chest_temp, int past_type, int cost)
        {
            Transform panel = null;
            if (chest_temp.treasure_num > 0)
            {
                panel = chest_panel_rare_;
            }
            else
            {
                panel = chest_panel_;
            }
            ModifyPanel(panel, 1);
            UILabel cost_label = buy_btn_.Find("icon/cost").GetComponent<UILabel>();
            UISprite icon_sprite = buy_btn_.Find("icon").GetComponent<UISprite>();
            tdic_resource past_resource = Config.get_t_resource(past_type);
            icon_sprite.spriteName = past_resource.small_icon;
            InitOpenPanel(chest_temp, panel);
            if (self.get_resource(past_type) >= cost)
            {
                cost_label.text = self.font_color[past_resource.color] + cost.ToString();
            }
            else
            {
                cost_label.text = self.font_color[4] + cost.ToString();
            }

            buy_btn_.gameObject.SetActive(true);
            panel.gameObject.SetActive(true);
        }

        //战斗宝箱
        public void BattleOpen(tdic_chest chest_temp)
        {
            // The open button appears only when box_zd_num has reached the chest's time value.
            // Example: with a time of 3 and a count of 2, tip 012 is shown instead.
            Transform panel = chest_temp.treasure_num > 0 ? chest_panel_rare_ : chest_panel_;
            InitOpenPanel(chest_temp, panel);
            panel.gameObject.SetActive(true);
            if (self.player.box_zd_num >= chest_temp.time)
            {
                open_btn_.gameObject.SetActive(true);
                ModifyPanel(panel, 1);
            }
            else
            {
                ModifyPanel(panel, 2);
                SetText(lock_tip_, Config.get_t_script_str("ChestPanel_012"));//xx剩余次数不足!
                lock_tip_.gameObject.SetActive(true);
            }
        }

        //分享宝箱
        public void ShareOpen(tdic_chest chest_temp)
        {
            // Only fenxiang_state 1 allows opening. The share reply handler moves the state to 2,
            // after which this method shows tip 013 instead.
            Transform panel = null;
            if (chest_temp.treasure_num > 0)
            {
                panel = chest_panel_rare_;
            }
            else
            {
                panel = chest_panel_;
            }
            InitOpenPanel(chest_temp, panel);
            if (self.player.fenxiang_state == 1)
            {
                open_btn_.gameObject.SetActive(true);
                ModifyPanel(panel, 1);
            }
            else
            {
                ModifyPanel(panel, 2);
                lock_tip_.text = Config.get_t_script_str("ChestPanel_013");//你的好友尚未助力打开，该宝箱暂时无法打开
                lock_tip_.gameObject.SetActive(true);
            }
            panel.gameObject.SetActive(true);
        }
        //修改样式
        public void ModifyPanel(Transform panel, int state = 0)
        {
            // Derives the lock, open and label offsets from the panel and the state. On the rare
            // panel, state 1 lowers the lock and open positions by 22 and the label by 38, so the
            // lock position becomes (-17, 50). State 2 lowers all three by 40. On the normal
            // panel, the shifts are 26 and 40.
            Transform gold_num = panel.Find("gold_num");
            Transform card_num = panel.Find("card_num");

            if (panel == chest_panel_rare_)
            {
                Transform least_gain = chest_panel_rare_.Find("least_gain");
                Vector3 lockpos = new Vector3(-17, 72, 0);
                Vector3 openpos = new Vector3(172, 73, 0);
                Vector3 labelpos = new Vector3(24, 1, 0);

                if (state == 1)
                {
                    lockpos -= new UnityEngine.Vector3(0, 22, 0);
                    openpos -= new UnityEngine.Vector3(0, 22, 0);
                    labelpos -= new Vector3(0, 38, 0);
                }
                else if (state == 2)
                {
                    lockpos -= new UnityEngine.Vector3(0, 40, 0);
                    openpos -= new UnityEngine.Vector3(0, 40, 0);
                    labelpos -= new Vector3(0, 40, 0);
                }
            }
            else if (panel == chest_panel_)
            {
                Vector3 lockpos = new Vector3(-17, 35, 0);
                Vector3 openpos = new Vector3(172, 36, 0);
                if (state == 1)
                {
                    lockpos -= new Vector3(0, 26, 0);
                    openpos -= new Vector3(0, 26, 0);
                }
                else if (state == 2)
                {
                    lockpos -= new Vector3(0, 40, 0);
                    openpos -= new Vector3(0, 40, 0);
                }
            }
        }

        /// <summary>
        /// Dispatches on the tapped object's name. The open button depends on the mode, and in mode
        /// 1 it does nothing. The lock and unlock buttons both call OpenChest, which chooses
        /// between starting and finishing from the player's countdown state.
        /// </summary>
        public void Click(UnityEngine.GameObject obj)
        {
            if (obj.name == "open_btn")
            {
                if (open_mode_ == 0)
                {
                    OpenChest();
                }
                if (open_mode_ == 2)
                {
                    BattleChest();
                }
                if (open_mode_ == 3)
                {
                    ShareChest();
                }
            }
            else if (obj.name == "lock_btn")
            {
                OpenChest();
            }
            else if (obj.name == "unlock_btn")
            {
                OpenChest();
            }
            else if (obj.name == "buy_btn")
            {
                PayChest();
            }
            else if (obj.name == "close_btn")
            {
                ClosePanel();
            }

        }
        //付费开启
        public void PayChest()
        {
            // chest_slot_ serves as the shop id and is sent as the item id with a quantity of 1.
            // If the player can afford it, the buy request is sent and SMSG_ITEM_BUY_BOX deducts
            // the price locally. Otherwise, a past_type of 2 opens a confirm dialog, and any other
            // type only shows a "not enough" message.
            tdic_shop shop_temp = Config.get_t_shop(chest_slot_);
            cmsg_item_buy send = new cmsg_item_buy();
            tdic_resource resource_temp = Config.get_t_resource(shop_temp.past_type);
            send.id = chest_slot_;
            send.num = 1;
            if (self.get_resource(shop_temp.past_type) >= shop_temp.price)
            {
                GameTcp.Send(opclient_t.CMSG_ITEM_BUY_BOX, send, new List<int>()
                {
                    (int)opclient_t.SMSG_ITEM_BUY_BOX
                });
            }
            else
            {
                //如果金额不足,金额不足跳界面,钻石不足跳充值
                if (shop_temp.past_type == 2)
                {
                    GUIRoot.HideGUI("ChestPanel", false);
                    string tip_ = Config.Format(Config.get_t_script_str("ChestPanel_014"), self.font_color[2], Config.get_t_resource((int)landaren.resource_type.JEWEL).name);
                    // Confirming goes to Recharge with the shop price, and cancelling shows
                    // ChestPanel again.
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", tip_, Config.get_t_script_str("ChestPanel_015") , () => { Recharge(null, shop_temp.price); }, Config.get_t_script_str("ChestPanel_016"), () => { GUIRoot.ShowGUI<ChestPanel>("ChestPanel"); });//"购买获得","取消"
                }
                else
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", self.font_color[resource_temp.color] + resource_temp.name + "[-]" + " not enough");
                }
            }
        }

        /// <summary>
        /// In mode 0 this closes the chest panels and opens ExchangePanel with the jewel amount
        /// needed. Mode 1 switches the shop to page 5. Other modes do nothing.
        /// </summary>
        public void Recharge(UnityEngine.GameObject obj = null, int jewel = 0)
        {
            if (open_mode_ == 0)
            {
                GUIRoot.HideGUI("ChestPanel", true);
                GUIRoot.HideGUI("ChestShowPanel", true);
                GUIRoot.ShowGUI<ExchangePanel>("ExchangePanel", ExchangeType.amcp_diamonds, jewel);
            }
            else if (open_mode_ == 1)
            {
                GUIRoot.HideGUI("ChestPanel", true);
                ShopPanel.Instance.SelectPage(5);
            }
        }

        /// <summary>
        /// With no countdown running, this asks the server to start one for this slot. A countdown
        /// on another slot only shows a message. For this slot's countdown, an expired timer
        /// finishes for free (is_jewel 0). Otherwise it finishes for jewels (is_jewel 1) when the
        /// player can pay, and when not, it shows the recharge prompt. The jewel cost uses the same
        /// rounding as RefreshChest.
        /// </summary>
        public void OpenChest()
        {
            //第一次开启宝箱
            cmsg_start_open_box send = new cmsg_start_open_box
            {
                slot = chest_slot_
            };
            if (self.player.box_open_slot == 0)
            {
                GameTcp.Send(opclient_t.CMSG_START_OPEN_BOX, send, new List<int>()
                {
                    (int)opclient_t.SMSG_START_OPEN_BOX
                });
                return;
            }

            if (chest_slot_ != self.player.box_open_slot)
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("ChestPanel_011"));//同一时间只能开启一件物品，解锁免费开启
                return;
            }
            cmsg_end_open_box request = new cmsg_end_open_box();
            request.slot = chest_slot_;
            if (ulong.Parse(LuaHelper.GetTimerManager().now_string()) >= self.player.box_open_time)
            {
                request.is_jewel = 0;
                GameTcp.Send(opclient_t.CMSG_END_OPEN_BOX, request, new List<int>()
                {
                    (int)opclient_t.SMSG_END_OPEN_BOX
                });
            }
            else
            {
                UInt64 off_time = self.player.box_open_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                int jewel = Mathf.CeilToInt((off_time + 179999) / 180000);
                request.is_jewel = 1;
                if (self.player.jewel >= jewel)
                {
                    GameTcp.Send(opclient_t.CMSG_END_OPEN_BOX, request, new List<int>()
                    {
                        (int)opclient_t.SMSG_END_OPEN_BOX
                    });
                }
                else
                {
                    GUIRoot.HideGUI("ChestPanel",false);
                    string tip_ = Config.Format(Config.get_t_script_str("ChestPanel_014"), self.font_color[2], Config.get_t_resource((int)landaren.resource_type.JEWEL).name);
                    // The confirm callback captures the computed jewel cost, so Recharge receives
                    // the amount still missing.
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", tip_, Config.get_t_script_str("ChestPanel_015"), () => {
                        Recharge(null, jewel);
                    }, Config.get_t_script_str("ChestPanel_016"), () => { 
                        GUIRoot.ShowGUI<ChestPanel>("ChestPanel"); });
                }
            }
        }

        //战斗宝箱
        public void BattleChest()
        {
            // Sends the request only while box_zd_opened is 0. This send overload carries no
            // message body, only the expected reply opcode.
            if (self.player.box_zd_opened == 0)
            {
                GameTcp.Send(opclient_t.CMSG_OPEN_BATTLE_BOX, new List<int>()
                {
                    (int)opclient_t.SMSG_OPEN_BATTLE_BOX
                });
            }
        }

        //分享宝箱
        public void ShareChest()
        {
            // Sends the request only while fenxiang_state is 1, the same condition ShareOpen uses
            // to show the open button.
            if (self.player.fenxiang_state == 1)
            {
                GameTcp.Send(opclient_t.CMSG_OPEN_FENXIANG_BOX, new List<int>()
                {
                    (int)opclient_t.SMSG_OPEN_FENXIANG_BOX
                });
            }
        }
        //发奖励
        public void CountReward(smsg_end_open_box msg)
        {
            // Builds the reward list from the reply's four parallel arrays and applies each reward
            // to the player at once. AddNum relies on this when it subtracts each reward's amount
            // from the current total to get its starting value.
            chest_rewards_ = self.count_reward(msg.types, msg.value1s, msg.value2s, msg.value3s);
            for (int i = 0; i < chest_rewards_.Count; i++)
            {
                self.add_reward(chest_rewards_[i]);
            }
            UnityEngine.Debug.LogError("chest_rewards_:"+chest_rewards_.Count);
        }

        //关闭界面
        public void ClosePanel()
        {
            // In share mode the player is returned to SharePanel, with argument 1.
            GUIRoot.HideGUI("ChestPanel", true);
            if (open_mode_ == 3)
            {
                GUIRoot.ShowGUI<SharePanel>("SharePanel", 1);
            }
        }
        //开启宝箱
        public void SMSG_START_OPEN_BOX(s_net_message message)
        {
            // A countdown has started, so the panel closes and the caller's refresh callback
            // redraws the slots.
            GUIRoot.HideGUI("ChestPanel", true);
            RefreshAction?.Invoke();
        }
        public void SMSG_END_OPEN_BOX(s_net_message message)
        {
            // The reply body is protobuf, decoded from the raw message buffer.
            smsg_end_open_box msg = new smsg_end_open_box();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_end_open_box>(ms);
            }

            tdic_chest chest_temp = Config.get_t_chest(GetChestId());
            // The reveal runs only when the player's counting slot is still this panel's slot.
            // RefreshAction is invoked either way.
            if (self.player.box_open_slot == chest_slot_)
            {
                open_panel_.gameObject.SetActive(false);
                LuaHelper.GetTimerManager().RemoveRepeatTimer("ChestPanel");
                chest_id_ = GetChestId();
                // A paid early finish reports the jewels spent, and they are taken from resource 2
                // locally.
                if (msg.jewel > 0)
                {
                    self.add_resource(2, -msg.jewel);
                }
                CountReward(msg);
                // Hides every chest prefab first, so only the chest for chest_id_ is visible.
                InitChestprefabs();
                if (chest_prefabs_.ContainsKey(chest_id_))
                {
                    chest_prefabs_[chest_id_].gameObject.SetActive(true);
                }
                reward_panel_.gameObject.SetActive(true);
                // Starts the count animation and reveals the first card right away. The buy and
                // share handlers delay that first reveal by 0.5 seconds instead.
                LuaHelper.GetTimerManager().AddRepeatTimer("Effect_num", Effect_num, 0.02f, 0.02f);
                ShowReward();
            }
            RefreshAction?.Invoke();
        }
        //开启战斗宝箱
        public void SMSG_OPEN_BATTLE_BOX(s_net_message message)
        {
            smsg_end_open_box msg = new smsg_end_open_box();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_end_open_box>(ms);
            }
            // Only runs the reveal while box_zd_opened is 0. Battle chests always use chest prefab
            // 7.
            if (self.player.box_zd_opened == 0)
            {
                chest_id_ = 7;
                CountReward(msg);
                open_panel_.gameObject.SetActive(false);
                InitChestprefabs();
                if (chest_prefabs_.ContainsKey(chest_id_))
                {
                    chest_prefabs_[chest_id_].gameObject.SetActive(true);
                }
                reward_panel_.gameObject.SetActive(true);
                LuaHelper.GetTimerManager().AddRepeatTimer("Effect_num", Effect_num, 0.02f, 0.02f);
                ShowReward();
            }
            RefreshAction?.Invoke();
        }
        //直接购买
        public void SMSG_ITEM_BUY_BOX(s_net_message message)
        {
            // Deducts the shop price locally for either payment type. It takes the chest prefab
            // key from the last two digits of the chest id, so 203 gives 3. chest_slot_ must still
            // hold the shop id used in PayChest. A reply whose id has no chest config is ignored.
            smsg_end_open_box msg = new smsg_end_open_box();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_end_open_box>(ms);
            }
            tdic_shop shop_temp = Config.get_t_shop(chest_slot_);
            tdic_chest chest_temp = Config.get_t_chest(msg.id);
            if (chest_temp != null)
            {
                if (shop_temp.past_type == 2)
                {
                    self.add_resource(shop_temp.past_type, -shop_temp.price);
                }
                else
                {
                    self.add_resource(shop_temp.past_type, -shop_temp.price);
                }
                chest_id_ = chest_temp.id % 100;
                CountReward(msg);
                open_panel_.gameObject.SetActive(false);
                InitChestprefabs();
                if (chest_prefabs_.ContainsKey(chest_id_))
                {
                    chest_prefabs_[chest_id_].gameObject.SetActive(true);
                }
                reward_panel_.gameObject.SetActive(true);
                LuaHelper.GetTimerManager().AddTimer("ChestPanel", () => { ShowReward(); }, 0.5f);
                LuaHelper.GetTimerManager().AddRepeatTimer("Effect_num", Effect_num, 0.02f, 0.02f);
                // Shows ChestPanel through GUIRoot once the reveal is set up.
                GUIRoot.ShowGUI<ChestPanel>("ChestPanel");
            }
        }
        //分享是宝箱
        public void SMSG_OPEN_FENXIANG_BOX(s_net_message message)
        {
            // Only runs the reveal while fenxiang_state is 1. Setting it to 2 keeps ShareOpen and
            // ShareChest from offering the chest again. Share chests use prefab 8, and SharePanel
            // is redrawn to match the new state.
            smsg_end_open_box msg = new smsg_end_open_box();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_end_open_box>(ms);
            }
            if (self.player.fenxiang_state == 1)
            {
                self.player.fenxiang_state = 2;//分享宝箱开启成功
                chest_id_ = 8;
                CountReward(msg);
                open_panel_.gameObject.SetActive(false);
                InitChestprefabs();
                if (chest_prefabs_.ContainsKey(chest_id_))
                {
                    chest_prefabs_[chest_id_].gameObject.SetActive(true);
                }
                reward_panel_.gameObject.SetActive(true);
                LuaHelper.GetTimerManager().AddTimer("ChestPanel", () => { ShowReward(); }, 0.5f);
                LuaHelper.GetTimerManager().AddRepeatTimer("Effect_num", Effect_num, 0.02f, 0.02f);
                SharePanel.Instance.InitPanel();
            }
        }

        /// <summary>
        /// In mode 0 this is a bounds-checked read of box_ids: slot 2 with box_ids {11, 5, 0} gives
        /// 5, and an out-of-range slot gives 0. In every other mode the slot value itself is the
        /// chest id.
        /// </summary>
        public int GetChestId()
        {
            if (open_mode_ == 0)
            {
                if (chest_slot_ > 0 && chest_slot_ <= self.player.box_ids.Count)
                {
                    return self.player.box_ids[chest_slot_ - 1];
                }
                return 0;
            }
            else
            {
                return chest_slot_;
            }
        }

        //初始化奖励宝箱内容
        private void InitChestprefabs()
        {
            // Turns off every cached chest prefab, so that a handler can then switch on just the
            // one for chest_id_.
            foreach (var temp in chest_prefabs_)
            {
                temp.Value.gameObject.SetActive(false);
            }
        }
    }
}
