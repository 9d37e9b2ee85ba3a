/*
 * Shows a player's profile panel with three pages (home, achievements and battle history) and lets
 * the local player rename, edit region and sex, and change the signature. OnParam receives the
 * player, the battle history and an open mode, then opens the home page. Button clicks are routed
 * by object name through Click into SelectPage and the edit sub-panels. Edits are sent to the
 * server with GameTcp, and the matching SMSG handlers copy the pending values into self.player and
 * rebuild the home page. Region icons, history rows and flag icons are built lazily and reused or
 * destroyed when their page is rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElsaFen;
using landaren;


namespace SHOOTER
{
    /// <summary>
    /// Panel controller that other panels reach through the static Instance, which Awake assigns.
    /// </summary>
    public class ZonePanel : BEventListener
    {
		
        /// <summary>
        /// Set in Awake. AddFriend, AddFriendEnd and SMSG_SOCIAL_BLACK check lua_script_ for null
        /// so they do nothing once OnDestroy has run.
        /// </summary>
        public static ZonePanel      Instance;
		private bobjpool bobjpool;

        /// <summary>
        /// Player whose profile is shown; it can differ from self.player, and InitHomePanel
        /// compares guids to choose the self or the other layout.
        /// </summary>
        private  player_t            player;
        /// <summary>
        /// Already passed through self.rank_battle_result in OnParam; InitHistoryPanel builds one
        /// row per entry.
        /// </summary>
        private  List<battle_his_t>  battle_results;
        /// <summary>
        /// Chooses where Back returns: 0 goes to the hall, 2 to the rank panel, any other value to
        /// the friend panel. These match the join_type values.
        /// </summary>
        private int open_mode_;
        public enum join_type { hall_join_zone = 0, friend_join_zone = 1, rank_list_join_zone = 2 }

        /// <summary>
        /// Registers every button, input and drag callback in this panel; OnDestroy clears it, and
        /// the social callbacks test it for null.
        /// </summary>
        private  LuaUIBehaviour      lua_script_;
        private Transform    home_panel_;   
        private Transform    history_panel_; 
        private Transform    achieve_panel_; 
        private Transform    name_panel_;
        private Transform    data_panel_;
        private Transform    achieve_detail_;
		private Transform    tag_detail_;
		
        // record
        private  Transform           record_res_;
        private  Transform           record_view;
        private  Transform           record_content;
        private  Vector3             record_pos;
        /// <summary>
        /// Applied to the achievement view's clip softness in Awake.
        /// </summary>
        private  Vector2             view_softness; // 阴影宽度
        private  int                 record_space_y;
        private  Vector3             record_view_pos;
        private  Vector2             record_view_offset; // 拖动偏移量
        /// <summary>
        /// Left-side page buttons in child order, excluding "bg". Each is indexed together with
        /// page_text_, so the order of left_panel children must match the three texts added in
        /// Awake.
        /// </summary>
        private List<GameObject>         page_btn_;
        private List<string>         page_text_;
        // achieve
        private  GameObject                achieve_res_;
        private  GameObject                star_res_;
        private  Transform           achieve_view_;
        private  Vector3             achieve_pos;
        private  Vector3             achieve_view_pos;
		private  List<string>        rank_sprite;
		private  List<string>        tag_sprite;

        // name
        private  UIInput             signature_input_;
        private UIPopupList         country_list_;
        private UIPopupList         province_list_;
        private UIPopupList         city_list_;

        // country icon
        private GameObject countryItem_res;
        private Transform country_iconItem_panel;
        /// <summary>
        /// Highest flag id already appended by LoadFlagsItem; the next batch starts one after it.
        /// </summary>
        private int country_iconItem_Pos; 
        /// <summary>
        /// Pooled flag items keyed by the template object's name; GetObjByName reuses an entry
        /// whose state is false before making a new one.
        /// </summary>
        private Dictionary<string, List<DT>> country_iconItem_pool;
        /// <summary>
        /// Holds at most the two most recently clicked flag buttons (newest first), so OnClick can
        /// clear the previous selection.
        /// </summary>
        private List<GameObject> tempFlags_BtnTable;
        /// <summary>
        /// Pending sex for the data edit: 0 boy, 1 girl. It reaches self.player only in
        /// SMSG_MODIFY_DATA.
        /// </summary>
        private int player_sex_;
        /// <summary>
        /// Name waiting for server confirmation; SMSG_CHANGE_NAME applies it and resets it to "".
        /// </summary>
        private string player_name_;
        private GameObject dragbg_;

        /// <summary>
        /// Number of region items built so far from region_list, growing in steps of 30 through
        /// LoadRegion.
        /// </summary>
        private int region_num;
        private List<t_region> region_list;
        private List<GameObject> region_obj;
        /// <summary>
        /// Pending region id, taken from the name of the clicked region item; 0 when the player has
        /// no region.
        /// </summary>
        private int select_region_id;
        private GameObject friend_btn;
        private GameObject black_btn;


        #region MONOBEHAVIOR
        /// <summary>
        /// Runs after the constructor, so page_text_ and the other lists already exist here. It
        /// caches child transforms, binds the left page buttons and edit buttons to Click, hides
        /// every sub-panel, and only then registers message handlers.
        /// </summary>
        public void Awake()
        {
			Instance = this;
            // Three page titles in home, achievement, history order, matching the page indices
            // used by SelectPage.
            page_text_.Add(Config.get_t_script_str("ZonePanel_001"));
            page_text_.Add(Config.get_t_script_str("ZonePanel_002"));
            page_text_.Add(Config.get_t_script_str("ZonePanel_003"));
            dragbg_ = transform.Find("data_panel/dragbg").gameObject;

            tempFlags_BtnTable.Clear();
            GUIRoot.UIEffect(gameObject,0);
            // Shows the shared back bar; its "back_panel_msg" is handled by Back.
            GUIRoot.ShowGUI<BackPanel>("BackPanel", 3);
            bobjpool = new bobjpool();
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();

            country_iconItem_panel = transform.Find("data_panel/country_show");
			home_panel_    = transform.Find("home_panel");
			history_panel_ = transform.Find("history_panel");
			achieve_panel_ = transform.Find("achieve_panel");
            name_panel_    = transform.Find("name_panel");
            data_panel_    = transform.Find("data_panel");
            achieve_detail_= transform.Find("achieve_detail");
			tag_detail_= transform.Find("tag_detail");

            // record
            record_res_             = history_panel_.Find("record_res");
            record_view             = history_panel_.Find("record_view");
            record_content          = record_view.transform.Find("content");
            record_res_.gameObject.SetActive(false);

            // achieve
            achieve_res_            = achieve_panel_.Find("achieve_res").gameObject;
            star_res_               = achieve_panel_.Find("star_res").gameObject;
            achieve_view_           = achieve_panel_.Find("achieve_view").transform;
            achieve_view_.GetComponent<UIPanel>().clipSoftness = view_softness;
            achieve_view_pos        = achieve_view_.transform.localPosition;

            // name
            country_list_ = data_panel_.Find("country_menu").GetComponent<UIPopupList>();
            province_list_ = data_panel_.Find("province_menu").GetComponent<UIPopupList>();
            city_list_ = data_panel_.Find("city_menu").GetComponent<UIPopupList>();
            // country icon
            countryItem_res = data_panel_.Find("country_res").gameObject;
            signature_input_ = home_panel_.Find("self_panel/signature").GetComponent<UIInput>();
            // Every child of left_panel except "bg" becomes a page button. Their order here fixes
            // which index SelectPage highlights.
            for (int i = 0; i < transform.Find("left_panel").childCount;i++)
            {
                GameObject page_btn = transform.Find("left_panel").GetChild(i).gameObject;
                if (page_btn.name != "bg")
                {
                    this.page_btn_.Add(page_btn);
                    this.lua_script_.AddButtonEvent(page_btn, "click", Click);
                }
            }

            var alter_avatar_btn         = home_panel_.Find("self_panel/alter_avatar_btn");
            var alter_name_btn           = home_panel_.Find("self_panel/alter_name_btn");
            var alter_data_btn           = home_panel_.Find("self_panel/alter_data_btn");
            var achieve_detail_bg         = achieve_detail_.Find("bg").gameObject;
			var close_tag_btn = tag_detail_.Find("tag_close").gameObject;
            this.lua_script_.AddButtonEvent(alter_avatar_btn.gameObject, "click", Click);
            this.lua_script_.AddButtonEvent(alter_name_btn.gameObject,   "click", Click);
            this.lua_script_.AddButtonEvent(alter_data_btn.gameObject,   "click", Click);
            this.lua_script_.AddButtonEvent(achieve_detail_bg,   "click", Click);
			this.lua_script_.AddButtonEvent(close_tag_btn,   "click", Click);
            // All sub-panels start hidden; OnParam calls SelectPage(0) to show the first one.
            home_panel_.gameObject.SetActive(false);
            history_panel_.gameObject.SetActive(false);
            name_panel_.gameObject.SetActive(false);
            achieve_panel_.gameObject.SetActive(false);
            data_panel_.gameObject.SetActive(false);
            achieve_detail_.gameObject.SetActive(false);
			tag_detail_.gameObject.SetActive(false);

            RegisterMessage();
        }


        

        /// <summary>
        /// Each handler registered here is removed by RemoveMessage with the same key and delegate,
        /// so the two lists must be kept in step.
        /// </summary>
        public void RegisterMessage()
        {

            Message.register_handle("back_panel_msg", Back);

            Message.register_net_handle(opclient_t.SMSG_CHANGE_NAME, SMSG_CHANGE_NAME);
            Message.register_net_handle(opclient_t.SMSG_MODIFY_DATA, SMSG_MODIFY_DATA);
            Message.register_net_handle(opclient_t.SMSG_INFOMATION, SMSG_INFOMATION);
            
            Message.register_handle("back_panel_recharge", Recharge);
            Message.register_handle("team_join_msg", TeamJoin);
        }

        public void RemoveMessage()
        {
            Message.remove_handle("back_panel_msg", Back);
            Message.remove_net_handle(opclient_t.SMSG_CHANGE_NAME, SMSG_CHANGE_NAME);
            Message.remove_net_handle(opclient_t.SMSG_MODIFY_DATA, SMSG_MODIFY_DATA);
            Message.remove_net_handle(opclient_t.SMSG_INFOMATION, SMSG_INFOMATION);
            Message.remove_handle("back_panel_recharge", Recharge);
            Message.remove_handle("team_join_msg", TeamJoin);
		
        }

        /// <summary>
        /// Clears the cached state and destroys the region items built by OpenEditPage. It then
        /// unhooks message handlers so no server reply reaches this destroyed panel.
        /// </summary>
        public void OnDestroy()
        {
            lua_script_      = null;
            player           = null;
            battle_results.Clear();
            page_btn_.Clear();
            player_sex_      = 0;

            open_mode_=0;

            player_name_ = "";

            tempFlags_BtnTable.Clear();

            region_num=0;
            region_list.Clear();
            for(int i = 0;i<region_obj.Count;i++)
                GameObject.Destroy( region_obj[i] );
            region_obj.Clear();
            select_region_id = 0;

           
            RemoveMessage();
        }

        #endregion

        #region RECEIVE
        /// <summary>
        /// Parameters are positional: [0] player_t, [1] raw battle history (filtered before
        /// storing), [2] open mode int. Missing trailing ones keep their previous values. The home
        /// page is always shown afterwards.
        /// </summary>
        public override void OnParam(params object[] param)
        {
			if (param.Length > 0)
                this.player = (player_t)param[0];
            if (param.Length > 1)
                this.battle_results = self.rank_battle_result((List<battle_his_t>)param[1]); // 过滤新手开始战斗
            if (param.Length > 2)
                this.open_mode_ = (int)param[2];
			
			SelectPage(0);
                
        }

        /// <summary>
        /// Called through the back bar message. Example: a panel opened from the rank list with
        /// open_mode_ 2 hides itself and reopens RankPanel. Only mode 0 also hides BackPanel.
        /// </summary>
        public void Back(s_message message)
        {
            if(open_mode_ == 0)
            {
                GUIRoot.HideGUI("ZonePanel", true);
                GUIRoot.HideGUI("BackPanel", true);
                GUIRoot.ShowGUI<HallPanel>("HallPanel");
            }

            else if(open_mode_ == 2)
            {
                GUIRoot.HideGUI("ZonePanel", true);
                GUIRoot.ShowGUI<RankPanel>("RankPanel");
            }

			else
			{
				GUIRoot.HideGUI("ZonePanel", true);
				GUIRoot.ShowGUI<FriendPanel>("FriendPanel");
			}

        }

        public void Recharge(s_message message)
        {
        }

        /// <summary>
        /// Any team join message closes this panel.
        /// </summary>
        public void TeamJoin(s_message message)
        {
            GUIRoot.HideGUI("ZonePanel", true);
        }
        #endregion

        #region PAGE
        /// <summary>
        /// Rebuilds the home page from this.player on every call. SelectPage calls it, and so do
        /// the three SMSG handlers after an edit. Both the self and the other sub-panel are hidden
        /// first, and exactly one is shown again at the end.
        /// </summary>
        public void InitHomePanel()
        {

            history_panel_.gameObject.SetActive(false);
            home_panel_.Find("self_panel").gameObject.SetActive(false);
            home_panel_.Find("other_panel").gameObject.SetActive(false);

			friend_btn = home_panel_.Find("other_panel/friend_btn").gameObject;
			black_btn  = home_panel_.Find("other_panel/black_btn").gameObject;
			
            // data
            var name             = home_panel_.Find("data_panel/name").GetComponent<UILabel>();
            var area             = home_panel_.Find("data_panel/area").GetComponent<UISprite>();
			var total_role       = home_panel_.Find("rank_panel/total_panel/role_num").GetComponent<UILabel>();
            var total_avatar     = home_panel_.Find("rank_panel/total_panel/avatar_num").GetComponent<UILabel>();
            var total_toukuang   = home_panel_.Find("rank_panel/total_panel/toukuang_num").GetComponent<UILabel>();
            var total_battle     = home_panel_.Find("rank_panel/total_panel/battle_num").GetComponent<UILabel>();
			var avatar_inf       = home_panel_.Find("data_panel/avatar_inf");
            var level            = home_panel_.Find("data_panel/lv").GetComponent<UILabel>();
            var worth_add        = home_panel_.Find("rank_panel/add_panel/level_add").GetComponent<UILabel>();
			var battle_gold        = home_panel_.Find("rank_panel/add_panel/battle_gold").GetComponent<UILabel>();
			
            // cup
            var cup      = home_panel_.Find("rank_panel/cup_panel/last_cup_num").GetComponent<UILabel>();


			// Draws the avatar and frame into avatar_inf from the player's equipped avatar, frame
			// and sex.
			AvaIconPanel.Instance.ModifyAvatar(avatar_inf, this.player.avatar_on, "", this.player.toukuang_on, this.player.sex); // 头像


            level.text = this.player.level.ToString();
            int title_color = NoticePanel.Instance.GetVipNameColor(player);
            name.text = this.player.name;
            IconPanel.InitVipLabel(name, title_color);

            
            // 最高分杯赛
            cup.text = Config.get_t_cup(this.player.max_cup).name;
            // The label shows the best cup ever reached (max_cup), while the icon built below
            // shows the current cup.
            IconPanel.InitCupLabel(Config.get_t_cup(this.player.max_cup).dai_icon, cup);
            // A previous call left an icon named "cur_cup". It is destroyed here so rebuilding
            // does not stack icons, and the new one takes the same name for the next call.
            if(home_panel_.Find("rank_panel/cup_panel/cur_cup") != null)
            {
                UnityEngine.Object.Destroy(home_panel_.Find("rank_panel/cup_panel/cur_cup").gameObject);
            }
            var cup_ = IconPanel.Instance.GetCup(this.player.cup);
            cup_.transform.parent = home_panel_.Find("rank_panel/cup_panel");
            cup_.transform.localScale = Vector3.one;
            cup_.transform.localPosition = new Vector3(400,-340,0);
            cup_.name = "cur_cup";
            cup_.SetActive(true);

            // Negative balances are clamped to 0 in the player object itself before display.
            if (this.player.battle_gold <= 0)
            {
                this.player.battle_gold = 0;
            }
            // Text is "label  current/max", with the maximum read from the ATTR_BGOLD attribute.
            battle_gold.text = "[FFFFFF]" + Config.get_t_script_str("ZonePanel_004") + "[-]  " + self.font_color[3] + this.player.battle_gold.ToString() + "/" + self.get_out_attr((int)AttrEnum.ATTR_BGOLD).ToString(); //战斗币


            // A region id of 0 or below uses region entry 0's icon.
            if (this.player.region_id <= 0)
            {
                area.spriteName = Config.get_t_foregion(0).icon; 
            }
            else
            {
                if (this.player.region_id <= 0)
                {
                    this.player.region_id = 0;
                }
                
                    area.spriteName = Config.get_t_foregion(this.player.region_id).icon; 
                
            }
            
            total_role.text          = this.player.role_guid.Count.ToString();
            total_avatar.text        = this.player.avatar.Count.ToString();
            total_toukuang.text      = this.player.toukuang.Count.ToString();
            total_battle.text        = this.player.battle_num.ToString();
			
			
            // Builds the level bonus text from the exp row of the player's level. Each bonus looks
            // up its description by type and param1, and {N1} is replaced with param3. With no
            // bonuses a fixed text is shown.
            t_exp expInfo            = Config.get_t_exp(this.player.level);
            string level_add_info       = "";
            if (expInfo.level_add.Count == 0)
            {
                level_add_info = Config.get_t_script_str("ZonePanel_006");
            }
            else
            {
                for (int i = 0; i < expInfo.level_add.Count; i++)
                {
                    var acc_add = Config.get_t_acc_add(expInfo.level_add[i].type,expInfo.level_add[i].param1);
                    if (acc_add != null)
                    {
						string add_desc = TimeUtil.gsub(acc_add.desc, "{N1}", expInfo.level_add[i].param3);//"文本描述1{N1}文本描述2";
                        level_add_info += add_desc;
                        if (i < expInfo.level_add.Count) level_add_info += "\n";
                    }

                }
            }
            worth_add.text = level_add_info;
           
            //介绍
            if (this.player.guid == ulong.Parse(self.guid))
            {
                this.signature_input_.value = this.player.infomation;
                this.lua_script_.AddButtonEvent(signature_input_.gameObject, "UIInput", OnSignatureSubmit);
                home_panel_.Find("self_panel").gameObject.SetActive(true);
                
            }
            else
            {
				// A blacklisted player has the blacklist button moved into the friend button's
				// slot and the friend button hidden. A pending friend application hides the
				// blacklist button instead.
				if(self.social_type(this.player.guid) == (int)SOCIAL_TYPE.SOCIAL_BLACK)
				{
					black_btn.transform.localPosition=friend_btn.transform.localPosition;
					friend_btn.SetActive(false);
				}	
				else if(self.social_type(this.player.guid) == (int)SOCIAL_TYPE.SOCIAL_APPLY)
				{
					black_btn.SetActive(false);
				}
			
                // An empty signature shows a default text in place of a blank label.
                if (this.player.infomation == "")
                {
                    home_panel_.Find("other_panel/signature/Label").GetComponent<UILabel>().text = Config.get_t_script_str("ZonePanel_007");
                }
                else
                {
                    home_panel_.Find("other_panel/signature/Label").GetComponent<UILabel>().text = this.player.infomation;
                }
                home_panel_.Find("other_panel").gameObject.SetActive(true);

                this.lua_script_.AddButtonEvent(friend_btn, "click", Click);
                this.lua_script_.AddButtonEvent(black_btn, "click", Click);
                
            }
            home_panel_.gameObject.SetActive(true);
        }

		
		/// <summary>
		/// Row objects for the history list, reused across rebuilds. It only grows: extra rows are
		/// hidden, not destroyed.
		/// </summary>
		private List<GameObject>    HistoryListObj;
		
        /// <summary>
        /// Fills history rows from battle_results, reusing pooled rows and creating new ones only
        /// when there are more results than rows. is_delete is true when opened from SelectPage:
        /// the home page is hidden and a running spring scroll is stopped. OnDragFinished passes
        /// false to refresh in place.
        /// </summary>
        public void InitHistoryPanel(bool is_delete)
        {
			Transform empty_tip    = history_panel_.Find("empty_tip");
			empty_tip.gameObject.SetActive(false);
            // Every pooled row is hidden first; only rows for existing results are shown again at
            // the end of the loop.
            foreach (GameObject history_obj in HistoryListObj)
            {
                history_obj.SetActive(false);
            }
            if (is_delete)
            {
                home_panel_.gameObject.SetActive(false);
                if (record_view.GetComponent<SpringPanel>() != null)
                {
                    record_view.GetComponent<SpringPanel>().enabled = false;
                }

            }
			history_panel_.gameObject.SetActive(true);
			// With no results only the empty tip is shown and the grid is not repositioned.
			if (battle_results.Count == 0)
			{
				
				empty_tip.gameObject.SetActive(true);
				return;
				
			}		
			
			GameObject record_item;
             for (int i = 0; i < battle_results.Count; i++)
            {
                /** @brief 战绩.*/
                battle_his_t battle_result           = battle_results[i];
                if (i < HistoryListObj.Count)
                {
                    record_item = HistoryListObj[i];
                }
                else
                {
                    record_item = LuaHelper.Instantiate(record_res_.gameObject);
                    HistoryListObj.Add(record_item);
                }
				record_item.transform.SetParent(record_content);
                record_item.transform.localPosition        = Vector3.zero;
                record_item.transform.localScale           = Vector3.one;
                record_item.transform.Find("result").gameObject.SetActive(false);
                record_item.transform.Find("rank_icon").transform.gameObject.SetActive(false);
                record_item.transform.Find("rank").transform.gameObject.SetActive(false);


                var rank            = record_item.transform.Find("rank").GetComponent<UILabel>();
                var rank_icon       = record_item.transform.Find("rank_icon").GetComponent<UISprite>();
                var kill            = record_item.transform.Find("kill").GetComponent<UILabel>();
                var death           = record_item.transform.Find("death").GetComponent<UILabel>();
                var score           = record_item.transform.Find("score").GetComponent<UILabel>();
                var time            = record_item.transform.Find("time").GetComponent<UILabel>();
                var mode            = record_item.transform.Find("mode").GetComponent<UILabel>();
                var tag_res         = record_item.transform.Find("tag_res").gameObject;
				
                // Results whose role id has no config row show placeholder text in rank, kill,
                // death and score.
                if (Config.get_t_role(battle_result.role_id) != null)
                {
                    // Normal modes show rank 1 to 3 as a medal sprite (rank 2 gives
                    // rank_sprite[1], "mc_two") and higher ranks as a number. The DNA mode shows a
                    // win sprite for rank 1 and a lose sprite otherwise.
                    if (battle_result.type != (int)BATTLE_MODE.BATTLE_MODE_DNA)
                    {
                        if (battle_result.rank <= 3)
                        {
                            rank_icon.transform.gameObject.SetActive(true);
                            rank_icon.spriteName = rank_sprite[battle_result.rank - 1];
                        }
                        else
                        {
                            record_item.transform.Find("rank").transform.gameObject.SetActive(true);
                            rank.text = battle_result.rank.ToString();
                        }
                    }
                    else
                    {
                        record_item.transform.Find("result").gameObject.SetActive(true);
                        record_item.transform.Find("result").GetComponent<UISprite>().spriteName = battle_result.rank == 1 ? "lszj_win" : "lszj_lose";
                    }
                    
                    kill.text        = battle_result.sha.ToString();
                    death.text       = battle_result.die.ToString();
                    string score_str = battle_result.score.ToString();
                    // A nonzero winlose adds a second score line with the formatted amount
                    // followed by the AMCP resource name.
                    if (battle_result.winlose != 0)
                    {
                        score_str += "\n";
                        score_str += self.getNumRate(battle_result.winlose);
                        score_str +=Config.get_t_resource((int)resource_type.AMCP).name;
                    }
                    SetText(score, score_str);
                }
                else
                {
                    record_item.transform.Find("rank").transform.gameObject.SetActive(true);
                    t_role role = Config.get_t_role(1001);
					
                    rank.text = Config.get_t_script_str("ZonePanel_008");
                    kill.text = Config.get_t_script_str("ZonePanel_008");
                    death.text = Config.get_t_script_str("ZonePanel_008");
                    score.text = Config.get_t_script_str("ZonePanel_008");
                }
				
                // Age of the battle is the current timer value minus the stored battle time, both
                // as unsigned integers, formatted by count_time_delta.
                time.text = TimeUtil.count_time_delta(ulong.Parse(LuaHelper.GetTimerManager().now_string()) - battle_result.time);
				if(Config.get_tdic_mode(battle_result.type) != null)
				{
					// For the DNA mode the mode label gets a second line chosen by whether a
					// ticket was used.
					if (battle_result.type == (int)BATTLE_MODE.BATTLE_MODE_DNA)
					{
						string battle_mode_info = (battle_result.ticket > 0 ? Config.get_t_ui_string("BattlePanel_173") : Config.get_t_ui_string("BattlePanel_172"));
						SetText(mode, string.Format("{0}\n({1})", Config.get_tdic_mode(battle_result.type).name1, battle_mode_info));
					}
					else
						SetText(mode, Config.get_tdic_mode(battle_result.type).name1);
				}
				Debug.LogError("battle_result.achieve:"+ battle_result.achieve.ToString());
               
                record_item.SetActive(true);
            }

            // Rows are all placed at zero above; the grid lays them out after every row is set.
            record_content.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Rebuilds the achievement page. It destroys any old children of the view, stops a running
        /// spring scroll, and resets clip offset and position to the values cached in Awake. Then
        /// it shows the achievement level. The empty tip is shown when no achievement rewards
        /// exist, but the level label is still filled.
        /// </summary>
        public void InitAchievePanel()
        {
			Transform achieve_empty_tip    = achieve_panel_.Find("empty_tip");
			achieve_empty_tip.gameObject.SetActive(false);
            if (achieve_view_.childCount > 0)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed while
                // this loop runs.
                for (int j = 0; j < achieve_view_.childCount; j++)
                {
                    UnityEngine.Object.Destroy(achieve_view_.GetChild(j).gameObject);
                }
            }
            if (achieve_view_.GetComponent<SpringPanel>() != null)
            {
                achieve_view_.GetComponent<SpringPanel>().enabled = false;
            }
            achieve_view_.GetComponent<UIPanel>().clipOffset  = new Vector2(0,0);
            achieve_view_.localPosition                       = achieve_view_pos;

            if (this.player.achieve_reward.Count == 0)
            {
                achieve_empty_tip.gameObject.SetActive(true);
            }

            achieve_panel_.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("ZonePanel_009") + GetCurrentAchieveLevel().ToString();
            
            achieve_panel_.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Returns the highest level from 1 to max_achieve_level whose total_point is at most the
        /// player's points, or 1 if none qualifies. Example: thresholds 0, 100, 300 with 150 points
        /// give 2. The loop does not stop early, so the last matching level wins.
        /// </summary>
        public  int  GetCurrentAchieveLevel()
        {
            int current_level = 1;
            for (int i = 1; i <= Config.max_achieve_level; i++)
            {
                var reward = Config.get_t_achievement_reward(i);
                if (this.player.achieve_point >= reward.total_point)
                {
                    current_level = i;
                }
            }
            return current_level;
        }

        /// <summary>
        /// Linear search of the player's achieve_reward ids.
        /// </summary>
        public bool     IsComplete(int achieve_id)
        {
            for (int i = 0; i < this.player.achieve_reward.Count; i++)
            {
                if (this.player.achieve_reward[i] == achieve_id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When the history view has been dragged past an edge so that its constrain offset on y is
        /// below -10, the spring is stopped and the rows are rebuilt without hiding the home page.
        /// </summary>
        public  void  OnDragFinished()
        {
            UIScrollView view = record_view.GetComponent<UIScrollView>();
            if (view.panel.CalculateConstrainOffset(view.bounds.min, view.bounds.max).y < -10.0f )
            {
                if (record_view.GetComponent<SpringPanel>() != null)
                {
                    record_view.GetComponent<SpringPanel>().enabled = false;
                }
                InitHistoryPanel(false);
            }

        }
		#endregion
        #region CLICK
        /// <summary>
        /// Dispatches by the clicked object's name. Note the page order here: history_btn opens
        /// page 2 and achiv_btn page 1, matching the cases in SelectPage.
        /// </summary>
        public void Click(GameObject obj)
        {
           
            if (obj.name == "home_btn")
            {
                
                this.SelectPage(0);
                return;
            }
            if (obj.name == "history_btn")
            {
               
                this.SelectPage(2);
                return;
            }
            if (obj.name == "achiv_btn")
            {
               
                this.SelectPage(1);
                return;
            }
            if (obj.name == "alter_avatar_btn")
            {
                // Avatar editing runs in a separate panel, so this one is hidden rather than
                // layered beneath it.
                GUIRoot.HideGUI("ZonePanel", true);
                GUIRoot.ShowGUI<AvatarPanel>("AvatarPanel");
                return;
            }
            if (obj.name == "alter_name_btn")
            {
                OpenNamePanel();
                return;
            }
            if (obj.name == "alter_data_btn")
            {
                OpenEditPage();
                return;
            }
			if (obj.name == "friend_btn")
            {
                // friend_btn and black_btn act on the displayed player, not on the local one.
                NoticePanel.Instance.InitAddPanel(player.guid);
                return;
            }
			if (obj.name == "black_btn")
            {
                FriendPanel.AddPlayerBlack(player);
                return;
            }
            
            
            // "bg" is the achievement detail backdrop bound in Awake; clicking it closes the
            // detail.
            if (obj.name == "bg")
            {
                achieve_detail_.gameObject.SetActive(false);
                return;
            }
			if (obj.name == "tag_close")
            {
                tag_detail_.gameObject.SetActive(false);
                return;
            }

        }

        /// <summary>
        /// Hides all three pages, dims every page button label and lights only the chosen one, then
        /// builds that page. page indexes page_btn_ and page_text_ directly: 0 home, 1
        /// achievements, 2 history.
        /// </summary>
        public void SelectPage(int page)
        {
            home_panel_.gameObject.SetActive(false);
            history_panel_.gameObject.SetActive(false);
            achieve_panel_.gameObject.SetActive(false);
            for (int i = 0; i < page_btn_.Count; i++)
            {
                page_btn_[i].transform.Find("highlight").gameObject.SetActive(false);
                page_btn_[i].transform.Find("Label").GetComponent<UILabel>().text = "[7E90A4]" + this.page_text_[i];
            }
            page_btn_[page].transform.Find("highlight").gameObject.SetActive(true);
            page_btn_[page].transform.Find("Label").GetComponent<UILabel>().text = "[E8FCFF]" + this.page_text_[page];
            if (page == 0)
            {
                InitHomePanel();
                return;
            }
            else if (page == 1)
            {
                InitAchievePanel();
                return;
            }
            else if (page == 2)
            {
                InitHistoryPanel(true);
                return;
            }
        }

        /// <summary>
        /// Resets the rename input and shows whether this rename costs a card (change_name_num 0
        /// means the first rename) and how many rename cards are held. It then binds the random,
        /// confirm and cancel buttons.
        /// </summary>
        public void OpenNamePanel()
        {
            var name              = name_panel_.Find("name").GetComponent<UIInput>();
            name_panel_.Find("name/Label").GetComponent<UILabel>().text = Config.get_t_script_str("ZonePanel_018");
            var use_tip           = name_panel_.Find("use_tip").GetComponent<UILabel>(); // 提示是否会花费改名卡
            var card_tip          = name_panel_.Find("card_tip").GetComponent<UILabel>(); // 改名卡张数

            

            if (self.player.change_name_num == 0)
            {
                use_tip.text = Config.get_t_script_str("ZonePanel_010");
            } else if (self.player.change_name_num > 0)
            {
                use_tip.text = Config.get_t_script_str("ZonePanel_011");
            }

            name.value         = "";
            card_tip.text      = Config.get_t_script_str("ZonePanel_012") + self.get_item_num((int)ITEMTYPE.ITEMTYPE_CHANGENAME).ToString();

            var random_btn       = name_panel_.Find("random_btn");
            this.lua_script_.AddButtonEvent(random_btn.gameObject, "click", RandomName);
            var confirm_btn       = name_panel_.Find("confirm_btn");
            this.lua_script_.AddButtonEvent(confirm_btn.gameObject, "click", AlterName);
            var cancel_btn       = name_panel_.Find("cancel_btn");
            this.lua_script_.AddButtonEvent(cancel_btn.gameObject, "click", CancelAlterName);
            name_panel_.gameObject.SetActive(true);
        }

        /// <summary>
        /// Allowed when the player holds at least one rename card or has never renamed. Otherwise a
        /// message is shown and the shop entry for the card is opened with "ZonePanel" passed to
        /// BuyPanel.
        /// </summary>
        public void AlterName(GameObject obj)
        {
            if (self.get_item_num((int)ITEMTYPE.ITEMTYPE_CHANGENAME) >= 1 || self.player.change_name_num <= 0) // 改过一次名就要改名卡
            {
                 UIInput  input = name_panel_.Find("name").GetComponent<UIInput>();

                if(input.value != "")
                {
                    // Kept until the server answers; SMSG_CHANGE_NAME applies this value, not the
                    // input text.
                    player_name_ = input.value; // 先保存名字
                   

                    // Only letters, digits, @, _ and CJK characters are allowed. Length is counted
                    // by StrLen and must be 2 to 8, so up to four CJK characters or eight ASCII
                    // ones.
                    bool match = TimeUtil.IsMatch(player_name_, "^[A-Za-z0-9@_\\u4e00-\\u9fa5]+$");
                     int str_length = StrLen(player_name_);

                    // The length check runs before the character check, so a long name with bad
                    // characters gets the length message.
                    if (str_length > 8 || str_length < 2)
                    {
                        GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { Config.get_t_script_str("ZonePanel_013") });
                        return;
                    }
                    
                    else if (!match)
                    {
                        GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { Config.get_t_script_str("ZonePanel_014") });
                        return;
                    }
                    else
                    {
                        var nmsg = new protocol.game.cmsg_player_name { name = input.value };
                        GameTcp.Send(opclient_t.CMSG_CHANGE_NAME, nmsg, new List<int>() { (int)opclient_t.SMSG_CHANGE_NAME });
                    }
                }
            } else {
                
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] {Config.get_t_item((int)ITEMTYPE.ITEMTYPE_CHANGENAME).name + Config.get_t_script_str("ZonePanel_015")}); // 没有改名卡
                GUIRoot.ShowGUI<BuyPanel>("BuyPanel", Config.get_shop_by_item((int)ITEMTYPE.ITEMTYPE_CHANGENAME).id, new List<string>() { "ZonePanel" }); // 先去购买改名卡
            }
        }
        /// <summary>
        /// Counts characters above 0x7F as 2 and the rest as 1. Example: "ab" plus one CJK
        /// character gives 1+1+2 = 4. Null or empty gives 0.
        /// </summary>
        public int StrLen(string str)
        {
            if (string.IsNullOrEmpty(str))
                return 0;
            int length = 0;
            foreach (char c in str)
                length += c > 0x7F ? 2 : 1;
            return length;
        }

        public  void  RandomName(GameObject obj)
        {
            name_panel_.Find("name").GetComponent<UIInput>().value = Config.get_battle_random_name();
        }

        public  void  CancelAlterName(GameObject obj)
        {
            name_panel_.gameObject.SetActive(false);
        }

        public  void  OpenDataPanel()
        {
        }
        


        /// <summary>
        /// Opens the region and sex editor. It destroys the region items of any earlier opening and
        /// reloads all regions from Config.t_regions in that collection's order. It builds at most
        /// the first 30, marks the player's current region, sets the sex toggle, and binds confirm,
        /// cancel and drag-to-load callbacks.
        /// </summary>
        public void OpenEditPage()
        {
            //地区
            data_panel_.gameObject.SetActive(true);
            for (int i = 0; i < region_obj.Count; i++)
                GameObject.Destroy(region_obj[i]);
            region_obj.Clear();

            region_list = new List<t_region>();
            foreach (var item in Config.t_regions)
            {
                region_list.Add(item.Value);
            }
            
            // Only the first 30 regions are built now; LoadRegion adds more when the view is
            // dragged to its end.
            if (region_list.Count > 30)
                region_num = 30;
            else
                region_num = region_list.Count;

            if (self.player.region_id <= 0)
                select_region_id = 0;
            else
                select_region_id = self.player.region_id;

            // Items sit on a 5-column grid, 125 apart horizontally and 50 down per row. Example: i
            // = 7 gives row 1, column 2, position (0, -50).
            for (int i = 0; i < region_num; i++)
            {
                int index_y = i / 5;
                int index_x = i % 5;
                t_region t = region_list[i];
                GameObject r_obj = LuaHelper.Instantiate(countryItem_res);
				r_obj.transform.parent = country_iconItem_panel;
                r_obj.transform.localPosition = new Vector3(-250 + index_x * 125, index_y * -50, 0f);
                r_obj.transform.localScale = Vector3.one;
                r_obj.transform.Find("icon").GetComponent<UISprite>().spriteName = t.icon;
                lua_script_.AddButtonEvent(r_obj, "click", ClickRegion);
                lua_script_.AddButtonEvent(r_obj, "drag", LoadRegion);
                // The item name carries the region id that ClickRegion parses back.
                r_obj.name = t.id.ToString();

                if (t.id == select_region_id)
                    r_obj.transform.Find("btn/selectBtn").gameObject.SetActive(true);

                region_obj.Add(r_obj);
 

                r_obj.SetActive(true);

            }


            var confirm_btn = data_panel_.Find("confirm_btn");
            var cancel_btn  = data_panel_.Find("cancel_btn");
            var boy         = data_panel_.Find("sex_inf/boy/bg");
            var girl        = data_panel_.Find("sex_inf/girl/bg");

            boy.gameObject.SetActive(false);
            girl.gameObject.SetActive(false);

            player_sex_ = player.sex;
            if (player_sex_ == 0)
            {
                boy.gameObject.SetActive(true);
            }
            else
            {
                girl.gameObject.SetActive(true);
            }

            lua_script_.AddButtonEvent(boy.parent.gameObject, "click", SelectSex);
            lua_script_.AddButtonEvent(girl.parent.gameObject, "click", SelectSex);
            lua_script_.AddButtonEvent(confirm_btn.gameObject, "click", AlterData);
            lua_script_.AddButtonEvent(cancel_btn.gameObject, "click", CancelAlterData);

            lua_script_.AddButtonEvent(dragbg_, "drag", LoadRegion);

        }

        /// <summary>
        /// Adds up to 30 more region items when the scroll view has reached its end. Example: with
        /// 75 regions and region_num 30, items 30 to 59 are built and region_num becomes 60. The
        /// next call builds 60 to 74, and later calls return at once because region_num equals the
        /// count.
        /// </summary>
        public void LoadRegion(GameObject obj)
        {
            if (!NavUtil.IsScrollviewEnd(country_iconItem_panel.gameObject))
                return;

            int begin = region_num;
            if (region_num == region_list.Count)
                return;
            if (region_num + 30 >= region_list.Count)
                region_num = region_list.Count;
            else
                region_num = region_num + 30;
            for (int i = begin; i <= region_num - 1; i++)
            {

                int index_y = i / 5;
                int index_x = i % 5;

                t_region t = region_list[i];
                GameObject r_obj = LuaHelper.Instantiate(countryItem_res);
                r_obj.transform.parent = country_iconItem_panel.transform;
                r_obj.transform.localPosition = new Vector3(-250 + index_x * 125, index_y * -50, 0f);
                r_obj.transform.localScale = Vector3.one;
                r_obj.transform.Find("icon").GetComponent<UISprite>().spriteName = t.icon;
                r_obj.name = t.id.ToString();

                if (t.id == select_region_id)
                    r_obj.transform.Find("btn/selectBtn").gameObject.SetActive(true);

                lua_script_.AddButtonEvent(r_obj, "click", ClickRegion);
                lua_script_.AddButtonEvent(r_obj, "drag", LoadRegion);

                region_obj.Add(r_obj);



                r_obj.SetActive(true);
            }

        }

        /// <summary>
        /// Clicking the selected region does nothing. Otherwise the first visible marker among the
        /// built items is cleared, the clicked one is marked, and its id is read from its name.
        /// activeInHierarchy is also false when a parent is inactive.
        /// </summary>
        public void ClickRegion(GameObject obj)
        {
            GameObject select_obj = obj.transform.Find("btn/selectBtn").gameObject;
            if (select_obj.activeInHierarchy == true)
                return;
            else
            {
                for (int i = 0; i < region_num; i++)
                {
                    GameObject t_obj = region_obj[i].transform.Find("btn/selectBtn").gameObject;
                    if (t_obj.activeInHierarchy == true)
                    {
                        t_obj.SetActive(false);
                        break;
                    }
                }

                select_obj.SetActive(true);
                select_region_id = int.Parse(obj.name);
            }
        }

        /// <summary>
        /// Places one pooled flag item for the given id on a 5-column grid, 130 apart horizontally
        /// and 60 down per row. Example: id 7 gives row 1 (7 / 5 in integer division), column 2,
        /// position (14, -60). It binds click to OnClick and drag on the item and its background to
        /// LoadFlagsItem.
        /// </summary>
        public void AppendCountryItem(int countryIcon_id)
        {
            DT temp = GetObjByName(countryItem_res);
            temp.obj.SetActive(true);
            temp.obj.name = countryIcon_id.ToString();
            temp.objt.parent = country_iconItem_panel;
            float rowCount = 0;
            int columnCount = 0;
            for (int i = 0; i <= countryIcon_id; i++)
            {
                rowCount = Mathf.CeilToInt(countryIcon_id / 5);
                
                columnCount = countryIcon_id % 5;
            }
            float countryIcon_posX = -246 + columnCount * 130;
            float countryIcon_posY = 0 + rowCount * -60f;
            bobjpool.set_localScale(temp.objid, 1f, 1f, 1f);
            bobjpool.set_localPosition(temp.objid, countryIcon_posX, countryIcon_posY, 0f);
            var bg       = temp.objt.Find("bg");
            var btn      = temp.objt.Find("btn");
            UISprite icon = temp.objt.Find("icon").GetComponent<UISprite>();
            t_region flags_icon = Config.get_t_foregion(countryIcon_id);
            icon.spriteName = flags_icon.icon;
            lua_script_.AddButtonEvent(btn.gameObject, "click", OnClick);
            lua_script_.AddButtonEvent(temp.obj, "drag", LoadFlagsItem);
            lua_script_.AddButtonEvent(bg.gameObject, "drag", LoadFlagsItem);
        }
        /// <summary>
        /// Appends flags in batches of 20 once the scroll view reaches its end, capped at
        /// max_flagCount. Example: position 0 and a maximum of 50 load ids 1 to 20.
        /// </summary>
        public void LoadFlagsItem(GameObject obj)
        {
            if (!NavUtil.IsScrollviewEnd(country_iconItem_panel.gameObject))
                return;
            if (country_iconItem_Pos < Config.max_flagCount)
            {
                int begin = country_iconItem_Pos + 1;
                int end = country_iconItem_Pos + 20;
                if (end > Config.max_flagCount)
                    end = Config.max_flagCount;
                country_iconItem_Pos = end;
                for (int i = begin; i <= end; i++)
                {
                    AppendCountryItem(i);
                }
            }
        }

        /// <summary>
        /// Pushes the clicked button to the front and trims the list to two entries. It then clears
        /// the selection marker of the previous button, if any, and sets the marker on this one.
        /// </summary>
        protected override void OnClick(GameObject obj)
        {
            tempFlags_BtnTable.Insert(0, obj);
            if (tempFlags_BtnTable.Count > 2)
            {
                tempFlags_BtnTable.RemoveRange(2, tempFlags_BtnTable.Count - 2);
            }
            if (tempFlags_BtnTable.Count == 1)
            {
                obj.transform.Find("selectBtn").gameObject.SetActive(true);
            }
            if (tempFlags_BtnTable.Count > 1)
            {
                tempFlags_BtnTable[1].transform.Find("selectBtn").gameObject.SetActive(false);
                obj.transform.Find("selectBtn").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Returns a pooled item for the template's name. The first entry in use state false is
        /// reused and flagged true; otherwise a new copy is created, registered in bobjpool at unit
        /// scale, flagged true and added to the pool.
        /// </summary>
        public DT GetObjByName(GameObject ori_obj)
        {
            string name = ori_obj.name;
            if (!country_iconItem_pool.ContainsKey(name))
            {
                var temp_obj = LuaHelper.Instantiate(ori_obj);
                int objid = bobjpool.add(temp_obj);
                var objt = temp_obj.transform;
                bobjpool.set_localScale(objid, 1f, 1f, 1f);
                DT data = new DT(temp_obj, objt, objid, true);

                country_iconItem_pool[name] = new List<DT>() { data };
                return data;
            }
            else
            {
                for (int i = 0; i < country_iconItem_pool[name].Count; i++)
                {
                    if (!country_iconItem_pool[name][i].state)
                    {
                        country_iconItem_pool[name][i].state = true;
                        return country_iconItem_pool[name][i];
                    }
                }

                var temp_obj = LuaHelper.Instantiate(ori_obj);
                int objid = bobjpool.add(temp_obj);
                var objt = temp_obj.transform;
                bobjpool.set_localScale(objid, 1f, 1f, 1f);
                DT data = new DT(temp_obj, objt, objid, true);

                country_iconItem_pool[name].Add(data);
                return data;
            }

        }

		/// <summary>
		/// Sends the pending region and sex. The local profile only changes when SMSG_MODIFY_DATA
		/// arrives.
		/// </summary>
		public void AlterData(GameObject obj)
        {

            var nmsg = new protocol.game.cmsg_player_data { region_id = select_region_id,sex = player_sex_ };
            GameTcp.Send(opclient_t.CMSG_MODIFY_DATA, nmsg, new List<int>() { (int)opclient_t.SMSG_MODIFY_DATA });
			
        }

        

        /// <summary>
        /// Refills the province list for the selected country and selects its first entry, so the
        /// config must return at least one province.
        /// </summary>
        public void OnCountryChange()
        {
            province_list_.Clear();
            List<string> province_tx = Config.get_t_province(country_list_.value);
            for (int i = 0; i < province_tx.Count; i++)
            {
                province_list_.AddItem(province_tx[i]);
            }
            province_list_.value = province_tx[0];
        }

        /// <summary>
        /// Refills the city list for the selected province and selects its first entry, so at least
        /// one city is expected.
        /// </summary>
        public void OnProvinceChange()
        {
            city_list_.Clear();
            List<string> city_tx = Config.get_t_city(province_list_.value);
            for (int i = 0; i < city_tx.Count; i++)
            {
                city_list_.AddItem(city_tx[i]);
            }
            city_list_.value = city_tx[0];
        }

        /// <summary>
        /// The toggle object named "boy" sets 0; any other toggle sets 1. Only the chosen toggle's
        /// background stays visible.
        /// </summary>
        public void SelectSex(GameObject obj)
        {
            var boy = data_panel_.Find("sex_inf/boy/bg");
            var girl = data_panel_.Find("sex_inf/girl/bg");
            
            boy.gameObject.SetActive(false);
            girl.gameObject.SetActive(false);
            if (obj.name == "boy")
            {
                player_sex_ = 0;
                boy.gameObject.SetActive(true);
            }
            else
            {
                player_sex_ = 1;
                girl.gameObject.SetActive(true);
            }
            
        }


        public void CancelAlterData(GameObject obj)
        {
            data_panel_.gameObject.SetActive(false);
        }

		
        /// <summary>
        /// Sends a non-empty signature of at most 60 characters made of letters, digits, @, _,
        /// space or CJK characters. Here the length is a plain character count, not StrLen. An
        /// over-long signature clears the input, while a bad character leaves it in place.
        /// </summary>
        public void OnSignatureSubmit(GameObject obj)
        {
            if(this.signature_input_.value != "")
            {
                bool match = TimeUtil.IsMatch(signature_input_.value, "^[A-Za-z0-9@_ \\u4e00-\\u9fa5]+$");
                if (this.signature_input_.value.Length > 60)
                {
                    this.signature_input_.value = "";
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { Config.get_t_script_str("ZonePanel_016") });
                    return;
                }
                if (!match)
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { Config.get_t_script_str("ZonePanel_017") });
                    return;
                }

                var nmsg = new protocol.game.cmsg_infomation { info = this.signature_input_.value };
                GameTcp.Send(opclient_t.CMSG_INFOMATION, nmsg, new List<int>() { (int)opclient_t.SMSG_INFOMATION });
            }
        }

		/// <summary>
		/// Shows the blacklist button at a fixed spot inside other_panel.
		/// </summary>
		public void  AddFriend()
        {
			if (lua_script_ != null)
			{
				home_panel_.Find("other_panel/black_btn").transform.localPosition = new Vector3(349f,82f,0);
				home_panel_.Find("other_panel/black_btn").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Ignored unless the guid is the displayed player. The blacklist button then takes the
        /// friend button's place and the friend button is hidden.
        /// </summary>
        public void  AddFriendEnd(ulong guid)
        {
			if (lua_script_ != null && guid == player.guid)
			{
				black_btn.transform.localPosition = friend_btn.transform.localPosition;
                friend_btn.SetActive(false);
			    black_btn.SetActive(true);
            }
        }



        /// <summary>
        /// The clicked object's name is parsed as the achievement id whose icon, name and
        /// description fill the detail pop-up.
        /// </summary>
        public void  SelectAchieve(GameObject obj)
        {
            // 打开具体某一成就信息界面
            t_achievement achievement = Config.get_t_achievement(int.Parse(obj.name));
            var main_panel = achieve_detail_.Find("main_panel");
            UISprite icon_sprite = main_panel.Find("icon").GetComponent<UISprite>();
            UILabel name_label = main_panel.Find("name").GetComponent<UILabel>();
            UILabel desc_label = main_panel.Find("desc").GetComponent<UILabel>();
            icon_sprite.spriteName = achievement.icon;
            name_label.text = achievement.name;
            desc_label.text = achievement.desc;
            GUIRoot.UIEffectScalePos(main_panel.gameObject);
            achieve_detail_.gameObject.SetActive(true);
        }
		
		public  void  TagDetail()
        {
            var main_panel = tag_detail_.Find("main_panel");
			
            GUIRoot.UIEffectScalePos(main_panel.gameObject);//ui动画
            tag_detail_.gameObject.SetActive(true);
        }
        #endregion
        #region RECEIVE
        /// <summary>
        /// Applies the pending name. A rename card is removed only when change_name_num was already
        /// above 0, so the first rename is free, and the counter then rises by one. Clearing
        /// player_name_ keeps a later reply from reapplying it.
        /// </summary>
        public void SMSG_CHANGE_NAME(s_net_message message)
        {
            if (player_name_ != "")
            {
                self.player.name = player_name_; 
                if (self.player.change_name_num > 0)
                {
                    self.delete_item_num((int)ITEMTYPE.ITEMTYPE_CHANGENAME, 1);
                }
                self.player.change_name_num += 1;
                BackPanel.RefreshInf();
                TopPanel.RefreshInf();
                player_name_ = "";
                
            }
            InitHomePanel();
            name_panel_.gameObject.SetActive(false);
        }

        /// <summary>
        /// Copies the pending sex and region into self.player only now that the server has
        /// answered, then rebuilds the home page and closes the editor.
        /// </summary>
        public void SMSG_MODIFY_DATA(s_net_message message)
        {
            self.player.sex  = player_sex_;
            self.player.region_id = select_region_id;
            InitHomePanel();
            data_panel_.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads the signature from the input field at reply time, so text typed after sending
        /// would be stored instead.
        /// </summary>
        public void SMSG_INFOMATION(s_net_message message)
        {
            if (this.signature_input_.value != "")
            {
                self.player.infomation = this.signature_input_.value; 
            }
            InitHomePanel();
        }
		
		/// <summary>
		/// Restores the friend button and hides the blacklist button, after the null guard confirms
		/// the panel is still alive.
		/// </summary>
		public void  SMSG_SOCIAL_BLACK()
        {
            if (lua_script_ != null)
            {
                home_panel_.Find("other_panel/black_btn").gameObject.SetActive(false);
                home_panel_.Find("other_panel/friend_btn").gameObject.SetActive(true);
            }
        }
        #endregion

        #region INIT
        /// <summary>
        /// Runs when the component is created, before Awake, so every list that Awake and later
        /// pages add to exists first. achieve_view_pos is overwritten in Awake with the view's real
        /// position. rank_sprite holds the medal sprites for ranks 1 to 3.
        /// </summary>
        public ZonePanel()
        {
            this.bobjpool                  = new bobjpool();

            this.battle_results            = new List<battle_his_t>();
            this.record_pos                = new Vector3(-45f, 145f, 0f);
            this.view_softness             = new Vector2(0f, 10f);
            this.record_space_y            = 115;
            this.record_view_pos           = Vector3.one;
            this.record_view_offset        = new Vector2(0f, 0f);
            this.achieve_pos               = new Vector3(-300f, 125f, 0f);
            this.achieve_view_pos          = Vector3.one;
            this.player_name_              = "";
            this.page_btn_                 = new List<GameObject>();
            this.page_text_                = new List<string>();

            this.rank_sprite               = new List<string>(new string[] { "mc_one", "mc_two", "mc_three" });
			this.tag_sprite                = new List<string>(new string[] { "zdjsbq_002", "zdjsbq_001", "zdjsbq_003"});
            this.player_sex_               = 0;


            this.country_iconItem_pool = new Dictionary<string, List<DT>>();
            this.tempFlags_BtnTable = new List<GameObject>();

            region_list = new List<t_region>();
            region_obj=new List<GameObject>();
			HistoryListObj=new List<GameObject>();
			
        }
        #endregion
    }
}
