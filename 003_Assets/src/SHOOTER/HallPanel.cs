/*
 * Runs the main lobby screen. Awake looks up child transforms by fixed paths and sends every
 * button to Click, which picks an action by the GameObject's name. It hides the overlay
 * sub-panels, starts a 0.1 second repeating timer that calls Refresh, registers the network
 * handlers and replays the chat history. The overlays (support items, mode select, month/year
 * card, first recharge) open and close with scale effects; closing waits on a short timer. Server
 * replies decode protobuf buffers, update the shared self.player state, then show reward or role
 * panels or switch to another screen, often hiding this one. OnDestroy undoes Awake, and the
 * static Instance and lua_script_ tell the static and chat entry points whether the panel is
 * alive.
 */
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;
using protocol.game;
using smsg_single_battle = protocol.game.smsg_multi_battle;
using SHOOTER.Framework;
using SHOOTER.Tool;
using UnityEngine.UI;



using System;
using System.IO;

namespace SHOOTER
{ 
	/// <summary>
	/// Lobby panel, reachable from other code through the static Instance. Instance is set in Awake
	/// and cleared in OnDestroy, so outside callers must check it for null.
	/// </summary>
	public class HallPanel : BEventListener{ 
		/// <summary>
		/// Points at the live panel between Awake and OnDestroy, and is null otherwise; ShowTip
		/// returns early when it is null.
		/// </summary>
		public static HallPanel Instance;

		#region 聊天框
		/// <summary>
		/// Fixed offset added to every chat entry's position, so an entry is placed at (30, 100 -
		/// maxh_).
		/// </summary>
		Vector3 chat_msg_pos = new Vector3(30, 100, 0);
		/// <summary>
		/// Height of each chat entry (its text label height plus 20), recorded when the entry is
		/// built and read again when the entry is evicted, to move minh_ forward.
		/// </summary>
		Dictionary<GameObject, int> msg_prefab_height = new Dictionary<GameObject, int>();
		/// <summary>
		/// Chat entries on screen, newest at index 0; the last element is the oldest and is the one
		/// destroyed once the count passes line_.
		/// </summary>
		List<GameObject> show_msg_prefabs_ = new List<GameObject>();
		/// <summary>
		/// Height of the visible chat clip region; adding an entry scrolls the view only when the
		/// content goes past this height.
		/// </summary>
		float viewh_ = 140;
		/// <summary>
		/// Largest number of chat entries kept; inserting the eleventh destroys the oldest.
		/// </summary>
		int line_ = 10;
		#endregion
		/// <summary>
		/// Static so that the static ShowTip can test it. It is null before Awake and after
		/// OnDestroy, and the chat handlers, ShowTip and AchieveRedSign all treat null as the panel
		/// being gone.
		/// </summary>
		static LuaUIBehaviour lua_script_;

		List<Transform> top_right_btns_ = new List<Transform>();


		Transform horn_panel_;
		Transform item_panel_;
		Transform mode_panel_;
		Transform mode_detail_;
		Transform vip_panel_;
		Transform first_panel_;

		Transform icon_get_res_;
		Transform chat_msg_res_;
		Transform express_res_;
		Transform chat_view_;


		Vector2 view_softness = new Vector2(0, 10);
		Vector3 item_pos = new Vector3(-97, 155, 0);
		Vector3 item_view_pos_ = new Vector3(0, 0, 0);
		float item_space_x_ = 100;
		float item_space_y_ = 100;
		/// <summary>
		/// Chat scroll bounds in content units: maxh_ is the summed height of every entry ever
		/// added, and minh_ is the summed height of entries already evicted. The live entries fill
		/// the band from minh_ down to maxh_.
		/// </summary>
		float minh_ = 0;
		float maxh_ = 0;
		/// <summary>
		/// Both the first delay and the repeat interval of the Refresh timer started in Awake, in
		/// seconds.
		/// </summary>
		float time_speed = 0.1f;
		string space = "         ";

		#region 按钮列表
		//近卫
		Transform chest_btn_;     //宝箱
		Transform role_btn;       //干员
		Transform achiv_btn;      //成就
		Transform mail_btn_;      //邮箱
		Transform dress_btn_;     //任务（换装）
		Transform friend_btn_;    //好友
		Transform vip_btn_;         //月卡
		Transform rewardeview_btn_; //广告
		Transform nft_reward_btn_; //nft 领取
		#endregion

		//支援设置
		Transform item_view_;
		Transform item_content_;
		Transform show_battle_item;

		Transform battle_item_btn_;


		/// <summary>
		/// Width of one mode card, used only by CountModeSpace.
		/// </summary>
		int mode_width = 316;
		GameObject pre_select_item;
		/// <summary>
		/// Id of the selected support item, parsed from the icon's name in SelectItem; set back to
		/// 0 when the item panel hides and in OnDestroy.
		/// </summary>
		int item_select_id;
		int mode_x_space;
		/// <summary>
		/// Stops the announcement from showing more than once while this panel lives;
		/// SMSG_HAS_BATTLE sets it back to 0.
		/// </summary>
		int gonggao_time = 0;

		/// <summary>
		/// Makes SMSG_SOCAIL_LOOK load social entries into NoticePanel only for the first reply
		/// this panel receives.
		/// </summary>
		int friend_request = 0;

		/// <summary>
		/// Tells SMSG_VIP_REWARD which claim was sent: 0 first recharge, 1 from VipOperation(1), 2
		/// from VipOperation(2). It must be set before the request goes out.
		/// </summary>
		int reward_id_ = 0;

		/// <summary>
		/// Recharge config id of the card being bought, stored by BuyCard and read by SMSG_RECHARGE
		/// to get the card's type and value; the pay callback sets it back to 0.
		/// </summary>
		int recharge_id_;

		string[] light_color_ = { "light-blue", "light-purple", "light-yellow", "[76B1F7]" };

		/// <summary>
		/// Pool of support item icons kept across InitItemPanel calls. Entries are reused by index
		/// and new ones are appended, so the pool only grows.
		/// </summary>
		List<GameObject> itemList = new List<GameObject>();

		Camera m_role_camera_;

		/// <summary>
		/// Pending battle notice, set from outside this class. Update polls it and hands it to
		/// SMSG_HAS_BATTLE, which clears it, so each notice raises one prompt.
		/// </summary>
		public static s_net_message tip_battle_message;

		/// <summary>
		/// Read when the player accepts the reconnect prompt; rebattle connects only while it is
		/// true.
		/// </summary>
		public static bool tip_battle_flag;
		TimerManager timerMgr;

