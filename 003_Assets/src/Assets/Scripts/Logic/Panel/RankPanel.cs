/*
 * Shows the ranking panel, which lists players for four ranking tabs, each viewed over the world
 * or over the local player's friends. Awake builds the tab and area state tables, wires every
 * button to Click, registers the network handlers and opens the first tab. World rankings are
 * requested per code with CMSG_RANK, and SMSG_RANK caches each reply in world_ranks_. Friend data
 * is requested with GetFriendsInfo; its reply adds the local player and is sorted into one list
 * per ranking code in friend_ranks. InitRankInfo draws the first rows and the bottom self row into
 * pooled row objects, and Drag adds more rows when the scroll view reaches its end. OnDestroy
 * removes every handler that RegisterMessage added.
 */
using System.Collections.Generic;
using UnityEngine;
using protocol.game;
using landaren;
using System;
using System.IO;
using ProtoBuf;


namespace SHOOTER
{
    public class RankPanel : BEventListener
    {
        /// <summary>
        /// LuaUIBehaviour on this same object; every click and drag callback in the panel is
        /// registered through it.
        /// </summary>
        private LuaUIBehaviour lua_script_;
        private UILabel title_;
        /// <summary>
        /// Template row. It is hidden in Awake and cloned with LuaHelper.Instantiate whenever the
        /// pool in RankObjList runs short.
        /// </summary>
        private GameObject rank_item_;
        /// <summary>
        /// Shown by InitRankInfo when the selected list is null or has no entries.
        /// </summary>
        private GameObject empty_;
        /// <summary>
        /// Scroll view root. InitRankInfo resets its UIScrollView, and Drag checks whether it has
        /// reached the end.
        /// </summary>
        private Transform rank_root_;
        /// <summary>
        /// Holds a UIGrid. Rows are parented here, and Reposition lays them out after each batch.
        /// </summary>
        private Transform rank_content_;
        /// <summary>
        /// Bottom row that always shows the local player's own entry, whether or not the player is
        /// in the list.
        /// </summary>
        private GameObject self_info_;
        /// <summary>
        /// Number of rows counted as loaded. InitRankInfo sets it and Drag moves it forward; Drag
        /// starts loading at loading_num + 1.
        /// </summary>
        private int loading_num;

        private int offset_x_;
        private int offset_y_;

        private Dictionary<string, RankState> rank_state = new Dictionary<string, RankState>();//按照排名页签分组
        private Dictionary<string, AreaState> area_state = new Dictionary<string, AreaState>();//按照区域分组
        /// <summary>
        /// A key being present means that code is cached, so EnableRankView and Click draw from it
        /// instead of sending CMSG_RANK again.
        /// </summary>
        private Dictionary<int, List<social_t_1>> world_ranks_ = new Dictionary<int, List<social_t_1>>();//Key为排名的code--全部排名
        /// <summary>
        /// Rebuilt in full by SortFriendRank on every friend reply, with one sorted list for each
        /// of the five ranking codes.
        /// </summary>
        private Dictionary<int, List<social_t_1>> friend_ranks = new Dictionary<int, List<social_t_1>>();

        /// <summary>
        /// Gold button clicked last; its name holds the target guid. SMSG_SOCIAL_GIFT reads it when
        /// the server confirms the gift.
        /// </summary>
        private GameObject to_gift_gold_obj_;
        /// <summary>
        /// Pool of row objects. Slot i is reused for row i, and InitRankInfo hides every slot
        /// before drawing a new list.
        /// </summary>
        private List<GameObject> RankObjList = new List<GameObject>();

        /// <summary>
        /// Popup with the current ranking's description. Help toggles it, and Click and Drag hide
        /// it.
        /// </summary>
        private UILabel help_lb_;

        /// <summary>
        /// Code of the last CMSG_RANK or GetFriendsInfo request. SMSG_RANK stores its reply under
        /// this key, so the request must set it before sending.
        /// </summary>
        private int world_rank_code_;

        /// <summary>
        /// Order matters: lua_script_ must be fetched before any AddButtonEvent, and rank_root_
        /// must be set before FixAnyPosition uses it. RegisterMessage must run before
        /// EnableRankView, because the first view sends CMSG_RANK and its reply needs the SMSG_RANK
        /// handler.
        /// </summary>
        public void Awake()
        {
            GUIRoot.ShowGUI<BackPanel>("BackPanel", (int)BackPanel.BackType.Simple);
            this.lua_script_ = this.transform.GetComponent<LuaUIBehaviour>();
            //左边面板事件处理
            Transform jb_btn = this.transform.Find("left_anchor/left_panel/jb_btn");
            Transform hs_btn = this.transform.Find("left_anchor/left_panel/hs_btn");
            Transform js_btn = this.transform.Find("left_anchor/left_panel/js_btn");
            Transform lp_btn = this.transform.Find("left_anchor/left_panel/lp_btn");

            // Each entry takes: active flag (false), button transform, ranking code, name, sprite
            // and label. Keys must equal the button object names, because Click looks up
            // rank_state[obj.name].
            rank_state["jb_btn"] = new RankState(false, jb_btn, (int)RankType.T1_TUHAOBANG, "jb_btn", jb_btn.GetComponent<UISprite>(), jb_btn.Find("lb").GetComponent<UILabel>());
            rank_state["hs_btn"] = new RankState(false, hs_btn, (int)RankType.T1_HUOSHAN, "hs_btn", hs_btn.GetComponent<UISprite>(), hs_btn.Find("lb").GetComponent<UILabel>());
            rank_state["js_btn"] = new RankState(false, js_btn, (int)RankType.T1_SHUIJING, "js_btn", js_btn.GetComponent<UISprite>(), js_btn.Find("lb").GetComponent<UILabel>());
            rank_state["lp_btn"] = new RankState(false, lp_btn, (int)RankType.T1_NATURAL_GAS, "lp_btn", lp_btn.GetComponent<UISprite>(), lp_btn.Find("lb").GetComponent<UILabel>());

            //区域
            Transform world_btn = this.transform.Find("left_anchor/world");
            // Turns on the world highlight to match area_state["world"], which starts active.
            world_btn.transform.Find("bg").gameObject.SetActive(true);
            Transform friend_btn = this.transform.Find("left_anchor/friend");

            // World starts active and friend inactive, so the first GetAreaCode returns "world".
            area_state["world"] = new AreaState(true, world_btn.transform.Find("bg").gameObject, "world");
            area_state["friend"] = new AreaState(false, friend_btn.transform.Find("bg").gameObject, "friend");

            //右边侧事件处理
            rank_item_ = this.transform.Find("right_anchor/sc_item").gameObject;
            rank_item_.SetActive(false);
            empty_ = this.transform.Find("right_anchor/empty_info").gameObject;
            rank_root_ = this.transform.Find("right_anchor/rank_view");
            rank_content_ = rank_root_.Find("content");

            title_ = this.transform.Find("right_anchor/rank_title_area/f4_lb").GetComponent<UILabel>();

            //注册事件
            this.lua_script_.AddButtonEvent(jb_btn.gameObject, "click", Click);
            this.lua_script_.AddButtonEvent(hs_btn.gameObject, "click", Click);
            this.lua_script_.AddButtonEvent(js_btn.gameObject, "click", Click);
            this.lua_script_.AddButtonEvent(lp_btn.gameObject, "click", Click);

            this.lua_script_.AddButtonEvent(world_btn.gameObject, "click", Click);
            this.lua_script_.AddButtonEvent(friend_btn.gameObject, "click", Click);

            Transform bg = this.transform.Find("bg");
            // The background also goes to Click. Its name matches neither branch there, so a click
            // only closes the help popup.
            this.lua_script_.AddButtonEvent(bg.gameObject, "click", Click);

            this.RegisterMessage();

            this.FixAnyPosition(this.gameObject);
            // Opens the first tab. Every tab starts inactive, so this marks jb_btn active and
            // loads or requests its world list.
            this.EnableRankView("jb_btn");
        }

