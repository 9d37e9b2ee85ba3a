using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using protocol.game;
using landaren;

namespace SHOOTER
{
    /// <summary>
    /// Friend list, blacklist, applications, search and recommendations, gifts, and one-to-one
    /// chat. Lists come from server replies and are redrawn by SelectPage.
    /// </summary>
    public class FriendPanel : BEventListener
	{
        public static FriendPanel Instance;
        /// <summary>
        /// lua_script_ is static and is nulled in OnDestroy. Handlers, including the static
        /// ShowTip, use it to tell whether the panel is alive.
        /// </summary>
        static LuaUIBehaviour lua_script_ = null;
        List<social_t> friend_list_ = new List<social_t>();
        List<social_t> black_list_ = new List<social_t>();
        List<social_t> apply_list_ = new List<social_t>();
        int look_type_; //1 申请  2 好友  3 黑名单
        int cur_page_; //当前好友面板
        Transform social_view_;
        Transform search_view_;
        Transform apply_view_;
        Transform tuijian_view_;
        Transform gift_view_;
        GameObject social_res_;
        GameObject search_res_;
        GameObject apply_res_;
        GameObject gift_res_;
        Transform friend_panel_;
        Transform black_panel_;
        Transform search_panel_;
        Transform apply_panel_;
        Transform tuijian_panel_;
        Transform gift_panel_;
        Transform empty_panel_;
        Transform chat_panel_;
        Transform express_panel_;
        Vector3 view_pos = new Vector3(0, 0, 0);
        Vector3 social_pos = new Vector3(-233, 138, 0);
        List<GameObject> show_msg_prefabs_ = new List<GameObject>();
        Dictionary<GameObject, int> msg_prefab_height = new Dictionary<GameObject, int>();
        Vector3 chat_avatar_other_pos = new Vector3(-88, -20, 0);
        Vector3 chat_avatar_self_pos = new Vector3(82, -20, 0);
        Transform chat_view_;
        GameObject chat_msg_self_res_;
        GameObject chat_msg_other_res_;
        UIInput chat_input_;
        int chat_limit_ = 20;
        int minh_;
        int maxh_;
        int viewh_ = 348;
        int line_ = 30;
        int pre_height;
        int first_height;
        int base_line_width = 190;
        string space = "        ";
        Transform unread_btn_;
        Transform express_root_;
        GameObject express_res_;
        UIInput search_input_;
        Transform friend_btn_;
        Transform black_btn_;
        Transform apply_btn_;
        Transform gift_btn_;
        Transform apply_flag_;
        GameObject pre_social_;
        ulong cur_social_id_;
        Transform cur_gift_social_;
        Transform cur_apply_;
        /// <summary>
        /// Per-friend unread counts are static, so they outlive the panel. Only ClearUnreadList
        /// empties the dictionary.
        /// </summary>
        public static Dictionary<ulong, int> unread_list_ = new Dictionary<ulong, int>();
        Vector3 avatar_pos = new Vector3(50, 0, 0);
        Vector3 cup_pos = new Vector3(135, 0, 0);
        bool black_flag;
        int unread_msg;
        /// <summary>
        /// Indexed by the sflag bits in InitSocialList: 2 when bit 8 is set, 1 when bit 2 is set, 0
        /// otherwise.
        /// </summary>
        List<string> state_font_ = new List<string>
        {
            Config.get_t_script_str("FriendPanel_001"),
            Config.get_t_script_str("FriendPanel_002"),
            Config.get_t_script_str("FriendPanel_003")
        };