		/// <summary>
		/// Order matters here: timerMgr and lua_script_ must be set before they are used below, and
		/// every sub-panel root must be found before its children. A renamed or moved child gives a
		/// null Transform, and the first use of it in this method throws.
		/// </summary>
		public void Awake () {
			Instance = this;
			timerMgr = LuaHelper.GetTimerManager();
			// 显示顶部
			GUIRoot.ShowGUI<TopPanel>("TopPanel");

			HallScene.Instance.AddRole(null);

			HallScene.Instance.AddFashion();

			LuaHelper.GetMapManager().SetTargetCam(0, 0.6f, 3f);

			if (GameObject.Find("Camera_UIRole") != null)
            {
				m_role_camera_ = GameObject.Find("Camera_UIRole").transform.GetComponent<Camera>();
				// Scales the base 47 degree field of view by the UI height against 1080; a height
				// of 1080 gives 47.
				m_role_camera_.fieldOfView = GUIRoot.height / 1080 * 47; //47 为基准
			}

			// Every AddButtonEvent and AddEvent call below goes through this component, so it has
			// to exist on the same GameObject.
			lua_script_ = transform.GetComponent<LuaUIBehaviour>();


			item_panel_ = transform.Find("item_panel");        //支援设置
			mode_panel_ = transform.Find("mode_panel");        //在线模式
			mode_detail_ = transform.Find("mode_detail");      //模式描述
			vip_panel_ = transform.Find("vip_panel");          //月卡
			first_panel_ = transform.Find("first_panel");      //首冲

			icon_get_res_ = transform.Find("show_panel/icon_get"); //物品获得界面


			item_view_ = item_panel_.Find("main_panel/item_view");
			item_content_ = item_view_.Find("content");
			show_battle_item = item_panel_.Find("main_panel/show_battle_item");

			chat_view_ = transform.Find("Anchor_bottom_left/chat_panel/chat_view");
			chat_msg_res_ = transform.Find("Anchor_bottom_left/chat_panel/chat_msg_res");
			express_res_ = transform.Find("Anchor_bottom_left/chat_panel/express");


			// Remembers the item scroll view's starting position.
			item_view_pos_ = item_view_.transform.localPosition;


			chest_btn_ = transform.Find("Anchor_top_right/top_right_panel/chest_btn");

			nft_reward_btn_ = transform.Find("Anchor_top_right/top_right_panel/nft_reward_btn");
			// Forces the NFT reward button on, whatever its state in the scene.
			nft_reward_btn_.gameObject.SetActive(true);

			role_btn = transform.Find("Anchor_bottom_left/chat_panel/role_btn");
			Transform item_btn = transform.Find("Anchor_bottom_left/chat_panel/item_btn");
			achiv_btn = transform.Find("Anchor_bottom_left/chat_panel/achiv_btn");
			dress_btn_ = transform.Find("Anchor_bottom_left/chat_panel/dress_btn");
			Transform chat_btn = transform.Find("Anchor_bottom_left/chat_panel/chat_btn");
			Transform online_btn = transform.Find("Anchor_bottom_right/right_bottom_panel/online_btn");
			Transform shop_btn = transform.Find("Anchor_bottom_right/right_bottom_panel/shop_btn");
			mail_btn_ = transform.Find("Anchor_left/left_panel/mail_btn");
			Transform set_btn = transform.Find("Anchor_left/left_panel/set_btn");
			friend_btn_ = transform.Find("Anchor_left/left_panel/friend_btn");
			Transform close_btn = item_panel_.Find("main_panel/close_btn");
			GameObject mode_detail_close = mode_detail_.Find("mode_detail_close").gameObject;
			GameObject vip_close_btn = vip_panel_.Find("main_panel/Anchor/vip_close_btn").gameObject;
			GameObject vip_y_btn = vip_panel_.Find("main_panel/vip_y_btn").gameObject;
			GameObject vip_m_btn = vip_panel_.Find("main_panel/vip_m_btn").gameObject;
			vip_btn_ = transform.Find("Anchor_top_right/top_right_panel/vip_btn");
			// The card button is hidden for this one platform value; ShowTip still touches its tip
			// child.
			if (platform_config_common.m_platform == "android_ixsalin")
            {
				vip_btn_.gameObject.SetActive(false);
			}
			GameObject first_recharge_btn = first_panel_.Find("main_panel/first_recharge_btn").gameObject;
			GameObject first_close_btn = first_panel_.Find("main_panel/first_close_btn").gameObject;

			battle_item_btn_ = transform.Find("Anchor_bottom_left/chat_panel/battle_item_btn");

			Transform rank_btn_ = transform.Find("Anchor_bottom_left/chat_panel/rank_btn");

			GameObject mode_close_btn = mode_panel_.Find("main_panel/Anchor_top_left/mode_close_btn").gameObject;

			// All buttons share Click, which picks the action from the GameObject's name, so the
			// names in the hierarchy must match the strings tested in Click.
			lua_script_.AddButtonEvent(role_btn.gameObject, "click", Click);
			lua_script_.AddButtonEvent(item_btn.gameObject, "click", Click);
			lua_script_.AddButtonEvent(dress_btn_.gameObject, "click", Click);
			lua_script_.AddButtonEvent(chat_btn.gameObject, "click", Click);
			lua_script_.AddButtonEvent(shop_btn.gameObject, "click", Click);
            // Same handler, but this variant also plays the named sound on click.
            lua_script_.AddButtonSoundEvent(online_btn.gameObject, "click", Click, "battle_start");
			lua_script_.AddButtonEvent(achiv_btn.gameObject, "click", Click);
			lua_script_.AddButtonEvent(mail_btn_.gameObject, "click", Click);
			lua_script_.AddButtonEvent(set_btn.gameObject, "click", Click);
			lua_script_.AddButtonEvent(friend_btn_.gameObject, "click", Click);
			lua_script_.AddButtonEvent(battle_item_btn_.gameObject, "click", Click);
			lua_script_.AddButtonEvent(rank_btn_.gameObject, "click", Click);

			lua_script_.AddButtonEvent(close_btn.gameObject, "click", Click);
			lua_script_.AddButtonEvent(chest_btn_.gameObject, "click", Click);

			lua_script_.AddButtonEvent(mode_close_btn.gameObject, "click", Click);
			lua_script_.AddButtonEvent(mode_detail_close, "click", Click);
			lua_script_.AddButtonEvent(vip_close_btn, "click", Click);
			lua_script_.AddButtonEvent(vip_y_btn, "click", Click);
			lua_script_.AddButtonEvent(vip_m_btn, "click", Click);
			lua_script_.AddButtonEvent(vip_btn_.gameObject, "click", Click);

			lua_script_.AddButtonEvent(first_recharge_btn, "click", Click);
			lua_script_.AddButtonEvent(first_close_btn, "click", Click);
			lua_script_.AddButtonEvent(nft_reward_btn_.gameObject, "click", Click);

			// The overlays start hidden and are opened later from Click or RoleToHall.
			item_panel_.gameObject.SetActive(false);
			mode_panel_.gameObject.SetActive(false);
			mode_detail_.gameObject.SetActive(false);
			vip_panel_.gameObject.SetActive(false);
			first_panel_.gameObject.SetActive(false);

			// The timer is keyed "HallPanel". OnDestroy removes it by that key, and HideItemPanel
			// and HideModePanel add one-shot timers under the same key.
			timerMgr.AddRepeatTimer("HallPanel", Refresh, time_speed, time_speed);

			RegisterMessage();
			// Registers the Lua-side drag and click events; drags reach OnDrag, which turns the
			// hall scene.
			lua_script_.AddEvent("OnDrag");
			lua_script_.AddEvent("OnClick");


			// Sets the chest badge once now; Refresh then keeps it current every tick.
			RefreshChest();

			// Rebuilds the chat strip from the messages NoticePanel has stored.
			InitChatMsg();


			// These startup steps run in this order: reconnect prompt if the game socket is down,
			// badge counts, then the announcement or sign-in panel.
			CheckConnect();
			ShowTip();
			ShowGongGao();

			CountModeSpace();

			CheckIOSPurchase();

			AchieveAnimation.Instance.OpenBG();

			// A flagged broken line is cleared before the battle socket reconnects.
			if (self.IsBrokenLine == true)
            {
				self.IsBrokenLine = false;
				BattleTcp.Connect();
			}
		}

		/// <summary>
		/// Only ever assigned null, here and in CheckIOSPurchase.
		/// </summary>
		object ios_purchase_ = null;
		/// <summary>
		/// On the one platform value it resets ios_purchase_ to null; on every other platform it
		/// does nothing.
		/// </summary>
		public void CheckIOSPurchase()
		{
			if (platform_config_common.m_platform == "ios_ixsalin")
            {
				ios_purchase_ = null;
			}
		}

		/// <summary>
		/// Handles a finished card purchase, and returns at once on every platform but one. It
		/// shows a notice, moves first_recharge from 0 to 1, looks up the card with the id BuyCard
		/// stored, builds the reward list, applies it locally and shows it.
		/// </summary>
		public void SMSG_RECHARGE(s_net_message message)
        {
			if (platform_config_common.m_platform != "ios_ixsalin")
            {
				return;
            }
			smsg_recharge recvMessage = new smsg_recharge();
			using (MemoryStream ms = new MemoryStream(message.buffer))
			{
				recvMessage = Serializer.Deserialize<smsg_recharge>(ms);
			}

			GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("HallPanel_002"));

			// first_recharge steps through 0 (nothing bought), 1 (bought, reward not yet claimed,
			// green button in InitFirstPanel) and 2 (claimed, set in SMSG_VIP_REWARD).
			if (self.player.first_recharge == 0)
			{
				self.player.first_recharge = 1;
			}

			// Uses recharge_id_ as BuyCard left it.
			tdic_recharge recharge = Config.get_t_recharge(recharge_id_);

			List<Rds> rds_list = new List<Rds>();

			// For type 1 the reward is built locally as a single entry of type 1, value1 2, amount
			// recharge.value; the server's reward arrays are not used.
			if (recharge.type == 1)
			{
				var temp = new Rds();
				temp.type = 1;
				temp.value1 = 2;
				temp.value2 = recharge.value;
				temp.value3 = 0;
				rds_list.Add(temp);
			}
			else
			{
				// Other types take their rewards from the server's four parallel arrays. 86400000
				// is one day in milliseconds, so now_string is read as a millisecond timestamp; a
				// value of 1 sets yue_time to now + 86,400,000.
				rds_list = self.count_reward(recvMessage.types, recvMessage.value1s, recvMessage.value2s, recvMessage.value3s);
				if (recharge.type == 2)
				{
					self.player.yue_time = (ulong)(int.Parse(timerMgr.now_string()) + 86400000 * recharge.value);
				}
				else
				{
					// Buying the year card while a month card is active turns the month card's
					// remaining time into a type 1 reward. The division is integer arithmetic on
					// ulong before the float cast, so a remainder of 17,280,000 gives 2. yue_time
					// is then cleared, which ends the month card.
					self.player.nian_time = (ulong)(int.Parse(timerMgr.now_string()) + 86400000 * recharge.value);
					if (self.player.yue_time > ulong.Parse(timerMgr.now_string()))
					{
						var temp = new Rds();
						temp.type = 1;
						temp.value1 = 2;
						temp.value2 = Mathf.CeilToInt((float)((self.player.yue_time - ulong.Parse(timerMgr.now_string())) / 8640000));
						temp.value3 = 0;
						rds_list.Add(temp);
						self.player.yue_time = 0;
					}
				}
			}
			// The rewards and roles go into local player state before any panel shows them.
			for (var i = 0; i < rds_list.Count; i++)
			{
				self.add_reward(rds_list[i]);
			}
			for (var i = 0; i < recvMessage.roles.Count; i++)
			{
				self.add_role(recvMessage.roles[i]);
			}
			// Panel names handed to RoleGetPanel along with the new roles and rewards.
			var panel_list = new string[] { "ShopPanel", "BackPanel" };
			// Granted roles take priority: RoleGetPanel gets the roles and the rewards together,
			// and GainPanel is used only when there are rewards and no roles.
			if (recvMessage.roles.Count > 0)
			{
				GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", recvMessage.roles, panel_list, rds_list);
			}
			else
			{
				if (rds_list.Count > 0)
				{
					GUIRoot.ShowGUI<GainPanel>("GainPanel", rds_list);
				}
			}

			// Every purchase adds recharge.value to the running total, whatever its type.
			self.player.total_recharge = self.player.total_recharge + recharge.value;


			// Runs CheckIOSPurchase only when the shared purchase list has entries.
			if(self.ios_purchase.Count > 0)
            {
				CheckIOSPurchase();
            }
		}

		/// <summary>
		/// Recharge failure: returns on every platform but one, and otherwise only runs
		/// CheckIOSPurchase when purchases are listed.
		/// </summary>
		public void ERROR_RECHARGE(s_net_message message)
        {
			if (platform_config_common.m_platform != "ios_ixsalin")
			{
				return;
			}
			if (self.ios_purchase.Count > 0)
			{
				CheckIOSPurchase();
			}
		}

