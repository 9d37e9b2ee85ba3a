/*
 * Shows a two-tab screen where the player browses avatars or avatar frames in one scrolling grid,
 * inspects one entry and asks the server to equip it. Awake finds the child widgets, wires the
 * buttons, registers message handlers and opens the avatar tab through SelectPage. SelectPage
 * builds one list into the shared avatar_view. Clicking an item goes through SelectAvatar or
 * SelectFrame, which record the choice and fill the detail panel through an InitDetailPanel
 * overload. EquipAvatar sends the request, and the SMSG_ handlers apply the reply and rebuild the
 * grid. The fields panel_state_, select_avatar_id and pre_select_ava_ carry the current tab and
 * selection between these calls.
 */
using UnityEngine;
using System.Collections.Generic;
namespace SHOOTER
{
    public class AvatarPanel : BEventListener
    {
        /// <summary>
        /// Avatar configs that passed the filter in InitAvatarList, in grid order; the list is
        /// cleared and refilled on every rebuild.
        /// </summary>
        List<t_avatar> avatars = new List<t_avatar>();
        private LuaUIBehaviour lua_script_;
        private Transform detail_panel_;
        private Transform avatar_panel_;
        private Transform frame_panel_;
        private UILabel title_label_;
        private Transform avatar_btn_,frame_btn_;

        private Transform avatar_view;

        /// <summary>
        /// Ownership state of an entry; InitDetailPanel picks the equip button text from it, and
        /// lock_state also doubles as the config flag that hides an entry from both lists.
        /// </summary>
        public enum avatar_state
        {
            lock_state = 1,
            have = 2,
            equip = 3
        }
        /// <summary>
        /// Local position of the first grid cell; every other cell is offset from it by space_x_
        /// and space_y_.
        /// </summary>
        Vector3 avatar_pos = new Vector3(-270, 130, 0);
        /// <summary>
        /// Applied to the scroll view's UIPanel clip softness in Awake.
        /// </summary>
        Vector2 view_softness = new Vector2(0, 10);
        /// <summary>
        /// view_pos and view_offset hold the scroll view's starting position and clip offset,
        /// captured in Awake, so that ClearView can scroll the view back to its start.
        /// </summary>
        Vector3 view_pos = Vector3.one;
        Vector2 view_offset = new Vector2(0, 0);
        int space_x_ = 110, space_y_ = 110;