		public void Awake()
		{
			Instance = this;
            GUIRoot.UIEffect(gameObject, 0);
            GUIRoot.ShowGUI<BackPanel>("BackPanel", 1);
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            friend_panel_ = transform.Find("friend_panel");
            black_panel_ = transform.Find("black_panel");
            search_panel_ = transform.Find("search_panel");
            apply_panel_ = transform.Find("apply_panel");
            tuijian_panel_ = transform.Find("tuijian_panel");
            gift_panel_ = transform.Find("gift_panel");
            empty_panel_ = transform.Find("empty_panel");
            chat_panel_ = transform.Find("chat_panel");
            express_panel_ = transform.Find("express_panel");
            chat_view_ = chat_panel_.Find("chat_view");
            chat_msg_self_res_ = chat_panel_.Find("chat_msg_self_res").gameObject;
            chat_msg_other_res_ = chat_panel_.Find("chat_msg_other_res").gameObject;
            chat_input_ = chat_panel_.Find("chat_input").GetComponent<UIInput>();
            unread_btn_ = chat_panel_.Find("unread_btn");
            social_view_ = transform.Find("social_view");
            search_view_ = search_panel_.Find("search_view");
            apply_view_ = apply_panel_.Find("apply_view");
            tuijian_view_ = tuijian_panel_.Find("tuijian_view");
            gift_view_ = gift_panel_.Find("gift_view");
            social_res_ = transform.Find("social_res").gameObject;
            search_res_ = search_panel_.Find("search_res").gameObject;
            apply_res_ = apply_panel_.Find("apply_res").gameObject;
            gift_res_ = gift_panel_.Find("gift_res").gameObject;
            express_res_ = express_panel_.Find("express_res").gameObject;
            express_root_ = express_panel_.Find("bg");
            view_pos = social_view_.transform.localPosition;
            search_input_ = search_panel_.Find("search_input").GetComponent<UIInput>();
            friend_btn_ = transform.Find("left_panel/friend_btn");
            black_btn_ = transform.Find("left_panel/black_btn");
            apply_flag_ = apply_panel_.Find("apply_flag");
            GameObject search_btn = friend_panel_.Find("search_btn").gameObject;
            apply_btn_ = friend_panel_.Find("apply_btn");
            GameObject tuijian_btn = friend_panel_.Find("tuijian_btn").gameObject;
            GameObject tuijian_change = tuijian_panel_.Find("change_btn").gameObject;
            GameObject search_begin = search_panel_.Find("search_begin").gameObject;
            gift_btn_ = friend_panel_.Find("gift_btn");
            GameObject get_gift_btn = gift_panel_.Find("get_gift_btn").gameObject;
            GameObject friend_del_btn = friend_panel_.Find("friend_del").gameObject;
            GameObject black_del_btn = black_panel_.Find("black_del").gameObject;
            GameObject clear_btn = black_panel_.Find("clear_btn").gameObject;
            GameObject close_apply = apply_panel_.Find("close_btn").gameObject;
            GameObject close_tuijian = tuijian_panel_.Find("close_btn").gameObject;
            GameObject close_gift = gift_panel_.Find("close_btn").gameObject;
            GameObject close_search = search_panel_.Find("close_btn").gameObject;
            GameObject send_btn = chat_panel_.Find("send_btn").gameObject;
            GameObject express_btn = chat_panel_.Find("express_btn").gameObject;
            lua_script_.AddButtonEvent(friend_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(black_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(search_btn, "click", Click);
            lua_script_.AddButtonEvent(apply_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(tuijian_change, "click", Click);
            lua_script_.AddButtonEvent(search_begin, "click", Click);
            lua_script_.AddButtonEvent(gift_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(get_gift_btn, "click", Click);
            lua_script_.AddButtonEvent(tuijian_btn, "click", Click);
            lua_script_.AddButtonEvent(friend_del_btn, "click", Click);
            lua_script_.AddButtonEvent(black_del_btn, "click", Click);
            lua_script_.AddButtonEvent(clear_btn, "click", Click);
            lua_script_.AddButtonEvent(close_apply, "click", Click);
            lua_script_.AddButtonEvent(close_tuijian, "click", Click);
            lua_script_.AddButtonEvent(close_gift, "click", Click);
            lua_script_.AddButtonEvent(close_search, "click", Click);
            lua_script_.AddButtonEvent(send_btn, "click", Click);
            lua_script_.AddButtonEvent(express_btn, "click", Click);
            lua_script_.AddButtonEvent(unread_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(apply_flag_.gameObject, "click", Click);
            // Clears the unread indicator when a drag ends near the bottom of the chat.
            lua_script_.AddButtonEvent(chat_view_.gameObject, "onDragFinished", obj => OnDragFinished());
            RegisterMessage();
            InitExpressPanel();
            // Starts with every sub-panel hidden and the search view emptied.
            ClosePanel();
            ShowTip();
            InitApplyFlag();
        }

        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_SOCIAL_GIFT, SMSG_SOCIAL_GIFT);
            Message.register_net_handle(opclient_t.SMSG_SOCAIL_LOOK, SMSG_SOCAIL_LOOK);
            Message.register_net_handle(opclient_t.SMSG_SOCIAL_GIFT_GET, SMSG_SOCIAL_GIFT_GET);
            Message.register_net_handle(opclient_t.SMSG_PLAYER_LOOK, SMSG_PLAYER_LOOK);
            Message.register_net_handle(opclient_t.SMSG_SOCIAL_APPLY_FLAG, SMSG_SOCIAL_APPLY_FLAG);
            Message.register_net_handle(opclient_t.SMSG_SOCIAL_TUIJIAN, SMSG_SOCIAL_TUIJIAN);
            Message.register_net_handle(opclient_t.SMSG_SOCIAL_SEARCH, SMSG_SOCIAL_SEARCH);
            Message.register_handle("back_panel_msg", Back);
            Message.register_handle("back_panel_recharge", Recharge);
            Message.register_handle("team_join_msg", TeamJoin);
        }

        public void RemoveMessage()
		{
            Message.remove_net_handle(opclient_t.SMSG_SOCIAL_GIFT, SMSG_SOCIAL_GIFT);
            Message.remove_net_handle(opclient_t.SMSG_SOCAIL_LOOK, SMSG_SOCAIL_LOOK);
            Message.remove_net_handle(opclient_t.SMSG_SOCIAL_GIFT_GET, SMSG_SOCIAL_GIFT_GET);
            Message.remove_net_handle(opclient_t.SMSG_PLAYER_LOOK, SMSG_PLAYER_LOOK);
            Message.remove_net_handle(opclient_t.SMSG_SOCIAL_APPLY_FLAG, SMSG_SOCIAL_APPLY_FLAG);
            Message.remove_net_handle(opclient_t.SMSG_SOCIAL_TUIJIAN, SMSG_SOCIAL_TUIJIAN);
            Message.remove_net_handle(opclient_t.SMSG_SOCIAL_SEARCH, SMSG_SOCIAL_SEARCH);
            Message.remove_handle("back_panel_msg", Back);
            Message.remove_handle("back_panel_recharge", Recharge);
            Message.remove_handle("team_join_msg", TeamJoin);
        }

        public void OnDestroy()
        {
            cur_social_id_ = 0;
            lua_script_ = null;
            friend_list_.Clear();
            black_list_.Clear();
            cur_apply_ = null;
            black_flag = false;
            RemoveMessage();
        }

        public override void OnParam(params object[] parm)
        {
            if (parm.Length == 0)
            {
                return; //从 ZonePanel 返回, 列表不变
            }
            // RankSocial sorts in place and returns the same list, so the caller's list is
            // reordered too.
            friend_list_ = (List<social_t>)parm[0];
            friend_list_ = RankSocial(friend_list_);
            // Order matters. InitChatMsg fills unread_list_ before CountUnreadNum totals it, and
            // SelectPage then draws the per-row unread tips from those counts.
            InitChatMsg();
            CountUnreadNum();
            SelectPage(0);
            CountOnlineNum();
        }

        public void Back(s_message message)
        {
            // Back does nothing while a ZonePanel is present.
            if (GUIRoot.HasGUI("ZonePanel") == false)
            {
                GUIRoot.HideGUI("FriendPanel", true);
                GUIRoot.ShowGUI<HallPanel>("HallPanel");
                GUIRoot.HideGUI("BackPanel", true);
            }
        }

        public void Recharge(s_message message)
        {
            
        }

        public void TeamJoin(s_message message)
        {
            GUIRoot.HideGUI("FriendPanel", true);
        }

        public void SelectPage(int page)
        {
            friend_panel_.gameObject.SetActive(false);
            black_panel_.gameObject.SetActive(false);
            friend_panel_.Find("friend_del").gameObject.SetActive(false);
            black_panel_.Find("black_del").gameObject.SetActive(false);
            friend_btn_.Find("highlight").gameObject.SetActive(false);
            black_btn_.Find("highlight").gameObject.SetActive(false);
            friend_btn_.Find("Label").GetComponent<UILabel>().text = "[7E90A4]" + Config.get_t_script_str("FriendPanel_004");
            black_btn_.Find("Label").GetComponent<UILabel>().text = "[7E90A4]" + Config.get_t_script_str("FriendPanel_005");
            cur_page_ = page;
            if (page == 0)
            {
                friend_btn_.Find("highlight").gameObject.SetActive(true);
                friend_btn_.Find("Label").GetComponent<UILabel>().text = "[E8FCFF]" + Config.get_t_script_str("FriendPanel_004");
                InitSocialList(friend_list_, 0);
                friend_panel_.gameObject.SetActive(true);
            }
            else if (page == 1)
            {
                black_btn_.Find("Label").GetComponent<UILabel>().text = "[E8FCFF]" + Config.get_t_script_str("FriendPanel_005");
                black_btn_.Find("highlight").gameObject.SetActive(true);
                // The blacklist is fetched from the server only on the first visit. The reply
                // calls SelectPage(1) again, which then takes the cached branch because the flag
                // is already set.
                if (black_flag == true)
                {
                    InitSocialList(black_list_, 1);
                    black_panel_.gameObject.SetActive(true);
                }
                else
                {
                    black_flag = true;
                    SocialLook(3);
                }
            }
            ShowTip();
        }

        public void InitSocialList(List<social_t> social_list, int page)
        {
            pre_social_ = null;
            cur_gift_social_ = null;
            GameObject cur_obj = null;
            chat_panel_.gameObject.SetActive(false);
            black_panel_.Find("tip").gameObject.SetActive(false);
            express_panel_.gameObject.SetActive(false);
            // Object.Destroy is deferred to the end of the frame, so childCount stays stable while
            // this loop runs.
            if (social_view_.childCount > 0)
            {
                for (int i = 0; i < social_view_.childCount; i++)
                {
                    UnityEngine.Object.Destroy(social_view_.GetChild(i).gameObject);
                }
                // SpringPanel is disabled and the clip offset and position are reset so the
                // rebuilt list starts at the top.
                if (social_view_.GetComponent<SpringPanel>() != null)
                {
                    social_view_.GetComponent<SpringPanel>().enabled = false;
                }
                social_view_.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
                social_view_.localPosition = view_pos;
            }
            empty_panel_.gameObject.SetActive(false);
            empty_panel_.parent.Find("line").gameObject.SetActive(true);
            // The empty tip replaces the divider line when the list has no entries.
            if (social_list.Count == 0)
            {
                cur_social_id_ = 0;
                if (page == 0)
                {
                    empty_panel_.Find("tip/Label").GetComponent<UILabel>().text = Config.get_t_script_str("FriendPanel_006");
                }
                else if (page == 1)
                {
                    empty_panel_.Find("tip/Label").GetComponent<UILabel>().text = Config.get_t_script_str("FriendPanel_007");
                }
                empty_panel_.gameObject.SetActive(true);
                empty_panel_.parent.Find("line").gameObject.SetActive(false);
            }
            for (int i = 0; i < social_list.Count; i++)
            {
                social_t social = social_list[i];
                GameObject obj = LuaHelper.Instantiate(social_res_);
                obj.transform.parent = social_view_;
                // Rows stack downward from social_pos, 102 units apart.
                obj.transform.localPosition = social_pos - new Vector3(0, 102 * i, 0);
                obj.transform.localScale = Vector3.one;
                UILabel name_label = obj.transform.Find("name").GetComponent<UILabel>();
                UILabel state_label = obj.transform.Find("state").GetComponent<UILabel>();
                UILabel lv_label = obj.transform.Find("lv/Label").GetComponent<UILabel>();
                GameObject gift_btn = obj.transform.Find("gold_btn").gameObject;
                obj.transform.Find("tip").gameObject.SetActive(false);
                int color = NoticePanel.Instance.GetVipNameColor(social);
                name_label.text = social.name;
                IconPanel.InitVipLabel(name_label, color);
                lv_label.text = social.level.ToString();
                // Bit 8 takes precedence over bit 2, whatever the state of bit 2.
                if ((social.sflag & 8) != 0)
                {
                    state_label.text = state_font_[2];
                }
                else if ((social.sflag & 2) != 0)
                {
                    state_label.text = state_font_[1];
                }
                else
                {
                    state_label.text = state_font_[0];
                }
                // The gift button hides when stype is 3 or when send_social_golds reports this
                // guid.
                if (social.stype == 3 || self.send_social_golds(social.target_guid) == true)
                {
                    gift_btn.SetActive(false);
                }
                if (unread_list_.ContainsKey(social.target_guid) == true && unread_list_[social.target_guid] > 0)
                {
                    obj.transform.Find("tip").gameObject.SetActive(true);
                    obj.transform.Find("tip/Label").GetComponent<UILabel>().text = unread_list_[social.target_guid].ToString();
                }
                // Remembers the row of the previously selected friend so the selection survives a
                // rebuild.
                if (social.target_guid == cur_social_id_)
                {
                    cur_obj = obj;
                }
                GameObject cupInf = IconPanel.Instance.GetCupInf(social.cup);
                cupInf.transform.parent = obj.transform;
                cupInf.transform.localPosition = new Vector3(100, 0, 0);
                cupInf.transform.localScale = Vector3.one;
                cupInf.SetActive(true);
                GameObject avatar = AvaIconPanel.Instance.GetAvatarSex("social_res", OpenZonePanel, social.avatar, "", social.toukuang, social.sex);
                avatar.transform.parent = obj.transform;
                avatar.transform.localPosition = avatar_pos;
                avatar.transform.localScale = Vector3.one;
                avatar.SetActive(true);
                // The avatar child is renamed to the guid, which OpenZonePanel parses. The row is
                // also named by guid for ChoseSocial, SendGift and the chat tip lookup.
                avatar.transform.Find("avatar").name = social.target_guid.ToString(); ;
                obj.name = social.target_guid.ToString();
                lua_script_.AddButtonEvent(gift_btn, "click", SendGift);
                lua_script_.AddButtonEvent(obj, "click", ChoseSocial);
                obj.SetActive(true);
            }
            if (cur_obj != null)
            {
                // pre_social_ was reset above, so on the friend page this reloads the chat for the
                // reselected friend.
                ChoseSocial(cur_obj);
                return;
            }
            // With no matching row, the selection is dropped.
            cur_social_id_ = 0;
        }

        public void InitSearchList(int show_type, List<social_t> search_list)
        {
            Transform view = null;
            int init_y = 0;
            Transform panel = null;
            // show_type must be 1 (search) or 2 (recommendations); it picks the view, the first
            // row y, and the panel.
            if (show_type == 1)
            {
                view = search_view_;
                init_y = 50;
                panel = search_panel_;
            }
            else if (show_type == 2)
            {
                view = tuijian_view_;
                init_y = 120;
                panel = tuijian_panel_;
            }
            if (view.childCount > 0)
            {
                for (int i = 0; i < view.childCount; i++)
                {
                    UnityEngine.Object.Destroy(view.GetChild(i).gameObject);
                }
                if (view.GetComponent<SpringPanel>() != null)
                {
                    view.GetComponent<SpringPanel>().enabled = false;
                }
                view.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
                view.localPosition = new Vector3(0, 0, 0);
            }
            panel.Find("empty_tip").gameObject.SetActive(false);
            if (search_list.Count == 0)
            {
                panel.Find("empty_tip").gameObject.SetActive(true);
            }
            for (int i = 0; i < search_list.Count; i++)
            {
                social_t social = search_list[i];
                GameObject obj = LuaHelper.Instantiate(search_res_);
                obj.transform.parent = view;
                // Rows go downward 125 units apart, starting at init_y.
                obj.transform.localPosition = new Vector3(0, init_y - 125 * i, 0);
                obj.transform.localScale = Vector3.one;
                UILabel name_label = obj.transform.Find("name").GetComponent<UILabel>();
                UILabel lv_label = obj.transform.Find("lv/Label").GetComponent<UILabel>();
                GameObject add_btn = obj.transform.Find("add_btn").gameObject;
                GameObject cupInf = IconPanel.Instance.GetCupInf(social.cup);
                int color = NoticePanel.Instance.GetVipNameColor(social);
                name_label.text = social.name;
                IconPanel.InitVipLabel(name_label, color);
                lv_label.text = social.level.ToString();
                cupInf.transform.parent = obj.transform;
                cupInf.transform.localPosition = new Vector3(-130, -25, 0);
                cupInf.transform.localScale = Vector3.one;
                cupInf.SetActive(true);
                GameObject avatar = AvaIconPanel.Instance.GetAvatarSex("avatar_res", OpenZonePanel, social.avatar, "", social.toukuang, social.sex);
                avatar.transform.parent = obj.transform;
                avatar.transform.localPosition = new Vector3(-240, 0, 0);
                avatar.transform.localScale = Vector3.one;
                avatar.SetActive(true);
                avatar.transform.Find("avatar").name = social.target_guid.ToString(); ;
                // The add button carries the guid in its name for AddFriend.
                add_btn.name = social.target_guid.ToString();
                lua_script_.AddButtonEvent(add_btn, "click", AddFriend);
                obj.SetActive(true);
            }
            panel.gameObject.SetActive(true);
        }

        public void InitApplyList(List<social_t> apply_list)
        {
            if (apply_view_.childCount > 0)
            {
                for (int i = 0; i < apply_view_.childCount; i++)
                {
                    UnityEngine.Object.Destroy(apply_view_.GetChild(i).gameObject);
                }
                if (apply_view_.GetComponent<SpringPanel>() != null)
                {
                    apply_view_.GetComponent<SpringPanel>().enabled = false;
                }
                apply_view_.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
                apply_view_.localPosition = new Vector3(0, 0, 0);
            }
            apply_panel_.Find("empty_tip").gameObject.SetActive(false);
            if (apply_list.Count == 0)
            {
                apply_panel_.Find("empty_tip").gameObject.SetActive(true);
            }
            for (int i = 0; i < apply_list.Count; i++)
            {
                social_t social = apply_list[i];
                GameObject obj = LuaHelper.Instantiate(apply_res_);
                obj.transform.parent = apply_view_;
                obj.transform.localPosition = new Vector3(0, 115 - 125 * i, 0);
                obj.transform.localScale = Vector3.one;
                UILabel name_label = obj.transform.Find("name").GetComponent<UILabel>();
                UILabel lv_label = obj.transform.Find("lv/Label").GetComponent<UILabel>();
                UILabel verify_label = obj.transform.Find("verify").GetComponent<UILabel>();
                GameObject ok_btn = obj.transform.Find("ok").gameObject;
                GameObject no_btn = obj.transform.Find("no").gameObject;
                GameObject cupInf = IconPanel.Instance.GetCupInf(social.cup);
                int color = NoticePanel.Instance.GetVipNameColor(social);
                name_label.text = social.name;
                IconPanel.InitVipLabel(name_label, color);
                lv_label.text = social.level.ToString();
                verify_label.text = Config.Format(Config.get_t_script_str("FriendPanel_008"), social.verify);
                // The result tip is filled in by DealApply but shown only once the server reply
                // arrives.
                obj.transform.Find("tip").gameObject.SetActive(false);
                cupInf.transform.parent = obj.transform;
                cupInf.transform.localPosition = new Vector3(-215, 0, 0);
                cupInf.transform.localScale = Vector3.one;
                cupInf.SetActive(true);
                GameObject avatar = AvaIconPanel.Instance.GetAvatarSex("avatar_res", OpenZonePanel, social.avatar, "", social.toukuang, social.sex);
                avatar.transform.parent = obj.transform;
                avatar.transform.localPosition = new Vector3(-325, 0, 0);
                avatar.transform.localScale = Vector3.one;
                avatar.SetActive(true);
                avatar.transform.Find("avatar").name = social.target_guid.ToString();
                lua_script_.AddButtonEvent(ok_btn, "click", DealApply);
                lua_script_.AddButtonEvent(no_btn, "click", DealApply);
                // The row is named by guid, which DealApply reads from the button's parent.
                obj.name = social.target_guid.ToString();
                obj.SetActive(true);
            }
            apply_panel_.gameObject.SetActive(true);
        }

        public void InitGiftList()
        {
            if (gift_view_.childCount > 0)
            {
                for (int i = 0; i < gift_view_.childCount; i++)
                {
                    UnityEngine.Object.Destroy(gift_view_.GetChild(i).gameObject);
                }
                if (gift_view_.GetComponent<SpringPanel>() != null)
                {
                    gift_view_.GetComponent<SpringPanel>().enabled = false;
                }
                gift_view_.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
                gift_view_.localPosition = new Vector3(0, 0, 0);
            }
			gift_panel_.Find("empty_tip").gameObject.SetActive(false);
			gift_panel_.Find("get_gift_btn").GetComponent<UISprite>().spriteName = "b1";
			// A separate counter stacks only the friends with gold, so skipped friends leave no
			// gaps.
			int gift_count = 0;
			for (int i = 0; i < friend_list_.Count; i++)
            {
				social_t social = friend_list_[i];
				if (social.gold > 0)
				{
					GameObject obj = LuaHelper.Instantiate(gift_res_);
					obj.transform.parent = gift_view_;
					obj.transform.localPosition = new Vector3(0, 120 - 125 * gift_count, 0);
					obj.transform.localScale = Vector3.one;
					UILabel name_label = obj.transform.Find("name").GetComponent<UILabel>();
					UILabel lv_label = obj.transform.Find("lv/Label").GetComponent<UILabel>();
					UILabel gold_label = obj.transform.Find("gold").GetComponent<UILabel>();
					GameObject cupInf = IconPanel.Instance.GetCupInf(social.cup);
					int color = NoticePanel.Instance.GetVipNameColor(social);
					name_label.text = social.name;
					IconPanel.InitVipLabel(name_label, color);
					lv_label.text = social.level.ToString();
					gold_label.text = self.font_color[3] + social.gold.ToString();
					cupInf.transform.parent = obj.transform;
					cupInf.transform.localPosition = new Vector3(-130, -25, 0);
					cupInf.transform.localScale = Vector3.one;
					cupInf.SetActive(true);
					GameObject avatar = AvaIconPanel.Instance.GetAvatarSex("avatar_res", null, social.avatar, "", social.toukuang, social.sex);
					avatar.transform.parent = obj.transform;
					avatar.transform.localPosition = new Vector3(-240, 0, 0);
					avatar.transform.localScale = Vector3.one;
					avatar.SetActive(true);
					obj.SetActive(true);
					gift_count++;
				}
			}
			if (gift_count == 0)
			{
				gift_panel_.Find("empty_tip").gameObject.SetActive(true);
				// The collect button is grayed when no friend has gold to give.
				gift_panel_.Find("get_gift_btn").GetComponent<UISprite>().spriteName = "b1_gray";
			}
			gift_panel_.gameObject.SetActive(true);
        }

        public void SocialLook(int type)
        {
            cmsg_social_look cmsg = new cmsg_social_look();
            cmsg.type = type;
            // look_type_ decides how the SMSG_SOCAIL_LOOK reply is read. Only the most recent
            // request's type is kept, so every reply is read with that type.
            look_type_ = type;
            GameTcp.Send<cmsg_social_look>(opclient_t.CMSG_SOCAIL_LOOK, cmsg, new List<int> { 40500 });
        }

        public void ChoseSocial(GameObject obj)
        {
            if (pre_social_ != null)
            {
                pre_social_.transform.GetComponent<UISprite>().spriteName = "nxxt_004";
            }
            cur_social_id_ = ulong.Parse(obj.name);
            // The chat reloads only when a different row is picked on the friend page. Clicking
            // the selected row again keeps the current chat.
            if (cur_page_ == 0 && pre_social_ != obj)
            {
                InitChatPanel();
                friend_panel_.Find("friend_del").gameObject.SetActive(true);
                obj.transform.Find("tip").gameObject.SetActive(false);
            }
            else if (cur_page_ == 1)
            {
                black_panel_.Find("tip").gameObject.SetActive(true);
                black_panel_.Find("black_del").gameObject.SetActive(true);
            }
            pre_social_ = obj;
            obj.transform.GetComponent<UISprite>().spriteName = "nxxt_002";
        }

        public void DelSocial(int page)
        { 
            if (page == 0)
            {
                social_t social = GetSocialGuid(friend_list_, cur_social_id_);
                if (social != null)
                {
                    string str = Config.Format(Config.get_t_script_str("FriendPanel_009"), social.name);
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", str, Config.get_t_script_str("FriendPanel_010"), new Action(() =>
                    {
                        DelFriend();
                    }), Config.get_t_script_str("FriendPanel_011"));
                }
            }
            else if (page == 1)
            {
                social_t social = GetSocialGuid(black_list_, cur_social_id_);
                if (social != null)
                {
                    string str = Config.Format(Config.get_t_script_str("FriendPanel_012"), social.name);
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", str, Config.get_t_script_str("FriendPanel_010"), new Action(() =>
                    {
                        DelBlack();
                    }), Config.get_t_script_str("FriendPanel_011"));
                }
            }
        }