		// 注册网络消息
		public void RegisterMessage () {
			// Nine network handlers and one local message handler. Each must have a matching
			// removal with the same delegate in RemoveMessage, or a destroyed panel would keep
			// receiving replies.
			Message.register_net_handle(opclient_t.ERROR_RECHARGE, ERROR_RECHARGE);
			Message.register_net_handle(opclient_t.SMSG_RECHARGE, SMSG_RECHARGE);
			Message.register_net_handle(opclient_t.SMSG_SINGLE_BATTLE, SMSG_SINGLE_BATTLE);
			Message.register_net_handle(opclient_t.SMSG_POST_LOOK, SMSG_POST_LOOK);
			Message.register_net_handle(opclient_t.SMSG_TEAM_CREATE, SMSG_TEAM_CREATE);
			Message.register_net_handle(opclient_t.SMSG_SOCAIL_LOOK, SMSG_SOCAIL_LOOK);
			Message.register_net_handle(opclient_t.SMSG_TEAM_TUIJIAN, SMSG_TEAM_TUIJIAN);
			Message.register_net_handle(opclient_t.SMSG_VIP_REWARD, SMSG_VIP_REWARD);
			Message.register_net_handle(opclient_t.SMSG_ADVERTISEMENT, SMSG_ADVERTISEMENT);

			Message.register_handle("team_join_msg", TeamJoin);
		}

		// 移除网络消息监听
		public void RemoveMessage () {
			// Mirrors RegisterMessage entry for entry; called from OnDestroy.
			Message.remove_net_handle(opclient_t.ERROR_RECHARGE, ERROR_RECHARGE);
			Message.remove_net_handle(opclient_t.SMSG_RECHARGE, SMSG_RECHARGE);
			Message.remove_net_handle(opclient_t.SMSG_SINGLE_BATTLE, SMSG_SINGLE_BATTLE);
			Message.remove_net_handle(opclient_t.SMSG_POST_LOOK, SMSG_POST_LOOK);
			Message.remove_net_handle(opclient_t.SMSG_TEAM_CREATE, SMSG_TEAM_CREATE);
			Message.remove_net_handle(opclient_t.SMSG_SOCAIL_LOOK, SMSG_SOCAIL_LOOK);
			Message.remove_net_handle(opclient_t.SMSG_TEAM_TUIJIAN, SMSG_TEAM_TUIJIAN);
			Message.remove_net_handle(opclient_t.SMSG_VIP_REWARD, SMSG_VIP_REWARD);
			Message.remove_net_handle(opclient_t.SMSG_ADVERTISEMENT, SMSG_ADVERTISEMENT);

			Message.remove_handle("team_join_msg", TeamJoin);
		}

		/// <summary>
		/// Undoes Awake: removes the fashion display, resets the selection and claim state, removes
		/// the handlers and the "HallPanel" timer, hides the TopPanel shown in Awake, and clears
		/// Instance.
		/// </summary>
		public void OnDestroy () {
			HallScene.Instance.RemoveFashion();
			item_select_id = 0;
			reward_id_ = 0;
			mode_page_ = 0;

			pre_select_item = null;
			// With lua_script_ null, SMSG_CHAT, SMSG_SYS_INFO, ShowTip and AchieveRedSign return
			// without touching destroyed objects.
			lua_script_ = null;

			RemoveMessage();

			timerMgr.RemoveRepeatTimer("HallPanel");
			GUIRoot.HideGUI("TopPanel", true);
			Instance = null;
		}

		#region 服务器消息
		/// <summary>
		/// Any local "team_join_msg" hides the lobby.
		/// </summary>
		public void TeamJoin(s_message message)
        {
			GUIRoot.HideGUI("HallPanel", true);
		}

		/// <summary>
		/// Runs every frame and also from Refresh. Because SMSG_HAS_BATTLE clears
		/// tip_battle_message, each pending notice is handled once.
		/// </summary>
		public void Update () {
			if (tip_battle_message != null)
            {
				SMSG_HAS_BATTLE();
			}
		}



		#endregion


		/// <summary>
		/// Sets the chest button's badge, first turning it off. With no slot opening, the badge
		/// shows if any box_ids entry is non-zero. With a slot opening, it shows once now reaches
		/// box_open_time. On its own, an unopened special box whose count equals the time field of
		/// chest config 201 also turns it on.
		/// </summary>
		public void RefreshChest()
		{
			GameObject tip = chest_btn_.Find("tip").gameObject;
			tip.SetActive(false);

			if (self.player.box_open_slot == 0)
			{
				int box_id = 0;
				// The loop keeps the last non-zero id, but only whether one exists affects the
				// badge.
				for (var i = 0; i < self.player.box_ids.Count; i++)
				{
					if (self.player.box_ids[i] != 0)
					{
						box_id = self.player.box_ids[i];
					}
				}
				if (box_id > 0)
				{
					tip.SetActive(true);
				}
			}
			else
			{
				// A stored time of 0 or less is read as 0, so the check below treats the box as
				// ready.
				if (self.player.box_open_time <= 0)
				{
					self.player.box_open_time = 0;
				}
				if (ulong.Parse(timerMgr.now_string()) >= self.player.box_open_time)
				{
					tip.SetActive(true);
				}
			}
			if (self.player.box_zd_opened == 0)
            {
				var time = Config.get_t_chest(201).time;
				if (self.player.box_zd_num == time)
                {
					tip.SetActive(true);
				}
			}
		}

		// 视频广告
		public void UpdateVideo()
        {
		}

		/// <summary>
		/// Replays stored messages: type_id 1 is rebuilt as player chat, and any other value as a
		/// system line made from the message text alone.
		/// </summary>
		public void InitChatMsg()
        {
			foreach (chat_msg msg in NoticePanel.Instance.GetMsg())
			{
				if (msg.type_id == 1)
				{
					NewMesssage(msg.data);
				}
				else
				{
					NewSysMessage(new smsg_sys_info { text = msg.data.text });
				}
			}
		}
		/// <summary>
		/// Builds one system chat entry from the chat_msg_res_ template under chat_view_. The tip
		/// and region parts are hidden, the title is a script string and the name label holds the
		/// text, with the text label left empty. It then runs the same stacking, auto-scroll and
		/// eviction steps as NewMesssage.
		/// </summary>
		public void NewSysMessage(smsg_sys_info msg)
        {
			GameObject msg_obj = LuaHelper.Instantiate(chat_msg_res_.gameObject);
			msg_obj.transform.parent = chat_view_;
			msg_obj.transform.localScale = Vector3.one;

			GameObject tip = msg_obj.transform.Find("tip").gameObject;
			GameObject region = msg_obj.transform.Find("region").gameObject;
			if (tip.activeSelf)
			{
				tip.SetActive(false);
			}
			if (region.activeSelf)
			{
				region.SetActive(false);
			}

			UILabel title = msg_obj.transform.Find("title").GetComponent<UILabel>();
			title.text = Config.get_t_script_str("HallPanel_003");

			UILabel labelName = msg_obj.transform.Find("name").GetComponent<UILabel>();
			labelName.text = msg.text;
			labelName.transform.localPosition = new Vector3(30, 0, 0);

			UILabel labelText = msg_obj.transform.Find("text").GetComponent<UILabel>();
			labelText.text = "";
			// The text label starts 10 px after the name label's width.
			int label_name_width_ = labelName.transform.GetComponent<UIWidget>().width + 10;
			labelText.transform.localPosition = new Vector3(labelName.transform.localPosition.x + label_name_width_, 7, 0);


			int labelText_h = labelText.transform.GetComponent<UIWidget>().height;

			int labelText_width = labelText.transform.GetComponent<UIWidget>().width;
			labelText_h += 20;

			// The height is stored so that evicting this entry later moves minh_ by the same
			// amount.
			msg_prefab_height[msg_obj] = labelText_h;

			// Each entry sits at the current bottom: with maxh_ 0 it goes to (30, 100), and after
			// a 40-high entry the next goes to (30, 60).
			msg_obj.transform.localPosition = new Vector3(0, -maxh_, 0) + chat_msg_pos;

			UIScrollView scrollView = chat_view_.GetComponent<UIScrollView>();

			// offset_y is the panel's current clip offset. old_bottom and new_bottom are the
			// content bottom, before and after this entry, relative to the view.
			float offset_y = scrollView.panel.clipOffset.y;
			float pre = maxh_;
			maxh_ += labelText_h;
			float old_bottom = pre + offset_y;
			float new_bottom = maxh_ + offset_y;

			// The view follows new text only if the old bottom was in view (16 units of slack) and
			// the new entry goes past it. SpringPanel is turned off first so it cannot pull back.
			// Example: offset 0, maxh_ going from 120 to 160 gives clipOffset.y -20 and
			// localPosition.y 96.
			if (old_bottom <= viewh_ + 16 && new_bottom > viewh_) {
				if (chat_view_.GetComponent<SpringPanel>() != null)
					chat_view_.GetComponent<SpringPanel>().enabled = false;
				scrollView.panel.clipOffset = new Vector2(0, viewh_ - maxh_);
				chat_view_.localPosition = new Vector3(0, maxh_ - viewh_ + 76, 0);

			}
			// New entries go to the front. Past line_, the oldest is destroyed; Destroy takes
			// effect at the end of the frame, so the height lookup that follows still finds it. If
			// the view now sits above the live content (minh_ + offset_y >= 0), it jumps to the
			// top of what remains.
			show_msg_prefabs_.Insert(0, msg_obj);
			msg_obj.SetActive(true);
			if (show_msg_prefabs_.Count > line_)
			{
				GameObject todel = show_msg_prefabs_[show_msg_prefabs_.Count - 1];
				show_msg_prefabs_.RemoveAt(show_msg_prefabs_.Count - 1);
				if (todel != null)
					GameObject.Destroy(todel);
				minh_ += msg_prefab_height[todel];
				if (minh_ + offset_y >= 0)
				{
					if (chat_view_.GetComponent<SpringPanel>() != null)
						chat_view_.GetComponent<SpringPanel>().enabled = false;
					scrollView.panel.clipOffset = new Vector2(0, -minh_);
					chat_view_.localPosition = new Vector3(0, minh_ + 76, 0);
				}
			}
		}
		/// <summary>
		/// Builds a player chat entry: "name:" label tinted by name_color, a region sprite taken
		/// from the region_id config, and the wrapped text. It then follows the same stacking,
		/// scrolling and eviction steps as NewSysMessage, so changes to that logic belong in both
		/// methods.
		/// </summary>
		public void NewMesssage(smsg_chat msg)
        {
			GameObject msg_obj = LuaHelper.Instantiate(chat_msg_res_.gameObject);
			msg_obj.transform.parent = chat_view_;
			msg_obj.transform.localScale = Vector3.one;
			Transform tip = msg_obj.transform.Find("tip");
			UILabel labelName = msg_obj.transform.Find("name").GetComponent<UILabel>();
			UISprite region = msg_obj.transform.Find("region").GetComponent<UISprite>();
			UILabel title = msg_obj.transform.Find("title").GetComponent<UILabel>();

			title.text = Config.get_t_script_str("HallPanel_004");
			labelName.text = msg.player_name + ":";
			region.spriteName = Config.get_t_foregion(msg.region_id).icon;

			IconPanel.InitVipLabel(labelName, msg.name_color);

			// Type 1 shows the tip marker and moves the region and name 31 px right; the text
			// width is cut by 32 further down to match.
			if (msg.type == 1)
			{
				tip.gameObject.SetActive(true);
				region.transform.localPosition = new Vector3(61, -1, 0);
				labelName.transform.localPosition = new Vector3(101, -1, 0);
			}
			else
			{
				tip.gameObject.SetActive(false);
				region.transform.localPosition = new Vector3(30, -1, 0);
				labelName.transform.localPosition = new Vector3(71, -1, 0);
			}

			UILabel labelText = msg_obj.transform.Find("text").GetComponent<UILabel>();

			// ProcessText makes the name label lay out now, so the width read next matches its
			// current text.
			labelName.ProcessText();
			int label_name_width_ = labelName.transform.GetComponent<UIWidget>().width + 10;
			labelText.transform.localPosition = new Vector3(labelName.transform.localPosition.x + label_name_width_, 7, 0);
			UILabel title_label = msg_obj.transform.Find("title").GetComponent<UILabel>();


			/// 计算文本长度

			int line_count = 1;
			int line_start = 0;
			string text = msg.text;

			// Text width left on the line after the name: a name 80 wide gives label_name_width_
			// 90 and max_width 272, or 240 for type 1.
			var max_width = 362 - label_name_width_; //x坐标长度

			if (msg.type == 1) 
            {
				max_width -= 32;
			}

			// overflowWidth caps the label at this width, so longer text wraps onto more lines.
			labelText.overflowWidth = max_width; //消息长度限制

			var chars = new List<string>();
			{
				var text_chars = msg.text.ToCharArray();
				for (var i = 0; i < text_chars.Length; ++i)
				{
					chars.Add(text_chars[i].ToString());
				}
			}
			{
				var char_count = chars.Count;
				// Walks the characters and starts a new counted line at index i whenever the
				// printed width from line_start up to i is more than max_width. Where a "[" is
				// followed by "#" and at least 7 characters fit from i, the width test is skipped.
				for (int i = 0; i < char_count; ++i)
				{
					if (chars[i] == "[" && (i + 7) <= chars.Count && chars[i + 1] == "#")
					{

					}
					else if (NGUIText.CalculatePrintedWidth(labelText.trueTypeFont, labelText.fontSize, text.Substring(line_start, i - line_start)) > max_width)
					{
						line_start = i;
						line_count++;
					}

				}
			}

			// The text is set only after measuring, and the label's own wrapping decides the final
			// layout.
			labelText.text = text;



			labelText.ProcessText();  //此函数用于改变超长后的样式 必须添加
			// Read after ProcessText, so the height includes every wrapped line.
			int labelText_h = labelText.transform.GetComponent<UIWidget>().height;

			int labelText_width = labelText.transform.GetComponent<UIWidget>().width;



			labelText_h += 20;

			msg_prefab_height[msg_obj] = labelText_h;

			// From here the stacking, auto-scroll and eviction steps match NewSysMessage.
			msg_obj.transform.localPosition = new Vector3(0, -maxh_, 0) + chat_msg_pos;



			UIScrollView scrollView = chat_view_.GetComponent<UIScrollView>();
			float offset_y = scrollView.panel.clipOffset.y;
			float pre = maxh_;

			maxh_ += labelText_h;
			float old_bottom = pre + offset_y;
			float new_bottom = maxh_ + offset_y;

			if (old_bottom <= viewh_ + 16 && new_bottom > viewh_) {
				if (chat_view_.GetComponent<SpringPanel>() != null)
					chat_view_.GetComponent<SpringPanel>().enabled = false;
				scrollView.panel.clipOffset = new Vector2(0, viewh_ - maxh_);
				chat_view_.localPosition = new Vector3(0, maxh_ - viewh_ + 76, 0);

			}
			show_msg_prefabs_.Insert(0, msg_obj);
			msg_obj.SetActive(true);
			if (show_msg_prefabs_.Count > line_)
			{
				GameObject todel = show_msg_prefabs_[show_msg_prefabs_.Count - 1];
				show_msg_prefabs_.RemoveAt(show_msg_prefabs_.Count - 1);
				if (todel != null)
					GameObject.Destroy(todel);
				minh_ += msg_prefab_height[todel];
				if (minh_ + offset_y >= 0)
				{
					if (chat_view_.GetComponent<SpringPanel>() != null)
						chat_view_.GetComponent<SpringPanel>().enabled = false;
					scrollView.panel.clipOffset = new Vector2(0, -minh_);
					chat_view_.localPosition = new Vector3(0, minh_ + 76, 0);
				}
			}
		}


