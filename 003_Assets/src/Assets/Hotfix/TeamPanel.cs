/*
 * Runs a team lobby screen with three sub-panels: a team-type chooser, a browsable team list, and
 * the team room. Only one of them is visible at a time, chosen through SetPanelState. Button
 * clicks are routed by GameObject name through Click into request methods that send over GameTcp.
 * Server replies arrive through the handlers registered in RegisterMessage; they update
 * cur_team_msg and leader_guid and then rebuild the member slots, the invite list or the team
 * list. A repeat timer started in Awake drives UpdateTime, which counts down per-player invite
 * cooldowns in invertDic and advances the match timer. While curMatchOperate is eMatch,
 * InvalidOperation blocks leaving, kicking and inviting.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using protocol.game;

namespace SHOOTER
{
	/// <summary>
	/// Panel component whose handlers are wired up in Awake and unwired in OnDestroy, so Awake must
	/// run before any message or button can reach it.
	/// </summary>
	public class TeamPanel : BEventListener
	{
		/// <summary>
		/// Taken from the same GameObject in Awake; every button handler in this class, including
		/// those added to pooled rows later, is attached through it.
		/// </summary>
		private LuaUIBehaviour lua_script_;
		/// <summary>
		/// Assigned in Awake, so it refers to the most recently awakened instance.
		/// </summary>
		public static TeamPanel Instance;
		
        #region UI
        /// <summary>
        /// Exactly one of these three is active after each SetPanelState call; curTeamPanelType
        /// records which one.
        /// </summary>
        public GameObject main_panel, Team_type_panel, TeamList_panel;

        /// <summary>
        /// Hidden template for the member slots; UpdateMemerData clones it under memberParent.
        /// </summary>
        public GameObject member_item;
        public GameObject memberParent;
        
        /// <summary>
        /// Hidden template for rows in the invite list; clones go under invertItemParent, and
        /// invert_empty is shown when no row is filled.
        /// </summary>
        public GameObject invert_item;
        public GameObject invertItemParent;
        public GameObject invert_empty;
        
        /// <summary>
        /// Hidden template for team list rows; TeamListEmpty is shown when the server returns no
        /// teams.
        /// </summary>
        public GameObject teamItem;
        public GameObject teamItemParent;
        public GameObject TeamListEmpty;

        /// <summary>
        /// Children of left_panel other than "bg", in child order. SetTeamListPageBtn indexes this
        /// list by (int)type - 1, so the child order must follow the TeamCreateType values.
        /// </summary>
        private List<GameObject> page_t_btns = new List<GameObject>();

        private Transform friend_btn_;
        private Transform random_btn_;

        /// <summary>
        /// Last match operation confirmed by the server. eMatch means matching is in progress, and
        /// CMSG_MATCH_TEAM_OP sends the opposite operation to toggle it.
        /// </summary>
        public eMatchOperate curMatchOperate;
        #endregion

        #region 参数
        /// <summary>
        /// Local copy of the current team. The join, exit, kick and other-join handlers patch its
        /// member list so that the UI can be rebuilt without asking for the whole team again.
        /// </summary>
        private msg_team cur_team_msg = new msg_team();
        /// <summary>
        /// Guid of the team leader. It is compared with self.player.guid to decide what the leader
        /// sees: kick buttons, the start button text, and the right to start matching.
        /// </summary>
        private ulong leader_guid;
        /// <summary>
        /// Sent as team_id when the leader starts or cancels matching.
        /// </summary>
        private int cur_team_id;

        private InvertMemberType curInvertMemberType;
        /// <summary>
        /// Read by GetPlayerIndex.
        /// </summary>
        private msg_team team_msg_ = new msg_team();
        private List<GameObject> team_list_ = new List<GameObject>();
        private List<Invert_temp> invert_tuijian_list_ = new List<Invert_temp>();
        private List<Invert_temp> invert_friend_list_ = new List<Invert_temp>();
        /// <summary>
        /// Target of the last invite sent. SMSG_ERROR uses it to start that player's cooldown,
        /// because the error reply does not name the player.
        /// </summary>
        private ulong curInvertPlayerGuid;
        
        /// <summary>
        /// Order matters here: the panels and templates are found first, then buttons are hooked,
        /// then message handlers are registered. The timer starts last, so no handler or tick can
        /// touch a field before it is assigned.
        /// </summary>
        public void Awake()
        {
            Instance = this;
            lua_script_ = base.transform.GetComponent<LuaUIBehaviour>();

            // BackPanel sends "back_panel_msg" and "back_panel_recharge", which RegisterMessage
            // routes to Back and Recharge.
            GUIRoot.ShowGUI<BackPanel>("BackPanel",3);

            {
                main_panel = base.transform.Find("main_panel").gameObject;
                member_item = main_panel.transform.Find("member_item").gameObject;
                // The template is hidden so it never shows itself; clones are switched on
                // explicitly when filled.
                member_item.SetActive(false);
                memberParent = main_panel.transform.Find("Ancheor_member/Grid").gameObject;
                
                invert_item = main_panel.transform.Find("Anchor_right/invert_item").gameObject;
                invert_item.SetActive(false);
                invertItemParent = main_panel.transform.Find("Anchor_right/invert_view/content").gameObject;
                invert_empty = main_panel.transform.Find("Anchor_right/empty_tip").gameObject;
                invert_empty.SetActive(false);

                chat_input_ = main_panel.transform.Find("Anchor_bottom_left/chat_input").GetComponent<UIInput>();
                // Fills the description with the ticket cost of Config.t_mode[2]. UpdateMemerData
                // shows this label only for charge-type teams.
                SetText(main_panel.transform.Find("Anchor_center/match_dec"), Config.Format(Config.get_t_ui_string("BattlePanel_171"), self.getNumRate(Config.t_mode[2].ticketCostNum)));
                friend_btn_ = main_panel.transform.Find("Anchor_right/friend_btn");
                random_btn_ = main_panel.transform.Find("Anchor_right/random_btn");
                
                lua_script_.AddButtonEvent(friend_btn_.gameObject, "click", Click);
                lua_script_.AddButtonEvent(random_btn_.gameObject, "click", Click);
                lua_script_.AddButtonEvent(main_panel.transform.Find("Anchor_center/start_btn").gameObject, "click", Click);
                lua_script_.AddButtonEvent(main_panel.transform.Find("Anchor_bottom_left/chat_btn").gameObject, "click", Click);
            }

            {
                Team_type_panel = base.transform.Find("Team_type_panel").gameObject;
                lua_script_.AddButtonEvent(Team_type_panel.transform.Find("Teams/free_c_btn").gameObject, "click", Click);
                lua_script_.AddButtonEvent(Team_type_panel.transform.Find("Teams/charge_c_btn").gameObject, "click", Click);
                lua_script_.AddButtonEvent(Team_type_panel.transform.Find("Teams/Join_btn").gameObject, "click", Click);
            }

            {
                TeamList_panel = base.transform.Find("TeamList_panel").gameObject;
                teamItem = TeamList_panel.transform.Find("teamItem").gameObject;
                teamItem.SetActive(false);
                teamItemParent = TeamList_panel.transform.Find("ScrollView/grid").gameObject;
                TeamListEmpty = TeamList_panel.transform.Find("empty_info").gameObject;
                TeamListEmpty.SetActive(false);
                
                lua_script_.AddButtonEvent(TeamList_panel.transform.Find("btns/refresh_btn").gameObject, "click", Click);
                lua_script_.AddButtonEvent(TeamList_panel.transform.Find("btns/free_create_btn").gameObject, "click", Click);
                lua_script_.AddButtonEvent(TeamList_panel.transform.Find("btns/charge_create_btn").gameObject, "click", Click);
                
                // Collects the tab buttons of the team list and hooks each one to Click. The "bg"
                // child is a background, not a tab, so it is skipped.
                for (int i = 0; i < TeamList_panel.transform.Find("left_panel").childCount; i++)
                {
                    var item = TeamList_panel.transform.Find("left_panel").GetChild(i).gameObject;
                    if (item.name != "bg")
                    {
                        page_t_btns.Add(item);
                        lua_script_.AddButtonEvent(item, "click", Click);
                    }
                }
            }


            // Registered only after all lookups above, so a reply can never find a null panel or
            // template.
            RegisterMessage();

            #region Chat
            chat_str_ = "";
            chat_str_num = 0;
            chatcontent_lb_ = main_panel.transform.Find("Anchor_left/chat_panel/ChatContent").GetComponent<UILabel>();
            // Timer keyed by "TeamPanel" that calls UpdateTime repeatedly; OnDestroy removes it by
            // the same key.
            LuaHelper.GetTimerManager().AddRepeatTimer("TeamPanel", UpdateTime, 1, 1);
            #endregion
        }

        /// <summary>
        /// Each handler registered here has a matching removal in RemoveMessage; a handler added
        /// without a removal keeps receiving messages after the panel is destroyed.
        /// </summary>
        public void RegisterMessage()
        {
            Message.register_handle("back_panel_msg", Back);
            Message.register_handle("back_panel_recharge", Recharge);

            Message.register_net_handle(opclient_t.SMSG_TEAM_CREATE, SMSG_TEAM_CREATE);
            Message.register_net_handle(opclient_t.SMSG_TEAM_LIST, SMSG_TEAM_LIST);
            Message.register_net_handle(opclient_t.SMSG_TEAM_JOIN, SMSG_TEAM_JOIN);
            Message.register_net_handle(opclient_t.SMSG_TEAM_OTHER_JOIN, SMSG_TEAM_OTHER_JOIN);
            Message.register_net_handle(opclient_t.SMSG_TEAM_TUIJIAN, SMSG_TEAM_TUIJIAN);
            Message.register_net_handle(opclient_t.SMSG_TEAM_KICK, SMSG_TEAM_KICK);
            Message.register_net_handle(opclient_t.SMSG_TEAM_EXIT, SMSG_TEAM_EXIT);
            Message.register_net_handle(opclient_t.SMSG_TEAM_CHAT, SMSG_TEAM_CHAT);
            Message.register_net_handle(opclient_t.SMSG_MATCH_TEAM_OP, SMSG_MATCH_TEAM_OP);
            Message.register_net_handle(opclient_t.SMSG_MATCH_TEAM_NOTICE, SMSG_MATCH_TEAM_NOTICE);
            Message.register_net_handle(opclient_t.SMSG_TEAM_INVERT_FROM, SMSG_TEAM_INVERT_FROM);
            Message.register_net_handle(opclient_t.SMSG_ERROR, SMSG_ERROR);
        }
        /// <summary>
        /// Mirror of RegisterMessage, called from OnDestroy.
        /// </summary>
        public void RemoveMessage()
        {
            Message.remove_handle("back_panel_msg", Back);
            Message.remove_handle("back_panel_recharge", Recharge);

            Message.remove_net_handle(opclient_t.SMSG_TEAM_CREATE, SMSG_TEAM_CREATE);
            Message.remove_net_handle(opclient_t.SMSG_TEAM_LIST, SMSG_TEAM_LIST);
            Message.remove_net_handle(opclient_t.SMSG_TEAM_JOIN, SMSG_TEAM_JOIN);
            Message.remove_net_handle(opclient_t.SMSG_TEAM_OTHER_JOIN, SMSG_TEAM_OTHER_JOIN);
            Message.remove_net_handle(opclient_t.SMSG_TEAM_TUIJIAN, SMSG_TEAM_TUIJIAN);
            Message.remove_net_handle(opclient_t.SMSG_TEAM_KICK, SMSG_TEAM_KICK);
            Message.remove_net_handle(opclient_t.SMSG_TEAM_EXIT, SMSG_TEAM_EXIT);
            Message.remove_net_handle(opclient_t.SMSG_TEAM_CHAT, SMSG_TEAM_CHAT);
            Message.remove_net_handle(opclient_t.SMSG_MATCH_TEAM_OP, SMSG_MATCH_TEAM_OP);
            Message.remove_net_handle(opclient_t.SMSG_MATCH_TEAM_NOTICE, SMSG_MATCH_TEAM_NOTICE);
            Message.remove_net_handle(opclient_t.SMSG_TEAM_INVERT_FROM, SMSG_TEAM_INVERT_FROM);
            Message.remove_net_handle(opclient_t.SMSG_ERROR, SMSG_ERROR);
        }

        /// <summary>
        /// Clears local state, unregisters every message handler and stops the "TeamPanel" timer,
        /// so no callback runs against a destroyed panel.
        /// </summary>
        public void OnDestroy()
        {
            lua_script_ = null;
            team_msg_ = null;
            exit_code_ = 0;
            team_list_.Clear();
            invert_friend_list_.Clear();
            invert_tuijian_list_.Clear();
            friend_request = 0;
            RemoveMessage();

            LuaHelper.GetTimerManager().RemoveRepeatTimer("TeamPanel");
        }

        #endregion

        /// <summary>
        /// With no parameters it opens the team-type chooser. With a msg_team as the first
        /// parameter it enters the team room for that team and asks for the recommended invite
        /// list. Any other first parameter changes nothing.
        /// </summary>
        public override void OnParam(params object[] parm)
        {
            if (parm==null || parm.Length==0)
            {
                SetPanelState(TeamPanelType.Team_type_panel);
            }
            else if (parm[0] is msg_team team)
            {
                cur_team_msg = team;
                cur_team_id = team.team_id;
                SetPanelState(TeamPanelType.main_panel);
                UpdateMemerData(cur_team_msg.member);
                SelectInvitePage(InvertMemberType.Recommend);
            }
        }

        /// <summary>
        /// Dispatches on the clicked GameObject's name, so these strings must match the names in
        /// the panel hierarchy. friend_btn has no action. For start_btn, the leader toggles
        /// matching, while any other member takes the same path as the back button.
        /// </summary>
        public void Click(GameObject obj)
        {
            if (obj.name == "free_c_btn" || obj.name == "free_create_btn")
            {
                CMSG_TEAM_CREATE(TeamCreateType.Free);
            }
            else if (obj.name == "charge_c_btn" || obj.name == "charge_create_btn")
            {
                CMSG_TEAM_CREATE(TeamCreateType.Charge);
            }
            else if (obj.name == "Join_btn")
            {
                SetTeamListPageBtn(TeamCreateType.Free);
            }
            else if (obj.name == "refresh_btn")
            {
                CMSG_TEAM_LIST(curTeamCreateType);
            }
            else if (obj.name == "friend_btn")
            {
            }
            else if (obj.name == "random_btn")
            {
                SelectInvitePage(InvertMemberType.Recommend);
            }
            else if (obj.name == "chat_btn")
            {
                CMSG_TEAM_CHAT();
            }
            else if (obj.name == "start_btn")
            {
                if (leader_guid==self.player.guid)
                {
                    CMSG_MATCH_TEAM_OP();
                }
                else
                {
                    Back(null);
                }
            } else if (obj.name == "free_t_btn")
            {
                SetTeamListPageBtn(TeamCreateType.Free);
            } else if (obj.name == "charge_t_btn")
            {
                SetTeamListPageBtn(TeamCreateType.Charge);
            }
        }
        /// <summary>
        /// Clears every tab highlight, highlights the tab for the given type, remembers the type
        /// for refresh_btn, and requests that page. For example, a type whose value is 1 highlights
        /// page_t_btns[0].
        /// </summary>
        private void SetTeamListPageBtn(TeamCreateType type)
        {
            page_t_btns.ForEach(item =>
            {
                item.transform.Find("highlight").gameObject.SetActive(false);
            });

            page_t_btns[(int)type - 1].transform.Find("highlight").gameObject.SetActive(true);
            curTeamCreateType = type;
            CMSG_TEAM_LIST(curTeamCreateType);
        }

        

        #region BackButton
        /// <summary>
        /// 返回HallPanel
        /// </summary>
        public void Back(s_message message)
        {
            // Inside a team, leaving needs confirmation and is refused while matching. exit_code_
            // 1 marks the dialog as open. From the other sub-panels it returns to the hall
            // directly.
            if (curTeamPanelType == TeamPanelType.main_panel)
            {
                if (InvalidOperation()) return;

                exit_code_ = 1;
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("TeamPanel_006"), Config.get_t_script_str("TeamPanel_007"), new Action(() => { BackSure(); }), Config.get_t_script_str("TeamPanel_008"), new Action(() => { BackCancel(); }));
            }
            else
            {
                GUIRoot.HideGUI("TeamPanel");
                GUIRoot.HideGUI("BackPanel");
                GUIRoot.ShowGUI<HallPanel>("HallPanel");
            }
            return;
        }

        /// <summary>
        /// Back确认
        /// </summary>
        public void BackSure()
        {
            // Checked again because matching may have started while the dialog was open.
            // exit_code_ 2 records a confirmed exit. The hall is shown only when SMSG_TEAM_EXIT
            // reports this player's own guid.
            if (InvalidOperation()) return;

            exit_code_ = 2;
            GameTcp.Send(opclient_t.CMSG_TEAM_EXIT, new List<int>{(int)opclient_t.SMSG_TEAM_EXIT}, "");
        }

        /// <summary>
        /// Back取消
        /// </summary>
        public void BackCancel()
        {
            // Also passed as the cancel action of the recharge dialog, so both dialogs reset
            // exit_code_ to 0 the same way.
            exit_code_ = 0;
        }


        #endregion

        /// <summary>
        /// 返回Hallpanel
        /// </summary>
        public void ReturnHall()
        {
            // SelectPanel is hidden here only when exit_code_ is still 1, that is, when a dialog
            // was opened and not yet confirmed or cancelled.
            if (exit_code_ == 1)
            {
                GUIRoot.HideGUI("SelectPanel");
            }
            GUIRoot.HideGUI("TeamPanel");
            GUIRoot.HideGUI("BackPanel");
            GUIRoot.ShowGUI<HallPanel>("HallPanel");
        }
        /// <summary>
        /// 跳转充值
        /// </summary>
        public void Recharge(s_message message)
        {
            // Uses the same confirmation flow as Back but with a recharge prompt. Confirming goes
            // to RechargeSure, and cancelling goes to BackCancel.
            exit_code_ = 1;
            GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("TeamPanel_009"), Config.get_t_script_str("TeamPanel_007"), new Action(() => { RechargeSure(); }), Config.get_t_script_str("TeamPanel_008"), new Action(() => { BackCancel(); }));
        }

        /// <summary>
        /// 确认充值
        /// </summary>
        public void RechargeSure()
        {
            // exit_code_ 3 marks an exit made in order to recharge; the team exit request is the
            // same one BackSure sends.
            exit_code_ = 3;
            GameTcp.Send(opclient_t.CMSG_TEAM_EXIT, new List<int>{(int)opclient_t.SMSG_TEAM_EXIT}, "");
        }

        public void JumpRecharge()
        {

        }

        /// <summary>
        /// 通过玩家guid 获取成员号码
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public int GetPlayerIndex(ulong guid)
        {
            
            // Returns 0 for the member whose member_type is 1. Other members are numbered from 1
            // in list order, skipping the type-1 member. An unknown guid gives -1. Example:
            // members [A(2), L(1), B(2)] give A 1, L 0, B 2.
            int index = 1;
            for (int i = 0; i < team_msg_.member.Count; i++)
            {
                if (team_msg_.member[i].player.guid == guid)
                {
                    if (team_msg_.member[i].member_type == 1)
                    {
                        index = 0;
                    }
                    return index;
                }
                if (team_msg_.member[i].member_type != 1)
                {
                    index += 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// 请求查看
        /// </summary>
        /// <param name="message"></param>
        public void SMSG_SOCAIL_LOOK(s_net_message message)
        {
        }

        public void SMSG_SOCIAL_STAT(smsg_social_stat msg)
        {
        }
        /// <summary>
        /// 删除好友响应
        /// </summary>
        /// <param name="msg"></param>
        public void SMSG_SOCIAL_DELETE(smsg_social_delete msg)
        {
        }
        /// <summary>
        /// 添加好友
        /// </summary>
        /// <param name="msg"></param>
        public void SMSG_SOCIAL_ADD(smsg_social_add msg)
        {
        }

        /// <summary>
        /// 添加黑名单
        /// </summary>
        /// <param name="msg"></param>
        public void SMSG_SOCIAL_BLACK(smsg_social_add msg)
        {
        }
        
        #region UpdateMemerData

        /// <summary>
        /// Slot objects for the team room, created once and reused on every refresh.
        /// </summary>
        List<GameObject> MemberList = new List<GameObject>();
        /// <summary>
        /// Creates five slots on first use and resets every widget in each slot. Slot i then shows
        /// member[i] in list order, and slots past member.Count show "add". leader_guid is updated
        /// only when a member has member_type 1; otherwise it keeps its previous value.
        /// </summary>
        private void UpdateMemerData(List<msg_team_member> member)
        {
            if (MemberList.Count <= 0 || MemberList == null)
            {
                for (int i = 0; i < 5; i++)
                {
                    GameObject item = GameObject.Instantiate(member_item);
                    item.transform.SetParent(memberParent.transform);
                    item.transform.localScale = Vector3.one;
                    // The slot index becomes its name, and CMSG_TEAM_KICK parses its del button's
                    // parent name back into an index into cur_team_msg.member. Slot order must
                    // therefore match that list.
                    item.name = i.ToString();
                    MemberList.Add(item);
                }
            }

            for (int i = 0; i < MemberList.Count; i++)
            {
                MemberList[i].transform.Find("del").gameObject.SetActive(false);
                MemberList[i].transform.Find("add").gameObject.SetActive(false);
                MemberList[i].transform.Find("sex").gameObject.SetActive(false);
                MemberList[i].transform.Find("icon").gameObject.SetActive(false);
                MemberList[i].transform.Find("icon_title").gameObject.SetActive(false);
                MemberList[i].transform.Find("name").gameObject.SetActive(false);

            }

            member.ForEach(item =>
            {
                if (item.member_type == 1)
                {
                    leader_guid = item.player.guid;
                }
            });

            for (int i = 0; i < MemberList.Count; i++)
            {
                MemberList[i].SetActive(true);

                if (i < member.Count)
                {
                    MemberList[i].transform.Find("icon").gameObject.SetActive(true);
                    int role_id = member[i].player.role_id;
                    var role = Config.get_t_role(role_id);
                    IconPanel.Instance.ModifyIcon(MemberList[i].transform, role.icon);
                    SetText(MemberList[i].transform.Find("name"), member[i].player.name);
                    MemberList[i].transform.Find("icon_title").gameObject.SetActive(member[i].member_type == 1);
                    MemberList[i].transform.Find("name").gameObject.SetActive(true);

                    // Only the leader sees kick buttons, and never on their own slot.
                    if (leader_guid == self.player.guid)
                    {
                        if (member[i].player.guid != self.player.guid)
                        {
                            MemberList[i].transform.Find("del").gameObject.SetActive(true);
                            lua_script_.AddButtonEvent(MemberList[i].transform.Find("del").gameObject, "click", CMSG_TEAM_KICK);
                        }
                    }
                }
                else
                {
                    MemberList[i].transform.Find("add").gameObject.SetActive(true);
                }
            }

            memberParent.GetComponent<UIGrid>().Reposition();

            // The match description is visible only for charge teams. The start button says one
            // thing to the leader and another to members, because Click treats their presses
            // differently.
            main_panel.transform.Find("Anchor_center/match_dec").gameObject.SetActive(cur_team_msg.team_type == (int)TeamCreateType.Charge);
            var text = leader_guid == self.player.guid ? Config.get_t_ui_string("BattlePanel_165") : Config.get_t_ui_string("TeamPanel_024");
            SetText(main_panel.transform.Find("Anchor_center/start_btn/Label"), text);
        }
        #endregion

        #region UpdateTuiJianData


        /// <summary>
        /// Pool of invite rows, grown as needed and hidden between refreshes.
        /// </summary>
        List<GameObject> InvertList = new List<GameObject>();
        /// <summary>
        /// Last recommended players from the server. InvertPlayer indexes it with the number stored
        /// in the clicked row's name.
        /// </summary>
        List<msg_team_player> TuijianPlayersList = new List<msg_team_player>();
        /// <summary>
        /// Players already in the team are skipped, and their cooldown entry is dropped. Filled
        /// rows are packed from the top, but each row is named after the player's index in players,
        /// not the row's index. Example: players [X (in team), Y] puts Y in row 0 named "1".
        /// </summary>
        private void UpdateTuiJianData(List<msg_team_player> players)
        {
            if (InvertList.Count != 0 && InvertList != null)
            {
                InvertList.ForEach(item => item.SetActive(false));
            }

            int count = 0;
            invert_empty.SetActive(false);

            for (int i = 0; i < players.Count; i++)
            {
                var member = cur_team_msg.member.Find(item => item.player.guid == players[i].guid);
                if (member != null)
                {
                    // A player who has joined no longer needs an invite cooldown.
                    if (invertDic.ContainsKey(players[i].guid))
                    {
                        invertDic.Remove(players[i].guid);
                    }

                    continue;
                }
                // count is the next free row, so a new row is cloned only when every pooled row is
                // already in use.
                if (count >= InvertList.Count)
                {
                    GameObject item = GameObject.Instantiate(invert_item);
                    item.transform.SetParent(invertItemParent.transform);
                    item.transform.localScale = Vector3.one;
                    InvertList.Add(item);
                }
                GameObject obj = InvertList[count];
                obj.name = i.ToString();
                SetText(obj.transform.Find("name"), players[i].name);
                SetText(obj.transform.Find("state"), state_font_[0]);
                // Each refresh adds this click handler again to reused rows.
                lua_script_.AddButtonEvent(obj.transform.Find("invert_btn").gameObject, "click", InvertPlayer);
                obj.SetActive(true);

                // Cooldowns survive a refresh: an existing entry is rebound to the new row's
                // label, so the countdown continues on whichever row the player lands in.
                if (invertDic.ContainsKey(players[i].guid))
                {
                    invertDic[players[i].guid].uILabel = obj.transform.Find("invert_btn/Label").GetComponent<UILabel>();
                    UpdateInvertState(invertDic[players[i].guid].uILabel, invertDic[players[i].guid].time);
                }
                else
                {
                    InvertItem item = new InvertItem();
                    item.time = 0;
                    item.uILabel = obj.transform.Find("invert_btn/Label").GetComponent<UILabel>();
                    invertDic.Add(players[i].guid, item);
                    UpdateInvertState(item.uILabel, item.time);
                }
                ++count;
            }

            // The grid is laid out only when at least one row is filled; otherwise the empty tip
            // is shown instead.
            if (count > 0)
            {
                invertItemParent.GetComponent<UIGrid>().Reposition();
            }
            else {
                invert_empty.SetActive(true);
            }
        }
        
        /// <summary>
        /// Refused while matching. The row name holds the index into TuijianPlayersList set by
        /// UpdateTuiJianData. A positive cooldown shows a message instead of sending. Sending only
        /// records the target; the cooldown starts when SMSG_TEAM_INVERT_FROM or SMSG_ERROR
        /// arrives.
        /// </summary>
        public void InvertPlayer(GameObject obj)
        {
            if (InvalidOperation()) return;

            int index = int.Parse(obj.transform.parent.name);

            var player = TuijianPlayersList[index];
            if (player == null)
            {
                return;
            }
            if (invertDic.ContainsKey(player.guid) && invertDic[player.guid].time > 0)
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("TeamPanel_003"));
            }
            else
            {
                cmsg_team_invert msg = new cmsg_team_invert();
                msg.target_guid = player.guid;
                GameTcp.Send<cmsg_team_invert>(opclient_t.CMSG_TEAM_INVERT, msg);
                curInvertPlayerGuid = msg.target_guid;
            }

        }

        /// <summary>
        /// Time 0 or below shows only the base text; otherwise the seconds are appended, so 12
        /// shows as "text(12s)".
        /// </summary>
        public void UpdateInvertState(UILabel uILabel, int time)
        {
            var text = time <= 0 ? Config.get_t_ui_string("TeamPanel_011") : string.Format("{0}({1}s)", Config.get_t_ui_string("TeamPanel_011"), time);
            SetText(uILabel, text);
        }
        #endregion

        #region Matching
        /// <summary>
        /// IsUpdateMatching gates the counter. curMatchTime counts ticks since the server confirmed
        /// that matching started.
        /// </summary>
        bool IsUpdateMatching = false;
        int curMatchTime;

        /// <summary>
        /// Called on every UpdateTime tick and once when matching starts. It increments before
        /// drawing, so the first label after a start reads 1. The leader and members get different
        /// texts.
        /// </summary>
        private void RefreshMatchingTime()
        {
            if (!IsUpdateMatching) return;

            ++curMatchTime;
            if (leader_guid == self.player.guid)
            {
                var text = string.Format("{0}({1}s)", Config.get_t_ui_string("BattlePanel_166"), curMatchTime);
                SetText(main_panel.transform.Find("Anchor_center/start_btn/Label"), text);
            }
            else
            {
                var text = string.Format("{0}({1}s)", Config.get_t_ui_string("BattlePanel_167"), curMatchTime);
                SetText(main_panel.transform.Find("Anchor_center/start_btn/Label"), text);
            }
        }
        #endregion

        #region UpdateTemaListData
        /// <summary>
        /// Resets the labels and tips of both invite tabs. Only the Recommend type highlights its
        /// tab and requests a fresh list; any other type just leaves both tabs reset.
        /// </summary>
        private void SelectInvitePage(InvertMemberType type)
        {
            friend_btn_.Find("tip").gameObject.SetActive(false);
            random_btn_.Find("tip").gameObject.SetActive(false);
            SetText(friend_btn_.Find("Label"), Config.get_t_script_str("TeamPanel_014"));
            SetText(random_btn_.Find("Label"), Config.get_t_script_str("TeamPanel_015"));
            curInvertMemberType = type;
            if (type == InvertMemberType.Recommend)
            {
                random_btn_.Find("tip").gameObject.SetActive(true);
                CMSG_TEAM_TUIJIAN();
            }
        }

        /// <summary>
        /// TeamInfoList is the pool of row objects. TeamList holds the data last shown, which
        /// JoinTeam indexes by row name.
        /// </summary>
        List<GameObject> TeamInfoList = new List<GameObject>();
        List<msg_team_info> TeamList = new List<msg_team_info>();
        /// <summary>
        /// Row i always shows team_list[i], and its name is set to i for JoinTeam. Capacity is
        /// displayed as 5: counts below 5 use one colour format and full teams use another.
        /// </summary>
        private void UpdateTemaListData(List<msg_team_info> team_list)
        {
            TeamList = team_list;
            if (TeamInfoList.Count != 0 && TeamInfoList != null)
            {
                TeamInfoList.ForEach(item => item.SetActive(false));
            }

            for (int i = 0; i < team_list.Count; i++)
            {
                if (i >= TeamInfoList.Count)
                {
                    GameObject item = GameObject.Instantiate(teamItem);
                    item.transform.SetParent(teamItemParent.transform);
                    item.transform.localScale = Vector3.one;
                    TeamInfoList.Add(item);
                }
                GameObject obj = TeamInfoList[i];
                obj.name = i.ToString();
                SetText(obj.transform.Find("nameLabel"), team_list[i].leader.name);

                if (team_list[i].player_num < 5)
                {
                    SetText(obj.transform.Find("numLabel"), string.Format("[06FF00]{0}[FFFFFF]/{1}[-]", team_list[i].player_num.ToString(), 5));
                }
                else
                {
                    SetText(obj.transform.Find("numLabel"), string.Format("[FFC000]{0}/{1}", team_list[i].player_num.ToString(), 5));
                }
                
                lua_script_.AddButtonEvent(obj.transform.Find("Create_btn").gameObject, "click", JoinTeam);

                obj.SetActive(true);

                // A status of 2 swaps the sprite and disables the collider so that the row cannot
                // be clicked; any other status re-enables it, because rows are reused.
                if (team_list[i].status == 2)
                {
                    obj.transform.Find("Create_btn").GetComponent<UISprite>().spriteName = "Backpack_Buttons_4";
                    obj.transform.Find("Create_btn").GetComponent<BoxCollider>().enabled = false;
                }
                else {
                    obj.transform.Find("Create_btn").GetComponent<UISprite>().spriteName = "b1_green";
                    obj.transform.Find("Create_btn").GetComponent<BoxCollider>().enabled = true;
                }
            }
            teamItemParent.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// The row name stores the index into TeamList, and the join request is sent with that team
        /// leader's guid.
        /// </summary>
        private void JoinTeam(GameObject obj)
        {
            Debug.LogError("加入队伍");
            int index = int.Parse(obj.transform.parent.name);
            CMSG_TEAM_JOIN(TeamList[index].leader.guid);
        }
        #endregion

        #region 点击

        /// <summary>
        /// 创建队伍
        /// </summary>
        /// <param name="message"></param>
        private void SMSG_TEAM_CREATE(s_net_message message)
        {

            SetPanelState(TeamPanelType.main_panel);
            smsg_team_create msg = new smsg_team_create();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_team_create>(ms);
            }
            leader_guid = self.player.guid;
            
            cur_team_msg = msg.team;
            cur_team_id = msg.team.team_id;
            UpdateMemerData(msg.team.member);
            SelectInvitePage(InvertMemberType.Recommend);
        }

        /// <summary>
        /// 推荐列表
        /// </summary>
        public void CMSG_TEAM_TUIJIAN()
        {
            GameTcp.Send(opclient_t.CMSG_TEAM_TUIJIAN, new List<int> { (int)opclient_t.SMSG_TEAM_TUIJIAN }, "");
        }

        /// <summary>
        /// The list is stored before the rows are built, so the indexes written into row names line
        /// up with it when InvertPlayer reads them.
        /// </summary>
        public void SMSG_TEAM_TUIJIAN(s_net_message message)
        {
            smsg_team_tuijian msg = new smsg_team_tuijian();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_team_tuijian>(ms);
            }
            TuijianPlayersList = msg.players;
            UpdateTuiJianData(msg.players);
        }

        /// <summary>
        /// 退出队伍
        /// </summary>
        /// <param name="message"></param>
        public void SMSG_TEAM_EXIT(s_net_message message)
        {
            smsg_team_exit msg = new smsg_team_exit();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_team_exit>(ms);
            }
            if (msg.player_guid == self.player.guid)
            {
                ReturnHall();
                return;
            }

            leader_guid = msg.leader_guid;
            var member = cur_team_msg.member.Find(item => item.player.guid == msg.player_guid);
            if (member != null)
            {
                cur_team_msg.member.Remove(member);
            }

            cur_team_msg.member.ForEach(item =>
            {
                if (item.player.guid == msg.leader_guid)
                {
                    item.member_type = 1;
                }
            });

            UpdateMemerData(cur_team_msg.member);
            SelectInvitePage(InvertMemberType.Recommend);
        }


        /// <summary>
        /// 踢出玩家
        /// </summary>
        /// <param name="obj"></param>
        public void CMSG_TEAM_KICK(GameObject obj)
        {
            if (InvalidOperation()) return;

            var index = int.Parse(obj.transform.parent.name);

            if (index >= cur_team_msg.member.Count) return;

            cmsg_team_kick msg = new cmsg_team_kick();
            msg.target_guid = cur_team_msg.member[index].player.guid;
            GameTcp.Send<cmsg_team_kick>(opclient_t.CMSG_TEAM_KICK, msg, new List<int> { (int)opclient_t.SMSG_TEAM_KICK });
        }

        /// <summary>
        /// 踢出玩家
        /// </summary>
        /// <param name="message"></param>
        public void SMSG_TEAM_KICK(s_net_message message)
        {
            smsg_team_kick msg = new smsg_team_kick();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_team_kick>(ms);
            }
            if (msg.player_guid == self.player.guid)
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("TeamPanel_018"));
                SetPanelState(TeamPanelType.Team_type_panel);
                cur_team_msg = new msg_team();
                return;
            }

            var member = cur_team_msg.member.Find(item => item.player.guid == msg.player_guid);
            if (member != null)
            {
                cur_team_msg.member.Remove(member);
            }
            UpdateMemerData(cur_team_msg.member);
            SelectInvitePage(InvertMemberType.Recommend);
        }
        #endregion

        #region 匹配
        /// <summary>
        /// 开始匹配
        /// </summary>
        public void CMSG_MATCH_TEAM_OP()
        {
            if (leader_guid != self.player.guid)
            {
                Debug.LogError("非团长不能操作");
                return;
            }
            var op = curMatchOperate == eMatchOperate.eMatch ? eMatchOperate.eCancel : eMatchOperate.eMatch;

            var cmsg = new cmsg_hall_match_team
            {
                team_id = cur_team_id,
                op = (int)op,
            };
            Debug.LogError("msg.team_id:"+cmsg.team_id+ "   op:"+cmsg.op);
            GameTcp.Send<cmsg_hall_match_team>(opclient_t.CMSG_MATCH_TEAM_OP, cmsg, new List<int> { (int)opclient_t.SMSG_MATCH_TEAM_OP});
        }
        /// <summary>
        /// 匹配返回
        /// </summary>
        /// <param name="message"></param>
        private void SMSG_MATCH_TEAM_OP(s_net_message message)
        {
            smsg_hall_match_team smsg = new smsg_hall_match_team();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                smsg = ProtoBuf.Serializer.Deserialize<smsg_hall_match_team>(ms);
            }
            var op = (eMatchOperate)smsg.op;
            curMatchOperate = op;
            if (op == eMatchOperate.eMatch)
            {
                curMatchTime = 0;
                IsUpdateMatching = true;
                RefreshMatchingTime();
            }
            else if (op == eMatchOperate.eCancel)
            {
                IsUpdateMatching = false;
                var text = leader_guid == self.player.guid ? Config.get_t_ui_string("BattlePanel_165") : Config.get_t_ui_string("TeamPanel_024");
                SetText(main_panel.transform.Find("Anchor_center/start_btn/Label"), text);
            }
        }
        /// <summary>
        /// 匹配结果
        /// </summary>
        /// <param name="message"></param>
        private void SMSG_MATCH_TEAM_NOTICE(s_net_message message)
        {
            GUIRoot.HideGUI("MaskPanel");

            smsg_hall_team_match_notice msg = new smsg_hall_team_match_notice();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_hall_team_match_notice>(ms);
            }
            Debug.LogError("msg.type:" + msg.type);
            Debug.LogError("msg.code:" + msg.code);
            Debug.LogError("msg.tcp_ip:" + msg.tcp_ip);
            Debug.LogError("msg.tcp_port:" + msg.tcp_port);
            Debug.LogError("msg.udp_ip:" + msg.udp_ip);
            Debug.LogError("msg.udp_port:" + msg.udp_port);

            IsUpdateMatching = false;
            curMatchOperate = eMatchOperate.eInvalid;
            eMatchResult type = (eMatchResult)msg.type;
            switch (type)
            {
                case eMatchResult.eSuccess:
                    // A success without a code is dropped; matching stays stopped and the panel
                    // stays open.
                    if (string.IsNullOrEmpty(msg.code))
                    {
                        Debug.LogError("msg.code==null");
                        return;
                    }
                    ReturnHall();

                    self.battle_code = msg.code;
                    BattleStateTcp.Init(msg.tcp_ip, msg.tcp_port);
                    BattleTcp.Connect(msg.udp_ip, msg.udp_port); break;
                case eMatchResult.eTimeout:
                    Debug.LogError("超时");
                    SetText(main_panel.transform.Find("Anchor_center/start_btn/Label"), Config.get_t_ui_string("BattlePanel_165"));
                    break;
                case eMatchResult.eCreateRoomFail:
                    SetText(main_panel.transform.Find("Anchor_center/start_btn/Label"), Config.get_t_ui_string("BattlePanel_165"));
                    Debug.LogError("创建失败");
                    break;
            }
        }
        #endregion

        #region Chat


        /// <summary>
        /// chat_str_ and chat_str_num are reset in Awake; chatcontent_lb_ shows the latest team
        /// chat line.
        /// </summary>
        UIInput chat_input_;

        string chat_str_;
        int chat_str_num;
        UILabel chatcontent_lb_;

        /// <summary>
        /// Rejects empty input and any text with a newline. Text longer than 60 characters is cut
        /// to its first 60 before sending, and the input is cleared only after a send.
        /// </summary>
        private void CMSG_TEAM_CHAT()
        {
            if (string.IsNullOrEmpty(chat_input_.value))
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("TeamPanel_011"));
                return;
            }
            if (chat_input_.value.Contains("\n"))
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("TeamPanel_010"));
                return;
            }
            cmsg_team_chat msg = new cmsg_team_chat();
            msg.text = chat_input_.value;
            if (msg.text.Length > 60)
            {
                msg.text = msg.text.Substring(0, 60);
            }
            GameTcp.Send<cmsg_team_chat>(opclient_t.CMSG_TEAM_CHAT, msg);
            chat_input_.value = "";
        }

        /// <summary>
        /// Messages from guids not in cur_team_msg are ignored. The label is overwritten each time,
        /// so only the latest "name:text" line is shown.
        /// </summary>
        public void SMSG_TEAM_CHAT(s_net_message message)
        {
            smsg_team_chat msg = new smsg_team_chat();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_team_chat>(ms);
            }

            var member = cur_team_msg.member.Find(item => item.player.guid == msg.player_guid);
            if (member==null)
            {
                return;
            }

            var num = GetPlayerIndex(msg.player_guid);
            string name = member.player.name;
            chatcontent_lb_.text = name + ":" + msg.text;
        }
        #endregion

        #region 邀请

        /// <summary>
        /// 收到邀请
        /// </summary>
        /// <param name="message"></param>
        private void SMSG_TEAM_INVERT_FROM(s_net_message message)
        {
            smsg_team_invert_from msg = new smsg_team_invert_from();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_team_invert_from>(ms);
            }
            if (invertDic.ContainsKey(msg.target_guid)){
                invertDic[msg.target_guid].time = 30;
                UpdateInvertState(invertDic[msg.target_guid].uILabel, invertDic[msg.target_guid].time);
            }
        }

        /// <summary>
        /// The team type is sent as its integer value; the reply is SMSG_TEAM_CREATE.
        /// </summary>
        private void CMSG_TEAM_CREATE(TeamCreateType type)
        {
            cmsg_team_create cmsg = new cmsg_team_create() { team_type = (int)type };
            Debug.LogError("创建团队:" + cmsg.team_type);
            GameTcp.Send(opclient_t.CMSG_TEAM_CREATE, cmsg, new List<int> { (int)opclient_t.SMSG_TEAM_CREATE });
        }

        /// <summary>
        /// curTeamPanelType decides Back's behaviour. curTeamCreateType is the tab that refresh_btn
        /// reloads.
        /// </summary>
        private TeamPanelType curTeamPanelType = TeamPanelType.Team_type_panel;
        private TeamCreateType curTeamCreateType = TeamCreateType.Free;
        /// <summary>
        /// Always asks for the first page, with index 0 and count 10.
        /// </summary>
        private void CMSG_TEAM_LIST(TeamCreateType type)
        {
            cmsg_team_list msg = new cmsg_team_list { count = 10, index = 0, team_type = (int)type };
            GameTcp.Send(opclient_t.CMSG_TEAM_LIST, msg, new List<int> { (int)opclient_t.SMSG_TEAM_LIST });
        }

        /// <summary>
        /// Switches to the list panel before filling it. The empty tip is shown when the server
        /// reports no teams at all or returns an empty page.
        /// </summary>
        private void SMSG_TEAM_LIST(s_net_message message)
        {
            SetPanelState(TeamPanelType.TeamList_panel);
            smsg_team_list msg = new smsg_team_list();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_team_list>(ms);
            }
            UpdateTemaListData(msg.team_list);
            if (msg.all == 0 || msg.team_list.Count == 0)
            {
                TeamListEmpty.gameObject.SetActive(true);
            }
            else
            {
                TeamListEmpty.gameObject.SetActive(false);
                UpdateTemaListData(msg.team_list);
            }
        }

        /// <summary>
        /// 加入队伍
        /// </summary>
        /// <param name="team_guid">队长guid</param>
        private void CMSG_TEAM_JOIN(ulong team_guid)
        {
            cmsg_team_join msg = new cmsg_team_join {player_guid = team_guid};
            leader_guid = team_guid;
            GameTcp.Send(opclient_t.CMSG_TEAM_JOIN, msg, new List<int> {(int)opclient_t.SMSG_TEAM_JOIN, (int)opclient_t.SMSG_TEAM_OTHER_JOIN});
        }

        /// <summary>
        /// 加入队伍
        /// </summary>
        /// <param name="message"></param>
        private void SMSG_TEAM_JOIN(s_net_message message)
        {
            smsg_team_join msg = new smsg_team_join();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_team_join>(ms);
            }

            cur_team_msg = msg.team;
            cur_team_id = msg.team.team_id;
            SetPanelState(TeamPanelType.main_panel);
            UpdateMemerData(cur_team_msg.member);
            SelectInvitePage(InvertMemberType.Recommend);
        }

        /// <summary>
        /// 其他玩家加入队伍
        /// </summary>
        /// <param name="message"></param>
        public void SMSG_TEAM_OTHER_JOIN(s_net_message message)
        {
            smsg_team_other_join msg = new smsg_team_other_join();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_team_other_join>(ms);
            }
           
            cur_team_msg.member.Add(msg.member);
            UpdateMemerData(cur_team_msg.member);
            var str = Config.Format(Config.get_t_script_str("TeamPanel_016"), msg.member.player.name );
            GUIRoot.ShowGUI<MessagePanel>("MessagePanel", str);
            SelectInvitePage(InvertMemberType.Recommend);
        }

        /// <summary>
        /// Only one error code is handled here. It starts the 30 cooldown for the player last
        /// invited through curInvertPlayerGuid, the same way an invite reply does.
        /// </summary>
        private void SMSG_ERROR(s_net_message message)
        {
            smsg_error msg = new smsg_error();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_error>(ms);
            }
            if (msg.code == 50207)
            {
                if (invertDic.ContainsKey(curInvertPlayerGuid)){
                    invertDic[curInvertPlayerGuid].time = 30;
                    UpdateInvertState(invertDic[curInvertPlayerGuid].uILabel, invertDic[curInvertPlayerGuid].time);
                }
            }
        }
        #endregion

        /// <summary>
        /// Records the state first so that Back sees the new sub-panel, then shows only the
        /// matching panel.
        /// </summary>
        private void SetPanelState(TeamPanelType type)
        {
            curTeamPanelType = type;
            main_panel.SetActive(type == TeamPanelType.main_panel);
            Team_type_panel.SetActive(type == TeamPanelType.Team_type_panel);
            TeamList_panel.SetActive(type == TeamPanelType.TeamList_panel);
        }

        /// <summary>
        /// 匹配中不能执行操作
        /// </summary>
        /// <returns></returns>
        private bool InvalidOperation()
        {
            if (curMatchOperate == eMatchOperate.eMatch)
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("ERROR_019"));
                return true;
            }

            return false;
        }

        /// <summary>
        /// 0 means idle, 1 means a confirmation dialog is open, 2 means exit confirmed, and 3 means
        /// exit confirmed for recharge.
        /// </summary>
        int exit_code_ = 0;
        int friend_request = 0;

        /// <summary>
        /// Each entry is an NGUI colour tag followed by a configured text.
        /// </summary>
        List<string> state_font_ = new List<string> { "[07D0FA]"+Config.get_t_script_str("TeamPanel_001"), "[e4ac01]" + Config.get_t_script_str("TeamPanel_002"), "[44FC08]" + Config.get_t_script_str("TeamPanel_003"), "[4C6373]" + Config.get_t_script_str("TeamPanel_004"), "[FDAF05]" + Config.get_t_script_str("TeamPanel_005") };

        /// <summary>
        /// Keyed by player guid. Each entry holds the remaining invite cooldown and the label
        /// currently showing it; UpdateTuiJianData rebinds the label when rows are rebuilt.
        /// </summary>
        public Dictionary<ulong,InvertItem> invertDic = new Dictionary<ulong, InvertItem>();

        /// <summary>
        /// On each tick every cooldown drops by one and stops at 0, and its label is redrawn. For
        /// example, 30 reaches 0 after 30 ticks. The match counter then advances if matching is in
        /// progress.
        /// </summary>
        private void UpdateTime()
        {
            foreach (var item in invertDic)
            {
                item.Value.time = item.Value.time <= 0 ? 0 : item.Value.time - 1;
                UpdateInvertState(item.Value.uILabel, item.Value.time);
            }

            RefreshMatchingTime();
        }
    }
}
