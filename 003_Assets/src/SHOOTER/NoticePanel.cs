/*
 * Runs an in-game overlay that takes server announcement, chat, system, friend and team-invite
 * packets, keeps their histories, and shows them as a scrolling top banner, an invite list with
 * countdowns and a friend-request verify box. Awake finds the UI, registers the net handlers and
 * starts a repeating timer whose Refresh callback moves the banner on and ticks the invite
 * countdowns; OnDestroy undoes both. Announcements and type-1 chats queue in notice_msgs_, which
 * ShowNoticeMsg drains one at a time. Invites go into invert_list_, whose rows InitInvertList
 * rebuilds from a pool whenever the list changes. Friend chat and unread counts are kept per guid
 * in memory and in PlayerPrefs keys built from the local and the target guid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using protocol.game;
using SHOOTER.Framework;
using SHOOTER.Tool;
using UnityEngine;

namespace SHOOTER
{
	public class NoticePanel : BEventListener
	{
        public NoticePanel()
        {
            
        }
        
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null before the panel wakes and after it
		/// is destroyed.
		/// </summary>
		public static NoticePanel Instance;

		private LuaUIBehaviour lua_script_;
		/// <summary>
		/// Amount added to notice_roll_time on each Refresh call; with notice_time_ at 10, a banner
		/// counts as finished after 10 calls.
		/// </summary>
		private const float time_speed = 1f;//Refresh 每秒一次
		/// <summary>
		/// Used both as the tween length and as the delay before the banner object is destroyed, so
		/// the slide and the object's lifetime end together.
		/// </summary>
		private float notice_time_ = 10f;
		
		private float refresh_time_;
		
		/// <summary>
		/// True while a banner item is on screen; ShowNoticeMsg starts no new item until it goes
		/// false again.
		/// </summary>
		private bool notice_is_rolling;
		private float notice_roll_time;

		private Transform notice_view_;
		private Transform notice_res_;
		private Transform notice_bg_;

		private Transform verify_panel_;
		/// <summary>
		/// Target of the last InitAddPanel call; AddFriend sends it, and SMSG_SOCIAL_APPLY removes
		/// it from the blacklist.
		/// </summary>
		private ulong add_guid_;
		private UIInput verify_input_;

		//邀请组队
		private Transform invert_Panel_;
		private Transform invert_grid_;
		private GameObject invert_res_;
		/// <summary>
		/// FIFO queue for the banner: index 0 is shown next and removed when it starts.
		/// </summary>
		private List<protocol.game.smsg_chat> notice_msgs_ = new List<protocol.game.smsg_chat>();
		private List<Invert_msg> invert_list_ = new List<Invert_msg>();
		/// <summary>
		/// Pool of invite rows; it only grows, and rows past the current invite count are kept
		/// hidden.
		/// </summary>
		private List<GameObject> invert_prefab_list_ = new List<GameObject>();
		/// <summary>
		/// Index of the invite row whose button was last pressed in InvertChose.
		/// </summary>
		private int invert_msg_index_;

		/// <summary>
		/// Per-sender friend chat history, capped at 30 entries for each guid by AddSocialMsg.
		/// </summary>
		private Dictionary<ulong, List<protocol.game.smsg_chat>> social_msg_ = new Dictionary<ulong, List<protocol.game.smsg_chat>>();
		
		private List<chat_msg> chat_msg_ = new List<chat_msg>();
		
		Vector3 avatar_pos = new Vector3(-132,0,0);
		// 邀请组队消息面板

		/// <summary>
		/// 消息内数据
		/// </summary>
		private Dictionary<ulong, InvertItemMsg> invertItemMsgDic = new Dictionary<ulong, InvertItemMsg>();

		/// <summary>
		/// 邀请组队消息存在时间
		/// </summary>
		private int invertTimeMax = 30;
			   
		private TimerManager timerMgr = null;
   
		/// <summary>
		/// The UI lookups must come before RegisterMessage and the timer, because handlers and
		/// Refresh use these transforms straight away.
		/// </summary>
		private void Awake()
		{
			Instance = this;
			lua_script_ = GetComponent<LuaUIBehaviour>();
			timerMgr = LuaHelper.GetTimerManager();
			notice_bg_ = transform.Find("Anchor_top/notice_bg");
			notice_res_ = transform.Find("Anchor_top/notice_res");
			notice_view_ = transform.Find("Anchor_top/notice_view");

            //邀请列队UI
            invert_Panel_ = transform.Find("Anchor_right");
            invert_grid_ = transform.Find("Anchor_right/invert_view/grid");
            invert_res_ = transform.Find("Anchor_right/invert_res").gameObject;
            lua_script_.AddButtonEvent(invert_Panel_.Find("close_btn").gameObject, "click", OnClick);
            invert_res_.gameObject.SetActive(false);
            invert_Panel_.gameObject.SetActive(false);

            verify_panel_ = transform.Find("verify_panel");
            verify_input_ = verify_panel_.Find("verify_input").GetComponent<UIInput>();
            GameObject ok = verify_panel_.Find("ok").gameObject;
            GameObject no = verify_panel_.Find("no").gameObject;
            lua_script_.AddButtonEvent(ok, "click", AddFriend);
            lua_script_.AddButtonEvent(no, "click", AddFriend);

            notice_bg_.gameObject.SetActive(false);
            RegisterMessage();
				// Refresh drives both the banner and the invite countdowns, so both stop when
				// OnDestroy removes this timer.
				timerMgr.AddRepeatTimer("NoticePanel",Refresh,1,1);
		}
		
		#region 逻辑跟新模块
	       
        //注册监听事件
        public void RegisterMessage()
        {
	        Message.register_net_handle(opclient_t.SMSG_GONGGAO, SMSG_GONGGAO);//公告
	        Message.register_net_handle(opclient_t.SMSG_CHAT, SMSG_CHAT);
		    Message.register_net_handle(opclient_t.SMSG_SYS_INFO,SMSG_SYS_INFO);
			Message.register_net_handle(opclient_t.SMSG_TEAM_INVERT,SMSG_TEAM_INVERT);//邀请列队
			Message.register_net_handle(opclient_t.SMSG_TEAM_JOIN,SMSG_TEAM_JOIN);//返回列队信息
			
			Message.register_net_handle(opclient_t.SMSG_SOCIAL_APPLY, SMSG_SOCIAL_APPLY);
	        Message.register_net_handle(opclient_t.SMSG_SOCIAL_CHAT, SMSG_SOCIAL_CHAT);
        }
        public void RemoveMessage()
        {
	        Message.remove_net_handle(opclient_t.SMSG_GONGGAO, SMSG_GONGGAO);//公告
	        Message.remove_net_handle(opclient_t.SMSG_CHAT, SMSG_CHAT);
	        Message.remove_net_handle(opclient_t.SMSG_SYS_INFO,SMSG_SYS_INFO);
	        Message.remove_net_handle(opclient_t.SMSG_TEAM_INVERT,SMSG_TEAM_INVERT);
	        Message.remove_net_handle(opclient_t.SMSG_TEAM_JOIN,SMSG_TEAM_JOIN);
	        
	        Message.remove_net_handle(opclient_t.SMSG_SOCIAL_APPLY, SMSG_SOCIAL_APPLY);
	        Message.remove_net_handle(opclient_t.SMSG_SOCIAL_CHAT, SMSG_SOCIAL_CHAT);
        }

		/// <summary>
		/// Closing the invite panel hides every pooled row and empties both the invite list and the
		/// countdown map, so no timers keep running for hidden rows.
		/// </summary>
		protected override void OnClick(GameObject obj)
		{
			if (obj.name == "close_btn")
			{
				invert_prefab_list_.ForEach(item =>
				{
					item.SetActive(false);
				});
				invert_Panel_.gameObject.SetActive(false);
				invert_list_.Clear();
				invertItemMsgDic.Clear();
            }
		}

		/// <summary>
		/// Resets the banner and invite state and unhooks the net handlers and the timer, so no
		/// callback reaches this object after it is gone.
		/// </summary>
		public void OnDestroy()
		{
			notice_is_rolling = false;
			notice_roll_time = 0;

			invert_msg_index_ = 0;
			refresh_time_ = 0;
			
			notice_msgs_.Clear();
			chat_msg_.Clear();
			invert_list_.Clear();
			invert_prefab_list_.Clear();
			
			social_msg_.Clear();
			
			RemoveMessage();
			timerMgr.RemoveRepeatTimer("NoticePanel");
			Instance = null;
		}
		
		/// <summary>
		/// 公告1+0s 
		/// </summary>
		public void Refresh()
		{
			
			
			RefreshInvertList();
			
			refresh_time_ += 1;
			if (refresh_time_ >= 10)
			{
				refresh_time_ = 0;
			}
			
			if (GUIRoot.HasGUI("StartPanel") || GUIRoot.HasGUI("LoadPanel"))
			{
				if (notice_bg_.gameObject.activeInHierarchy)
				{
					FiniNotice();
				}
			}else
			{
				ShowNoticeMsg();
			}
			
			HallScene.Instance.WeaponShow();
		}
		
		/// <summary>
		/// Each call either starts the next queued notice or, while one is rolling, only advances
		/// the roll clock. Width example: a 600-wide view puts the item at x=300; with an 80-wide
		/// name and 400-wide text, width is 1080, so the tween ends at x=-780, where the text's
		/// right end (-780+80+400=-300) has just reached the left edge.
		/// </summary>
		public void ShowNoticeMsg()
		{
			if (!notice_is_rolling)
			{
				if (notice_msgs_.Count > 0)
				{
                    protocol.game.smsg_chat msg = notice_msgs_[0];
					GameObject obj = LuaHelper.Instantiate(notice_res_.gameObject);
					float roll_width = notice_view_.GetComponent<UIPanel>().width;
					obj.transform.parent = notice_view_;
					obj.transform.localPosition = new Vector3(roll_width / 2, 0, 0);
					obj.transform.localScale = Vector3.one;
					UILabel name = obj.transform.GetComponent<UILabel>();
					UILabel text = obj.transform.Find("text").GetComponent<UILabel>();
					// Type 1 is a player chat and shows the sender's name; other types, such as
					// the type 2 that SMSG_GONGGAO builds, show only the text.
					if (msg.type == 1)
					{
						name.text = msg.player_name;
						text.text = "[c2e5ed]." + msg.text + "[-]";
						IconPanel.InitVipLabel(name, msg.name_color);
					}
					else
					{
						name.text = "";
						text.text = msg.text;
					}
					
					// Text is processed before the widths are read so the widths match the new
					// strings.
					name.ProcessText();
					text.ProcessText();
					int name_width = obj.transform.GetComponent<UIWidget>().width;
					int text_width = text.transform.GetComponent<UIWidget>().width;
					text.transform.localPosition = new Vector3(name_width, 0, 0);
					int width = (int) (name_width + text_width + roll_width);

					Vector3 start = obj.transform.localPosition;
					Vector3 end = obj.transform.localPosition - new Vector3(width, 0, 0);
					LuaHelper.GetTweenManager().Add_Tween_Postion(obj, notice_time_, start, end);
					obj.gameObject.SetActive(true);
					notice_bg_.gameObject.SetActive(true);
					
					// Unity's Destroy with a delay removes the item once the tween's time has run
					// out, with no other cleanup needed.
					Destroy(obj, notice_time_);

					notice_msgs_.RemoveAt(0);
					notice_is_rolling = true;
				}
				else
				{
					if(notice_bg_.gameObject.activeInHierarchy)
						notice_bg_.gameObject.SetActive(false);
				}
			}
			else
			{
				// Once notice_roll_time reaches notice_time_, the flag clears and the next Refresh
				// can start the next notice.
				notice_roll_time += time_speed;
				if (notice_roll_time >= notice_time_)
				{
					notice_roll_time = 0;
					notice_is_rolling = false;
				}
			}
		}
		
		/// <summary>
		/// Unity defers Destroy until the end of the frame, so childCount does not fall during the
		/// loop and index i reaches every child.
		/// </summary>
		public void FiniNotice()
		{
			if (notice_view_.childCount > 0)
			{
				for (int i = 0; i < notice_view_.childCount; i++)
				{
					Destroy(notice_view_.GetChild(i).gameObject);
				}
			}
			
			notice_roll_time = 0;
			notice_is_rolling = false;
			notice_bg_.gameObject.SetActive(false);
		}
		#endregion
		
		#region 邀请组队
		/// <summary>
		/// Rebuilds every visible invite row from invert_list_ in order. Each row is named after
		/// its list index, which InvertChose parses back from the button's parent. The panel is
		/// shown first and hidden again at the end if the list is empty.
		/// </summary>
		public void InitInvertList()
		{
            invert_Panel_.gameObject.SetActive(true);
            invert_prefab_list_.ForEach(item =>
            {
                item.SetActive(false);
            });

            for (int i = 0; i < invert_list_.Count; i++)
            {
                protocol.game.smsg_team_invert msg = invert_list_[i].msg;
                GameObject prefab;
                if (i >= invert_prefab_list_.Count)
                {
                    prefab = LuaHelper.Instantiate(invert_res_);
                    invert_prefab_list_.Add(prefab);
                }
                else
                {
                    prefab = invert_prefab_list_[i];
                }

                prefab.transform.SetParent(invert_grid_);
                prefab.transform.localScale = Vector3.one;
                prefab.name = i.ToString();
                prefab.transform.localPosition = Vector3.zero;
                GameObject ok = prefab.transform.Find("ok_btn").gameObject;
                GameObject no = prefab.transform.Find("no_btn").gameObject;
                lua_script_.AddButtonEvent(ok, "click", InvertChose);
                lua_script_.AddButtonEvent(no, "click", InvertChose);
                string scriptStr = msg.team_type == 2 ? "TeamPanel_021" : "TeamPanel_020";
                SetText(prefab.transform.Find("name").transform,
                    Config.Format(Config.get_t_script_str(scriptStr), new object[]
                    {
                        msg.player.name
                    }));
                prefab.SetActive(true);
                // An inviter already in the map keeps its remaining seconds and only gets the new
                // label; a new inviter starts at invertTimeMax.
                if (invertItemMsgDic.ContainsKey(msg.player.guid))
                {
                    invertItemMsgDic[msg.player.guid].uILabel = prefab.transform.Find("ok_btn/Label").GetComponent<UILabel>();
                }
                else
                {
                    invertItemMsgDic[msg.player.guid] = new InvertItemMsg
                    {
                        time = invertTimeMax,
                        uILabel = prefab.transform.Find("ok_btn/Label").GetComponent<UILabel>()
                    };
                }
                SetText(invertItemMsgDic[msg.player.guid].uILabel,
                   string.Format("{0}({1}s)", Config.get_t_ui_string("NoticePanel_004"), invertItemMsgDic[msg.player.guid].time));
            }
            invert_grid_.GetComponent<UIGrid>().Reposition();
            if (invert_list_.Count <= 0)
            {
                invert_Panel_.gameObject.SetActive(false);
            }
		}

		/// <summary>
		/// Each call takes one second off every countdown. With invertTimeMax at 30, a label shows
		/// 29, 28, and so on, and the invite expires on the 30th call. Expired keys go to
		/// expired_guids and are removed after the loop, because the map cannot change while it is
		/// being enumerated.
		/// </summary>
		public void RefreshInvertList()
		{
			bool list_changed = false;
			foreach (var item in invertItemMsgDic)
			{
				item.Value.time--;
				if(item.Value.time <= 0)
				{
					expired_guids.Add(item.Key);
					item.Value.uILabel = null;
					Invert_msg expired = invert_list_.Find(invert =>
					{
						return invert.msg.player.guid == item.Key;
					});
					
					if (expired != null)
					{
						list_changed = true;
						invert_list_.Remove(expired);
					}
				}
				else
				{
					if (item.Value.uILabel != null)
					{
						SetText(item.Value.uILabel,
							string.Format("{0}({1}s)", Config.get_t_ui_string("NoticePanel_004"), item.Value.time));
					}
				}
			}
			// The rows are rebuilt before the expired keys are removed; the expired invites are
			// already out of invert_list_, so the rebuild does not touch them.
			if (list_changed)
				InitInvertList();
			foreach (var guid in expired_guids)
			{
				invertItemMsgDic.Remove(guid);
			} 
			if(expired_guids.Count != 0)
				expired_guids.Clear();
		}

		/// <summary>
		/// The row index comes from the parent's name set in InitInvertList, so the buttons must be
		/// direct children of the row.
		/// </summary>
		public void InvertChose(GameObject obj)
		{
			int index = Int32.Parse(obj.transform.parent.name);
			Invert_msg msg = invert_list_[index];
			invert_msg_index_ = index;
			if(obj.name == "ok_btn")
			{
				cmsg_team_join join = new cmsg_team_join();
				join.player_guid = msg.msg.player.guid;
				GameTcp.Send(opclient_t.CMSG_TEAM_JOIN, join, new List<int>() {40310});//正在对战的玩家不进入队伍
			}else if (obj.name == "no_btn")
			{ 
				//当只有一个的时候隐藏
				if(invert_list_.Count <= 1)
				{
					// Declining the last invite closes the whole panel through OnClick, which
					// clears the list and the map in one go.
					OnClick(invert_Panel_.Find("close_btn").gameObject);
					return;
				}
				invertItemMsgDic.Remove(msg.msg.player.guid);
				// Removing the entry and rebuilding renames the remaining rows, so their names
				// match the list indices again.
				invert_list_.RemoveAt(invert_msg_index_);
				InitInvertList();
			}
		}

		public void FiniInvert()
		{
			invert_list_.Clear();
			InitInvertList();
		}

		public void RemoveInvert(protocol.game.smsg_team_invert msg)
		{
			for (int i = 0; i < invert_list_.Count; i++)
			{
				if (invert_list_[i].msg.player.guid == msg.player.guid)
				{
					invert_list_.RemoveAt(i);
					break;
				}
			}
			InitInvertList();
		}
		#endregion

		#region 社交
		/// <summary>
		/// A guid with no history gets a new empty list that is not stored, so adding to it leaves
		/// social_msg_ unchanged.
		/// </summary>
		public List<protocol.game.smsg_chat> GetSocialMsg(ulong guid)
		{
			if (social_msg_.ContainsKey(guid))
			{
				return social_msg_[guid];
			}

			return new List<protocol.game.smsg_chat>();
		}

		public void AddSocialMsg(ulong guid, protocol.game.smsg_chat msg)
		{
			if (social_msg_.ContainsKey(guid))
			{
				social_msg_[guid].Add(msg);
			}
			else
			{
				social_msg_[guid] = new List<protocol.game.smsg_chat>() {msg};
			}

			// Only one entry can be added per call, so removing one keeps the list at most 30
			// long; the 31st message drops the oldest.
			if (social_msg_[guid].Count > 30)
			{
				social_msg_[guid].RemoveAt(0);
			}
			
			SaveSocialMsg(guid);
		}

		public void DelSocialMsg(ulong guid)
		{
			social_msg_.Remove(guid);
			// Keys are the local guid, the target guid and a suffix joined with no separator.
			if(PlayerPrefs.HasKey(self.player.guid.ToString() + guid.ToString() + "record"))
				PlayerPrefs.DeleteKey(self.player.guid.ToString() + guid.ToString() + "record");
			if (PlayerPrefs.HasKey(self.player.guid.ToString() + guid.ToString() + "unread"))
				PlayerPrefs.DeleteKey(self.player.guid.ToString() + guid.ToString() + "unread");
			
			// The stored total is rewritten from self.unread_msg_num as it stands.
			PlayerPrefs.SetString(self.player.guid.ToString() + "_total_unread_num", self.unread_msg_num.ToString());
			PlayerPrefs.Save();
		}
		
		public void SaveSocialMsg(ulong guid)
		{
		    return;
		}

		/// <summary>
		/// Each entry but the last is written as "+guid;" and the last as plain "guid", so
		/// [11,22,33] becomes "+11;+22;33".
		/// </summary>
		public void SaveSocialList()
		{
			string list = "";
			for (int i = 0; i < self.friend_guids.Count; i++)
			{
				if (i < self.friend_guids.Count - 1)
				{
					list = list + "+" + self.friend_guids[i] + ";";
				}
				else
				{
					list = list + self.friend_guids[i];
				}
			}
			PlayerPrefs.SetString(self.player.guid.ToString() + "social_guids", list);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Splitting "+11;+22;33" on ';' gives "+11", "+22" and "33"; UInt64.Parse accepts a
		/// leading '+' with its default number style. For each stored guid that is no longer a
		/// friend, the chat record is deleted and its unread count is taken off the total before
		/// the total is saved again.
		/// </summary>
		public static void CheckSocialList()
		{
			if (PlayerPrefs.HasKey(self.player.guid + "social_guids"))
			{
				string[] guids = PlayerPrefs.GetString(self.player.guid + "social_guids").Split(";", StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < guids.Length; i++)
				{
					if (self.social_type(UInt64.Parse(guids[i])) != self.SOCIAL_FRIEND)
					{
						if(PlayerPrefs.HasKey(self.player.guid + guids[i] + "record"))
						{
							PlayerPrefs.DeleteKey(self.player.guid + guids[i] + "record");
						}
						if(PlayerPrefs.HasKey(self.player.guid + guids[i] + "unread"))
						{
							self.unread_msg_num -= Int32.Parse(PlayerPrefs.GetString(self.player.guid + guids[i] + "unread"));
							PlayerPrefs.DeleteKey(self.player.guid + guids[i] + "unread");
						}
					}
				}
				PlayerPrefs.SetString(self.player.guid + "_total_unread_num", self.unread_msg_num.ToString());
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// 带颜色的名字
		/// </summary>
		/// <param name="social"></param>
		/// <returns></returns>
		public int GetVipNameColor(landaren.social_t social)
		{
            if (social.name_color < 0)
            {
                return 0;
            }else if(social.name_color > 0)
            {
                return social.name_color;
            }
            return 0;
        }
        /// <summary>
        /// 带颜色的名字
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public int GetVipNameColor(landaren.player_t player)
        {
            return 0;
        }
		
		public void LoadSocialMsg(landaren.social_t social)
		{
			if (PlayerPrefs.HasKey(self.player.guid.ToString() + social.target_guid.ToString() + "record"))
			{
				string[] record = PlayerPrefs.GetString(self.player.guid.ToString() + social.target_guid.ToString() + "record").Split(";");
				for(int i=0;i<record.Length;i++)
				{
				    string[] fields = record[i].Split("|");
					
				}
			}
			// The stored unread count is parsed with Int32.Parse and passed to FriendPanel.
			if (PlayerPrefs.HasKey(self.player.guid.ToString() + social.target_guid.ToString() + "unread"))
			{
				int unread = Int32.Parse(PlayerPrefs.GetString(self.player.guid.ToString() + social.target_guid.ToString() + "unread"));
				FriendPanel.Instance.AddUnreadMsg(social.target_guid, unread);
			}
		}
		
		public void RankSocialMsg(ulong guid)
		{
			
		}
		
		/// <summary>
		/// The lua_script_ check returns early if Awake has not run. Once 50 friends are reached, a
		/// notice is shown instead of the verify box.
		/// </summary>
		public void InitAddPanel(ulong target_guid)
		{
			if (lua_script_ == null)
			{
				return;
			}

			if (self.friend_guids.Count >= 50)
			{
				GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[]
				{
					Config.get_t_script_str("NoticePanel_001"),
					Config.get_t_script_str("NoticePanel_002"),
				});
				return;
			}
			add_guid_ = target_guid;
			verify_input_.value = Config.get_t_script_str("NoticePanel_003");
			verify_panel_.gameObject.SetActive(true);
		}

		/// <summary>
		/// Both buttons of the verify box call this method; only "ok" sends a request, and both
		/// close the box unless the ok input is empty.
		/// </summary>
		public void AddFriend(GameObject obj)
		{
			if (obj.name == "ok")
			{
				if (verify_input_.value == "")
				{
					GUIRoot.ShowGUI<MessagePanel>("MessagePanel",new object[]
					{
						Config.get_t_script_str("NoticePanel_004"),
					});
					return;
				}
				cmsg_social_apply apply = new cmsg_social_apply();
				apply.target_guid = add_guid_;
				// The verify text is cut to its first 45 characters before sending.
				apply.verify = verify_input_.value.Length > 45 ? verify_input_.value.Substring(0, 45) : verify_input_.value;
				GameTcp.Send(opclient_t.CMSG_SOCIAL_APPLY, apply, new List<int>() {40501});
			}
			verify_panel_.gameObject.SetActive(false);
		}
		#endregion
		
		#region 网络命令
		public void SMSG_GONGGAO(s_net_message message)
		{
			smsg_gonggao msg = new smsg_gonggao();
			using (MemoryStream ms = new MemoryStream(message.buffer))
			{
				msg = ProtoBuf.Serializer.Deserialize<protocol.game.smsg_gonggao>(ms);
			}

            // Announcements are wrapped as type-2 chats so the banner shows only their text, with
            // no name.
            protocol.game.smsg_chat chat = new protocol.game.smsg_chat
            {
                text = msg.text,
                type = 2
            };
			
			notice_msgs_.Add(chat);
		}
		
		//返回好友请求
		public void SMSG_SOCIAL_APPLY(s_net_message message)
		{
			// The reply body is not read; add_guid_ from the last InitAddPanel call is taken as
			// the friend that was added.
			GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[]
			{
				Config.get_t_script_str("NoticePanel_005")
			});
			self.del_social_guid(self.SOCIAL_BLACK, add_guid_);
			FriendPanel.Instance?.RemoveBlack(add_guid_);
			ZonePanel.Instance?.AddFriend();
		}
		
		/// <summary>
		/// 返回聊天
		/// </summary>
		/// <param name="message"></param>
		public void SMSG_CHAT(s_net_message message)
		{
			protocol.game.smsg_chat msg = new protocol.game.smsg_chat();
			using (MemoryStream ms = new MemoryStream(message.buffer))
			{
				msg = ProtoBuf.Serializer.Deserialize<protocol.game.smsg_chat>(ms);
			}

			// Types 0 and 1 go into the history tagged 1 and on to the hall and chat panels; only
			// type 1 also queues on the banner, and other types are dropped.
			if (msg.type == 0 || msg.type == 1)
			{
				chat_msg_.Add(new chat_msg(msg, 1));

				HallPanel.Instance?.SMSG_CHAT(msg);
				ChatPanel.Instance?.SMSG_CHAT(msg);
				if (msg.type == 1)
				{
					notice_msgs_.Add(msg);
				}
			}
		}

		/// <summary>
		/// 返回系统信息
		/// </summary>
		/// <param name="message"></param>
		public void SMSG_SYS_INFO(s_net_message message)
		{
			protocol.game.smsg_sys_info msg = new smsg_sys_info();
			using (MemoryStream ms = new MemoryStream(message.buffer))
			{
				msg = ProtoBuf.Serializer.Deserialize<protocol.game.smsg_sys_info>(ms);
			}

            protocol.game.smsg_chat chat = new protocol.game.smsg_chat();
			chat.text = msg.text;
			// System info is kept as a text-only chat tagged 2, so GetMsgType(2) returns only
			// these entries.
			chat_msg_.Add(new chat_msg(chat, 2));

			HallPanel.Instance?.SMSG_SYS_INFO(msg);
			ChatPanel.Instance?.SMSG_SYS_INFO(msg);
		}
		
		/// <summary>
		/// 社交
		/// 只会广播给自己
		/// </summary>
		public void SMSG_SOCIAL_CHAT(s_net_message message)
		{
			protocol.game.smsg_chat msg = new protocol.game.smsg_chat();
			using (MemoryStream ms = new MemoryStream(message.buffer))
			{
				msg = ProtoBuf.Serializer.Deserialize<protocol.game.smsg_chat>(ms);
			}

            protocol.game.smsg_chat chat = new protocol.game.smsg_chat
            {
                time = UInt64.Parse(LuaHelper.GetTimerManager().now_string()),
                text = msg.text,
                player_name = msg.player_name,
                player_guid = msg.player_guid,
                sex = msg.sex,
                level = msg.level,
                avatar = msg.avatar,
                toukuang = msg.toukuang,
                name_color = msg.name_color
            };
			FriendPanel.Instance?.SMSG_SOCIAL_CHAT(chat);
			HallPanel.ShowTip();
			
			// Messages from the local player are forwarded to the UI but not added to the stored
			// history.
			if (msg.player_guid != self.player.guid)
				AddSocialMsg(msg.player_guid, chat);
		}
		
		/// <summary>
		/// 别人邀请自己进队
		/// </summary>
		/// <param name="message"></param>
		public void SMSG_TEAM_INVERT(s_net_message message)
		{
            Debug.LogError("玩家邀请");
			// Invites that arrive outside the hall are dropped.
			if (State.cur_state != GameState.ss_hall)
				return;
			protocol.game.smsg_team_invert msg = new protocol.game.smsg_team_invert();
			using (MemoryStream ms = new MemoryStream(message.buffer))
			{
				msg = ProtoBuf.Serializer.Deserialize<protocol.game.smsg_team_invert>(ms);
			}

			// Only the newest invite from each player is kept, and a repeat resets that player's
			// countdown.
			for (int i = 0; i < invert_list_.Count; i++)
			{
				if (invert_list_[i].msg.player.guid == msg.player.guid)
				{
					invert_list_.RemoveAt(i);
					break;
				}
			}
            if (invertItemMsgDic.ContainsKey(msg.player.guid))
                invertItemMsgDic[msg.player.guid].time = invertTimeMax;
			Invert_msg invert = new Invert_msg
			{
				msg = msg,
				is_new = true,
				time = 0
			};
			invert_list_.Insert(0, invert);
			// New invites go to the front; past five, the oldest, at the end, is dropped.
			if (invert_list_.Count > 5)
			{
				invert_list_.RemoveAt(invert_list_.Count - 1);
			}

			InitInvertList();
		}

		public void SMSG_TEAM_JOIN(s_net_message message)
		{
			// A join reply closes the invite panel first, which clears all pending invites before
			// TeamPanel opens with the joined team.
			OnClick(invert_Panel_.Find("close_btn").gameObject);
			protocol.game.smsg_team_join msg = new protocol.game.smsg_team_join();
			using (MemoryStream ms = new MemoryStream(message.buffer))
			{
				msg = ProtoBuf.Serializer.Deserialize<protocol.game.smsg_team_join>(ms);
			}

			Message.add_message(new s_message()
			{
				name = "team_join_msg"
			});
			GUIRoot.ShowGUI<TeamPanel>("TeamPanel", new object[] {msg.team});
		}

		public List<chat_msg> GetMsg()
		{
			return chat_msg_;
		}

		public chat_msg GetMsg(int pos)
		{
			if (pos < chat_msg_.Count && pos > 0)
			{
				return chat_msg_[pos];
			}
			return null;
		}

		/// <summary>
		/// With no type, the live history list itself is returned, not a filtered copy.
		/// </summary>
		public List<chat_msg> GetMsgType(int? type_id = null)
		{
			if (type_id == null)
			{
				return chat_msg_;
			}

			List<chat_msg> list = new List<chat_msg>();

			for (int i = 0; i < chat_msg_.Count; i++)
			{
				if (chat_msg_[i].type_id == type_id)
				{
					list.Add(chat_msg_[i]);
				}
			}

			return list;
		}

		#endregion

		/// <summary>
		/// Clears all three histories and resets the roll state, so the next Refresh can start a
		/// new banner at once.
		/// </summary>
		public void ClearMsg()
		{
			notice_msgs_.Clear();
			chat_msg_.Clear();
			social_msg_.Clear();
			notice_is_rolling = false;
			notice_roll_time = 0;
		}
		
		/// <summary>
		/// Scratch list reused by RefreshInvertList to gather expired keys; it is cleared after
		/// each use.
		/// </summary>
		List<ulong> expired_guids = new List<ulong>();
	}

	/// <summary>
	/// Plain holder that pairs a state flag, a code and a name with a transform, a sprite and a
	/// label.
	/// </summary>
	class RankState
	{
		public bool state;
		public Transform objt;
		public int code;
		public string name = "";

		public UISprite sp;
		public UILabel lb;

		public RankState()
		{
			
		}
		public RankState(bool state_, Transform objt_, int code_, string name_, UISprite sp_, UILabel lb_)
		{
			this.state = state_;
			this.objt = objt_;
			this.code = code_;
			this.name = name_;
			this.sp = sp_;
			this.lb = lb_;
		}
	}
	
	/// <summary>
	/// Plain holder that pairs a state flag and a string code with a background object.
	/// </summary>
	class AreaState
	{
		public bool state;
		public GameObject bg;
		public string code;

		public AreaState()
		{
			
		}
		public AreaState(bool state_, GameObject bg_,string code_)
		{
			this.state = state_;
			this.bg = bg_;
			this.code = code_;
		}
	}

	public class social_t_1 : landaren.social_t
	{
		public social_t_1()
		{
			
		}
		/// <summary>
		/// Assigns each listed field of the given social_t to this instance, one field at a time;
		/// value stays at 0.
		/// </summary>
		public social_t_1(landaren.social_t social_)
		{
			achieve_point = social_.achieve_point;
			avatar = social_.avatar;
			cup = social_.cup;
			gold = social_.gold;
			guid = social_.guid;
			level = social_.level;
			max_lsha = social_.max_lsha;
			max_score = social_.max_score;
			max_sha = social_.max_sha;
			ttime = social_.ttime;
			name = social_.name;
			name_color = social_.name_color;
			player_guid = social_.player_guid;
			region_id = social_.region_id;
			sex = social_.sex;
			sflag = social_.sflag;
			stype = social_.stype;
			target_guid = social_.target_guid;
			toukuang = social_.toukuang;
			verify = social_.verify;
		}
		
		public int value = 0;
	}
}