		// 顶部提示
		public static void ShowTip () {
			// Static entry point that runs only while the panel is alive. It refreshes the role
			// and achievement counts, clears the six button badges, then turns badges back on from
			// the counts. It also shows the level-up panel once per gained level, or checks
			// achievements instead.
			if (lua_script_ != null)
			{
				if (Instance == null) {
					return;
				}
				self.check_role();
				self.check_achieve();
				//==========================下一优先级==============================
				Instance.role_btn.Find("tip").gameObject.SetActive(false);
				Instance.mail_btn_.Find("tip").gameObject.SetActive(false);
				Instance.achiv_btn.Find("tip").gameObject.SetActive(false);
				Instance.dress_btn_.Find("tip").gameObject.SetActive(false);
				Instance.friend_btn_.Find("tip").gameObject.SetActive(false);
				Instance.vip_btn_.Find("tip").gameObject.SetActive(false);
				//=================================================

				//==========================优先级== 干员升级提示 1==============================
				if (self.is_role_show > 0) {
					Instance.role_btn.Find("tip").gameObject.SetActive(true);
					Instance.role_btn.Find("tip/Label").GetComponent<UILabel>().text = self.is_role_show.ToString();
				}
				//=================================================

				//==========================优先级==邮箱提示 2==============================
				if (self.post_num > 0) {
					Instance.mail_btn_.Find("tip").gameObject.SetActive(true);
					Instance.mail_btn_.Find("tip/Label").GetComponent<UILabel>().text = self.post_num.ToString();
				}
				//=================================================

				//==========================优先级==成就提示 3==============================
				if (self.is_achiv_show > 0) {
					Instance.achiv_btn.Find("tip/Label").GetComponent<UILabel>().text = self.is_achiv_show.ToString();
					Instance.achiv_btn.Find("tip").gameObject.SetActive(true);
				}
				//===================弹出升级 并显示成就=========================
				if (self.player.level > self.old_level) {       //更新新等级开启提示
					
					// old_level is set to the new level right after the panel is shown, so each
					// level gain pops it only once.
					GUIRoot.ShowGUI<LevelUpPanel>("LevelUpPanel", self.old_level, self.player.level, true);
					self.old_level = self.player.level;
				} else {
					AchieveAnimation.Instance.CheckHallAchieve(false);
				}



				//==========================优先级== 好友提示 4==============================
				if (self.apply_num > 0 || self.social_gold == true || self.unread_msg_num > 0) {
					Instance.friend_btn_.Find("tip").gameObject.SetActive(true);
				}
				//=================================================

				//==========================优先级== 任务提示 5==============================
				int task_num = self.check_task_daily_num();
				// The task badge shows the daily task count and is hidden when the count is zero.
				if (task_num > 0) {
					Instance.dress_btn_.Find("tip").gameObject.SetActive(true);
					Instance.dress_btn_.Find("tip/Label").GetComponent<UILabel>().text = task_num.ToString();
				} else {
					Instance.dress_btn_.Find("tip").gameObject.SetActive(false);
				}
				//=================================================

				//==========================优先级== 视屏广告 6==============================

				if (self.player.duobao_num <= 0)
				{  //当前提示 重置为 0
					// Counters below zero are set to 0.
					self.player.duobao_num = 0;
				}
				if (self.player.advertisement_num <= 0)
				{  
					self.player.advertisement_num = 0;
				}
				if (self.player.advertisement_time <= 0)
				{
					self.player.advertisement_time = 0;
				}

				if (self.player.advertisement_num < 5) // 每天五次机会
				{ 
					var now_t = self.player.advertisement_time + 300000; //五分钟
					var time = ulong.Parse(Instance.timerMgr.now_string());
				}
			}
		}


		// 成就获得提示
		public void AchieveRedSign () {
			// Shows the achievement badge only while the panel is alive.
			if (lua_script_ != null)
			{
				achiv_btn.Find("tip").gameObject.SetActive(true);
			}
		}

		// 打开装备界面  
		public void OpenItemPanel () {
			// Opens the support item panel from the bottom-left corner moved by (444, 20); on a
			// 1920x1080 UI, (-960,-540) becomes (-516,-520). InitItemPanel then fills it.
			float half_width = GUIRoot.width / 2;
			float half_height = GUIRoot.height / 2;
			Vector3 pos = new Vector3(-half_width, -half_height, 0);
			Vector3 open_pos = pos - new Vector3(-444, -20, 0);
			GUIRoot.UIEffectScalePos(item_panel_.Find("main_panel").gameObject, true, 0, open_pos);
			InitItemPanel();
		}