        public void DelFriend()
        {
            cmsg_social_delete cmsg = new cmsg_social_delete();
            cmsg.target_guid = cur_social_id_;
            GameTcp.Send<cmsg_social_delete>(opclient_t.CMSG_SOCIAL_DELETE, cmsg, new List<int> { 40506 });
        }

        public void DelBlack()
        {
            cmsg_social_delete cmsg = new cmsg_social_delete();
            cmsg.target_guid = cur_social_id_;
            GameTcp.Send<cmsg_social_delete>(opclient_t.CMSG_SOCIAL_DELETE, cmsg, new List<int> { 40506 });
        }

        public void SendGift(GameObject obj)
        {
            // At most 10 guids may sit in social_golds before sending is refused.
            if (self.player.social_golds.Count >= 10)
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("FriendPanel_013"));
                return;
            }
            // The row (named by guid) is remembered so SMSG_SOCIAL_GIFT can hide its button and
            // record the guid.
            cur_gift_social_ = obj.transform.parent;
            cmsg_social_gift cmsg = new cmsg_social_gift();
            cmsg.target_guid = ulong.Parse(obj.transform.parent.name);
            cmsg.gold = 5;
            GameTcp.Send<cmsg_social_gift>(opclient_t.CMSG_SOCIAL_GIFT, cmsg, new List<int> { 40505 });
        }

        public void AddFriend(GameObject obj)
        {
            NoticePanel.Instance.InitAddPanel(ulong.Parse(obj.name));
        }

        /// <summary>
        /// This is static, so it works without the panel open. The blacklist is capped at 50
        /// entries.
        /// </summary>
        public static void AddPlayerBlack(player_t player)
        {
            if (self.black_guids.Count >= 50)
            {
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("FriendPanel_014"));
                return;
            }
            cmsg_social_black cmsg = new cmsg_social_black();
            cmsg.target_guid = player.guid;
            GameTcp.Send<cmsg_social_black>(opclient_t.CMSG_SOCIAL_BLACK, cmsg, new List<int> { 40504 });
        }

        public void DealApply(GameObject obj)
        {
            // The row is remembered for the reply handlers, which hide ok/no and reveal the tip
            // text set below.
            cur_apply_ = obj.transform.parent;
            ulong guid = ulong.Parse(obj.transform.parent.name);
            cmsg_social_add cmsg = new cmsg_social_add();
            cmsg.target_guid = guid;
            if (obj.name == "ok")
            {
                // The 50-friend cap is checked only when accepting; refusing is always sent.
                if (self.friend_guids.Count >= 50)
                {
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("FriendPanel_015"), Config.get_t_script_str("FriendPanel_010"));
                    return;
                }
                cmsg.agree = true;
                cur_apply_.Find("tip").GetComponent<UILabel>().text = "[57FC5B]" + Config.get_t_script_str("FriendPanel_017");
            }
            else if (obj.name == "no")
            {
                cmsg.agree = false;
                cur_apply_.Find("tip").GetComponent<UILabel>().text = "[f01c1c]" + Config.get_t_script_str("FriendPanel_016");
            }
            GameTcp.Send<cmsg_social_add>(opclient_t.CMSG_SOCIAL_ADD, cmsg, new List<int> { 40503, 40506 });
        }

        public void ClearBlack()
		{
			cmsg_social_delete cmsg = new cmsg_social_delete();
			// target_guid 0 asks for the whole blacklist to be cleared. SMSG_SOCIAL_DELETE treats
			// 0 the same way.
			cmsg.target_guid = 0;
			GameTcp.Send<cmsg_social_delete>(opclient_t.CMSG_SOCIAL_DELETE, cmsg, new List<int> { 40506 });
		}

		public void ClosePanel()
        {
            search_panel_.gameObject.SetActive(false);
            apply_panel_.gameObject.SetActive(false);
            tuijian_panel_.gameObject.SetActive(false);
            gift_panel_.gameObject.SetActive(false);
            search_input_.value = "";
            cur_apply_ = null;
            search_panel_.Find("empty_tip").gameObject.SetActive(false);
            if (search_view_.childCount > 0)
            {
                for (int i = 0; i < search_view_.childCount; i++)
                {
                    UnityEngine.Object.Destroy(search_view_.GetChild(i).gameObject);
                }
                if (search_view_.GetComponent<SpringPanel>() != null)
                {
                    search_view_.GetComponent<SpringPanel>().enabled = false;
                }
                search_view_.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
                search_view_.localPosition = new Vector3(0, 0, 0);
            }
        }

        /// <summary>
        /// Returns true only when a is offline (bit 2 clear) and b is online, which makes
        /// RankSocial swap them.
        /// </summary>
        bool comps(social_t a, social_t b)
        {
            if (((a.sflag & 2) == 0) && ((b.sflag & 2) != 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bubble sort that moves online entries ahead of offline ones and otherwise keeps the
        /// original order. [off A, on B, off C, on D] becomes [B, D, A, C].
        /// </summary>
        public List<social_t> RankSocial(List<social_t> social_list)
        {
            for (int i = 0; i < social_list.Count; ++i)
            {
                for (int j = 0; j < social_list.Count - i - 1; ++j)
                {
                    if (comps(social_list[j], social_list[j + 1]))
                    {
                        social_t temp = social_list[j + 1];
                        social_list[j + 1] = social_list[j];
                        social_list[j] = temp;
                    }
                }
            }
            return social_list;
        }

        public void InitChatPanel()
        {
            show_msg_prefabs_.Clear();
            msg_prefab_height.Clear();
            pre_height = 0;
            minh_ = 0;
            maxh_ = 0;
            unread_msg = 0;
            express_panel_.gameObject.SetActive(false);
            chat_input_.value = "";
            if (chat_view_.childCount > 0)
            {
                for (int i = 0; i < chat_view_.childCount; i++)
                {
                    UnityEngine.Object.Destroy(chat_view_.GetChild(i).gameObject);
                }
                if (chat_view_.GetComponent<SpringPanel>() != null)
                {
                    chat_view_.GetComponent<SpringPanel>().enabled = false;
                }
                chat_view_.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
                chat_view_.localPosition = new Vector3(226, 0, 0);
            }
            social_t social = GetSocialGuid(friend_list_, cur_social_id_);
            // The global unread total loses this friend's count before that count is zeroed.
            // GetUnreadNum inserts a 0 entry if none exists.
            if (GetUnreadNum(cur_social_id_) > 0)
            {
                self.unread_msg_num -= unread_list_[cur_social_id_];
            }
            if (social != null)
            {
                unread_list_[social.target_guid] = 0;
            }
            ShowTip();
            // cur_social_id_ must name an entry in friend_list_ here; social is dereferenced below
            // without a check.
            NoticePanel.Instance.SaveSocialMsg(social.target_guid);
            chat_panel_.gameObject.SetActive(true);
            List<smsg_chat> msgs = NoticePanel.Instance.GetSocialMsg(social.target_guid);
            // Only the last line_ (30) cached messages are drawn. With 45 messages, indices 15
            // through 44 are shown.
            if (msgs.Count >= line_)
            {
                for (int j = 0; j < line_; j++)
                {
                    smsg_chat msg = msgs[msgs.Count - line_ + j];
                    NewMesssage(msg);
                }
            }
            else
            {
                for (int j = 0; j < msgs.Count; j++)
                {
                    smsg_chat msg = msgs[j];
                    NewMesssage(msg);
                }
            }
        }

        public void CheckLatestMsg()
        {
            if (chat_view_.GetComponent<SpringPanel>() != null)
            {
                chat_view_.GetComponent<SpringPanel>().enabled = false;
            }
            UIScrollView scrollView = chat_view_.GetComponent<UIScrollView>();
            float panel_offset = scrollView.panel.clipOffset.y;
            // This scrolls only when the content is taller than the view, bringing the newest
            // message into sight.
            if (maxh_ + panel_offset > viewh_)
            {
                scrollView.panel.clipOffset = new Vector2(0, viewh_ - maxh_ - pre_height + 86);
                chat_view_.localPosition = new Vector3(226, maxh_ - viewh_ + pre_height - 86, 0);
            }
            unread_msg = 0;
            unread_btn_.gameObject.SetActive(false);
        }

        public void NewMesssage(object msg)
        {
            smsg_chat chat = (smsg_chat)msg;
            GameObject obj = LuaHelper.Instantiate(chat.player_guid == self.player.guid ? chat_msg_self_res_ : chat_msg_other_res_);
            obj.transform.parent = chat_view_;
            obj.transform.localScale = Vector3.one;
            // Each message is placed below the previous one at y = -maxh_. A 40-high text with
            // line_ 30 gives pre_height 70 and advances maxh_ by 70.
            obj.transform.localPosition = new Vector3(0, -maxh_, 0);
            obj.transform.Find("name").GetComponent<UILabel>().text = chat.player_name;
            obj.transform.Find("text").GetComponent<UILabel>().text = chat.text;
            pre_height = obj.transform.Find("text").GetComponent<UIWidget>().height + line_;
            maxh_ += pre_height;
            show_msg_prefabs_.Add(obj);
            obj.SetActive(true);
        }

        public void SendMessage()
        {
            if (chat_input_.value != "")
            {
                // Text containing a newline is refused. The input is cleared in both branches.
                if (chat_input_.value.Contains("\n"))
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("FriendPanel_018"));
                }
                else
                {
                    cmsg_social_chat cmsg = new cmsg_social_chat();
                    cmsg.text = chat_input_.value;
                    cmsg.target_guid = cur_social_id_;
                    // No reply list is given here. The sent text comes back through
                    // SMSG_SOCIAL_CHAT with the player's own guid.
                    GameTcp.Send<cmsg_social_chat>(opclient_t.CMSG_SOCIAL_CHAT, cmsg);
                }
                chat_input_.value = "";
            }
            else
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("FriendPanel_019"));
            }
        }

        public void InitExpressPanel()
        {
            int express_num = 0;
            foreach (KeyValuePair<int, tdic_biaoqing> pair in Config.t_biaoqing)
            {
                express_num++;
            }
            int base_line = express_res_.GetComponent<UIWidget>().width;
            if (express_num > 0)
            {
                // The grid has 6 columns 50 apart, with (n - 1) / 6 + 1 rows by integer division.
                // For 14 expressions and base_line 40: 3 rows give height 2*50 + 40 + 18 = 158 and
                // width 5*50 + 40 + 18 = 308.
                int root_height = (Mathf.CeilToInt((express_num - 1) / 6 + 1) - 1) * 50 + base_line + 18;
                int root_width = 50 * 5 + base_line + 18;
                express_root_.GetComponent<UIWidget>().height = root_height;
                express_root_.GetComponent<UIWidget>().width = root_width;
                // The first cell's centre sits 9 units of padding plus half a cell in from the
                // top-left corner.
                int root_y = root_height - 9 - base_line / 2;
                int root_x = base_line / 2 + 9;
                int index = 0;
                foreach (KeyValuePair<int, tdic_biaoqing> pair in Config.t_biaoqing)
                {
                    tdic_biaoqing biaoqing = pair.Value;
                    GameObject obj = LuaHelper.Instantiate(express_res_);
                    obj.transform.parent = express_root_;
                    // index % 6 gives the column and index / 6 gives the row, which counts
                    // downward from root_y.
                    obj.transform.localPosition = new Vector3(index % 6 * 50 + root_x, -(Mathf.CeilToInt(index / 6) * 50) + root_y, 0);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.GetComponent<UISprite>().spriteName = biaoqing.icon;
                    // The name carries the id, which SelectExpress parses and inserts as "[#id]".
                    obj.name = biaoqing.id.ToString();
                    lua_script_.AddButtonEvent(obj, "click", SelectExpress);
                    obj.SetActive(true);
                    index++;
                }
            }
        }

        public void SelectExpress(GameObject obj)
        {
            int id = int.Parse(obj.name);
            UILabel label = chat_input_.transform.Find("Label").GetComponent<UILabel>();
            // An expression is appended only while the printed width is at most chat_limit_ * 16 -
            // 32 = 288.
            if (NGUIText.CalculatePrintedWidth(label.trueTypeFont, label.fontSize, chat_input_.value.Substring(0, chat_input_.value.Length)) <= chat_limit_ * 16 - 32)
            {
                chat_input_.value = chat_input_.value + "[#" + obj.name + ']';
            }
            express_panel_.gameObject.SetActive(false);
        }

        public void OnDragFinished()
        {
            UIScrollView scrollView = chat_view_.GetComponent<UIScrollView>();
            scrollView.panel.CalculateConstrainOffset(scrollView.bounds.min, scrollView.bounds.max);
            // Being within 50 units of the bottom counts as having seen the latest messages.
            if (scrollView.panel.clipOffset.y < viewh_ - maxh_ + 50)
            {
                unread_msg = 0;
                unread_btn_.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// This can be called while the panel is closed; lua_script_ and Instance are checked
        /// first.
        /// </summary>
        public static void ShowTip()
        {
            if (lua_script_ != null)
            {
                if (Instance == null)
                {
                    return;
                }
                Instance.apply_btn_.Find("tip").gameObject.SetActive(false);
                Instance.gift_btn_.Find("tip").gameObject.SetActive(false);
                Instance.friend_btn_.Find("tip").gameObject.SetActive(false);
                if (self.apply_num > 0)
                {
                    Instance.apply_btn_.Find("tip").gameObject.SetActive(true);
                }
                if (self.social_gold == true)
                {
                    Instance.gift_btn_.Find("tip").gameObject.SetActive(true);
                }
                if (self.unread_msg_num > 0)
                {
                    Instance.friend_btn_.Find("tip/Label").GetComponent<UILabel>().text = self.unread_msg_num.ToString();
					Instance.friend_btn_.Find("tip").gameObject.SetActive(true);
				}
            }
        }

		public void Click(GameObject obj)
        {

            if (obj.name == "friend_btn")
            {
                cur_social_id_ = 0;
                // The friend button always refetches from the server (type 2). The blacklist
                // button uses the cached list after the first fetch.
                SocialLook(2);
            }
            else if (obj.name == "black_btn")
            {
                cur_social_id_ = 0;
                SelectPage(1);
            }
            else if (obj.name == "friend_del")
            {
                DelSocial(0);
            }
            else if (obj.name == "black_del")
            {
                DelSocial(1);
            }
            else if (obj.name == "tuijian_btn")
            {
                GameTcp.Send<List<int>>(opclient_t.CMSG_SOCIAL_TUIJIAN, new List<int> { 40514 });
            }
            else if (obj.name == "change_btn")
            {
                GameTcp.Send<List<int>>(opclient_t.CMSG_SOCIAL_TUIJIAN, new List<int> { 40514 });
            }
            else if (obj.name == "search_btn")
            {
                search_panel_.gameObject.SetActive(true);
            }
            else if (obj.name == "gift_btn")
            {
                ClosePanel();
                InitGiftList();
            }
            else if (obj.name == "get_gift_btn")
            {
                GetAllGift();
            }
            else if (obj.name == "apply_btn")
            {
                SocialLook(1);
            }
            else if (obj.name == "clear_btn")
            {
                if (black_list_.Count > 0)
                {
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("FriendPanel_020"), Config.get_t_script_str("FriendPanel_010"), new Action(() =>
                    {
                        ClearBlack();
                    }), Config.get_t_script_str("FriendPanel_011"));
                }
                else
                {
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("FriendPanel_021"), Config.get_t_script_str("FriendPanel_010"));
                }
            }
            else if (obj.name == "close_btn")
            {
                ClosePanel();
            }
            else if (obj.name == "send_btn")
            {
                SendMessage();
            }
            else if (obj.name == "express_btn")
            {
                if (express_panel_.gameObject.activeInHierarchy)
                {
                    express_panel_.gameObject.SetActive(false);
                }
                else
                {
                    express_panel_.gameObject.SetActive(true);
                }
            }
            else if (obj.name == "unread_btn")
            {
                CheckLatestMsg();
            }
            else if (obj.name == "apply_flag")
            {
                // The reply does not carry the value. SMSG_SOCIAL_APPLY_FLAG flips self.reject
                // once per reply.
                GameTcp.Send<List<int>>(opclient_t.CMSG_SOCIAL_APPLY_FLAG, new List<int> { 40502 });
            }
            else if (obj.name == "search_begin")
            {
                BeginSearch();
            }
        }

        public void BeginSearch()
        {
            if (search_input_.value != "")
            {
                string name = search_input_.value;
                bool name_valid = TimeUtil.IsMatch(name, "^[A-Za-z0-9@_\u4e00-\u9fa5]+$");
                // The length check (4 to 24) runs first, so its message wins when both checks
                // fail.
                if (name.Length > 24 || name.Length < 4)
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("FriendPanel_022"));
                    return;
                }
                if (name_valid == false)
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("FriendPanel_023"));
                    return;
                }
                cmsg_soical_search cmsg = new cmsg_soical_search();
                cmsg.name = search_input_.value;
                GameTcp.Send<cmsg_soical_search>(opclient_t.CMSG_SOCIAL_SEARCH, cmsg, new List<int> { 40515 });
            }
            else
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("FriendPanel_024"));
            }
        }

        public void InitApplyFlag()
        {
            if (self.reject == false)
            {
                apply_flag_.Find("tip").gameObject.SetActive(false);
            }
            else
            {
                apply_flag_.Find("tip").gameObject.SetActive(true);
            }
        }

        public void GetAllGift()
        {
            // social_gold is recomputed from friend_list_. Nothing is sent when no friend has
            // gold.
            CountGoldNum();
            if (self.social_gold == true)
            {
                GameTcp.Send<List<int>>(opclient_t.CMSG_SOCIAL_GIFT_GET, new List<int> { 40507 });
            }
        }

        public void ReceiveGift(smsg_social_gift_receive msg)
        {
            // This only updates the stored gold; nothing is redrawn here.
            if (lua_script_ != null)
            {
                social_t social = GetSocialGuid(friend_list_, msg.target_guid);
                if (social != null)
                {
                    social.gold = msg.gold;
                }
            }
        }

        public void OpenZonePanel(GameObject obj)
        {
            ulong target_guid = ulong.Parse(obj.name);
            // Clicking your own avatar opens ZonePanel from local data. Other players are
            // requested from the server.
            if (self.player.guid == target_guid)
            {
                GUIRoot.HideGUI("FriendPanel", true);
                GUIRoot.ShowGUI<ZonePanel>("ZonePanel", self.player, self.battle_results);
            }
            else
            {
                cmsg_player_look cmsg = new cmsg_player_look();
                cmsg.target_guid = target_guid;
                GameTcp.Send<cmsg_player_look>(opclient_t.CMSG_PLAYER_LOOK, cmsg, new List<int> { 40403 });
            }
        }

        public social_t GetSocialGuid(List<social_t> social_list, ulong target_guid)
        {
            for (int i = 0; i < social_list.Count; i++)
            {
                if (social_list[i].target_guid == target_guid)
                {
                    return social_list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first entry with this guid.
        /// </summary>
        public void RemoveSocialGuid(List<social_t> social_list, ulong target_guid)
        {
            for (int i = 0; i < social_list.Count; i++)
            {
                if (social_list[i].target_guid == target_guid)
                {
                    social_list.RemoveAt(i);
                    break;
                }
            }
        }

        public void RemoveBlack(ulong target_guid)
        {
            if (lua_script_ != null)
            {
                RemoveSocialGuid(black_list_, target_guid);
                if (cur_page_ == 1)
                {
                    SelectPage(1);
                }
            }
        }

        public void AddSocial(social_t social)
        {
            // The 50-friend cap applies even while the panel is closed. The local list is touched
            // only while it is open.
            if (self.friend_guids.Count >= 50)
            {
                return;
            }
            if (lua_script_ != null)
            {
                RemoveSocialGuid(black_list_, social.target_guid);
                for (int i = 0; i < friend_list_.Count; i++)
                {
                    // Duplicates are detected by the guid field.
                    if (friend_list_[i].guid == social.guid)
                    {
                        return;
                    }
                }
                unread_list_[social.target_guid] = 0;
                friend_list_.Add(social);
                friend_list_ = RankSocial(friend_list_);
                SelectPage(cur_page_);
            }
        }

        public void AddBlack(social_t social)
        {
            // A friend's unread count leaves the global total before the guid moves from the
            // friend set to the black set.
            if (self.social_type(social.target_guid) == self.SOCIAL_FRIEND)
            {
                self.unread_msg_num -= GetUnreadNum(social.target_guid);
                unread_list_[social.target_guid] = 0;
            }
            self.del_social_guid((int)social_c.SOCIAL_FRIEND, social.target_guid);
            self.add_social_guid((int)social_c.SOCIAL_BLACK, social.target_guid);
            if (lua_script_ != null)
            {
                RemoveSocialGuid(friend_list_, social.target_guid);
                for (int i = 0; i < black_list_.Count; i++)
                {
                    if (black_list_[i].guid == social.guid)
                    {
                        return;
                    }
                }
                black_list_.Add(social);
                black_list_ = RankSocial(black_list_);
                SelectPage(cur_page_);
                CountOnlineNum();
            }
        }

        public void InitChatMsg()
        {
            for (int i = 0; i < friend_list_.Count; i++)
            {
                // Ordering detail: AddUnreadMsg caps the entry at 30 and adjusts the total before
                // the full count is added. Entry 5 plus 40 gives total -45 + 30 + 40 = +25,
                // matching the 30 cap.
                AddUnreadMsg(friend_list_[i].target_guid, friend_list_[i].msgs.Count);
                self.unread_msg_num += friend_list_[i].msgs.Count;
                if (friend_list_[i].msgs.Count > 0)
                {
                    for (int j = 0; j < friend_list_[i].msgs.Count; j++)
                    {
                        smsg_chat msg = new smsg_chat();
                        msg.time = friend_list_[i].msgtimes[j];
                        msg.text = friend_list_[i].msgs[j];
                        msg.player_name = friend_list_[i].name;
                        msg.player_guid = friend_list_[i].target_guid;
                        msg.sex = friend_list_[i].sex;
                        msg.level = friend_list_[i].level;
                        msg.avatar = friend_list_[i].avatar;
                        msg.toukuang = friend_list_[i].toukuang;
                        msg.name_color = NoticePanel.Instance.GetVipNameColor(friend_list_[i]);
                        NoticePanel.Instance.AddSocialMsg(msg.player_guid, msg); //加入玩家聊天缓存
                    }
                }
                // Server-delivered messages are cleared after being copied into the NoticePanel
                // cache, so a second pass adds nothing.
                friend_list_[i].msgs.Clear();
                friend_list_[i].msgtimes.Clear();
                NoticePanel.Instance.RankSocialMsg(friend_list_[i].target_guid);
            }
        }

        public void AddUnreadMsg(ulong target_guid, int num)
        {
            if (unread_list_.ContainsKey(target_guid) == false)
            {
                unread_list_[target_guid] = 0;
            }
            unread_list_[target_guid] += num;
            // The cap is 30 per friend, and the total drops by the overflow. At 30, one more
            // message nets 0 after the caller's increment.
            if (unread_list_[target_guid] > 30)
            {
                self.unread_msg_num -= unread_list_[target_guid];
                self.unread_msg_num += 30;
                unread_list_[target_guid] = 30;
            }
        }

        public void CountUnreadNum()
        {
            self.unread_msg_num = 0;
            foreach (KeyValuePair<ulong, int> pair in unread_list_)
            {
                self.unread_msg_num += pair.Value;
            }
            // Persisted under "<player guid>_total_unread_num".
            PlayerPrefs.SetString(self.player.guid.ToString() + "_total_unread_num", self.unread_msg_num.ToString());
            PlayerPrefs.Save();
        }

        public int GetUnreadNum(ulong target_guid)
        {
            if (unread_list_.ContainsKey(target_guid) == false)
            {
                // Side effect: a missing guid gets a 0 entry.
                unread_list_[target_guid] = 0;
            }
            return unread_list_[target_guid];
        }

        public static void ClearUnreadList()
        {
            unread_list_.Clear();
        }

        public void CountGoldNum()
        {
            int gold = 0;
            for (int i = 0; i < friend_list_.Count; i++)
            {
                if (friend_list_[i].gold > 0)
                {
                    gold += friend_list_[i].gold;
                }
            }
            if (gold > 0)
            {
                self.social_gold = true;
            }
            else
            {
                self.social_gold = false;
            }
        }

        public void CountOnlineNum()
        {
            int online_num = 0;
            for (int i = 0; i < friend_list_.Count; i++)
            {
                if ((friend_list_[i].sflag & 2) != 0)
                {
                    online_num++;
                }
            }
            friend_panel_.Find("num").GetComponent<UILabel>().text = Config.get_t_script_str("FriendPanel_025") + " " + online_num.ToString() + " / " + friend_list_.Count.ToString();
        }

        //协议
        public void SMSG_SOCIAL_ADD(smsg_social_add msg)
        {
            if (lua_script_ != null)
            {
                AddSocial(msg.social);
                if (cur_apply_ != null)
                {
                    self.apply_num--;
                    // apply_num is floored at 0.
                    if (self.apply_num < 0)
                    {
                        self.apply_num = 0;
                    }
                    cur_apply_.Find("ok").gameObject.SetActive(false);
                    cur_apply_.Find("no").gameObject.SetActive(false);
                    cur_apply_.Find("tip").gameObject.SetActive(true);
                    ShowTip();
                }
                CountOnlineNum();
            }
        }

        public void SMSG_SOCAIL_LOOK(s_net_message message)
        {
            smsg_social_look msg = new smsg_social_look();
            using (var ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_look>(ms);
            }
            if (look_type_ == 3)
            {
                black_list_ = msg.socials;
                black_list_ = RankSocial(black_list_);
                SelectPage(1);
            }
            else if (look_type_ == 1)
            {
                apply_list_ = msg.socials;
                InitApplyList(msg.socials);
            }
            else if (look_type_ == 2)
            {
                friend_list_ = msg.socials;
                friend_list_ = RankSocial(friend_list_);
                SelectPage(0);
                CountOnlineNum();
            }
        }

        public void SMSG_SOCIAL_GIFT(s_net_message message)
        {
            // cur_gift_social_ is set by SendGift and nulled by InitSocialList, so a reply after a
            // list rebuild changes nothing.
            if (cur_gift_social_ != null)
            {
                self.player.social_golds.Add(ulong.Parse(cur_gift_social_.name));
                cur_gift_social_.Find("gold_btn").gameObject.SetActive(false);
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("FriendPanel_026"));
            }
        }

        public void SMSG_SOCIAL_CHAT(smsg_chat msg)
        {
            if (lua_script_ != null)
            {
                // Your own echoed messages and messages from the open chat are drawn. Any other
                // sender only raises unread counts.
                if (msg.player_guid == cur_social_id_ || msg.player_guid == self.player.guid)
                {
                    NewMesssage(msg);
                    if (msg.player_guid == self.player.guid)
                    {
                        NoticePanel.Instance.AddSocialMsg(cur_social_id_, msg);
                        CheckLatestMsg();
                        return;
                    }
                    // When the view is not scrolled near the newest message, the message counts
                    // toward the unread button instead.
                    if (chat_view_.GetComponent<UIScrollView>().panel.clipOffset.y >= viewh_ - maxh_ - pre_height + 80 + pre_height / 3)
                    {
                        unread_msg++;
                        unread_btn_.Find("Label").GetComponent<UILabel>().text = Config.Format(Config.get_t_script_str("FriendPanel_027"), unread_msg);
                        unread_btn_.gameObject.SetActive(true);
                    }
                }
                else
                {
                    AddUnreadMsg(msg.player_guid, 1);
                    self.unread_msg_num++;
                    if (cur_page_ == 0)
                    {
                        // Assumes the sender has a row named by its guid in social_view_.
                        social_view_.Find(msg.player_guid.ToString()).Find("tip").gameObject.SetActive(true);
                        social_view_.Find(msg.player_guid.ToString()).Find("tip/Label").GetComponent<UILabel>().text = unread_list_[msg.player_guid].ToString();
                    }
                    ShowTip();
                }
            }
            else
            {
                AddUnreadMsg(msg.player_guid, 1);
                self.unread_msg_num++;
            }
        }

        public void SMSG_SOCIAL_GIFT_GET(s_net_message message)
        {
            ClosePanel();
            int gold = 0;
            for (int i = 0; i < friend_list_.Count; i++)
            {
                if (friend_list_[i].gold > 0)
                {
                    gold += friend_list_[i].gold;
                    // Each friend's gold is zeroed, so a repeated reply adds nothing.
                    friend_list_[i].gold = 0;
                }
            }
            if (gold > 0)
            {
                self.add_resource((int)Resource_type.RESOURCE_GOLD, gold);
                Rds rds = new Rds();
                rds.type = 1;
                rds.value1 = 1;
                rds.value2 = gold;
                rds.value3 = 0;
                GUIRoot.ShowGUI<GainPanel>("GainPanel", new List<Rds> { rds });
            }
            self.social_gold = false;
            ShowTip();
        }

        public void SMSG_SOCIAL_DELETE(smsg_social_delete msg)
        {
            if (lua_script_ != null)
            {
                // Guid 0 is the clear-all reply to ClearBlack.
                if (msg.target_guid == 0)
                {
                    black_list_ = new List<social_t>();
                    self.black_guids = new List<ulong>();
                    SelectPage(1);
                }
                else if (self.social_type(msg.target_guid) == self.SOCIAL_BLACK)
                {
                    self.del_social_guid((int)social_c.SOCIAL_BLACK, msg.target_guid);
                    RemoveSocialGuid(black_list_, msg.target_guid);
                    black_list_ = RankSocial(black_list_);
                    SelectPage(1);
                }
                else if (msg.target_guid == self.player.guid && cur_apply_ != null)
                {
                    cur_apply_.Find("ok").gameObject.SetActive(false);
                    cur_apply_.Find("no").gameObject.SetActive(false);
                    cur_apply_.Find("tip").gameObject.SetActive(true);
                }
                else if (GetSocialGuid(friend_list_, msg.target_guid) != null)
                {
                    RemoveSocialGuid(friend_list_, msg.target_guid);
                    friend_list_ = RankSocial(friend_list_);
                    CountGoldNum();
                    // The gift list is rebuilt only if it is on screen.
                    if (gift_panel_.gameObject.activeInHierarchy)
                    {
                        InitGiftList();
                    }
                    if (cur_page_ == 0)
                    {
                        SelectPage(0);
                    }
                }
                CountOnlineNum();
                ShowTip();
            }
        }

        public void SMSG_PLAYER_LOOK(s_net_message message)
        {
            smsg_player_look msg = new smsg_player_look();
            using (var ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_player_look>(ms);
            }
            GUIRoot.ShowGUI<ZonePanel>("ZonePanel", msg.player, msg.battle_his, 1);
            GUIRoot.HideGUI("FriendPanel", false);
        }

        public void SMSG_SOCIAL_APPLY_FLAG(s_net_message message)
        {
            if (self.reject == true)
            {
                self.reject = false;
            }
            else
            {
                self.reject = true;
            }
            InitApplyFlag();
        }

        public void SMSG_SOCIAL_STAT(smsg_social_stat msg)
        {
            if (lua_script_ != null)
            {
                if (self.social_type(msg.target_guid) == self.SOCIAL_FRIEND)
                {
                    // Assumes the friend is in friend_list_; social is not checked for null.
                    social_t social = GetSocialGuid(friend_list_, msg.target_guid);
                    social.sflag = msg.stat;
                    friend_list_ = RankSocial(friend_list_);
                    if (cur_page_ == 0)
                    {
                        SelectPage(0);
                    }
                    CountOnlineNum();
                }
                else if (self.social_type(msg.target_guid) == self.SOCIAL_BLACK && black_list_.Count > 0)
                {
                    social_t social = GetSocialGuid(black_list_, msg.target_guid);
                    social.sflag = msg.stat;
                    black_list_ = RankSocial(black_list_);
                    if (cur_page_ == 1)
                    {
                        SelectPage(1);
                    }
                }
            }
        }

        public void SMSG_SOCIAL_SEARCH(s_net_message message)
        {
            smsg_social_look msg = new smsg_social_look();
            using (var ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_look>(ms);
            }
            // The search box is cleared only when results arrive.
            search_input_.value = "";
            InitSearchList(1, msg.socials);
        }

        public void SMSG_SOCIAL_TUIJIAN(s_net_message message)
        {
            smsg_social_look msg = new smsg_social_look();
            using (var ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_look>(ms);
            }
            InitSearchList(2, msg.socials);
        }
    }
}