        /// <summary>
        /// 1 when an avatar is selected, 2 when a frame is selected, 0 before any selection;
        /// EquipAvatar and the reply handlers branch on it.
        /// </summary>
        private int panel_state_ = 0;
        /// <summary>
        /// Id of the selected entry; a rebuild of the grid re-selects the item with this id, and 0
        /// lets the first item win.
        /// </summary>
        private int select_avatar_id = 0;
        /// <summary>
        /// Currently highlighted item. On the avatar tab it holds the item's "avatar" child, while
        /// on the frame tab it holds the item root, which matches the different lookups in
        /// SelectAvatar and SelectFrame.
        /// </summary>
        private GameObject pre_select_ava_;
        public void Awake()
        {
            // Child lookups below use fixed hierarchy paths, so renaming a child in the prefab
            // breaks Awake with a null reference.
            GUIRoot.UIEffect(gameObject, 0);
            lua_script_ = this.transform.GetComponent<LuaUIBehaviour>();
            avatar_panel_ = this.transform.Find("avatar_panel");
            frame_panel_ = this.transform.Find("frame_panel");
            detail_panel_ = this.transform.Find("desc_panel");
            title_label_ = this.transform.Find("baseboard/Label").GetComponent<UILabel>();
            avatar_view = this.transform.Find("avatar_view");
            view_pos = avatar_view.localPosition;
            // Snapshot taken before any list is built, so these are the unscrolled values.
            view_offset = avatar_view.GetComponent<UIPanel>().clipOffset;
            avatar_view.GetComponent<UIPanel>().clipSoftness = view_softness;
            avatar_btn_ = transform.Find("left_panel/avatar_btn");
            frame_btn_ = transform.Find("left_panel/frame_btn");
            Transform equip_btn = detail_panel_.Find("equip_btn");
            lua_script_.AddButtonEvent(avatar_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(frame_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(equip_btn.gameObject, "click", EquipAvatar);
            // Handlers must be registered before SelectPage so the first page can already receive
            // equip replies; OnDestroy removes the same handlers.
            RegisterMessage();
            SelectPage(0);
        }
        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_AVATAR_ON, SMSG_AVATAR_ON);
            Message.register_net_handle(opclient_t.SMSG_TOUKUANG_ON, SMSG_TOUKUANG_ON);
            Message.register_handle("back_panel_msg", Back);
            Message.register_handle("back_panel_recharge", Recharge);
            Message.register_handle("team_join_msg", TeamJoin);
        }
        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_AVATAR_ON, SMSG_AVATAR_ON);
            Message.remove_net_handle(opclient_t.SMSG_TOUKUANG_ON, SMSG_TOUKUANG_ON);
            Message.remove_handle("back_panel_msg", Back);
            Message.remove_handle("back_panel_recharge", Recharge);
            Message.remove_handle("team_join_msg", TeamJoin);
        }
        public void OnDestroy()
        {
            panel_state_ = 0;
            select_avatar_id = 0;
            pre_select_ava_ = null;
            avatars.Clear();
            // Unregistering here keeps the message dispatcher from calling handlers on a destroyed
            // panel.
            RemoveMessage();
        }

        public void Back(s_message message)
        {
            // Returns to ZonePanel, passing the cached player and battle results on to it.
            GUIRoot.HideGUI("AvatarPanel");
            GUIRoot.ShowGUI<ZonePanel>("ZonePanel", self.player, self.battle_results);
        }
        public void Recharge(s_message message)
        {

        }
        public void TeamJoin(s_message message)
        {
            GUIRoot.HideGUI("AvatarPanel");
        }
        /// <summary>
        /// Empties the shared scroll view before either list is rebuilt and resets its scroll
        /// position and clip offset to the Awake snapshot.
        /// </summary>
        public void ClearView()
        {
            if (avatar_view.childCount > 0)
            {
                // GameObject.Destroy is deferred to the end of the frame, so childCount stays
                // constant during this loop and every child is visited.
                for (int i = 0; i < avatar_view.childCount; i++)
                {
                    GameObject.Destroy(avatar_view.GetChild(i).gameObject);
                }
                // A SpringPanel left running would keep moving the view away from the position
                // restored just below.
                if (avatar_view.GetComponent<SpringPanel>() != null)
                {
                    avatar_view.GetComponent<SpringPanel>().enabled = false;
                }
                avatar_view.GetComponent<UIPanel>().clipOffset = view_offset;
                avatar_view.localPosition = view_pos;
                // Stale reference to a destroyed item; cleared so the rebuild picks a fresh
                // default selection.
                pre_select_ava_ = null;
            }
        }

        //初始化头像列表
        public void InitAvatarList()
        {
            var res_view = avatar_panel_.Find("avatar_res");
            ClearView();
            avatars.Clear();
            // Keeps only entries with role_id of at least 1000 whose lock_state flag is not
            // avatar_state.lock_state (1); config order is kept.
            for (int i = 0; i < Config.t_avatar_ids.Count; i++)
            {
                t_avatar avatar_temp = Config.get_t_avatar(Config.t_avatar_ids[i]);
                if (avatar_temp.role_id >= 1000 && avatar_temp.lock_state != (int)avatar_state.lock_state)
                {
                    avatars.Add(avatar_temp);
                }
            }

            int size = avatars.Count;
            for (int i = 0; i < size; i++)
            {
                t_avatar avatar_temp = avatars[i];
                // The item comes from AvaIconPanel with SelectAvatar as its click callback, so
                // clicks arrive with the item's "avatar" child.
                GameObject avatar_item = AvaIconPanel.Instance.GetAvatar("avatar_res_mask", SelectAvatar, avatar_temp.id, "", 1);
                // Owned avatars lose the dark mask; unowned ones keep it but stay selectable.
                if (self.has_avatar(avatar_temp.id))
                {
                    avatar_item.transform.Find("mask").gameObject.SetActive(false);
                }
                // The first item is the default selection, and a later item whose id matches
                // select_avatar_id replaces it, so a rebuild keeps the previous choice.
                if (pre_select_ava_ == null)
                {
                    pre_select_ava_ = avatar_item.transform.Find("avatar").gameObject;
                }
                if (select_avatar_id == avatar_temp.id)
                {
                    pre_select_ava_ = avatar_item.transform.Find("avatar").gameObject;
                }
                // The "tip" marker flags the currently equipped avatar.
                if (self.player.avatar_on == avatar_temp.id)
                {
                    avatar_item.transform.Find("tip").gameObject.SetActive(true);
                }
                // SelectAvatar turns the clicked object's name back into the id with int.Parse, so
                // this rename is required.
                avatar_item.transform.Find("avatar").name = avatar_temp.id.ToString();
                avatar_item.transform.parent = avatar_view;
                // Four cells per row; i / 4 is integer division, so CeilToInt gets the row
                // directly. For i = 5 the column is 1 and the row is 1, giving (110, -110, 0) +
                // (-270, 130, 0) = (-160, 20, 0).
                avatar_item.transform.localPosition = new Vector3(i % 4 * space_x_, -(Mathf.CeilToInt(i / 4) * space_y_), 0) + avatar_pos;
                avatar_item.transform.localScale = Vector3.one;
                avatar_item.SetActive(true);
            }
            // Highlights the chosen item and fills the detail panel for it.
            SelectAvatar(pre_select_ava_);
            avatar_panel_.gameObject.SetActive(true);
        }
        //初始化头像框列表
        public void InitFrameList()
        {
            var res_view = frame_panel_.Find("frame_res");
            ClearView();

            List<t_toukuang> frames = new List<t_toukuang>();
            for (int i = 0; i < Config.t_toukuang_ids.Count; i++)
            {
                t_toukuang avatar_temp = Config.get_t_toukuang(Config.t_toukuang_ids[i]);
                if (avatar_temp.lock_state != (int)avatar_state.lock_state)
                {
                    frames.Add(avatar_temp);
                }
            }
            int size = frames.Count;
            for (int i = 0; i < size; i++)
            {
                t_toukuang avatar_temp = frames[i];
                if (avatar_temp.lock_state != (int)avatar_state.lock_state)
                {
                    // Copies the template item from frame_panel_; the copy is reparented into the
                    // shared scroll view below.
                    GameObject frame_item = LuaHelper.Instantiate(res_view.gameObject);
                    // Owned frames hide their "lock" overlay.
                    if (self.has_toukuang(avatar_temp.id))
                    {
                        frame_item.transform.Find("lock").gameObject.SetActive(false);
                    }

                    // Default-then-override selection as in the avatar list, but here the item
                    // root is stored, matching SelectFrame.
                    if (pre_select_ava_ == null)
                    {
                        pre_select_ava_ = frame_item;
                    }
                    if (select_avatar_id == avatar_temp.id)
                    {
                        pre_select_ava_ = frame_item;
                    }
                    if (self.player.toukuang_on == avatar_temp.id)
                    {
                        frame_item.transform.Find("tip").gameObject.SetActive(true);
                    }
                    // The name carries the id for int.Parse in SelectFrame.
                    frame_item.name = avatar_temp.id.ToString();
                    frame_item.transform.GetComponent<UISprite>().spriteName = avatar_temp.icon;
                    frame_item.transform.GetComponent<UISprite>().atlas = IconPanel.Instance.GetAltas(avatar_temp.icon);
                    // Sizes each frame sprite to its source image after the sprite and atlas are
                    // set.
                    frame_item.transform.GetComponent<UISprite>().MakePixelPerfect();
                    frame_item.transform.parent = avatar_view;
                    frame_item.transform.localPosition = new Vector3(i % 4 * space_x_, -(Mathf.CeilToInt(i / 4) * space_y_), 0) + avatar_pos;
                    frame_item.transform.localScale = Vector3.one;
                    // Each copy gets its own click binding because, unlike avatar items, it does
                    // not come with a callback.
                    lua_script_.AddButtonEvent(frame_item, "click", SelectFrame);
                    frame_item.SetActive(true);
                }
            }
            SelectFrame(pre_select_ava_);
            frame_panel_.gameObject.SetActive(true);
        }

        //初始化详细页面
        public void InitDetailPanel(t_avatar avatar_temp, int type)
        {
            Transform avatar_icon = detail_panel_.Find("avatar_icon");
            Transform toukuang_icon = detail_panel_.Find("frame_icon");
            UISprite equip_btn = detail_panel_.Find("equip_btn").GetComponent<UISprite>();
            UILabel equip_btn_lab = detail_panel_.Find("equip_btn/Label").GetComponent<UILabel>();
            UILabel role_name = detail_panel_.Find("name").GetComponent<UILabel>();
            UILabel role_desc = detail_panel_.Find("desc").GetComponent<UILabel>();
            // Both icons are hidden first, so only the one for this type ends up visible.
            avatar_icon.gameObject.SetActive(false);
            toukuang_icon.gameObject.SetActive(false);

            UISprite icon;
            UILabel gain_desc = detail_panel_.Find("gain_desc").GetComponent<UILabel>();

            // Equipped if owned and matching the player's current id, owned otherwise if self
            // reports it, else locked.
            int state = 0;
            if (type == 1)
            {
                icon = avatar_icon.GetComponent<UISprite>();
                avatar_icon.gameObject.SetActive(true);
                if (self.has_avatar(avatar_temp.id))
                {
                    if (avatar_temp.id == self.player.avatar_on)
                    {
                        state = (int)avatar_state.equip;
                    }
                    else
                        state = (int)avatar_state.have;
                }
                else
                    state = (int)avatar_state.lock_state;
            }
            else
            {
                icon = toukuang_icon.GetComponent<UISprite>();
                toukuang_icon.gameObject.SetActive(true);
                if (self.has_toukuang(avatar_temp.id))
                {
                    if (avatar_temp.id == self.player.toukuang_on)
                    {
                        state = (int)avatar_state.equip;
                    }
                    else
                        state = (int)avatar_state.have;
                }
                else
                    state = (int)avatar_state.lock_state;
            }
            // Gray is the default, so only the owned-but-not-equipped state shows the active "b1"
            // sprite.
            equip_btn.spriteName = "b1_gray";
            // Cleared so text from the previous selection does not remain; only the locked state
            // puts desc2 here.
            gain_desc.text = "";
            if (state == (int)avatar_state.equip)
            {
                equip_btn_lab.text = Config.get_t_script_str("AvatarPanel_001");
            }
            else if (state == (int)avatar_state.lock_state)
            {
                equip_btn_lab.text = Config.get_t_script_str("AvatarPanel_002");
                gain_desc.text = avatar_temp.desc2;
            }
            else if (state == (int)avatar_state.have)
            {
                equip_btn_lab.text = Config.get_t_script_str("AvatarPanel_003");
                equip_btn.spriteName = "b1";
            }
            // For id 201, while yue_time is later than the timer's current value parsed as ulong,
            // the label shows the remaining difference formatted by TimeUtil.count_time_day. For
            // example, 1000 against 400 passes 600.
            if (avatar_temp.id == 201 && self.player.yue_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()))
            {
                ulong time = self.player.yue_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                gain_desc.text = Config.get_t_script_str("AvatarPanel_004") + TimeUtil.count_time_day(time);

            }
            // Runs after the yue_time check, so for id 201 an active nian_time replaces that text.
            if (avatar_temp.id == 202 || avatar_temp.id == 201)
            {
                if (self.player.nian_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()))
                {
                    ulong time = self.player.nian_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                    gain_desc.text = Config.get_t_script_str("AvatarPanel_004") + TimeUtil.count_time_day(time);
                }
            }


            role_desc.text = avatar_temp.desc1;
            role_name.text = avatar_temp.name;
            IconPanel.InitQualityLabel(role_name, avatar_temp.color);
            icon.atlas = IconPanel.Instance.GetAltas(avatar_temp.icon);
            icon.spriteName = avatar_temp.icon;
            // Only frame icons are resized to their native size; the avatar icon keeps its widget
            // size.
            if (type == 2)
            {
                icon.MakePixelPerfect();
            }
            detail_panel_.gameObject.SetActive(true);
        }

        /// <summary>
        /// Same steps as the t_avatar overload, reading the same fields from a frame config;
        /// SelectFrame and SMSG_TOUKUANG_ON call it with type 2.
        /// </summary>
        public void InitDetailPanel(t_toukuang avatar_temp, int type)
        {
            Transform avatar_icon = detail_panel_.Find("avatar_icon");
            Transform toukuang_icon = detail_panel_.Find("frame_icon");
            UISprite equip_btn = detail_panel_.Find("equip_btn").GetComponent<UISprite>();
            UILabel equip_btn_lab = detail_panel_.Find("equip_btn/Label").GetComponent<UILabel>();
            UILabel role_name = detail_panel_.Find("name").GetComponent<UILabel>();
            UILabel role_desc = detail_panel_.Find("desc").GetComponent<UILabel>();
            avatar_icon.gameObject.SetActive(false);
            toukuang_icon.gameObject.SetActive(false);

            UISprite icon;
            UILabel gain_desc = detail_panel_.Find("gain_desc").GetComponent<UILabel>();

            int state = 0;
            if (type == 1)
            {
                icon = avatar_icon.GetComponent<UISprite>();
                avatar_icon.gameObject.SetActive(true);
                if (self.has_avatar(avatar_temp.id))
                {
                    if (avatar_temp.id == self.player.avatar_on)
                    {
                        state = (int)avatar_state.equip;
                    }
                    else
                        state = (int)avatar_state.have;
                }
                else
                    state = (int)avatar_state.lock_state;
            }
            else
            {
                icon = toukuang_icon.GetComponent<UISprite>();
                toukuang_icon.gameObject.SetActive(true);
                if (self.has_toukuang(avatar_temp.id))
                {
                    if (avatar_temp.id == self.player.toukuang_on)
                    {
                        state = (int)avatar_state.equip;
                    }
                    else
                        state = (int)avatar_state.have;
                }
                else
                    state = (int)avatar_state.lock_state;
            }
            // Gray by default; only the owned-but-not-equipped state gets the active "b1" sprite.
            equip_btn.spriteName = "b1_gray";
            gain_desc.text = "";
            if (state == (int)avatar_state.equip)
            {
                equip_btn_lab.text = Config.get_t_script_str("AvatarPanel_001");
            }
            else if (state == (int)avatar_state.lock_state)
            {
                equip_btn_lab.text = Config.get_t_script_str("AvatarPanel_002");
                gain_desc.text = avatar_temp.desc2;
            }
            else if (state == (int)avatar_state.have)
            {
                equip_btn_lab.text = Config.get_t_script_str("AvatarPanel_003");
                equip_btn.spriteName = "b1";
            }
            // The remaining-time text for ids 201 and 202 follows the same yue_time and nian_time
            // rules as the avatar overload, with nian_time checked last.
            if (avatar_temp.id == 201 && self.player.yue_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()))
            {
                ulong time = self.player.yue_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                gain_desc.text = Config.get_t_script_str("AvatarPanel_004") + TimeUtil.count_time_day(time);

            }
            if (avatar_temp.id == 202 || avatar_temp.id == 201)
            {
                if (self.player.nian_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()))
                {
                    ulong time = self.player.nian_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
                    gain_desc.text = Config.get_t_script_str("AvatarPanel_004") + TimeUtil.count_time_day(time);
                }
            }


            role_desc.text = avatar_temp.desc1;
            role_name.text = avatar_temp.name;
            IconPanel.InitQualityLabel(role_name, avatar_temp.color);
            icon.atlas = IconPanel.Instance.GetAltas(avatar_temp.icon);
            icon.spriteName = avatar_temp.icon;
            // Type 2 resizes the frame icon to its native size, as in the avatar overload.
            if (type == 2)
            {
                icon.MakePixelPerfect();
            }
            detail_panel_.gameObject.SetActive(true);
        }
        /// <summary>
        /// Shared handler for both tab buttons, told apart by the GameObject names set in the
        /// hierarchy.
        /// </summary>
        public void Click(GameObject obj)
        {
            if (obj.name == "avatar_btn")
            {
                SelectPage(0);
            }
            else if (obj.name == "frame_btn")
            {
                SelectPage(1);
            }
        }

        /// <summary>
        /// Resets both tabs to the unselected NGUI color tag and clears the selection so the new
        /// list defaults to its first item. It then builds the requested page, 0 for avatars and 1
        /// for frames. Any other value leaves all three panels hidden.
        /// </summary>
        public void SelectPage(int page)
        {
            avatar_panel_.gameObject.SetActive(false);
            frame_panel_.gameObject.SetActive(false);
            detail_panel_.gameObject.SetActive(false);
            avatar_btn_.Find("highlight").gameObject.SetActive(false);
            frame_btn_.Find("highlight").gameObject.SetActive(false);
            avatar_btn_.Find("Label").GetComponent<UILabel>().text = "[7E90A4]" + Config.get_t_script_str("AvatarPanel_005");
            frame_btn_.Find("Label").GetComponent<UILabel>().text = "[7E90A4]" + Config.get_t_script_str("AvatarPanel_006");
            // The panels hidden above are shown again by the Init*List methods at the end of their
            // build.
            pre_select_ava_ = null;
            select_avatar_id = 0;
            if (page == 0)
            {
                InitAvatarList();
                title_label_.text = Config.get_t_script_str("AvatarPanel_005");
                avatar_btn_.Find("highlight").gameObject.SetActive(true);
                avatar_btn_.Find("Label").GetComponent<UILabel>().text = "[E8FCFF]" + Config.get_t_script_str("AvatarPanel_005");
            }
            else if (page == 1)
            {
                InitFrameList();
                title_label_.text = Config.get_t_script_str("AvatarPanel_006");
                frame_btn_.Find("highlight").gameObject.SetActive(true);
                frame_btn_.Find("Label").GetComponent<UILabel>().text = "[E8FCFF]" + Config.get_t_script_str("AvatarPanel_006");
            }
        }
        /// <summary>
        /// Receives an item's "avatar" child, so the "select" highlight is on its parent. The
        /// previous highlight is turned off before the new one is turned on.
        /// </summary>
        public void SelectAvatar(GameObject obj)
        {
            if (pre_select_ava_ != null)
            {
                pre_select_ava_.transform.parent.Find("select").gameObject.SetActive(false);
            }
            pre_select_ava_ = obj;
            obj.transform.parent.Find("select").gameObject.SetActive(true);
            panel_state_ = 1;
            // Parses the id that InitAvatarList wrote into the object name.
            select_avatar_id = int.Parse(obj.name);
            t_avatar avatar_temp = Config.get_t_avatar(select_avatar_id);
            InitDetailPanel(avatar_temp, 1);
        }
        /// <summary>
        /// Receives the frame item root itself, so "select" is a direct child here, unlike in
        /// SelectAvatar.
        /// </summary>
        public void SelectFrame(GameObject obj)
        {
            if (pre_select_ava_ != null)
            {
                pre_select_ava_.transform.Find("select").gameObject.SetActive(false);
            }
            pre_select_ava_ = obj;
            obj.transform.Find("select").gameObject.SetActive(true);
            // Marks the frame tab as the target for EquipAvatar and the reply handler.
            panel_state_ = 2;
            select_avatar_id = int.Parse(obj.name);
            t_toukuang avatar_temp = Config.get_t_toukuang(select_avatar_id);
            InitDetailPanel(avatar_temp, 2);
        }
        /// <summary>
        /// Handler for the detail panel's equip button. It shows a message for an item that is not
        /// owned or is already equipped. Otherwise it sends the equip request with the response
        /// opcode to wait for. With panel_state_ 0 it does nothing.
        /// </summary>
        public void EquipAvatar(GameObject obj)
        {
            if (panel_state_ == 1)
            {
                if (self.has_avatar(select_avatar_id))
                {
                    if (self.player.avatar_on == select_avatar_id)
                    {
                        GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("AvatarPanel_008"));
                        return;
                    }
                    else
                    {
                        protocol.game.cmsg_avatar_on req = new protocol.game.cmsg_avatar_on();
                        req.id = select_avatar_id;
                        // The player's equipped id is not changed here; SMSG_AVATAR_ON sets it
                        // when the reply arrives.
                        GameTcp.Send(opclient_t.CMSG_AVATAR_ON, req, new List<int> { (int)opclient_t.SMSG_AVATAR_ON });
                    }
                }
                else
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("AvatarPanel_007"));
                    return;
                }

            }
            else if (panel_state_ == 2)
            {
                if (self.has_toukuang(select_avatar_id))
                {
                    if (self.player.toukuang_on == select_avatar_id)
                    {
                        GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("AvatarPanel_008"));
                        return;
                    }
                    else
                    {
                        protocol.game.cmsg_toukuang_on req = new protocol.game.cmsg_toukuang_on();
                        req.id = select_avatar_id;
                        // As with avatars, toukuang_on is updated only in SMSG_TOUKUANG_ON.
                        GameTcp.Send(opclient_t.CMSG_TOUKUANG_ON, req, new List<int> { (int)opclient_t.SMSG_TOUKUANG_ON });

                    }
                }
                else
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("AvatarPanel_009"));
                    return;
                }

            }
        }
        /// <summary>
        /// Applies a successful avatar equip. The reply is taken as referring to the current
        /// select_avatar_id, and it is ignored if the frame tab is active by then.
        /// </summary>
        public void SMSG_AVATAR_ON(s_net_message message)
        {
            if (panel_state_ == 1 && self.has_avatar(select_avatar_id))
            {
                self.player.avatar_on = select_avatar_id;
                // The rebuild moves the "tip" marker to the new avatar and keeps the selection,
                // because select_avatar_id is unchanged.
                InitAvatarList();
                t_avatar avatar_temp = Config.get_t_avatar(select_avatar_id);
                InitDetailPanel(avatar_temp, 1);
            }

        }
        /// <summary>
        /// Frame counterpart of SMSG_AVATAR_ON, guarded by panel_state_ 2 and ownership of the
        /// selected frame.
        /// </summary>
        public void SMSG_TOUKUANG_ON(s_net_message message)
        {
            if (panel_state_ == 2 && self.has_toukuang(select_avatar_id))
            {
                self.player.toukuang_on = select_avatar_id;
                // Rebuilds the frame grid so "tip" marks the new frame, then refreshes the detail
                // panel so the button shows the equipped state.
                InitFrameList();
                t_toukuang avatar_temp = Config.get_t_toukuang(select_avatar_id);
                InitDetailPanel(avatar_temp, 2);
            }

        }
    }
}