		/// <summary>
		/// Hides every pooled icon, then goes through all item ids and keeps only costume items,
		/// reusing pool entries by index and creating the rest. Each icon's inner "icon" child, or
		/// its first child when there is none, is renamed to the item id. The first icon shown is
		/// selected, and the panel is turned on last.
		/// </summary>
		public void InitItemPanel () {


			item_panel_.Find("bg").gameObject.SetActive(true);
			pre_select_item = null;


			int icon_index = 0;
			if (itemList.Count > 0)
			{
				for (var i = 0; i < itemList.Count; i++)
				{
					itemList[i].SetActive(false);
				}
			}
			if (item_view_.GetComponent<SpringPanel>() != null)
				item_view_.GetComponent<SpringPanel>().enabled = false;

			icon_index = 0;

			foreach (int tid in Config.t_item_ids)
			{
				tdic_item item = Config.get_t_item(tid);
				if (item.type != (int)E_ITEMTYPE.E_ITEMTYPE_COSTUME)
				{
					continue;
				}
				GameObject icon;
				if (icon_index < itemList.Count)
				{
					icon = itemList[icon_index];
				}
				else
				{
					string idName = "icon";
					// The click callback passes the clicked object to SelectItem, which reads the
					// item id from that object's name.
					System.Action<GameObject> callback = (GameObject obj) =>
					{
						SelectItem(obj);
					};

					icon = IconPanel.Instance.GetIcon("battle_item_res", new List<object>() { idName, callback },
							   item.icon, item.color, 0);
					itemList.Add(icon);
				}
				icon.transform.parent = item_content_.transform;
				icon.transform.localScale = Vector3.one;
				Transform icon_n = null;
				if (icon.transform.Find("icon"))
				{
					icon_n = icon.transform.Find("icon");
				}
				else
				{
					icon_n = icon.transform.GetChild(0);
				}

				// SelectItem calls int.Parse on this name, so it must stay a bare item id.
				icon_n.name = item.id.ToString();
				if (pre_select_item == null)
				{
					pre_select_item = icon_n.gameObject;
				}
				icon.SetActive(true);
				// Drags on an icon are passed to the item scroll view, so the list scrolls from
				// anywhere.
				icon.GetComponent<UIDragScrollView>().scrollView = item_view_.GetComponent<UIScrollView>();

				icon_index++;
			}

			if (pre_select_item != null)
			{
				SelectItem(pre_select_item);
			}
			
			item_panel_.gameObject.SetActive(true);
		}

		//设置装备选择状态
		public void SelectItem (GameObject obj) {   //选中
            // Turns off the previous highlight (the select_icon sibling under the parent),
            // highlights the new one and parses the item id from obj.name. It fills the name and
            // recoloured description, then copies the parent's first-child sprite and atlas and
            // its frame into the preview.
            if (pre_select_item != null && pre_select_item != obj)
            {
                pre_select_item.transform.parent.Find("select_icon").gameObject.SetActive(false);
			}


			UILabel nameLabel = item_panel_.Find("main_panel/name").GetComponent<UILabel>();
			UILabel descLabel = item_panel_.Find("main_panel/desc").GetComponent<UILabel>();

            obj.transform.parent.Find("select_icon").gameObject.SetActive(true);
			item_select_id = int.Parse(obj.name);

			pre_select_item = obj;


			tdic_item item = Config.get_t_item(item_select_id);

			nameLabel.text = "[bd985b]"+item.name;

			// Three colour tags in the description are swapped for other colours before display.
			var desc = TimeUtil.string_replace(item.desc, "[c2e5ed]", "[ffffff]");
			desc = TimeUtil.string_replace(desc, "[5bd300]", "[ffffff]");
			desc = TimeUtil.string_replace(desc, "[e4ac01]", "[9bff84]");
			descLabel.text = desc;


			// pre_select_item was set to obj just above, so this block runs every time the method
			// gets this far.
			if (pre_select_item != null)
			{
				show_battle_item.Find("icon").GetComponent<UISprite>().atlas = obj.transform.parent.GetChild(0).GetComponent<UISprite>().atlas;
				show_battle_item.Find("icon").GetComponent<UISprite>().spriteName = obj.transform.parent.GetChild(0).GetComponent<UISprite>().spriteName;
				show_battle_item.Find("frame").GetComponent<UISprite>().spriteName = obj.transform.parent.Find("frame").GetComponent<UISprite>().spriteName;
			}
		}
		/// <summary>
		/// Called by the timer 0.2 s after HideItemPanel, so the shrink effect can play before the
		/// panel turns off.
		/// </summary>
		public void CloseItemPanel () {
			item_panel_.gameObject.SetActive(false);
		}


		// 关闭装备界面
		public void HideItemPanel () {
			// Uses the same corner point as OpenItemPanel so the panel shrinks back to where it
			// grew from; the selection is then cleared.
			float half_width = GUIRoot.width / 2;
			float half_height = GUIRoot.height / 2;
			Vector3 pos = new Vector3(-half_width, -half_height, 0);
			Vector3 open_pos = pos - new Vector3(-444, -20, 0);
			GUIRoot.UIEffectScalePos(item_panel_.Find("main_panel").gameObject, false, 0, open_pos);
			timerMgr.AddTimer("HallPanel", CloseItemPanel, 0.2f);

			item_select_id = 0;
			pre_select_item = null;
		}
		

		// 打开月卡界面
		public void OpenVipPanel () {
			InitVipPanel();
		}

		/// <summary>
		/// Builds the month/year card panel. The locals are crossed against the hierarchy: the
		/// vip_m_* locals read the vip_y nodes and the vip_y_* locals read the vip_m nodes. Follow
		/// the path strings. Each side gets a price or days-left line, a button state, reward icons
		/// and a 3D role display.
		/// </summary>
		public void InitVipPanel () {
			Transform vip_m_btn = vip_panel_.Find("main_panel/vip_y_btn");
			Transform vip_y_btn = vip_panel_.Find("main_panel/vip_m_btn");

			Transform vip_y_reward = vip_panel_.Find("main_panel/vip_y/reward_root");
			Transform vip_m_reward = vip_panel_.Find("main_panel/vip_m/reward_root");
			UILabel vip_m_price = vip_panel_.Find("main_panel/vip_y/price").GetComponent<UILabel>();
			UILabel vip_y_price = vip_panel_.Find("main_panel/vip_m/price").GetComponent<UILabel>();
			UILabel vip_m_time = vip_panel_.Find("main_panel/vip_y/time").GetComponent<UILabel>();
			UILabel vip_y_time = vip_panel_.Find("main_panel/vip_m/time").GetComponent<UILabel>();

			// The vip_y node shows the price of recharge 2002 and the vip_m node the price of
			// 2001, which match the cards their buttons buy through VipOperation.
			vip_m_price.text = "$" + Config.get_t_recharge(2002).price;
			vip_y_price.text = "$" + Config.get_t_recharge(2001).price;

			// While the month card runs, the vip_m node hides its price and shows days left. Its
			// button turns green while today's claim is open (yue_reward 0) and gray once claimed;
			// otherwise it shows the buy state.
			if (tonumber(self.player.yue_time) > tonumber(timerMgr.now_string()))
			{
				vip_y_price.text = "";
				ulong count = self.player.yue_time - ulong.Parse(timerMgr.now_string());
				vip_y_time.text = Config.get_t_script_str("HallPanel_005") + TimeUtil.count_time_day(count, 1);
				if (self.player.yue_reward == 0)
				{
					vip_y_btn.GetComponent<UISprite>().spriteName = "b1_green";
					vip_y_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("HallPanel_006");
				}
				else
				{
					vip_y_btn.GetComponent<UISprite>().spriteName = "b1_gray";
					vip_y_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("HallPanel_007");
				}
			}
			else
			{
				vip_y_time.text = "";
				vip_y_btn.GetComponent<UISprite>().spriteName = "b1";
				vip_y_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("HallPanel_008");
			}
			// Same states for the year card on the vip_y node, driven by nian_time and
			// nian_reward.
			if (self.player.nian_time > ulong.Parse(timerMgr.now_string()))
			{
				vip_y_btn.GetComponent<UISprite>().spriteName = "b1_gray";
				vip_m_price.text = "";
				ulong count = self.player.nian_time - ulong.Parse(timerMgr.now_string());
				vip_m_time.text = Config.get_t_script_str("HallPanel_005") + TimeUtil.count_time_day(count, 1);
				if (self.player.nian_reward == 0)
				{
					vip_m_btn.GetComponent<UISprite>().spriteName = "b1_green";
					vip_m_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("HallPanel_006");
				}
				else
				{
					vip_m_btn.GetComponent<UISprite>().spriteName = "b1_gray";
					vip_m_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("HallPanel_007");
				}
			}
			else
			{
				vip_m_time.text = "";
				vip_m_btn.GetComponent<UISprite>().spriteName = "b1_yellow";
				vip_m_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("HallPanel_009");
			}

			// Old reward icons are destroyed before rebuilding. Destroy waits until the end of the
			// frame, so childCount stays the same during the loop.
			if (vip_y_reward.childCount >= 1)
			{ //子物品存在
				for (int i = 0; i < vip_y_reward.childCount; i++)
				{
					GameObject.Destroy(vip_y_reward.GetChild(i).gameObject);
				}
			}

			if (vip_m_reward.childCount >= 1)
			{ //子物品存在
				for (int i = 0; i < vip_m_reward.childCount; i++)
				{
					GameObject.Destroy(vip_m_reward.GetChild(i).gameObject);
				}
			}

			// Item boxes 100301 and 100201 supply the rewards for the vip_y and vip_m nodes. Icons
			// sit at (i-1)*95, so three icons land at -95, 0 and 95.
			List<Rds> nian_rewards = Config.get_t_item_box(100301).rewards;
			List<Rds> yue_rewards = Config.get_t_item_box(100201).rewards;
			for (int i = 0; i < nian_rewards.Count; i++)
			{
				tdic_reward reward = Config.get_t_reward(nian_rewards[i].type, nian_rewards[i].value1);

				GameObject icon = IconPanel.Instance.GetIcon("reward_res", null, reward.icon,
							reward.color, nian_rewards[i].value2);
				// The inner icon is named "type+id", so reward type 1 with id 2 becomes "1+2".
				icon.transform.Find("icon").name = nian_rewards[i].type + "+" + reward.id; ;
				icon.transform.parent = vip_y_reward;
				icon.transform.localPosition = new Vector3((i - 1) * 95, 0, 0);
				icon.transform.localScale = Vector3.one;
				icon.gameObject.SetActive(true);
			}

			for (int i = 0; i < yue_rewards.Count; i++)
			{
				tdic_reward reward = Config.get_t_reward(yue_rewards[i].type, yue_rewards[i].value1);

				GameObject icon = IconPanel.Instance.GetIcon("reward_res", null, reward.icon,
							reward.color, (yue_rewards[i].value2));

				icon.transform.Find("icon").name = yue_rewards[i].type + "+" + reward.id; ;

				icon.transform.parent = vip_m_reward;
				icon.transform.localPosition = new Vector3((i - 1) * 95, 0, 0);
				icon.transform.localScale = Vector3.one;
				icon.gameObject.SetActive(true);
			}

			vip_panel_.gameObject.SetActive(true);

			// Two roles are added to the scene for the card display; HideVipPanel and
			// SMSG_VIP_REWARD remove them through RemoveUIRole.
			var v = new Vector3(-33, -0.55f, -1f);
			HallScene.Instance.AddUIRole(3005, v);

			v = new Vector3(-37, -0.55f, -1f);
			HallScene.Instance.AddUIRole(3006, v, new Vector3(0, 45f, 0));
		}