        /// <summary>
        /// Despite its name, it works out the scroll offsets from GUIRoot size minus fixed margins,
        /// wires the help button, hides the help popup and turns on the self row. For example, a
        /// height of 720 gives screenheight 520 and offset_y_ 210.
        /// </summary>
        public void FixAnyPosition(GameObject obj)
        {
            int screenwidth = GUIRoot.width - 180;
            int screenheight = GUIRoot.height - 90 - 110;

            rank_root_.GetComponent<UIPanel>();

            Transform help = this.transform.Find("right_anchor/rank_title_area/help");
            this.lua_script_.AddButtonEvent(help.gameObject, "click", Help);
            help_lb_ = this.transform.Find("right_anchor/rank_title_area/help/help_lb").GetComponent<UILabel>();
            help_lb_.gameObject.SetActive(false);

            offset_x_ = 0;
            offset_y_ = screenheight / 2 - 50;

            //底部事件处理
            self_info_ = this.transform.Find("bottom_anchor/self_info").gameObject;

            self_info_.transform.localScale = Vector3.one;
            self_info_.SetActive(true);
        }

        /// <summary>
        /// Each registration here has a matching removal in RemoveMessage, which uses the same
        /// method groups.
        /// </summary>
        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_RANK, SMSG_RANK);
            Message.register_net_handle(opclient_t.SMSG_SOCAIL_LOOK, SMSG_SOCAIL_LOOK);
            Message.register_net_handle(opclient_t.SMSG_SOCIAL_APPLY, SMSG_SOCIAL_APPLY);
            Message.register_net_handle(opclient_t.SMSG_SOCIAL_GIFT, SMSG_SOCIAL_GIFT);
            Message.register_net_handle(opclient_t.SMSG_PLAYER_LOOK, SMSG_PLAYER_LOOK);
            Message.register_handle("back_panel_msg", Back);
            Message.register_handle("back_panel_recharge", Recharge);
        }

        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_RANK, SMSG_RANK);
            Message.remove_net_handle(opclient_t.SMSG_SOCAIL_LOOK, SMSG_SOCAIL_LOOK);
            Message.remove_net_handle(opclient_t.SMSG_SOCIAL_APPLY, SMSG_SOCIAL_APPLY);
            Message.remove_net_handle(opclient_t.SMSG_SOCIAL_GIFT, SMSG_SOCIAL_GIFT);
            Message.remove_net_handle(opclient_t.SMSG_PLAYER_LOOK, SMSG_PLAYER_LOOK);
            Message.remove_handle("back_panel_msg", Back);
            Message.remove_handle("back_panel_recharge", Recharge);
        }

        /// <summary>
        /// The help button toggles the popup. The text comes from the config description of the
        /// active ranking code.
        /// </summary>
        public void Help(GameObject obj)
        {
            if (help_lb_.gameObject.activeInHierarchy)
            {
                help_lb_.gameObject.SetActive(false);
                return;
            }
            int rank_code = GetRankCode();
            help_lb_.text = Config.get_t_rank_type(rank_code).desc;
            // The printed width is capped at 180, and the popup sits that far left of the button
            // plus 50. A measured width of 240 is cut to 180, giving x = -230.
            int width = NGUIText.CalculatePrintedWidth(help_lb_.trueTypeFont, help_lb_.fontSize, help_lb_.text);
            if (width > 180)
            {
                width = 180;
            }
            help_lb_.transform.localPosition = new Vector3(-width - 50, -10, 0);
            help_lb_.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clears the caches and references and removes the handlers, so later server replies and
        /// panel messages no longer call into this panel.
        /// </summary>
        public void OnDestroy()
        {
            this.lua_script_ = null;
            this.rank_state.Clear();
            this.area_state.Clear();
            this.world_ranks_.Clear();
            this.friend_ranks.Clear();
            this.rank_item_ = null;
            this.empty_ = null;
            this.rank_root_ = null;
            this.self_info_ = null;

            this.loading_num = 0;
            this.to_gift_gold_obj_ = null;
            this.RemoveMessage();
        }

        /// <summary>
        /// Returns the name of the first tab whose state is true, or null if none is active.
        /// </summary>
        public string GetRankName()
        {
            foreach (KeyValuePair<string, RankState> kv in this.rank_state)
            {
                if (kv.Value.state)
                {
                    return kv.Value.name;
                }
            }
            return null;
        }

        /// <summary>
        /// Works as a radio switch over the tabs. Every "selected" marker is hidden, every other
        /// tab is cleared, and the named tab is marked active. Its code goes into cur_rank_code,
        /// which stays 0 if no key matches.
        /// </summary>
        public void EnableRankView(string rank_name)
        {
            int cur_rank_code = 0;
            foreach (KeyValuePair<string, RankState> kv in this.rank_state)
            {
                RankState rank_info = kv.Value;
                // Hides every marker first. Only the branch that newly activates a tab turns its
                // marker back on.
                kv.Value.objt.Find("selected").gameObject.SetActive(false);
                if (rank_info.state && rank_name != kv.Key)
                {
                    rank_info.state = false;
                }
                else if (!rank_info.state && rank_name == kv.Key)
                {
                    rank_info.state = true;
                    kv.Value.objt.Find("selected").gameObject.SetActive(true);
                    //根据页签和区域加载数据
                    cur_rank_code = rank_info.code;
                }
                else if (rank_info.state && rank_name == kv.Key)
                {
                    cur_rank_code = rank_info.code;
                }
            }
            //获取当前选择区域
            string cur_area_code = GetAreaCode();
            // A world list is drawn from the cache or requested. The friend branch always sends a
            // new friend request and does not check friend_ranks.
            if (cur_area_code == "world")
            {
                if (world_ranks_.ContainsKey(cur_rank_code))
                {
                    InitRankInfo(cur_rank_code, "world");
                }
                else
                {
                    CMSG_RANK(cur_rank_code);
                }

            }
            else
            {
                GetFriendsInfo(cur_rank_code);
            }
        }

        /// <summary>
        /// Returns the code field of the active area ("world" or "friend"), or null if none is
        /// active.
        /// </summary>
        public string GetAreaCode()
        {
            foreach (KeyValuePair<string, AreaState> kv in this.area_state)
            {
                if (kv.Value.state)
                {
                    return kv.Value.code;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the code of the active tab, or -1 if no tab is active.
        /// </summary>
        public int GetRankCode()
        {
            foreach (KeyValuePair<string, RankState> kv in this.rank_state)
            {
                if (kv.Value.state)
                {
                    return kv.Value.code;
                }
            }
            return -1;
        }

        /// <summary>
        /// Marks the named area active and the other inactive, and switches the bg highlight of
        /// each to match.
        /// </summary>
        public void EnableRankArea(string area_name)
        {
            foreach (KeyValuePair<string, AreaState> kv in this.area_state)
            {
                AreaState cur = kv.Value;
                if (cur.state && area_name != kv.Key)
                {
                    cur.state = false;
                    cur.bg.SetActive(false);
                }
                else if (!cur.state && area_name == kv.Key)
                {
                    cur.state = true;
                    cur.bg.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Every click closes the help popup first, then the action is chosen by the clicked
        /// object's name.
        /// </summary>
        public void Click(GameObject obj)
        {
            if (help_lb_.gameObject.activeInHierarchy)
            {
                help_lb_.gameObject.SetActive(false);
            }
            if (obj.name == "jb_btn" || obj.name == "cj_btn" || obj.name == "hs_btn" || obj.name == "js_btn" || obj.name == "lp_btn")
            {
                string cur_area_code = GetAreaCode();
                // GetAreaCode always names the active area, so this test only reloads when the
                // clicked tab is not already active.
                if (!this.rank_state[obj.name].state || !this.area_state[cur_area_code].state)
                {
                    EnableRankView(obj.name);
                }
            }
            else if (obj.name == "world" || obj.name == "friend")
            {
                string cur_rank_name = GetRankName();
                // The same reasoning applies here: rank_state[cur_rank_name] is the active tab, so
                // the view only changes when the clicked area is not already active.
                if (!this.rank_state[cur_rank_name].state || !this.area_state[obj.name].state)
                {
                    // The code is read before the area switches. The tab stays the same; only the
                    // area changes.
                    int cur_rank_code = GetRankCode();
                    EnableRankArea(obj.name);
                    // If the world list for this code is uncached, the request is sent and the
                    // method returns. SMSG_RANK draws the list when it arrives.
                    if (obj.name == "world" && !world_ranks_.ContainsKey(cur_rank_code))
                    {
                        CMSG_RANK(cur_rank_code);
                        return;
                    }
                    // This check runs for both areas. If the friend lists are missing, a friend
                    // request is sent, and its reply draws whichever area is active at that time.
                    if (!friend_ranks.ContainsKey(cur_rank_code) || friend_ranks[cur_rank_code] == null)
                    {
                        GetFriendsInfo(cur_rank_code);
                        return;
                    }
                    // Both checks passed, so the list is drawn from the cache with no request.
                    string cur_area_code = GetAreaCode();
                    InitRankInfo(cur_rank_code, cur_area_code);
                }
            }
        }

        /// <summary>
        /// 根据页签和区域初始化排行信息
        /// </summary>
        public void InitRankInfo(int rank_code, string area_code)
        {
            // Resets the scroll view to the top before rows change. It is reset again after the
            // pooled rows are hidden.
            rank_root_.GetComponent<UIScrollView>().ResetPosition();
            // Picks the title text by ranking code. A code not listed here keeps the previous
            // title.
            if (rank_code == (int)RankType.T1_TUHAOBANG)
            {
                title_.text = Config.get_t_script_str("RankPanel_001");
            }
            else if (rank_code == (int)RankType.T1_ACHIPONT)
            {
                title_.text = Config.get_t_script_str("RankPanel_002");
            }
            else if (rank_code == (int)RankType.T1_HUOSHAN)
            {
                title_.text = Config.get_t_script_str("RankPanel_003");
            }
            else if (rank_code == (int)RankType.T1_SHUIJING)
            {
                title_.text = Config.get_t_script_str("RankPanel_004");
            }
            else if(rank_code == (int)RankType.T1_NATURAL_GAS)
            {
                title_.text = Config.get_t_script_str("RankPanel_005");
            }
            // Hides every pooled row first, so rows from a longer previous list do not stay
            // visible.
            for (int i = 0; i < RankObjList.Count; i++)
            {
                RankObjList[i].SetActive(false);
            }
            rank_root_.GetComponent<UIScrollView>().ResetPosition();

            List<social_t_1> cur_ranks = new List<social_t_1>();
            bool is_friend = false;
            if (area_code == "world")
            {
                // Needs an entry for rank_code in the chosen cache; the Dictionary indexer throws
                // KeyNotFoundException otherwise.
                cur_ranks = world_ranks_[rank_code];
            }
            else
            {
                cur_ranks = friend_ranks[rank_code];
                is_friend = true;
            }
            if (cur_ranks == null || cur_ranks.Count <= 0)
            {
                empty_.SetActive(true);
            }
            else
            {
                empty_.SetActive(false);
            }

            // Draws indices 0 to 20, which is 21 rows. Slot i of the pool is reused, or the
            // template is cloned and added to the pool.
            for (int i = 0; i < cur_ranks.Count; i++)
            {
                if (i > 20)
                {
                    break;
                }
                GameObject item_obj = null;
                if (i < RankObjList.Count)
                {
                    item_obj = RankObjList[i];
                }
                else
                {
                    item_obj = LuaHelper.Instantiate(rank_item_);
                    RankObjList.Add(item_obj);
                }

                //判断获取对应的数据
                if (rank_code == (int)RankType.T1_TUHAOBANG)
                {
                    InitJBRank(item_obj, cur_ranks[i], i, is_friend);
                }
                else
                {
                    InitOtherRank(item_obj, cur_ranks[i], i, rank_code, is_friend);
                }
                // Parents the row to the grid. The position set here is only temporary, because
                // the UIGrid Reposition at the end places every row.
                item_obj.transform.parent = rank_content_.transform;
                item_obj.transform.localScale = Vector3.one;
                item_obj.transform.localPosition = Vector3.one;
                item_obj.SetActive(true);
            }
            // With 50 entries, rows 0–20 are drawn and loading_num is 20. With 8 entries it is 8,
            // which is at least the count, so Drag loads nothing more.
            if (cur_ranks.Count > 20)
            {
                loading_num = 20;
            }
            else
            {
                loading_num = cur_ranks.Count;
            }

            social_t_1 self_info = null;
            int rank_num = -1;
            //初始化自己的排名数据
            for (int index = 0; index < cur_ranks.Count; index++)
            {
                if (cur_ranks[index].player_guid == self.player.guid)
                {
                    self_info = cur_ranks[index];
                    rank_num = index;
                    break;
                }
            }
            // Builds an entry from local player data when the player is not in the list. The value
            // field follows the ranking code, so the bottom row still shows the player's own
            // score.
            if (self_info == null)
            {
                self_info = new social_t_1();
                self_info.player_guid = self.player.guid;
                self_info.name = self.player.name;
                self_info.sex = self.player.sex;
                self_info.level = self.player.level;
                self_info.avatar = self.player.avatar_on;
                self_info.toukuang = self.player.toukuang_on;
                // Region ids of zero or below become 0, which selects the default region icon row
                // in config.
                if (self.player.region_id <= 0)
                {
                    self_info.region_id = 0;
                }
                else
                {
                    self_info.region_id = self.player.region_id;
                }
                self_info.name_color = NoticePanel.Instance.GetVipNameColor(self.player);
                if (rank_code == (int)RankType.T1_TUHAOBANG)
                {
                    self_info.value = self.player.cup;
                }
                else if (rank_code == (int)RankType.T1_ACHIPONT)
                {
                    self_info.value = self.player.achieve_point;
                }
                else if (rank_code == (int)RankType.T1_HUOSHAN)
                {
                    self_info.value = self.player.max_score;
                }
                else if (rank_code == (int)RankType.T1_SHUIJING)
                {
                    self_info.value = self.player.max_sha;
                }
                else if (rank_code == (int)RankType.T1_NATURAL_GAS)
                {
                    self_info.value = self.player.max_lsha;
                }
            }
            
            // Draws the self row with the same layout as the list. A rank_num of -1 shows the
            // unranked text instead of a place.
            if (rank_code == (int)RankType.T1_TUHAOBANG)
            {
                InitJBRank(self_info_, self_info, rank_num, is_friend);
            }
            else
            {
                InitOtherRank(self_info_, self_info, rank_num, rank_code, is_friend);
            }

            // Lays out the grid once all rows are filled.
            rank_content_.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Fills one row in the Tuhaobang layout: place, level, name, region icon, avatar, cup
        /// badge with stars, and a gold or add-friend button. rank_num is zero-based, and any value
        /// below 0 shows the RankPanel_007 text.
        /// </summary>
        public GameObject InitJBRank(GameObject obj, social_t_1 info, int rank_num, bool is_friend)
        {
            // Rows are reused. A gold button renamed to a guid on an earlier use must be renamed
            // back, or the Find("gold") calls below would miss it.
            ResetGold(obj);
            Transform bg = obj.transform.Find("bg");
            this.lua_script_.AddButtonEvent(bg.gameObject, "click", Click);

            //名次
            if (rank_num < 0)
            {
                obj.transform.Find("rank/icon").gameObject.SetActive(false);
                obj.transform.Find("rank/lb").GetComponent<UILabel>().text = Config.get_t_script_str("RankPanel_007");
                obj.transform.Find("rank/lb").gameObject.SetActive(true);
            }
            else
            {
                // Shown places are 1-based. Places 1–3 get medal sprites (index 0 shows mc_one);
                // later places show the number as text.
                rank_num = rank_num + 1;
                if (rank_num <= 3)
                {
                    if (rank_num == 1)
                    {
                        obj.transform.Find("rank/icon").GetComponent<UISprite>().spriteName = "mc_one";
                    }
                    else if (rank_num == 2)
                    {
                        obj.transform.Find("rank/icon").GetComponent<UISprite>().spriteName = "mc_two";
                    }
                    else if (rank_num == 3)
                    {
                        obj.transform.Find("rank/icon").GetComponent<UISprite>().spriteName = "mc_three";
                    }
                    obj.transform.Find("rank/icon").gameObject.SetActive(true);
                    obj.transform.Find("rank/lb").gameObject.SetActive(false);
                }
                else
                {
                    obj.transform.Find("rank/icon").gameObject.SetActive(false);
                    obj.transform.Find("rank/lb").GetComponent<UILabel>().text = rank_num.ToString();
                    obj.transform.Find("rank/lb").gameObject.SetActive(true);
                }
            }
            
            //等级
            obj.transform.Find("player_info/icon/lb").GetComponent<UILabel>().text = info.level.ToString();
            //昵称
            UILabel name = obj.transform.Find("player_info/name").GetComponent<UILabel>();
            name.text = info.name;

            IconPanel.InitVipLabel(name, info.name_color);
            //地区
            UnityEngine.Debug.LogError("region_id" + info.region_id);

            // A region of 0 or below uses the default region row 0.
            if (info.region_id <= 0)
            {
                obj.transform.Find("area").GetComponent<UISprite>().spriteName = Config.get_t_foregion(0).icon;
            }
            else
            {
                obj.transform.Find("area").GetComponent<UISprite>().spriteName = Config.get_t_foregion(info.region_id).icon;
            }
            
            //头像
            Transform avatar_root = obj.transform.Find("tx");
            // Removes the avatar left from a previous use of this row. Unity's Destroy is deferred
            // to the end of the frame, so childCount does not shrink inside this loop.
            if (avatar_root.childCount > 0)
            {
                for (int i = 0; i < avatar_root.childCount; i++)
                {
                    Destroy(avatar_root.GetChild(i).gameObject);
                }
            }

            // The avatar is created with OpenZonePanel as its click handler. OpenZonePanel parses
            // the clicked object's name as a guid, and the avatar child is renamed to the player
            // guid below.
            GameObject avatar_obj = AvaIconPanel.Instance.GetAvatarSex("social_res", OpenZonePanel, info.avatar, "", info.toukuang, info.sex);//20180831添加sex参数控制男士默认头像   
            avatar_obj.transform.parent = avatar_root;
            avatar_obj.transform.localPosition = Vector3.zero;
            avatar_obj.transform.localScale = Vector3.one;
            avatar_obj.SetActive(true);

            UISprite frame = avatar_obj.transform.Find("frame").GetComponent<UISprite>();
            UISprite avatar = avatar_obj.transform.Find("avatar").GetComponent<UISprite>();
            avatar_obj.transform.Find("avatar").name = info.player_guid.ToString();
            // Forces fixed frame and avatar sizes, so every row looks the same whatever size the
            // avatar prefab has.
            frame.width = 100;
            frame.height = 100;

            avatar.width = 64;
            avatar.height = 64;

            //杯数
            int cup = 0;
            // Friend entries carry every stat, so cup is read directly. World entries carry only
            // the ranked value, which for this code is the cup count.
            if (is_friend)
            {
                cup = info.cup;
            }
            else
            {
                cup = info.value;
            }
            Transform cup_root = obj.transform.Find("cup_btn");
            cup_root.gameObject.SetActive(true);
            // Looks up the cup table row for the cup value and uses its icon, atlas and name for
            // the badge.
            t_cup cup_table = Config.get_t_cup(cup);
            cup_root.GetComponent<UISprite>().atlas = IconPanel.Instance.GetAltas(cup_table.icon);
            cup_root.GetComponent<UISprite>().spriteName = cup_table.icon;
            UILabel cup_name = cup_root.Find("name").GetComponent<UILabel>();
            UILabel cup_num = cup_root.Find("num").GetComponent<UILabel>();

            Transform star_root = cup_root.Find("star_root");

            cup_name.text = cup_table.name;
            cup_num.text = "";
            IconPanel.InitCupLabel(cup_table.dai_icon, cup_name);

            // Sets every star to the filled sprite and hides it first, because a reused row may
            // still show stars from its previous player.
            for (int index = 0; index < star_root.childCount; index++)
            {
                star_root.GetChild(index).GetComponent<UISprite>().spriteName = "star_icon1";
                star_root.GetChild(index).gameObject.SetActive(false);
            }
            // On an exact table match, stars 1 to max_star are shown and those above
            // cup_table.star use the empty sprite. With max_star 5 and star 3, stars 4–5 are
            // empty. Otherwise only star 1 is shown and the count label is hidden.
            if (cup_table.id == cup)
            {
                for (int star = 1; star <= cup_table.max_star; star++)
                {
                    star_root.Find(star.ToString()).gameObject.SetActive(true);
                    if (cup_table.star < star)
                    {
                        star_root.Find(star.ToString()).GetComponent<UISprite>().spriteName = "star_bg01";
                    }
                }
            }
            else
            {
                star_root.Find("1").gameObject.SetActive(true);
                cup_num.gameObject.SetActive(false);
            }

            // In the friend view, the gold button is hidden for the local player and for anyone
            // self.send_social_golds reports as already gifted. Otherwise it is wired to GiveGold
            // and renamed to the target guid, which GiveGold parses.
            if (is_friend)
            {
                obj.transform.Find("add_friend").gameObject.SetActive(false);
                if (self.player.guid == info.player_guid)
                {
                    obj.transform.Find("gold").gameObject.SetActive(false);
                }
                else if (self.send_social_golds(info.player_guid))
                {
                    obj.transform.Find("gold").gameObject.SetActive(false);
                }
                else
                {
                    this.lua_script_.AddButtonEvent(obj.transform.Find("gold").gameObject, "click", GiveGold);
                    obj.transform.Find("gold").gameObject.SetActive(true);
                    obj.transform.Find("gold").name = info.player_guid.ToString();
                }
            }
            else
            {
                obj.transform.Find("gold").gameObject.SetActive(false);
                if (self.player.guid == info.player_guid)
                {
                    obj.transform.Find("add_friend").gameObject.SetActive(false);
                }
                else if (self.social_type(info.player_guid) == self.SOCIAL_FRIEND)
                {
                    obj.transform.Find("add_friend").gameObject.SetActive(false);
                }
                else
                {
                    this.lua_script_.AddButtonEvent(obj.transform.Find("add_friend").gameObject, "click", AddFriend);
                    obj.transform.Find("add_friend/guid").GetComponent<UILabel>().text = info.player_guid.ToString();
                    obj.transform.Find("add_friend").gameObject.SetActive(true);
                }
            }

            // Dragging a row calls Drag, which loads more rows once the scroll view is at its end.
            if (obj.transform.Find("bg") != null)
            {
                this.lua_script_.AddButtonEvent(obj.transform.Find("bg").gameObject, "drag", Drag);
            }
            // The score label is hidden because this layout shows the cup badge instead.
            obj.transform.Find("final_lb").gameObject.SetActive(false);
            return obj;
        }

        /// <summary>
        /// 好友行的送金币按钮显示时改名为对方 guid; 行复用时改回 "gold", 下面才能按名字找到
        /// </summary>
        private void ResetGold(GameObject obj)
        {
            // Only direct children are checked, and any child whose name parses as a ulong (for
            // example "123456") becomes "gold" again. The guid-named avatar sits deeper under
            // "tx", so it is untouched.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform child = obj.transform.GetChild(i);
                if (ulong.TryParse(child.name, out _))
                {
                    child.name = "gold";
                }
            }
        }

        public void OpenZonePanel(GameObject obj)
        {
            // The clicked object's name must be a decimal guid; UInt64.Parse throws otherwise.
            ulong guid = UInt64.Parse(obj.name);
            // The local player's own zone opens at once from local data. For anyone else the
            // profile is requested, and SMSG_PLAYER_LOOK opens the zone when the reply arrives.
            if (self.player.guid == guid)
            {
                GUIRoot.HideGUI("RankPanel", false);
                GUIRoot.ShowGUI<ZonePanel>("ZonePanel", self.player, self.battle_results, (int)ZonePanel.join_type.rank_list_join_zone);
            }
            else
            {
                cmsg_player_look msg = new cmsg_player_look();
                msg.target_guid = guid;
                GameTcp.Send(opclient_t.CMSG_PLAYER_LOOK, msg, new List<int> { (int)opclient_t.SMSG_PLAYER_LOOK }, "");
            }

        }

        /// <summary>
        /// Loads the next batch of up to 21 rows, but only when the scroll view reports it has
        /// reached its end.
        /// </summary>
        public void Drag(GameObject obj1)
        {
            if (help_lb_.gameObject.activeInHierarchy)
            {
                help_lb_.gameObject.SetActive(false);
            }
            if (!NavUtil.IsScrollviewEnd(rank_root_.gameObject))
            {
                return;
            }
            string cur_area_code = GetAreaCode();
            int cur_rank_code = GetRankCode();
            List<social_t_1> cur_ranks = new List<social_t_1>();
            bool is_friend = false;
            if (cur_area_code == "world")
            {
                cur_ranks = world_ranks_[cur_rank_code];
            }
            else
            {
                cur_ranks = friend_ranks[cur_rank_code];
                is_friend = true;
            }

            // Stops once every entry is counted as loaded.
            if (loading_num >= cur_ranks.Count)
            {
                return;
            }

            int count = 0;
            // Continues from loading_num + 1. With 50 entries and loading_num 20, rows 21–41 are
            // drawn and loading_num becomes 41. The next drag draws rows 42–49 and makes it 49.
            for (int i = loading_num + 1; i < cur_ranks.Count; i++)
            {
                if (count > 20)
                {
                    break;
                }
                GameObject obj = null;
                if (i < RankObjList.Count)
                {
                    obj = RankObjList[i];
                }
                else
                {
                    obj = LuaHelper.Instantiate(rank_item_);
                    RankObjList.Add(obj);
                }
                if (cur_rank_code == (int)RankType.T1_TUHAOBANG)
                {
                    // Passes the list index as rank_num, and the row fill adds 1 for the shown
                    // place.
                    InitJBRank(obj, cur_ranks[i], i, is_friend);
                }
                else
                {
                    InitOtherRank(obj, cur_ranks[i], i, cur_rank_code, is_friend);
                }
                obj.transform.parent = rank_content_.transform;
                obj.transform.localPosition = Vector3.one;
                obj.transform.localScale = Vector3.one;
                obj.SetActive(true);
                count++;
            }
            loading_num += count;
            rank_content_.GetComponent<UIGrid>().Reposition();

        }

        /// <summary>
        /// Fills one row in the score layout. It follows InitJBRank, but shows a background sprite
        /// per place and a numeric score in place of the cup badge.
        /// </summary>
        public GameObject InitOtherRank(GameObject obj, social_t_1 info, int rank_num, int rank_code, bool is_friend)
        {
            ResetGold(obj);
            Transform bg = this.transform.Find("bg");
            this.lua_script_.AddButtonEvent(bg.gameObject, "click", Click);
            //名次
            if (rank_num < 0)
            {
                obj.transform.Find("rank/icon").gameObject.SetActive(false);
                obj.transform.Find("rank/lb").GetComponent<UILabel>().text = Config.get_t_script_str("RankPanel_007");
                obj.transform.Find("rank/lb").gameObject.SetActive(true);
            }
            else
            {
                rank_num = rank_num + 1;
                // The default background is set on every ranked row, so a reused row that was
                // first place loses the first-place background.
                obj.transform.Find("bg").GetComponent<UISprite>().spriteName = "rankbg_2";
                if (rank_num <= 3)
                {
                    if (rank_num == 1)
                    {
                        obj.transform.Find("rank/icon").GetComponent<UISprite>().spriteName = "mc_one";
                        obj.transform.Find("bg").GetComponent<UISprite>().spriteName = "rankbg_1";
                    }
                    else if (rank_num == 2)
                    {
                        obj.transform.Find("rank/icon").GetComponent<UISprite>().spriteName = "mc_two";
                    }
                    else if (rank_num == 3)
                    {
                        obj.transform.Find("rank/icon").GetComponent<UISprite>().spriteName = "mc_three";
                    }
                    obj.transform.Find("rank/icon").gameObject.SetActive(true);
                    obj.transform.Find("rank/lb").gameObject.SetActive(false);
                }
                else
                {
                    obj.transform.Find("rank/icon").gameObject.SetActive(false);
                    obj.transform.Find("rank/lb").GetComponent<UILabel>().text = rank_num.ToString();
                    obj.transform.Find("rank/lb").gameObject.SetActive(true);
                }
            }
            //等级
            obj.transform.Find("player_info/icon/lb").GetComponent<UILabel>().text = info.level.ToString();
            //昵称
            UILabel name = obj.transform.Find("player_info/name").GetComponent<UILabel>();
            name.text = info.name;
            IconPanel.InitVipLabel(name, info.name_color);
            //地区
            UnityEngine.Debug.LogError("region_id" + info.region_id);
            // Region 0 uses the default region row.
            if (info.region_id == 0)
            {
                obj.transform.Find("area").GetComponent<UISprite>().spriteName = Config.get_t_foregion(0).icon;
            }
            else
            {
                obj.transform.Find("area").GetComponent<UISprite>().spriteName = Config.get_t_foregion(info.region_id).icon;
            }

            //头像
            Transform avatar_root = obj.transform.Find("tx");
            if (avatar_root.childCount > 0)
            {
                for (int i = 0; i < avatar_root.childCount; i++)
                {
                    Destroy(avatar_root.GetChild(i).gameObject);
                }
            }

            GameObject avatar_obj = AvaIconPanel.Instance.GetAvatarSex("social_res", OpenZonePanel, info.avatar, "", info.toukuang, info.sex);//20180831添加sex参数控制男士默认头像
            avatar_obj.transform.parent = avatar_root;
            avatar_obj.transform.localPosition = Vector3.zero;
            avatar_obj.transform.localScale = Vector3.one;
            avatar_obj.SetActive(true);

            UISprite frame = avatar_obj.transform.Find("frame").GetComponent<UISprite>();
            UISprite avatar = avatar_obj.transform.Find("avatar").GetComponent<UISprite>();
            avatar_obj.transform.Find("avatar").name = info.player_guid.ToString();
            frame.width = 100;
            frame.height = 100;

            avatar.width = 64;
            avatar.height = 64;

            //杯数
            obj.transform.Find("cup_btn").gameObject.SetActive(false);
            // The gold and add-friend rules are the same as in InitJBRank. Gold only appears in
            // the friend view, and add-friend only in the world view.
            if (is_friend)
            {
                obj.transform.Find("add_friend").gameObject.SetActive(false);
                if (self.player.guid == info.player_guid)
                {
                    obj.transform.Find("gold").gameObject.SetActive(false);
                }
                else if (self.send_social_golds(info.player_guid))
                {
                    obj.transform.Find("gold").gameObject.SetActive(false);
                }
                else
                {
                    this.lua_script_.AddButtonEvent(obj.transform.Find("gold").gameObject, "click", GiveGold);
                    obj.transform.Find("gold").gameObject.SetActive(true);
                    obj.transform.Find("gold").name = info.player_guid.ToString();
                }
            }
            else
            {
                obj.transform.Find("gold").gameObject.SetActive(false);
                if (self.player.guid == info.player_guid)
                {
                    obj.transform.Find("add_friend").gameObject.SetActive(false);
                }
                else if (self.social_type(info.player_guid) == self.SOCIAL_FRIEND)
                {
                    obj.transform.Find("add_friend").gameObject.SetActive(false);
                }
                else
                {
                    this.lua_script_.AddButtonEvent(obj.transform.Find("add_friend").gameObject, "click", AddFriend);
                    obj.transform.Find("add_friend/guid").GetComponent<UILabel>().text = info.player_guid.ToString();
                    obj.transform.Find("add_friend").gameObject.SetActive(true);
                }
            }

            // Friend entries carry every stat, so the field is chosen by ranking code. World
            // entries carry only the ranked value. A code matching none of these shows 0 in the
            // friend view.
            int score = 0;
            if (is_friend)
            {
                if (rank_code == (int)RankType.T1_TUHAOBANG)
                {
                    score = info.cup;
                }
                else if (rank_code == (int)RankType.T1_ACHIPONT)
                {
                    score = info.achieve_point;
                }
                else if (rank_code == (int)RankType.T1_HUOSHAN)
                {
                    score = info.max_score;
                }
                else if (rank_code == (int)RankType.T1_SHUIJING)
                {
                    score = info.max_sha;
                }
                else if (rank_code == (int)RankType.T1_NATURAL_GAS)
                {
                    score = info.max_lsha;
                }
            }
            else
            {
                score = info.value;
            }
            if (obj.transform.Find("bg") != null)
            {
                this.lua_script_.AddButtonEvent(obj.transform.Find("bg").gameObject, "drag", Drag);
            }
            obj.transform.Find("final_lb").GetComponent<UILabel>().text = score.ToString();
            obj.transform.Find("final_lb").gameObject.SetActive(true);
            return obj;
        }


        /// <summary>
        /// Handles the back bar message. It returns to the hall only when ZonePanel is not open.
        /// </summary>
        public void Back(s_message message)
        {
            if (!GUIRoot.HasGUI("ZonePanel"))
            {
                GUIRoot.HideGUI("RankPanel", true);
                GUIRoot.HideGUI("BackPanel", true);
                GUIRoot.ShowGUI<HallPanel>("HallPanel");
            }
        }

        /// <summary>
        /// Decodes the requested player's profile with protobuf, opens their zone, and hides the
        /// rank panel.
        /// </summary>
        public void SMSG_PLAYER_LOOK(s_net_message message)
        {
            smsg_player_look msg = new smsg_player_look();
            using (MemoryStream stream = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_player_look>(stream);
            }
            GUIRoot.ShowGUI<ZonePanel>("ZonePanel", msg.player, msg.battle_his, (int)ZonePanel.join_type.rank_list_join_zone);
            GUIRoot.HideGUI("RankPanel", false);
        }

        public void Recharge(s_message message)
        {
        }

        /// <summary>
        /// Gold gifts are refused once social_golds holds 10 entries, or when this target was
        /// already gifted. The target guid is the button name, which InitJBRank and InitOtherRank
        /// set.
        /// </summary>
        public void GiveGold(GameObject obj)
        {
            if (self.player.social_golds.Count >= 10)
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("RankPanel_008"));
                return;
            }
            if (self.send_social_golds(UInt64.Parse(obj.name)))
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("RankPanel_009"));
                return;
            }
            // Keeps the button so the confirmation handler knows which guid to record and which
            // button to hide.
            this.to_gift_gold_obj_ = obj;
            cmsg_social_gift msg = new cmsg_social_gift();
            msg.target_guid = UInt64.Parse(obj.name);
            // Each gift sends a fixed 5 gold.
            msg.gold = 5;
            GameTcp.Send(opclient_t.CMSG_SOCIAL_GIFT, msg, new List<int> { (int)opclient_t.SMSG_SOCIAL_GIFT }, "");
        }

        /// <summary>
        /// The reply body is not read. On any reply, the pending target is added to social_golds,
        /// which counts toward the limit of 10, and its button is hidden.
        /// </summary>
        public void SMSG_SOCIAL_GIFT(s_net_message message)
        {
            if (this.to_gift_gold_obj_ != null)
            {
                self.player.social_golds.Add(UInt64.Parse(this.to_gift_gold_obj_.name));
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("RankPanel_010"));
                this.to_gift_gold_obj_.SetActive(false);
            }
        }

        /// <summary>
        /// obj is the add_friend button; the target guid is read from its child label, not from its
        /// name.
        /// </summary>
        public void AddFriend(GameObject obj)
        {
            cmsg_social_apply msg = new cmsg_social_apply();
            msg.target_guid = UInt64.Parse(obj.transform.Find("guid").GetComponent<UILabel>().text);
            msg.verify = "";
            GameTcp.Send(opclient_t.CMSG_SOCIAL_APPLY, msg, new List<int> { (int)opclient_t.SMSG_SOCIAL_APPLY }, "");
        }

        public void SMSG_SOCIAL_APPLY(s_net_message message)
        {
            GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("RankPanel_011"));
        }

        /// <summary>
        /// Records the requested code first, so SMSG_RANK caches the reply under this code.
        /// </summary>
        public void CMSG_RANK(int code)
        {
            cmsg_rank msg = new cmsg_rank();
            msg.id = code;
            world_rank_code_ = code;
            GameTcp.Send(opclient_t.CMSG_RANK, msg, new List<int> { (int)opclient_t.SMSG_RANK }, "");
        }

        /// <summary>
        /// Caches the list under the requested code, then draws whichever tab and area are active
        /// when the reply arrives.
        /// </summary>
        public void SMSG_RANK(s_net_message message)
        {
            smsg_rank msg = new smsg_rank();
            using (MemoryStream stream = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_rank>(stream);
            }

            List<social_t_1> ranks = ParseRank(msg.rank);
            world_ranks_[world_rank_code_] = ranks;
            string cur_area_code = GetAreaCode();
            int cur_rank_code = GetRankCode();
            InitRankInfo(cur_rank_code, cur_area_code);
        }

        /// <summary>
        /// 解析排行数据
        /// </summary>
        /// <param name="msg"></param>
        public List<social_t_1> ParseRank(rank_t msg)
        {
            // The reply holds parallel lists, all read at index i; the length of name sets the
            // count. Server order is kept, and list index becomes the shown place minus one.
            List<social_t_1> ranks = new List<social_t_1>();
            for (int i = 0; i < msg.name.Count; i++)
            {
                social_t_1 info = new social_t_1();
                info.player_guid = msg.player_guid[i];
                info.name = msg.name[i];
                info.sex = msg.sex[i];
                info.level = msg.level[i];
                info.avatar = msg.avatar[i];
                info.toukuang = msg.toukuang[i];

                if (msg.region_id[i] == 0)
                {
                    info.region_id = 0;
                }
                else
                {
                    info.region_id = msg.region_id[i];

                }
                info.name_color = msg.name_color[i];
                info.value = msg.value[i];
                ranks.Add(info);
            }
            return ranks;
        }

        /// <summary>
        /// 解析好友信息数据(包括自己)
        /// </summary>
        /// <param name="msg"></param>
        public List<social_t> ParseFriendInfo(List<social_t> msg)
        {
            // Copies each friend, mapping target_guid to player_guid, then adds the local player
            // from self.player. Every friend ranking includes the player, and an empty friend list
            // gives a list of one.
            List<social_t> social_msg = new List<social_t>();
            for (int i = 0; i < msg.Count; i++)
            {
                social_t cur_info = new social_t();
                cur_info.player_guid = msg[i].target_guid;
                cur_info.name = msg[i].name;
                cur_info.sex = msg[i].sex;
                cur_info.level = msg[i].level;
                cur_info.avatar = msg[i].avatar;
                cur_info.toukuang = msg[i].toukuang;
                if (msg[i].region_id == 0)
                {
                    cur_info.region_id = 0;
                }
                else
                {
                    cur_info.region_id = msg[i].region_id;
                }
                cur_info.name_color = msg[i].name_color;
                cur_info.cup = msg[i].cup;
                cur_info.achieve_point = msg[i].achieve_point;
                cur_info.max_score = msg[i].max_score;
                cur_info.max_sha = msg[i].max_sha;
                cur_info.max_lsha = msg[i].max_lsha;
                social_msg.Add(cur_info);
            }

            social_t player_self_info = new social_t();
            player_self_info.player_guid = self.player.guid;
            player_self_info.name = self.player.name;
            player_self_info.sex = self.player.sex;
            player_self_info.level = self.player.level;
            player_self_info.avatar = self.player.avatar_on;
            player_self_info.toukuang = self.player.toukuang_on;
            if (self.player.region_id == 0)
            {
                player_self_info.region_id = 0;
            }
            else
            {
                player_self_info.region_id = self.player.region_id;
            }
            player_self_info.name_color = NoticePanel.Instance.GetVipNameColor(self.player);
            player_self_info.cup = self.player.cup;
            player_self_info.achieve_point = self.player.achieve_point;
            player_self_info.max_score = self.player.max_score;
            player_self_info.max_sha = self.player.max_sha;
            player_self_info.max_lsha = self.player.max_lsha;

            social_msg.Add(player_self_info);

            return social_msg;
        }

        /// <summary>
        /// Requests the friend list. The code is stored only for tracking, because the reply
        /// rebuilds the friend lists for all codes at once.
        /// </summary>
        public void GetFriendsInfo(int code)
        {
            cmsg_social_look msg = new cmsg_social_look();
            msg.type = self.SOCIAL_FRIEND;
            world_rank_code_ = code;
            GameTcp.Send(opclient_t.CMSG_SOCIAL_LOOK, msg);
        }

        /// <summary>
        /// Parses the friends plus the local player, rebuilds friend_ranks for every code, then
        /// draws the active tab and area.
        /// </summary>
        public void SMSG_SOCAIL_LOOK(s_net_message message)
        {
            smsg_social_look msg = new smsg_social_look();
            using (MemoryStream stream = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_look>(stream);
            }
            Debug.LogError("msg.socials:" + msg.socials.Count);
            List<social_t> ranks = ParseFriendInfo(msg.socials);

            SortFriendRank(ranks);
            string cur_area_code = GetAreaCode();
            int cur_rank_code = GetRankCode();
            InitRankInfo(cur_rank_code, cur_area_code);
        }

        /// <summary>
        /// Makes one entry per friend and shares the same objects across the five lists. Each list
        /// is sorted in descending order by its own stat; cups of 30, 50 and 10 become 50, 30, 10.
        /// </summary>
        public void SortFriendRank(List<social_t> msg)
        {
            List<social_t_1> jb_list = new List<social_t_1>();
            List<social_t_1> cj_list = new List<social_t_1>();
            List<social_t_1> hs_list = new List<social_t_1>();
            List<social_t_1> js_list = new List<social_t_1>();
            List<social_t_1> lp_list = new List<social_t_1>();

            for (int i = 0; i < msg.Count; i++)
            {
                social_t_1 info = new social_t_1(msg[i]);
                jb_list.Add(info);
                cj_list.Add(info);
                hs_list.Add(info);
                js_list.Add(info);
                lp_list.Add(info);
            }

            // List.Sort is not stable, so players with equal values may come out in any order.
            jb_list.Sort((a, b) => b.cup.CompareTo(a.cup));
            friend_ranks[(int)RankType.T1_TUHAOBANG] = jb_list;

            cj_list.Sort((a, b) => b.achieve_point.CompareTo(a.achieve_point));
            friend_ranks[(int)RankType.T1_ACHIPONT] = cj_list;

            hs_list.Sort((a, b) => b.max_score.CompareTo(a.max_score));
            friend_ranks[(int)RankType.T1_HUOSHAN] = hs_list;

            js_list.Sort((a, b) => b.max_sha.CompareTo(a.max_sha));
            friend_ranks[(int)RankType.T1_SHUIJING] = js_list;

            lp_list.Sort((a, b) => b.max_lsha.CompareTo(a.max_lsha));
            friend_ranks[(int)RankType.T1_NATURAL_GAS] = lp_list;
        }
    }
}