		// 关闭月卡界面
		public void CloseVipPanel () {
			// Only turns the panel off; HideVipPanel also removes the displayed roles.
			vip_panel_.gameObject.SetActive(false);
		}


		// 关闭月卡界面
		public void HideVipPanel () {
			CloseVipPanel();
			HallScene.Instance.RemoveUIRole();
		}
		// 会员操作  
		public void VipOperation (int mode) {
			// Mode 1 (the vip_m button): with the year card active it only shows a message. With
			// the month card active it claims today's reward once, and otherwise it buys 2001. Any
			// other mode uses the year card: claim when active and unclaimed, or buy 2002.
			if (mode == 1) {
				if (tonumber(self.player.nian_time) > tonumber(timerMgr.now_string()))
				{ //年卡
					GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("HallPanel_010"));
				} else if (tonumber(self.player.yue_time) > tonumber(timerMgr.now_string())) {   // 获取月卡金币
					if (self.player.yue_reward == 0) {
						cmsg_vip_reward message = new cmsg_vip_reward();
						message.type = 1; //升级vip类型 0 首冲 1 甘雨之卡  2 雪霁之卡
						reward_id_ = 1;
						// reward_id_ is set before sending so SMSG_VIP_REWARD knows which claimed
						// flag to set.
						GameTcp.Send<cmsg_vip_reward>(opclient_t.CMSG_VIP_REWARD, message, new List<int>() { 40447 }, "");
					} else {
						GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("HallPanel_011")); // 每日领取
					}
					return;
				} else {
					BuyCard(2001);
				}
			} else {
				if (tonumber(self.player.nian_time) > tonumber(timerMgr.now_string()))
				{
					if (self.player.nian_reward == 0)   // 获取年卡点金
					{
						cmsg_vip_reward message = new cmsg_vip_reward();
						message.type = 2; //升级vip类型 0 首冲 1 甘雨之卡  2 雪霁之卡
						reward_id_ = 2;
						GameTcp.Send<cmsg_vip_reward>(opclient_t.CMSG_VIP_REWARD, message, new List<int>() { 40447 }, "");
					}
					else
					{
						GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("HallPanel_011")); // 每日领取
					}
				} else {
					BuyCard(2002);
				}
			}
		}

		// 购买月卡(2001)/年卡(2002): 平台支付
		public void BuyCard (int id) {
			// Stores the id for SMSG_RECHARGE, then starts the platform payment. The callback
			// passed in sets the id back to 0 and shows a shop message.
			recharge_id_ = id;
			platform._instance.on_game_pay(id, () => {
				recharge_id_ = 0;
				GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("ShopPanel_017"));
			});
		}

		// 打开首充界面
		public void OpenFirstPanel () {
			InitFirstPanel();
		}
		/// <summary>
		/// Sets the first-recharge button to yellow (buy) at 0 or green (claim) at 1; at 2 it keeps
		/// whatever sprite it already has. It then rebuilds the reward icons from item box 1001 and
		/// shows a role.
		/// </summary>
		public void InitFirstPanel () {
			Transform first_reward = first_panel_.Find("main_panel/reward_root");
			Transform first_recharge_btn = first_panel_.Find("main_panel/first_recharge_btn");



			if (self.player.first_recharge == 0)
			{
				first_recharge_btn.GetComponent<UISprite>().spriteName = "b1_yellow";
				first_recharge_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("HallPanel_012");
			}
			else if (self.player.first_recharge == 1)
			{
				first_recharge_btn.GetComponent<UISprite>().spriteName = "b1_green";
				first_recharge_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("HallPanel_013");
			}

			if (first_reward.childCount >= 1)
			{ //子物品存在
				for (int i = 0; i < first_reward.childCount; i++)
				{
					GameObject.Destroy(first_reward.GetChild(i).gameObject);
				}
			}

			List<Rds> rewards = Config.get_t_item_box(1001).rewards;

			int j = 0;

			for (int i = 0; i < rewards.Count; i++)
			{
				// SUIXI-type rewards are skipped, and j counts only placed icons, so skipped
				// entries leave no gap: types [A, SUIXI, B] go to x 0 and 100.
				if (rewards[i].type != (int)E_REWARDTYPE.E_REWARDTYPE_SUIXI)
				{
					tdic_reward cur_reward = Config.get_t_reward(rewards[i].type, rewards[i].value1);

					GameObject icon = IconPanel.Instance.GetIcon("reward_res", null, cur_reward.icon,
							 cur_reward.color, rewards[i].value2);


					icon.transform.Find("icon").name = rewards[i].type + "+" + cur_reward.id;
					icon.transform.parent = first_reward;
					icon.transform.localPosition = new Vector3(j * 100, 0, 0);
					icon.transform.localScale = Vector3.one;
					icon.gameObject.SetActive(true);

					j++;
				}
			}

			first_panel_.gameObject.SetActive(true);

			var position = new Vector3(-33.7f, 0f, 0f);
			HallScene.Instance.AddUIRole(2006, position);
		}

		// 关闭首充界面
		public void CloseFirstPanel () {
			// Only turns the panel off; HideFirstPanel also removes the role added in
			// InitFirstPanel.
			first_panel_.gameObject.SetActive(false);
		}

		// 关闭首充界面
		public void HideFirstPanel () {
			first_panel_.gameObject.SetActive(false);
			HallScene.Instance.RemoveUIRole();
		}
		// 一些临时人物展示
		public void RoleToHall(int type)
        {
			// Type 3 opens the first-recharge panel and type 4 the card panel; other values do
			// nothing.
			if (type == 3)
            {
				OpenFirstPanel();
			}
			else if (type == 4)
			{
				OpenVipPanel();
			}
        }

		// 打开模式面板
		public void OpenModePanel () {
			// Builds the mode cards, sets the two tip texts, turns the panel on and scales it in
			// around the bottom-right corner moved by (-120, 160); on 1920x1080 that is (840,
			// -380).
			InitModePanel();


			SetText(mode_panel_.Find("main_panel/Anchor/tip"), Config.get_t_script_str("HallPanel_014"));
			SetText(mode_panel_.Find("main_panel/Anchor/time_tip"), Config.get_t_script_str("HallPanel_015"));
			
			float half_width = GUIRoot.width / 2;
			float half_height = GUIRoot.height / 2;
			Vector3 pos = new Vector3(half_width, -half_height, 0);
			Vector3 open_pos = pos - new Vector3(120, -160, 0);
			mode_panel_.gameObject.SetActive(true);
			GUIRoot.UIEffectScalePos(mode_panel_.Find("main_panel").gameObject, true, 0, open_pos);
		}


		public void InitModePanel () {
			UISlider pro = mode_panel_.Find("main_panel/Anchor/pro").GetComponent<UISlider>();
			// Progress shows the remaining daily plays out of 3: daily_zd_num 1 gives 0.667 and
			// "2/3", and 3 or more gives 0 and "0/3".
			if (self.player.daily_zd_num >= 3)
			{
				pro.value = 0;
				SetText(mode_panel_.Find("main_panel/Anchor/pro/num"), string.Format("{0}/{1}", 0, 3));
			}
			else
			{
				pro.value = (3 - self.player.daily_zd_num) / 3.0f;
				SetText(mode_panel_.Find("main_panel/Anchor/pro/num"), string.Format("{0}/{1}", (3 - self.player.daily_zd_num), 3));
			}

			Transform mode_view = mode_panel_.Find("main_panel/mode_view");

			GameObject mode_res = mode_panel_.Find("main_panel/mode_res").gameObject;
			mode_res.SetActive(false);
			// Old cards are destroyed and new ones are cloned from mode_res, which stays inactive
			// as a template.
			for (int i = 0; i < mode_view.childCount; i++)
			{ //先删除
				GameObject.Destroy(mode_view.GetChild(i).gameObject);
			}
			mode_view.localPosition = new Vector3(0, 0, 0);
			if (mode_view.GetComponent<SpringPanel>() != null)
				mode_view.GetComponent<SpringPanel>().enabled = false;

			// One card per config entry: index 1 on the left, index 2 on the right, others
			// centred. Only indexes 1 and 2 are turned on. Each card slides in from 100 px right
			// and fades in with a delay of i*0.1+0.1, which is 0.2 s for index 1 and 0.3 s for
			// index 2.
			for (int i = 0; i < Config.t_mode.Count; i++)
			{

				tdic_mode mode = Config.t_mode[i];

				GameObject item = LuaHelper.Instantiate(mode_res);
				item.transform.parent = mode_view;
				if (i==1)
                {
					item.transform.localPosition = new Vector3(-410, 81, 0);
				}
				else if (i == 2)
				{
					item.transform.localPosition = new Vector3(397, 81, 0);
				}
				else
				{
					item.transform.localPosition = new Vector3(0, 81, 0);
				}
				item.transform.localScale = Vector3.one;
				// The card name is its index in Config.t_mode, not mode.id; StartGame and
				// ModeDetail parse it back.
				item.name = i + "";

				item.transform.Find("icon").GetComponent<UISprite>().spriteName = mode.icon;
				item.GetComponent<UISprite>().spriteName = mode.icon + "_bg";
				item.transform.Find("icon_title").GetComponent<UISprite>().spriteName = mode.icon + "_title";
				item.transform.Find("icon_title").GetComponent<UISprite>().MakePixelPerfect();
				item.transform.Find("limit").gameObject.SetActive(false);
				item.transform.Find("lock").gameObject.SetActive(false);
				item.transform.Find("open_time_Label").gameObject.SetActive(mode.id == 1);
				if (mode.id == 1)
				{
					SetText(item.transform.Find("open_time_Label"), Config.get_t_script_str("TeamPanel_022"));
				}
				SetText(item.transform.Find("Label"), mode.name1);
				SetText(item.transform.Find("eng"), mode.name2);
				GameObject off_btn = item.transform.Find("tip").gameObject;

				// A card click goes to StartGame and its tip child to ModeDetail, so the tip is
				// also renamed to the index.
				lua_script_.AddButtonEvent(item, "click", StartGame);
				lua_script_.AddButtonEvent(off_btn, "click", ModeDetail);

				off_btn.name = i + "";
				item.SetActive(i == 1 || i == 2);

				item.GetComponent<UISprite>().alpha = 0;
                Vector3 s_pos = item.transform.localPosition + new Vector3(100, 0, 0);
                LuaHelper.GetTweenManager().Add_Tween_Postion(item, 0.1f, s_pos, item.transform.localPosition, 4, i * 0.1f + 0.1f); 
				LuaHelper.GetTweenManager().Add_Tween_Alpha(item, 0.1f, 0, 1, 4, i * 0.1f + 0.1f);
            }
		}

		public void CountModeSpace () {
			// With width 1920: 960 - 20 - 158 = 782.
			mode_x_space = GUIRoot.width / 2 - 20 - mode_width / 2;
		}

		// 开始游戏
		public void StartGame (GameObject objMode) {
            // Branches on the card's list index: 0 changes game state, 1 sends a free team create
            // request, and 2 opens TeamPanel and hides the lobby only when mode config 1 exists.
            switch (int.Parse(objMode.name))
            {
                case 0:
                    State.ChangeState(GameState.ss_ofbattle);
				break;

				case 1:
					GameTcp.Send(opclient_t.CMSG_TEAM_CREATE, new cmsg_team_create { team_type = (int)TeamCreateType.Free }, new List<int>() { 40308 });
                    break;
                case 2:
					if (Config.get_tdic_mode(1) != null)
                    {
						GUIRoot.ShowGUI<TeamPanel>("TeamPanel");
						GUIRoot.HideGUI("HallPanel", true);
					}
                    break;
                default:
                    break;
            }
		}

		// 关闭模式面板
		public void CloseModePanel () {
			// Deactivation step, run by the timer that HideModePanel sets.
			mode_panel_.gameObject.SetActive(false);

		}

		// 关闭模式面板
		int mode_page_ = 0;
		/// <summary>
		/// Scales the panel back to the same corner point OpenModePanel used, then turns it off
		/// after 0.2 s through CloseModePanel.
		/// </summary>
		public void HideModePanel () {
			mode_page_ = 0;

			float half_width = GUIRoot.width / 2;
			float half_height = GUIRoot.height / 2;
			Vector3 pos = new Vector3(half_width, -half_height, 0);
			Vector3 open_pos = pos - new Vector3(120, -160, 0);
			GUIRoot.UIEffectScalePos(mode_panel_.Find("main_panel").gameObject, false, 0, open_pos);
			timerMgr.AddTimer("HallPanel", CloseModePanel, 0.2f);
		}
		public void ModeDetail (GameObject modeObj) {
			// The tip button's name is the mode's list index, used directly as the Config.t_mode
			// position.
			int id = int.Parse(modeObj.name);
			Transform main_panel = mode_detail_.Find("main_panel");
			UILabel name = main_panel.Find("name").GetComponent<UILabel>();
			UILabel desc = main_panel.Find("desc").GetComponent<UILabel>();
			tdic_mode taget = Config.t_mode[id];


			name.text = taget.name1;
			desc.text = taget.desc;


			GUIRoot.UIEffectScalePos(main_panel.gameObject, true, 1);
			mode_detail_.gameObject.SetActive(true);

		}


		/// <summary>
		/// Turns off gradient and effect and sets a flat gray of 181/255 (about 0.71) on each
		/// channel.
		/// </summary>
		public static void GrayLabel (UILabel label) {
			label.applyGradient = false;
			label.effectStyle = UILabel.Effect.None;
			label.color = new Color(181 / 255f, 181 / 255f, 181 / 255f);
		}

		/// <summary>
		/// Picks the action by button name. Full-screen destinations hide the lobby first; chat,
		/// settings and the overlays open on top of it. The mail and friend buttons only send
		/// requests, and their reply handlers switch screens.
		/// </summary>
		public void Click (GameObject obj) {
			if (obj.name == "item_btn") {
				GUIRoot.HideGUI("HallPanel", true);
				GUIRoot.ShowGUI<ItemPanel>("ItemPanel");
			} else if (obj.name == "dress_btn") {
				GUIRoot.HideGUI("HallPanel", true);
				GUIRoot.ShowGUI<LevelTask>("LevelTask");
			} else if (obj.name == "role_btn") {
				GUIRoot.HideGUI("HallPanel", true);
				GUIRoot.ShowGUI<RolePanel>("RolePanel");
			} else if (obj.name == "chat_btn") {
				GUIRoot.ShowGUI<ChatPanel>("ChatPanel");
			} else if (obj.name == "online_btn") {
                OpenModePanel();
            }
            else if (obj.name == "offline_btn") {

            } else if (obj.name == "shop_btn") {
				GUIRoot.HideGUI("HallPanel", true);
				GUIRoot.ShowGUI<ShopPanel>("ShopPanel");
            } else if (obj.name == "close_btn") {
				HideItemPanel();
			} else if (obj.name == "achiv_btn") {
				GUIRoot.HideGUI("HallPanel", true);
				GUIRoot.ShowGUI<NewAchievePanel>("NewAchievePanel");
			} else if (obj.name == "battle_item_btn") {
				OpenItemPanel();
			}
			else if (obj.name == "mail_btn") {
				GameTcp.Send(opclient_t.CMSG_POST_LOOK, new List<int>() { 40418 });
			} else if (obj.name == "set_btn") {
				GUIRoot.ShowGUI<SetPanel>("SetPanel", 0);
			} else if (obj.name == "friend_btn") {
				GameTcp.Send<cmsg_social_look>(opclient_t.CMSG_SOCAIL_LOOK, new cmsg_social_look { type = 2 }, new List<int> { 40500 });
			} else if (obj.name == "chest_btn") {
				GUIRoot.HideGUI("HallPanel", true);
				GUIRoot.ShowGUI<ChestShowPanel>("ChestShowPanel");
			} else if (obj.name == "mode_close_btn") {
				HideModePanel();
			} else if (obj.name == "mode_detail_close") {
				mode_detail_.gameObject.SetActive(false);
			} else if (obj.name == "vip_close_btn") {
				HideVipPanel();
			} else if (obj.name == "vip_btn") {
				OpenVipPanel();
			} else if (obj.name == "vip_m_btn") {
				// vip_m_btn maps to mode 1 (month card) and vip_y_btn to mode 2 (year card).
				VipOperation(1);
			} else if (obj.name == "vip_y_btn") {
				VipOperation(2);
			} else if (obj.name == "first_close_btn") {
				HideFirstPanel();
			} else if (obj.name == "first_recharge_btn") {
				// Sends the first-recharge claim only when first_recharge is 1, that is, bought
				// but not yet claimed.
				if (self.player.first_recharge != 0 && self.player.first_recharge == 1)
                {
					cmsg_vip_reward message = new cmsg_vip_reward();
					message.type = 0; //升级vip类型 0 首冲 1 甘雨之卡  2 雪霁之卡
					reward_id_ = 0;
					GameTcp.Send<cmsg_vip_reward>(opclient_t.CMSG_VIP_REWARD, message, new List<int>() { 40447 }, "");
				}
			} 
			else if (obj.name == "rank_btn") {
				GUIRoot.HideGUI("HallPanel", true);
				GUIRoot.ShowGUI<RankPanel>("RankPanel");
			}
			else if (obj.name == "nft_reward_btn")
			{
				GUIRoot.HideGUI("HallPanel", true);
				GUIRoot.ShowGUI<NftRewardPanel>("NftRewardPanel");
			}
		}

		public void OnDrag (Vector2 delta) {
			// Horizontal drag distance is handed to the hall scene.
			HallScene.Instance.Roll(delta.x);
		}

		/// <summary>
		/// Runs every 0.1 s from the Awake timer: chest badge, pending battle notice, then the
		/// video hook.
		/// </summary>
		public void Refresh () {
			RefreshChest();
			Update();
			UpdateVideo();
		}

		 public void ShowGongGao()//公告
        {
			// The announcement wins when one exists, has not yet been shown here, and its id is
			// above max_gonggao_id; otherwise the sign-in panel opens if signing is not finished.
			// A single call never shows both.
			if (self.gonggao.Count > 0 && gonggao_time == 0 && tonumber(self.gonggao[0]["id"]) > self.max_gonggao_id)
            {
				gonggao_time++;
				GUIRoot.ShowGUI<SetPanel>("SetPanel", 1, self.gonggao[0]["id"]);
			}
			else
            {
				if (self.player.sign_finish == 0)
                {
					GUIRoot.ShowGUI<SignPanel>("SignPanel");
				}
			}
		}

		public void CheckConnect()
        {
			// When the game socket is down, asks the player and reconnects on confirm.
			if (!GameTcp.Isconnect())
			{
				GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("HallPanel_018"), Config.get_t_script_str("HallPanel_019"), () =>
				{
					GameTcp.ReConnect();
				});
			}
		}

		public void OpenVideo ()
		{
			// Once the cooldown time has passed and ads are initialized, it shows the ad if ready
			// and otherwise asks for the reward straight away; when not initialized it does
			// nothing. Before the cooldown ends it shows the remaining time.
			if (self.player.advertisement_time <= ulong.Parse(timerMgr.now_string()))  //满足时间限制 播放广告
			{

				if (UnityAdsHelper.isInitialized)
				{
					if (UnityAdsHelper.IsReady("rewardedVideo"))
					{
						UnityAdsHelper.ShowAd("rewardedVideo");
					}
					else
					{
						handleFinished();
					}
				}

			}
			else //不满足时间限制
            {
				float time = self.player.advertisement_time - ulong.Parse(timerMgr.now_string()); //还剩时间

				GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.Format(Config.get_t_script_str("HallPanel_028"), TimeUtil.count_time((ulong)time)));
			}
		}

		public void handleFinished()
		{
			// Requests the ad reward; the reply arrives in SMSG_ADVERTISEMENT.
			GameTcp.Send(opclient_t.CMSG_ADVERTISEMENT, new List<int>() { 40451 }, Config.get_t_script_str("HallPanel_025"), 60);
		}
		public void handleSkipped()
		{
			GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("HallPanel_027"));
		}

		#region 网络响应
		/// <summary>
		/// Adds one to the ad count, stamps the time, then grants and shows a fixed local reward of
		/// 20 (type 1, value1 2).
		/// </summary>
		public void SMSG_ADVERTISEMENT(s_net_message message)
		{
			self.player.advertisement_num += 1;
			self.player.advertisement_time = ulong.Parse(timerMgr.now_string());

			var rds = new Rds();
			rds.type = 1;
			rds.value1 = 2;
			rds.value2 = 20;
			rds.value3 = 0;
			self.add_reward(rds);
			GUIRoot.ShowGUI<GainPanel>("GainPanel", rds);
		}

		// 单人对战
		public void SMSG_SINGLE_BATTLE (s_net_message message) {
			// smsg_single_battle is an alias for smsg_multi_battle from the using list. The battle
			// code is stored before the state connection is set up and the battle endpoint
			// connected.
			smsg_single_battle recvMessage = new smsg_single_battle();
			using (MemoryStream ms = new MemoryStream(message.buffer)) {
				recvMessage = Serializer.Deserialize<smsg_single_battle>(ms);
			}
			self.battle_code = recvMessage.code;
			BattleStateTcp.Init(recvMessage.tcp_ip, recvMessage.tcp_port);
			BattleTcp.Connect(recvMessage.udp_ip, recvMessage.udp_port);

		}
		// 组队创建成功
		public void SMSG_TEAM_CREATE (s_net_message message) {
			// Team created: the team goes to TeamPanel and the lobby is hidden.
			smsg_team_create recvMessage = new smsg_team_create();
			using (MemoryStream ms = new MemoryStream(message.buffer)) {
				recvMessage = Serializer.Deserialize<smsg_team_create>(ms);
			}
			NoticePanel.Instance.FiniInvert();
			GUIRoot.ShowGUI<TeamPanel>("TeamPanel", recvMessage.team);
			GUIRoot.HideGUI("HallPanel", true);
		}
		// 战局提示
		public void SMSG_HAS_BATTLE () {
			// Decodes the static pending notice, closes sign-in and settings, sets gonggao_time
			// back to 0 so the announcement can show again, stores the battle code and clears the
			// notice so Update stops. It then asks the player, and confirming runs rebattle.
			smsg_has_battle msg = new smsg_has_battle();
			using (MemoryStream ms = new MemoryStream(tip_battle_message.buffer)) {
				msg = Serializer.Deserialize<smsg_has_battle>(ms);
			}
			GUIRoot.HideGUI("SignPanel", true);
			GUIRoot.HideGUI("SetPanel", true);
			gonggao_time = 0;
			self.battle_code = msg.code;
			tip_battle_message = null;
			GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("HallPanel_021"), Config.get_t_script_str("HallPanel_022"), () =>
			{
				rebattle(msg);
			});
			
		}

		// 重连战局
		void rebattle(smsg_has_battle msg)
		{
			// tip_battle_flag is read when the player confirms, not when the notice arrived; if it
			// is false a second message is shown instead.
			if (tip_battle_flag)
			{
				BattleStateTcp.Init(msg.tcp_ip, msg.tcp_port);
				BattleTcp.Connect(msg.udp_ip, msg.udp_port);
			}
			else {
				GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("HallPanel_020"), Config.get_t_script_str("HallPanel_023"));
			}
		}

		// 聊天消息
		public void SMSG_CHAT (smsg_chat msg) {
			// Chat that arrives while the panel is gone is dropped.
			if (lua_script_ == null) {
				return;
			}
			NewMesssage(msg);
		}

		// 聊天消息
		public void SMSG_SYS_INFO(smsg_sys_info msg)
		{
			// System text that arrives while the panel is gone is dropped.
			if (lua_script_ == null)
			{
				return;
			}
			NewSysMessage(msg);
		}

		public void SMSG_POST_LOOK (s_net_message message) {
			// Mail list reply: the lobby is hidden and MailPanel gets the posts.
			smsg_post_look recvMessage = new smsg_post_look();
			using (MemoryStream ms = new MemoryStream(message.buffer)) {
				recvMessage = Serializer.Deserialize<smsg_post_look>(ms);
			}
			GUIRoot.HideGUI("HallPanel", true);
			GUIRoot.ShowGUI<MailPanel>("MailPanel", recvMessage.posts);

		}

		// 返回好友列表
		public void SMSG_SOCAIL_LOOK (s_net_message message) {
			// The friend list opens in FriendPanel; only the first reply in this panel's life also
			// feeds NoticePanel.
			smsg_social_look recvMessage = new smsg_social_look();
			using (MemoryStream ms = new MemoryStream(message.buffer)) {
				recvMessage = Serializer.Deserialize<smsg_social_look>(ms);
			}
			//好友请求消息
			if (friend_request == 0)
			{
				for (int i = 0; i < recvMessage.socials.Count; i++)
				{
					NoticePanel.Instance.LoadSocialMsg(recvMessage.socials[i]);
				}
				friend_request++;
			}

			GUIRoot.HideGUI("HallPanel", true);
			GUIRoot.ShowGUI<FriendPanel>("FriendPanel", recvMessage.socials);
		}


		public void SMSG_TEAM_TUIJIAN(s_net_message message)
		{


			// Recommended players become social entries: all three guid fields take the player's
			// guid, with level 1, stype 3, gold 50 and a fixed verify text. FriendPanel opens only
			// when the battle socket is not connected and TeamPanel is not shown.
			smsg_team_tuijian recvMessage = new smsg_team_tuijian();
			using (MemoryStream ms = new MemoryStream(message.buffer))
			{
				recvMessage = Serializer.Deserialize<smsg_team_tuijian>(ms);
			}
			List<landaren.social_t> socials = new List<landaren.social_t>();
			for (int i = 0; i < recvMessage.players.Count; i++)
			{
				landaren.social_t social = new landaren.social_t();

				social.guid = recvMessage.players[i].guid;
				social.player_guid = recvMessage.players[i].guid;
				social.target_guid = recvMessage.players[i].guid;
				social.name = recvMessage.players[i].name;
				social.cup = recvMessage.players[i].cup;
				social.avatar = recvMessage.players[i].avatar;
				social.toukuang = recvMessage.players[i].toukuang;
				social.level = 1;
				social.sex = recvMessage.players[i].sex;
				social.stype = 3;
				social.gold = 50;
				social.verify = Config.get_t_script_str("HallPanel_024");




				socials.Add(social);
			}
			if (!BattleTcp.Isconnect() && !GUIRoot.HasGUI("TeamPanel"))
			{//加入战局不加载; 队伍面板的推荐列表不是好友列表
				GUIRoot.HideGUI("HallPanel", true);
				GUIRoot.ShowGUI<FriendPanel>("FriendPanel", socials);
			}
		}

		public void SMSG_VIP_REWARD(s_net_message message)
		{


			// reward_id_ selects which claimed flag to set: 0 first recharge (to 2), 1 month, 2
			// year. Each case removes the displayed role, and the card cases rebuild the card
			// panel, which adds its roles again. The rewards and roles are then applied locally
			// and shown.
			smsg_vip_reward recvMessage = new smsg_vip_reward();
			using (MemoryStream ms = new MemoryStream(message.buffer))
			{
				recvMessage = Serializer.Deserialize<smsg_vip_reward>(ms);
			}
			if (reward_id_ == 0)
            {
				self.player.first_recharge = 2;
				HallScene.Instance.RemoveUIRole();
			}
			else if (reward_id_ == 1)
            {
				self.player.yue_reward = 1;
				HallScene.Instance.RemoveUIRole();
				InitVipPanel();
			}
			else if(reward_id_ == 2)
            {
				self.player.nian_reward = 1;
				HallScene.Instance.RemoveUIRole();
				InitVipPanel();
			}

			//本地显示
			List<Rds> rds_list = self.count_reward(recvMessage.types, recvMessage.value1s, recvMessage.value2s, recvMessage.value3s);

			for (var i = 0; i < rds_list.Count; i++)
			{
				self.add_reward(rds_list[i]);
			}
			for (var i = 0; i < recvMessage.roles.Count; i++)
			{
				self.add_role(recvMessage.roles[i]);
			}
			// With new roles the lobby hides and RoleGetPanel opens with the roles and rewards;
			// otherwise GainPanel opens when there are rewards.
			if (recvMessage.roles.Count > 0)
			{
				GUIRoot.HideGUI("HallPanel", true);
				var panel_list = new string[] { "HallPanel", "TopPanel" };
				GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", recvMessage.roles, panel_list, rds_list);
			}
			else if (rds_list.Count > 0)
            {
				GUIRoot.ShowGUI<GainPanel>("GainPanel", rds_list);
            }
		}
		#endregion

		// 字符串转数字
		public float tonumber (string value) {
			// Parses as float; when parsing throws, it logs the value and returns 0, so callers'
			// comparisons treat bad input as 0.
			try {
				return float.Parse(value);
			} catch (Exception e) {
				Debug.LogError(value + " 不可转换");
				return 0;
			}
		}

		/// <summary>
		/// Casts to int; if the conversion throws, the catch logs the value and returns 0.
		/// </summary>
		public int tonumber(ulong value)
		{
			try
			{
				return (int)value;
			}
			catch (Exception e)
			{
				Debug.LogError(string.Format("{0} 不可转换", value));
				return 0;
			}
		}
	}
}
