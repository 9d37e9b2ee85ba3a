/*
 * Shows every role template from the config table as a grid of entries and lets the player open
 * one to unlock it, upgrade it or set it as the active role. Awake finds the child transforms,
 * fills the grid through InitRoleList and registers network and UI message handlers. Tapping an
 * icon runs OperateRole, which switches panel_state from 0 (list) to 1 (single role) and builds
 * the info panel plus either the upgrade and battle sections or the HECHENG section. Button
 * handlers re-check costs against the local `self` data before sending protobuf requests through
 * GameTcp. The matching SMSG_* handlers update `self` and redraw, and they act only while
 * panel_state is 1.
 */
using System.Collections.Generic;
using protocol.game;
using landaren;
using ProtoBuf;
using System.IO;
using UnityEngine;
using SHOOTER.Tool;
using SHOOTER.Framework;
using System.Linq;

namespace SHOOTER
{
    /// <summary>
    /// The listed public methods are bound by name or delegate to Lua button events, GUI messages
    /// and network opcodes, so renaming one means changing its registration as well.
    /// </summary>
    public class RolePanel:BEventListener
    {
        /// <summary>
        /// The Lua behaviour on this object carries every button and drag binding. BuyRoleFinish
        /// tests it for null before redrawing.
        /// </summary>
        LuaUIBehaviour lua_script_;

                        
        /// <summary>
        /// A Vector2 is assigned to a Vector3 field, so z becomes 0; Awake uses the value as the
        /// clip softness of the scroll view.
        /// </summary>
        private UnityEngine.Vector3 view_softness = new Vector2(0, 20);

        private GameObject role_panel_;

        /// <summary>
        /// Holds the scrolling role list. It is visible in state 0 and hidden by OperateRole when a
        /// single role is opened.
        /// </summary>
        private UnityEngine.Transform pack_panel_;      
        /// <summary>
        /// Level-up preview filled by InitDetailPanel. Its up and close buttons are bound once in
        /// Awake.
        /// </summary>
        private UnityEngine.Transform detail_panel_;                                               

        private UnityEngine.Transform roleinf_panel_;
        /// <summary>
        /// Parent of the upgrade, craft and battle sub-panels and of the shared up_slider progress
        /// bar that the Init*Panel methods redraw.
        /// </summary>
        private UnityEngine.Transform operate_panel_;
        private UnityEngine.Transform upgrade_panel_;
        private UnityEngine.Transform craft_panel_;
        private UnityEngine.Transform battle_panel_;

        private Transform role_view_;
        private Transform role_content;

        private Transform patch_label_;

        /// <summary>
        /// Template entry that InitRoleList clones for each grid slot that roleList does not yet
        /// hold.
        /// </summary>
        private Transform role_res_;

		/// <summary>
		/// Template id of the role opened in state 1. OperateRole parses it from the clicked icon's
		/// name, and every action and reply handler reads it back.
		/// </summary>
		private int cur_role_id = 0;
        /// <summary>
        /// 0 while the list is shown and 1 while a single role is open. Back, the action buttons
        /// and the network replies all branch on it.
        /// </summary>
        private int panel_state = 0;        
        private int eff_times_ = 0;

        private int space_x_ = 100;
        private int space_y_ = 130;

        private int y_pos = 0;

        /// <summary>
        /// Filled with three language strings in Awake and cleared in OnDestroy.
        /// </summary>
        private List<string> font_color_ = new List<string>();

        /// <summary>
        /// Pool of grid entries, reused by index on each rebuild. It only grows: entries beyond the
        /// current role count are hidden, not destroyed.
        /// </summary>
        public List<GameObject> roleList = new List<GameObject>();

        //==============初始化相关============
        public void Awake()
        {
            GUIRoot.UIEffect(this.gameObject, 0);

            // Three item-class language strings, added in this order.
            font_color_.Add(Config.get_t_lang("t_item_class01"));
            font_color_.Add(Config.get_t_lang("t_item_class02"));
            font_color_.Add(Config.get_t_lang("t_item_class03"));

            MapManager manager = LuaHelper.GetMapManager();
            // The camera's first offset is scaled by the panel manager's get_wh() value, so the
            // role stays framed on screens of different shapes.
            manager.SetTargetCam(-0.533f* LuaHelper.GetPanelManager().get_wh(), 0.6f, 3f);

            // BackPanel's back button posts back_panel_msg, which Back handles.
            GUIRoot.ShowGUI<BackPanel>("BackPanel", 3);

            // All lookups below must run before InitRoleList, which depends on role_content,
            // role_res_ and the sub-panels found here.
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();                 
            role_panel_ = transform.Find("RolePanel").gameObject;
            pack_panel_ = transform.Find("RolePanel/Anchor_right/pack_panel");

            detail_panel_ = transform.Find("RolePanel/detail_panel");

            roleinf_panel_ = transform.Find("RolePanel/Anchor_top_right/roleinf_panel");
            operate_panel_ = transform.Find("RolePanel/Anchor_bottom_left/operate_panel");
            patch_label_ = operate_panel_.Find("up_slider/Label");
            upgrade_panel_ = operate_panel_.Find("upgrade_panel");
            craft_panel_ = operate_panel_.Find("craft_panel");
            battle_panel_ = operate_panel_.Find("battle_panel");

            role_view_ = pack_panel_.Find("role_view");
            role_content = role_view_.transform.Find("content");
            // Applies the (0, 20, 0) softness to the list's clip panel.
            role_view_.GetComponent<UIPanel>().clipSoftness = this.view_softness;
            role_res_ = pack_panel_.Find("role_res");

            role_view_.GetComponent<UIPanel>().SetRect(0, -40, 800, 900);
            // Worked example: a height of 1080 gives (1080 - 60) / 2 - 145 = 365.
            y_pos = (GUIRoot.height - 60) / 2 - 145;

            Transform up_btn = detail_panel_.Find("up_btn");
            Transform close_btn = detail_panel_.Find("close_btn");

            // These two buttons are bound once because the detail panel is built only once. The
            // upgrade, craft and battle buttons are bound each time their section is drawn.
            lua_script_.AddButtonEvent(up_btn.gameObject, "click", Upgrade);
            lua_script_.AddButtonEvent(close_btn.gameObject, "click", CloseDetail);

            // Only the role list should show at start; OperateRole reveals these panels when a
            // role is opened.
            detail_panel_.gameObject.SetActive(false);
            roleinf_panel_.gameObject.SetActive(false);
            operate_panel_.gameObject.SetActive(false);

            InitRoleList();
            // Passes the name of the OnDrag method below, which turns horizontal drags into
            // HallScene rolls.
            lua_script_.AddEvent("OnDrag");

            // Registered last, so no reply handler can run before the transforms it uses have been
            // found.
            RegisterMessage();
        }

        /// <summary>
        /// Binds three server opcodes and three local GUI messages. RemoveMessage has to name the
        /// same opcode, message and delegate pairs for the handlers to be dropped.
        /// </summary>
        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_ROLE_LEVELUP, SMSG_ROLE_LEVELUP);
            Message.register_net_handle(opclient_t.SMSG_ROLE_HECHENG, SMSG_ROLE_HECHENG);
            Message.register_net_handle(opclient_t.SMSG_ROLE_ON, SMSG_ROLE_ON);

            Message.register_handle("back_panel_msg", Back);
            Message.register_handle("back_panel_recharge", Recharge);
            Message.register_handle("team_join_msg", TeamJoin);
        }

        /// <summary>
        /// Mirror of RegisterMessage, called from OnDestroy.
        /// </summary>
        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_ROLE_LEVELUP, SMSG_ROLE_LEVELUP);
            Message.remove_net_handle(opclient_t.SMSG_ROLE_HECHENG, SMSG_ROLE_HECHENG);
            Message.remove_net_handle(opclient_t.SMSG_ROLE_ON, SMSG_ROLE_ON);

            Message.remove_handle("back_panel_msg", Back);
            Message.remove_handle("back_panel_recharge", Recharge);
            Message.remove_handle("team_join_msg", TeamJoin);
        }

        /// <summary>
        /// Resets the view state and unregisters the handlers so that later messages do not reach
        /// this destroyed panel.
        /// </summary>
        public void OnDestroy()
        {
            this.cur_role_id = 0;
            this.panel_state = 0;
            this.eff_times_ = 0;
            font_color_.Clear();

            RemoveMessage();
        }

        /// <summary>
        /// Two-step back behaviour. From a single role (state 1) it rebuilds the list, so changes
        /// made there, such as a new role or a level-up, show up, and then returns to it. From the
        /// list (state 0) it closes both this panel and BackPanel and opens HallPanel.
        /// </summary>
        public void Back(s_message message)
        {
            if (panel_state == 1)
            {
                eff_times_ = 0;
                panel_state = 0;
                // The list is rebuilt before pack_panel_ is shown, so it never shows stale costs
                // or stars.
                InitRoleList();
                operate_panel_.gameObject.SetActive(false);
                roleinf_panel_.gameObject.SetActive(false);
                pack_panel_.gameObject.SetActive(true);
            }
            else if (panel_state == 0)
            {
                cur_role_id = 0;
                GUIRoot.HideGUI("BackPanel");
                GUIRoot.HideGUI("RolePanel");
                GUIRoot.ShowGUI<HallPanel>("HallPanel");
            }
        }

        public void Recharge(s_message message)
        {
        }

        /// <summary>
        /// A team join closes this panel through GUIRoot.
        /// </summary>
        public void TeamJoin(s_message message)
        {
            GUIRoot.HideGUI("RolePanel");
        }
        

        //==============初始化相关============
        public void InitRoleList()
        {
            // Hides every existing entry first; the loop below reactivates only as many as there
            // are roles now.
            if (role_content.childCount > 0)
            {
                for (int i = 0; i < role_content.childCount; i++)
                {
                    role_content.GetChild(i).gameObject.SetActive(false);
                }
            }

            List<t_role> role_list = RankRole();
            for (int i = 0; i < role_list.Count; i++)
            {
                t_role role_temp = role_list[i];

                // A null result means the player does not own this template yet, and the entry
                // takes the locked branch.
                landaren.role_t role = self.get_role_id(role_temp.id);

                GameObject role_item = null;

                // A pooled entry is reused. Its old icon is removed at once with DestroyImmediate,
                // so the new child named role_icon is the only one under that name when looked up
                // later.
                if(i < roleList.Count)
                {
                    role_item = roleList[i].gameObject;
                    GameObject.DestroyImmediate(role_item.transform.Find("role_icon").gameObject);
                }
                else
                {
                    role_item = LuaHelper.Instantiate(role_res_.gameObject);
                    roleList.Add(role_item);
                    role_item.transform.parent = role_content;
                    role_item.transform.localScale = Vector3.one;
                }

                // The click callback passes the clicked object to OperateRole, which parses its
                // name as the template id. That works because the icon's "icon" child is renamed
                // to the id further down.
                GameObject role_icon = IconPanel.Instance.GetIcon("role_res", new List<object> { "icon", (System.Action<GameObject>)((GameObject obj) =>
                {
                    OperateRole(obj);
                } )}, role_temp.icon, role_temp.color);
                role_icon.transform.parent = role_item.transform;
                role_icon.name = "role_icon";
                role_icon.transform.localPosition = new Vector3(0, 15, 0);
                role_icon.transform.localScale = new Vector3(1f, 1f, 1f);
                role_icon.SetActive(true);

                UILabel name_label = role_item.transform.GetComponent<UILabel>();

                Transform mask = role_item.transform.Find("mask");
                Transform battle_tip = role_item.transform.Find("battle_tip");
                UISlider patch_slider = role_item.transform.Find("patch_slider").GetComponent<UISlider>();
                UILabel patch_num_label = role_item.transform.Find("patch_slider/Label").GetComponent<UILabel>();
                Transform arrow = role_item.transform.Find("patch_slider/arrow");
                Transform fg = role_item.transform.Find("patch_slider/fg");
                Animator patch_anim = role_item.transform.Find("patch_slider").GetComponent<Animator>();
                UILabel tips = role_item.transform.Find("has").GetComponent<UILabel>();

                int has = 0;
                int cost_num = 0;
                int level = 0;
                battle_tip.gameObject.SetActive(false);
                mask.gameObject.SetActive(false);
                // `has` is the count held of the template's suipian_id item. `level` starts at the
                // template colour, which becomes the star count for roles that are not owned.
                has = self.get_item_num(role_temp.suipian_id);
                level = role_temp.color;
                bool can_up = false;
                // Locked role: mask and hint are shown. For get_type 0 the template's own
                // suipian_cost is the target, and can_up is set once it is met. Other types only
                // take their displayed target from the level-2 row of the role level table.
                if (role == null)
                {
                    mask.gameObject.SetActive(true);
                    tips.gameObject.SetActive(true);
                    if (role_temp.get_type == 0)
                    {
                        cost_num = role_temp.suipian_cost;
                        if (has >= cost_num)
                        {
                            can_up = true;
                        }
                    }
                    else
                    {
                        cost_num = Config.get_t_role_level(2).suipian_cost;
                    }
                }
                else
                {
                    // Owned role: the target comes from the next level's row. That row is null at
                    // the top level, which leaves cost_num at 0. Green sprites mean enough items;
                    // can_up also needs gold from get_gold_cost for this template colour.
                    tips.gameObject.SetActive(false);
                    level = role.level;
                    tdic_role_level tdic_role_upper = Config.get_t_role_level(role.level + 1);
                    if (tdic_role_upper != null)
                    {
                        cost_num = tdic_role_upper.suipian_cost;
                        int need_gold = tdic_role_upper.get_gold_cost(role_temp.color);
                        if (has >= cost_num)
                        {
                            arrow.GetComponent<UISprite>().spriteName = "jiantou-g";
                            fg.GetComponent<UISprite>().spriteName = "jdt-14-green";
                            if (self.player.gold >= need_gold)
                            {
                                can_up = true;
                            }
                        }
                    }

                    // Marks the role whose guid matches the player's role_on.
                    if(role.guid == self.player.role_on)
                    {
                        battle_tip.gameObject.SetActive(true);
                    }
                }

                patch_num_label.text = "";
                // Example: has 7 and cost 10 gives a value of 0.7 and the text "7/10". A cost_num
                // of 0 (owned at the top level) shows a full bar and a script string instead.
                if (cost_num != 0)
                {
                    patch_slider.value = has / (cost_num * 1f);
                    patch_num_label.text = (has.ToString() + "/" + cost_num.ToString());
                }
                else
                {
                    patch_slider.value = 1f;
                    patch_num_label.text = Config.get_t_script_str("RolePanel_001");
                }
                
                // Only locked roles that are not unlocked by items get a hint text. For get_type
                // 1, suipian_cost is compared with player.level: with a cost of 20, a level-15
                // player sees the formatted hint and a level-20 player gets can_up. Types 2 to 4
                // only pick a text.
                if (role_temp.get_type != 0 && role == null)
                {
                    if (role_temp.get_type == 1)
                    {
                        if(self.player.level < role_temp.suipian_cost)
                        {
                            tips.text = Config.Format(Config.get_t_script_str("RolePanel_002"), role_temp.suipian_cost);
                        }
                        else
                        {
                            can_up = true;
                            tips.text = Config.get_t_script_str("RolePanel_003");
                        }
                    }
                    else if (role_temp.get_type == 2)
                    {
                        tips.text = Config.get_t_script_str("RolePanel_004");
                    }
                    else if (role_temp.get_type == 3)
                    {
                        tips.text = Config.get_t_script_str("RolePanel_005");
                    }
                    else if (role_temp.get_type == 4)
                    {
                        tips.text = Config.get_t_script_str("RolePanel_006");
                    }
                }

                // This rename is what OperateRole reads back through int.Parse.
                role_icon.transform.Find("icon").name = role_temp.id.ToString();
                name_label.text = role_temp.name;

                // Only the last decimal digit of the colour picks the name label's quality style.
                IconPanel.InitQualityLabel(name_label, role_temp.color % 10);

                UpdateLevelStar(role_item.transform, level);

                role_item.SetActive(true);
                // A playable entry keeps its animator and gets green arrow and bar sprites. This
                // also covers the get_type 1 case, where can_up comes from the player's level.
                if (!can_up)
                {
                    patch_anim.enabled = false;
                }
                else
                {
                    arrow.GetComponent<UISprite>().spriteName = "jiantou-g";
                    fg.GetComponent<UISprite>().spriteName = "jdt-14-green";
                }
            }
            pack_panel_.gameObject.SetActive(true);
            // Reposition runs after all entries are activated, so the grid lays out only the
            // visible ones.
            role_content.GetComponent<UIGrid>().Reposition();
        }

        //查看角色的基本属性信息
        public void InitRoleInf(t_role role_temp, landaren.role_t role)
        {
			Transform icon_tran = roleinf_panel_.Find("role_icon");
            Transform sprite_nd = icon_tran.Find("icon");
            // Clears anything left under the icon sprite node from a previous role before
            // ModifyIcon redraws it.
            if (sprite_nd.childCount > 0)
            {
                for(int i = 0; i < sprite_nd.childCount; i++)
                {
                    GameObject.Destroy(sprite_nd.GetChild(i).gameObject);
                }
            }
            UISprite sex_icon = roleinf_panel_.Find("sex_icon").GetComponent<UISprite>();
            Transform battle_tip = roleinf_panel_.Find("role_icon/battle_tip");
            UILabel name_label = roleinf_panel_.Find("name").GetComponent<UILabel>();
            UILabel quality_label = roleinf_panel_.Find("quality").GetComponent<UILabel>();
            UILabel desc_label = roleinf_panel_.Find("desc").GetComponent<UILabel>();
            UILabel halo_skill_label = roleinf_panel_.Find("halo_skill/desc").GetComponent<UILabel>();
            UILabel bat_skill_label = roleinf_panel_.Find("bat_skill/desc").GetComponent<UILabel>();
            UILabel halo_sk_title = roleinf_panel_.Find("halo_skill/Label").GetComponent<UILabel>();
            UILabel bat_sk_title = roleinf_panel_.Find("bat_skill/Label").GetComponent<UILabel>();

            battle_tip.gameObject.SetActive(false);
            IconPanel.Instance.ModifyIcon(icon_tran, role_temp.icon, role_temp.color);

            if (role_temp.sex == 0)
            {
                sex_icon.spriteName = "boy_icon";
            }
            else
            {
                sex_icon.spriteName = "girl_icon";
            }

            sex_icon.gameObject.SetActive(false);

            name_label.text = role_temp.name;

            // For roles that are not owned, stats use level 1 and skills use the template colour.
            // For owned roles both use role.level. Example: template colour 3 at level 5 gives
            // halo "Lv.5" and battle "Lv.3" (5 - 3 + 1), while an unowned colour-3 role gives
            // "Lv.3" and "Lv.1".
            int level_temp = 1;
            int color_temp = role_temp.color;

            desc_label.text = role_temp.desc;

            bool can_up = false;
            if (role != null)
            {
                color_temp = role.level;
                level_temp = role.level;
                if(role.guid == self.player.role_on)
                {
                    battle_tip.gameObject.SetActive(true);
                }

                // can_up requires a next-level row, enough suipian_id items and enough gold. It is
                // passed to ShowPropertyValue.
                tdic_role_level role_level_upper = Config.get_t_role_level(role.level + 1);
                int have_num = self.get_item_num(role_temp.suipian_id);
                if (role_level_upper != null)
                {

                    int need_gold = role_level_upper.get_gold_cost(role_temp.color);

                    if (have_num >= role_level_upper.suipian_cost && self.player.gold >= need_gold)
                    {
                        can_up = true;
                    }
                }
            }

            UpdateLevelStar(icon_tran.transform, color_temp);

            //=============组织技能描述============
            string desc = "";
            for (int i = 0; i < role_temp.gskills.Count; i++)
            {
                t_role_buff role_buff = Config.get_t_role_buff(role_temp.gskills[i]);

                // {N1} is replaced by the buff value at color_temp and {N2} by param4. The name is
                // prefixed with self.font_color for the template colour and closed with the NGUI
                // "[-]" colour tag.
                string skill_desc = TimeUtil.gsub(role_buff.desc, "{N1}", role_buff.param_value(color_temp));
                skill_desc = TimeUtil.gsub(skill_desc, "{N2}", role_buff.param4);

                desc = desc + self.font_color[role_temp.color] + role_buff.name + "[-]" + skill_desc;
            }
            halo_skill_label.text = desc;

            desc = "";
            for (int i = 0; i < role_temp.bskills.Count; i++)
            {
                t_role_skill skill = Config.get_t_role_skill(role_temp.bskills[i]);
                // Only the first attribute of each battle skill fills the placeholders.
                SAttr attr = skill.attrs[0];

                int param_1 = attr.param_value(color_temp);
                int param_2 = attr.param4;

                if (attr.param1 == 87) //万分比
                {
                    // Integer division truncates: a value of 2550 is shown as 25.
                    param_1 = param_1 / 100;
                    param_2 = param_2 / 100;
                }

                string skill_desc = TimeUtil.gsub(skill.desc, "{N1}", param_1);
                skill_desc = TimeUtil.gsub(skill_desc, "{N2}", param_2);

                desc = desc + self.font_color[role_temp.color] + skill.name + "[-]" + skill_desc;
            }          
            bat_skill_label.text = desc;

            halo_sk_title.text = "Lv." + color_temp.ToString();
            bat_sk_title.text = "Lv." + (color_temp - role_temp.color + 1).ToString();
            ShowPropertyValue(role_temp, can_up, level_temp);
        }

        //显示角色合成界面
        public void InitHECHENGPanel(t_role role_temp)
        {
            // All three sub-panels are hidden first; only the craft panel is turned back on at the
            // end.
            battle_panel_.gameObject.SetActive(false);
            craft_panel_.gameObject.SetActive(false);
            upgrade_panel_.gameObject.SetActive(false);

            Transform arrow = operate_panel_.Find("up_slider/arrow");
            Transform tips = operate_panel_.Find("full_tip");
            Transform fg = operate_panel_.Find("up_slider/fg");
            UISlider up_slider = operate_panel_.Find("up_slider").GetComponent<UISlider>();
            UILabel up_num_label = operate_panel_.Find("up_slider/Label").GetComponent<UILabel>();
            Particle2D effect = operate_panel_.Find("up_slider/effec").GetComponent<Particle2D>();

            // Blue arrow and bar are the defaults; only can_hecheng switches them to green below.
            arrow.GetComponent<UISprite>().spriteName = "jiantou-b";
            arrow.gameObject.SetActive(true);
            fg.GetComponent<UISprite>().spriteName = "jdt-30-blue";
            tips.gameObject.SetActive(false);
            int have_num = self.get_item_num(role_temp.suipian_id);
            int need_num = role_temp.suipian_cost;
            Transform hecheng_btn = craft_panel_.Find("craft_btn");
            hecheng_btn.gameObject.SetActive(true);
            lua_script_.AddButtonEvent(hecheng_btn.gameObject, "click", HECHENG);
            
            operate_panel_.gameObject.SetActive(true);
            bool can_hecheng = false;
            // get_type 0 unlocks by items. Example: 12 held of 30 needed shows "12/30" and a value
            // of 0.4, with a gray button until the count is reached.
            if (role_temp.get_type == 0)
            {
                hecheng_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("RolePanel_007");

                up_num_label.text = have_num.ToString() + "/" + need_num.ToString();
                up_slider.value = (have_num) / (need_num * 1f);

                if (have_num >= need_num)
                {
                    hecheng_btn.GetComponent<UISprite>().spriteName = "b1_green";
                    can_hecheng = true;
                }
                else
                {
                    hecheng_btn.GetComponent<UISprite>().spriteName = "b1_gray";
                }
            }
            else
            {
                // The other types still fill the bar from the item count. Type 1 compares
                // player.level with suipian_cost. Types 2 to 4 always get a green button but never
                // set can_hecheng, and types 3 and 4 share a button label.
                up_slider.value = (have_num) / (need_num * 1f);
                if (role_temp.get_type == 1)
                {
                    hecheng_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("RolePanel_008");
                    if (self.player.level >= role_temp.suipian_cost)
                    {
                        can_hecheng = true;
                        up_num_label.text = Config.get_t_script_str("RolePanel_003");
                        hecheng_btn.GetComponent<UISprite>().spriteName = "b1_green";
                    }
                    else
                    {
                        hecheng_btn.GetComponent<UISprite>().spriteName = "b1_gray";
                        up_num_label.text = Config.Format(Config.get_t_script_str("RolePanel_002"), role_temp.suipian_cost);
                    }
                }
                else if(role_temp.get_type == 2)
                {
                    hecheng_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("RolePanel_009");

                    hecheng_btn.GetComponent<UISprite>().spriteName = "b1_green";
                    up_num_label.text = Config.get_t_script_str("RolePanel_004");
                }
                else if (role_temp.get_type == 3)
                {
                    hecheng_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("RolePanel_010");

                    hecheng_btn.GetComponent<UISprite>().spriteName = "b1_green";
                    up_num_label.text = Config.get_t_script_str("RolePanel_005");
                }
                else if (role_temp.get_type == 4)
                {
                    hecheng_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("RolePanel_010");

                    hecheng_btn.GetComponent<UISprite>().spriteName = "b1_green";
                    up_num_label.text = Config.get_t_script_str("RolePanel_006");
                }
            }

            
            if (can_hecheng)
            {
                arrow.GetComponent<UISprite>().spriteName = "jiantou-g";
                fg.GetComponent<UISprite>().spriteName = "jdt-30-green";
                up_slider.transform.GetComponent<Animator>().Play("role_up");
                // The particle sprite list must hold at least one entry, or RemoveAt(0) throws.
                // Dropping the first name and appending another keeps the list the same length,
                // with the chosen sprite last.
                effect.sprites.RemoveAt(0);
                effect.sprites.Add("lizi");

            }
            else
            {
                effect.sprites.RemoveAt(0);
                effect.sprites.Add("lizi3");
                up_slider.transform.GetComponent<Animator>().Play("role_normal");
            }
            craft_panel_.gameObject.SetActive(true);
        }

        //显示角色升级界面
        public void InitUpgradePanel(t_role role_temp, landaren.role_t role)
        {
            // The battle panel is left alone here; InitbattlePanel sets it on its own.
            craft_panel_.gameObject.SetActive(false);
            upgrade_panel_.gameObject.SetActive(false);

            Transform arrow = operate_panel_.Find("up_slider/arrow");
            Transform tips = operate_panel_.Find("full_tip");
            Transform fg = operate_panel_.Find("up_slider/fg");
            UISlider up_slider = operate_panel_.Find("up_slider").GetComponent<UISlider>();
            UILabel up_num_label = operate_panel_.Find("up_slider/Label").GetComponent<UILabel>();
            Particle2D effect = operate_panel_.Find("up_slider/effec").GetComponent<Particle2D>();
            int have_num = self.get_item_num(role_temp.suipian_id);

            tdic_role_level role_level_upper = Config.get_t_role_level(role.level + 1);

            arrow.GetComponent<UISprite>().spriteName = "jiantou-b";
            arrow.gameObject.SetActive(true);
            fg.GetComponent<UISprite>().spriteName = "jdt-30-blue";

            tips.gameObject.SetActive(false);

            bool can_up = false;
            if (role_level_upper != null)
            {
                int need_num = role_level_upper.suipian_cost;
                int need_gold = role_level_upper.get_gold_cost(role_temp.color);

                // Items decide the green bar, and gold is checked only after that for can_up. With
                // 8 held and 5 needed but too little gold, the bar is green and reads "8/5", but
                // there is no upgrade animation.
                if (have_num >= need_num)
                {
                    arrow.GetComponent<UISprite>().spriteName = "jiantou-g";
                    fg.GetComponent<UISprite>().spriteName = "jdt-30-green";
                    if (self.player.gold >= need_gold)
                    {
                        can_up = true;
                    }
                }

                up_num_label.text = have_num.ToString() + "/" + need_num.ToString();
                up_slider.value = (have_num) / (need_num * 1f);

                Transform upgrade_btn = upgrade_panel_.Find("upgrade_btn");
                // CheckDetail is reachable only through this button, which shows only when
                // role_level_upper exists. InitDetailPanel relies on that, since it reads the next
                // row without a null check.
                lua_script_.AddButtonEvent(upgrade_btn.gameObject, "click", CheckDetail);
                upgrade_panel_.gameObject.SetActive(true);
            }
            else
            {
                // Top level: the arrow is hidden, the full tip is shown, the bare item count is
                // displayed, the bar is full and the upgrade panel stays hidden.
                arrow.gameObject.SetActive(false);
                tips.gameObject.SetActive(true);
                up_num_label.text = have_num.ToString();
                up_slider.value = 1f;
            }
            
            operate_panel_.gameObject.SetActive(true);

            if (can_up)
            {
                effect.sprites.RemoveAt(0);
                effect.sprites.Add("lizi");
                arrow.gameObject.SetActive(true);
                up_slider.transform.GetComponent<Animator>().Play("role_up");
            }
            else
            {
                effect.sprites.RemoveAt(0);
                effect.sprites.Add("lizi3");
                up_slider.transform.GetComponent<Animator>().Play("role_normal");
            }
        }
        

        //显示角色出战界面
        public void InitbattlePanel(landaren.role_t role)
        {
            craft_panel_.gameObject.SetActive(false);
            Transform battle_btn = battle_panel_.Find("battle_btn");
            Transform tips = battle_panel_.Find("battle_tip");
            battle_btn.gameObject.SetActive(false);
            tips.gameObject.SetActive(false);
            if (role.guid == self.player.role_on)
            {
                tips.gameObject.SetActive(true);
            }
            else
            {
                battle_btn.gameObject.SetActive(true);
                lua_script_.AddButtonSoundEvent(battle_btn.gameObject, "click", Batlle, "ready");
            }
            battle_panel_.gameObject.SetActive(true);
        }
        

        //显示角色的属性值
        public void ShowPropertyValue(t_role role_temp, bool can_up, int role_level)
        {
            UISlider hp_slider = roleinf_panel_.Find("hp_slider").GetComponent<UISlider>();
            UILabel hp_num = roleinf_panel_.Find("hp_slider/Label").GetComponent<UILabel>();
            UISlider atk_slider = roleinf_panel_.Find("atk_slider").GetComponent<UISlider>();
            UILabel atk_num = roleinf_panel_.Find("atk_slider/Label").GetComponent<UILabel>();
            UISlider def_slider = roleinf_panel_.Find("def_slider").GetComponent<UISlider>();
            UILabel def_num = roleinf_panel_.Find("def_slider/Label").GetComponent<UILabel>();
            UISlider speed_slider = roleinf_panel_.Find("speed_value").GetComponent<UISlider>();
            UILabel speed_num = roleinf_panel_.Find("speed_value/Label").GetComponent<UILabel>();
            UISlider range_slider = roleinf_panel_.Find("atk_range").GetComponent<UISlider>();
            UILabel range_num = roleinf_panel_.Find("atk_range/Label").GetComponent<UILabel>();

            speed_slider.value = role_temp.speed / 40000f;
            range_slider.value = role_temp.range / 50000f;

            speed_num.text = (role_temp.speed / 100f).ToString();
            range_num.text = (role_temp.range / 100f).ToString();

            // Example: hp 100, hp_add 20 and a max level of 10 give a max of 280. At role_level 4
            // the current value is 160, so the bar is about 0.57.
            int max_hp = role_temp.hp + (Config.max_role_lev - 1) * role_temp.hp_add;
            int max_atk = role_temp.atk + (Config.max_role_lev - 1) * role_temp.atk_add;
            int max_def = role_temp.def + (Config.max_role_lev - 1) * role_temp.def_add;

            int cur_hp = role_temp.hp + (role_level - 1) * role_temp.hp_add;
            int cur_atk = role_temp.atk + (role_level - 1) * role_temp.atk_add;
            int cur_def = role_temp.def + (role_level - 1) * role_temp.def_add;

            hp_slider.value = ((float)cur_hp / (float)max_hp);
            atk_slider.value = ((float)cur_atk / (float)max_atk);
            def_slider.value = ((float)cur_def / (float)max_def);

            hp_num.text = cur_hp.ToString();
            atk_num.text = cur_atk.ToString();
            def_num.text = cur_def.ToString();
        }

        /// <summary>
        /// Level-up preview: each stat and skill shows the current level next to the next one, with
        /// the cost indicators. role must not be null, and the row for role.level + 1 must exist,
        /// since both are read without a check.
        /// </summary>
        public void InitDetailPanel(t_role role_temp, landaren.role_t role)
        {
            UISprite icon_tran = detail_panel_.Find("role_icon/icon").GetComponent<UISprite>();
            if(icon_tran.transform.childCount > 0)
            {
                for(int i = 0; i < icon_tran.transform.childCount; i++)
                {
                    GameObject.Destroy(icon_tran.transform.GetChild(i).gameObject);
                }
            }

            UILabel name_label = detail_panel_.Find("name").GetComponent<UILabel>();
            Transform battle_tip = detail_panel_.Find("role_icon/battle_tip");
            UILabel cur_hp_label = detail_panel_.Find("hp_value/Label").GetComponent<UILabel>();
            UILabel next_hp_label = detail_panel_.Find("hp_value/add").GetComponent<UILabel>();
            UILabel cur_atk_label = detail_panel_.Find("atk_value/Label").GetComponent<UILabel>();
            UILabel next_atk_label = detail_panel_.Find("atk_value/add").GetComponent<UILabel>();
            UILabel cur_def_label = detail_panel_.Find("def_value/Label").GetComponent<UILabel>();
            UILabel next_def_label = detail_panel_.Find("def_value/add").GetComponent<UILabel>();
            UILabel cur_halo_skill_label = detail_panel_.Find("halo_skill/Label").GetComponent<UILabel>();
            UILabel next_halo_skill_label = detail_panel_.Find("halo_skill/add").GetComponent<UILabel>();
            UILabel cur_bat_skill_label = detail_panel_.Find("bat_skill/Label").GetComponent<UILabel>();
            UILabel next_bat_skill_label = detail_panel_.Find("bat_skill/add").GetComponent<UILabel>();
            UILabel gold_cost = detail_panel_.Find("gold_cost/Label").GetComponent<UILabel>();
            UISprite hecheng_icon = detail_panel_.Find("up_btn").GetComponent<UISprite>();

            battle_tip.gameObject.SetActive(false);
            IconPanel.Instance.ModifyIcon(detail_panel_.Find("role_icon"), role_temp.icon, role_temp.color);
			name_label.text = role_temp.name;
            if(role.guid == self.player.role_on)
            {
                battle_tip.gameObject.SetActive(true);
            }
            // Current values use level - 1 steps and next values use level steps, the same formula
            // as ShowPropertyValue, one level apart.
            cur_hp_label.text = (role_temp.hp + (role.level - 1) * role_temp.hp_add).ToString();
			next_hp_label.text = (role_temp.hp + role.level * role_temp.hp_add).ToString();
			cur_atk_label.text =(role_temp.atk + (role.level - 1) * role_temp.atk_add).ToString();
			next_atk_label.text = (role_temp.atk + role.level * role_temp.atk_add).ToString();
			cur_def_label.text = (role_temp.def + (role.level - 1) * role_temp.def_add).ToString();
			next_def_label.text = (role_temp.def + role.level * role_temp.def_add).ToString();
            cur_halo_skill_label.text = "Lv." + (role.level).ToString();
            next_halo_skill_label.text = "Lv." + (role.level + 1).ToString();
            cur_bat_skill_label.text = "Lv." + (role.level - role_temp.color + 1).ToString();
            next_bat_skill_label.text = "Lv." + (role.level - role_temp.color + 2).ToString();

            tdic_role_level role_level_upper = Config.get_t_role_level(role.level + 1);

            int need_gold = role_level_upper.get_gold_cost(role_temp.color);
            int need_num = role_level_upper.suipian_cost;

            // The button sprite reflects only the item count. The gold line takes one NGUI colour
            // tag when affordable and another when not.
            if(self.get_item_num(role_temp.suipian_id) >= need_num)
            {
                hecheng_icon.spriteName = "b1_green";
            }
            else
            {
                hecheng_icon.spriteName = "b1_gray";
            }
            if (self.player.gold >= need_gold)
            {
                gold_cost.text = "[fcf36d]" + need_gold.ToString();
            }
            else
            {
                gold_cost.text = "[e04b4d]" + need_gold.ToString();
            }

            // Shows one star more than the current level and fades in that last star to preview
            // the coming level.
            UpdateLevelStar(detail_panel_.Find("role_icon"), role.level + 1, true);
            GUIRoot.UIEffectScalePos(detail_panel_.gameObject, true, 1);
            detail_panel_.gameObject.SetActive(true);
        }

        /// <summary>
        /// Only the horizontal part of the drag is forwarded, to rotate the hall scene.
        /// </summary>
        protected void OnDrag(Vector2 delta)
        {
            HallScene.Instance.Roll(delta.x);
        }

        //===================角色更新相关===============
        public void OperateRole(GameObject obj)
        {
            cur_role_id = int.Parse(obj.name);

            t_role role_temp = Config.get_t_role(int.Parse(obj.name));
            landaren.role_t role = self.get_role_id(role_temp.id);
            HallScene.Instance.AddRole(role_temp);
            InitRoleInf(role_temp, role);
            if (role != null)
            {
                InitUpgradePanel(role_temp, role);
                InitbattlePanel(role);
            }
            else
            {
                InitHECHENGPanel(role_temp);
            }
            operate_panel_.gameObject.SetActive(true);
            pack_panel_.gameObject.SetActive(false);
            roleinf_panel_.gameObject.SetActive(true);
            panel_state = 1;
        }

        /// <summary>
        /// Asks the server to make the current role active, and only for an owned role. The local
        /// role_on is changed later, when SMSG_ROLE_ON arrives.
        /// </summary>
        public void Batlle(GameObject obj)
        {
            if (panel_state == 1)
            {
                landaren.role_t role_temp = self.get_role_id(cur_role_id);
                if (role_temp != null)
                {
                    cmsg_role_on msg = new cmsg_role_on();
                    msg.role_guid = role_temp.guid;
                    // The list passed with the request holds SMSG_ROLE_ON, the reply handled
                    // below.
                    GameTcp.Send<cmsg_role_on>(opclient_t.CMSG_ROLE_ON, msg, new List<int> { (int)opclient_t.SMSG_ROLE_ON });
                }
                else
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("RolePanel_015"));
                }
            }
        }

        //升级请求
        public void Upgrade(GameObject obj)
        {
            if (panel_state == 1)
            {
                landaren.role_t role = self.get_role_id(cur_role_id);
                if (role != null)
                {
                    t_role role_temp = Config.get_t_role(role.template_id);
                    // Reads the next row without a null check. This is safe only because the
                    // detail panel that hosts this button opens only when that row exists.
                    tdic_role_level role_level_upper = Config.get_t_role_level(role.level + 1);
                    int have_num = self.get_item_num(role_temp.suipian_id);
                    int need_num = role_level_upper.suipian_cost;
                    int need_gold = role_level_upper.get_gold_cost(role_temp.color);
                    if ((self.player.gold >= need_gold) && have_num >= need_num)
                    {
                        cmsg_role_levelup msg = new cmsg_role_levelup();
                        msg.role_guid = role.guid;

                        GameTcp.Send<cmsg_role_levelup>(opclient_t.CMSG_ROLE_LEVELUP, msg, new List<int> { (int)opclient_t.SMSG_ROLE_LEVELUP });
                    }
                    else if (have_num < need_num)
                    {
                        GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("RolePanel_011"));
                    }
                    else if (self.player.gold < need_gold)
                    {
                        GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("RolePanel_012"));
                    }
                }

                detail_panel_.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Unlock action, chosen by get_type. Type 0 sends a request with the template id. Type 1
        /// opens LevelTask with suipian_cost once player.level has reached it. Type 2 opens
        /// BuyPanel with suipian_cost and calls BuyRoleFinish when done. Any other type closes this
        /// panel and passes get_type to HallPanel.RoleToHall.
        /// </summary>
        public void HECHENG(GameObject obj)
        {
            if (panel_state == 1)
            {                
                t_role role_temp = Config.get_t_role(cur_role_id);
                int have_num = self.get_item_num(role_temp.suipian_id);
                int need_num = role_temp.suipian_cost;
                if (role_temp.get_type == 0)
                {
                    if (have_num >= need_num)
                    {
                        cmsg_role_hecheng msg = new cmsg_role_hecheng();
                        msg.role_id = role_temp.id;

                        GameTcp.Send<cmsg_role_hecheng>(opclient_t.CMSG_ROLE_HECHENG, msg, new List<int> { (int)opclient_t.SMSG_ROLE_HECHENG });
                    }
                    else
                    {
                        GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("RolePanel_013"));
                    }
                }
                else if (role_temp.get_type == 1)
                {
                    if (self.player.level >= role_temp.suipian_cost)
                    {
                        GUIRoot.HideGUI("RolePanel");
                        GUIRoot.ShowGUI<LevelTask>("LevelTask", role_temp.suipian_cost);
                    }
                    else
                    {
                        string str = Config.Format(Config.get_t_script_str("RolePanel_014"), role_temp.suipian_cost);
                        GUIRoot.ShowGUI<MessagePanel>("MessagePanel", str);
                    }
                }
                else if (role_temp.get_type == 2)
                {
                    // The panel-name list and the callback go to BuyPanel. The callback redraws
                    // this panel as owned once the purchase completes.
                    GUIRoot.ShowGUI<BuyPanel>("BuyPanel", role_temp.suipian_cost, new List<string> { "RolePanel", "BackPanel" }, new System.Action(() => {
                        BuyRoleFinish();
                    }));
                }
                else
                {
                    GUIRoot.HideGUI("BackPanel");
                    GUIRoot.HideGUI("RolePanel");
                    GUIRoot.ShowGUI<HallPanel>("HallPanel");

                    HallPanel.Instance.RoleToHall(role_temp.get_type);
                }
            }
        }

        /// <summary>
        /// Redraws the owned-role sections after a purchase, skipped when the Lua behaviour is
        /// gone. It expects self to hold the role by now, because InitUpgradePanel and
        /// InitbattlePanel read its fields.
        /// </summary>
        public void BuyRoleFinish()
        {
            if(lua_script_ != null)
            {
                t_role role_temp = Config.get_t_role(cur_role_id);
                landaren.role_t role = self.get_role_id(role_temp.id);
                InitUpgradePanel(role_temp, role);
                InitbattlePanel(role);
            }
        }
        

        /// <summary>
        /// Opens the level-up preview for cur_role_id.
        /// </summary>
        public void CheckDetail(GameObject obj)
        {
            t_role role_temp = Config.get_t_role(cur_role_id);
            landaren.role_t role = self.get_role_id(role_temp.id);
            InitDetailPanel(role_temp, role);
        }

        public void CloseDetail(GameObject obj)
        {
            detail_panel_.gameObject.SetActive(false);
        }

        /// <summary>
        /// The server confirmed the active role. It is applied to self, then the info and battle
        /// panels are redrawn so the battle tip moves to this role.
        /// </summary>
        public void SMSG_ROLE_ON(s_net_message message)
        {
            if (panel_state == 1)
            {
                landaren.role_t role = self.get_role_id(cur_role_id);
                self.role_on(role);
                t_role role_temp = Config.get_t_role(role.template_id);
                InitRoleInf(role_temp, role);
                InitbattlePanel(role);
            }
        }

        /// <summary>
        /// Level-up confirmed: the change is applied to self, then the role is fetched again to
        /// read its new data. Gold and items are deducted on the client only when still affordable,
        /// followed by the effect, a redraw and the achievement hook.
        /// </summary>
        public void SMSG_ROLE_LEVELUP(s_net_message message)
        {
            if (panel_state == 1)
            {
                landaren.role_t old_role = self.get_role_id(cur_role_id);
                self.role_upgrage(old_role);
                self.add_all_type_num(36, 1);

                landaren.role_t role = self.get_role_id(cur_role_id);
                platform._instance.on_game_user_upgrade(role.level);
                if (role != null)
                {
                    t_role role_temp = Config.get_t_role(role.template_id);

                    // Reads the row at role.level, not role.level + 1 as Upgrade does. Both name
                    // the same cost row only if role_upgrage has raised the stored level by one.
                    tdic_role_level role_level_upper = Config.get_t_role_level(role.level);
                    int need_num = role_level_upper.suipian_cost;
                    int have_num = self.get_item_num(role_temp.suipian_id);
                    int need_gold = role_level_upper.get_gold_cost(role_temp.color);
                    if ((self.player.gold >= need_gold) && have_num >= need_num)
                    {
                        self.add_resource(self.RES_GOLD, -need_gold);
                        self.delete_item_num(role_temp.suipian_id, need_num);

                        ShowEffect();

                        InitRoleInf(role_temp, role);
                        InitUpgradePanel(role_temp, role);

                        LuaAchieve.RoleStarLevelUp();
                    }
                }
            }
        }

        /// <summary>
        /// Unlock confirmed: the role is decoded from the protobuf buffer and added to self. The
        /// item cost is removed on the client only if still held, and the panels are redrawn as
        /// owned. RoleGetPanel opens in every case with the new role and the panel names.
        /// </summary>
        public void SMSG_ROLE_HECHENG(s_net_message message)
        {
            if (panel_state == 1)
            {
                smsg_role_hecheng msg = new smsg_role_hecheng();
                // message.buffer holds the serialized smsg_role_hecheng body, read through a
                // MemoryStream that is disposed right after.
                using (MemoryStream _stream_temp = new MemoryStream(message.buffer))
                {
                    msg = Serializer.Deserialize<smsg_role_hecheng>(_stream_temp);
                }
                
                landaren.role_t role = msg.role;
                self.add_role(role);

                t_role role_temp = Config.get_t_role(cur_role_id);
                int have_num = self.get_item_num(role_temp.suipian_id);
                int need_num = role_temp.suipian_cost;
                if (have_num >= need_num)
                {
                    self.delete_item_num(role_temp.suipian_id, need_num);
                    InitRoleInf(role_temp, role);
                    InitUpgradePanel(role_temp, role);
                    InitbattlePanel(role);
                    LuaAchieve.RoleAmountChange(true);
                }
                GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", new List<landaren.role_t>() { msg.role}, new List<string>() { "RolePanel", "BackPanel" });
            }
        }

        //播放角色合成特效
        public void ShowEffect()
        {
            GameObject effect_obj = LuaHelper.GetResManager().CreateEffect("Unit_createCharacter", false);
            Transform role_eff_tran = effect_obj.transform;
            role_eff_tran.parent = LuaHelper.GetResManager().UnitRoot;
            role_eff_tran.localPosition = new Vector3(0, 0, 0);
            role_eff_tran.localEulerAngles = new Vector3(0, 0, 0);
            role_eff_tran.localScale = Vector3.one;
            GameObject.Destroy(effect_obj, 3);
        }

        //比较角色大小比较角色大小，拥有了的角色>没有拥有的角色>没有拥有的角色颜色更好>拥有的角色颜色更好>
        public int ComPareRole(t_role role_t_one, t_role role_t_two)
        {
            landaren.role_t role_one = self.get_role_id(role_t_one.id);
            landaren.role_t role_two = self.get_role_id(role_t_two.id);
            if((role_one == null && role_two == null) || (role_one != null && role_two != null))
            {
                if (role_t_one.color > role_t_two.color)
                {
                    return -1;
                }
                return 1;
            }
            else if (role_one != null && role_two == null)
            {
                return 1;
            }
            else if(role_one == null )
            {
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Collects the templates, skipping those with type 1 or get_type 99, then bubble-sorts
        /// them with ComPareRole, swapping a neighbouring pair whenever the result is -1. Owned
        /// roles end up before unowned ones, and each group is in rising colour. Example: owned 2,
        /// unowned 5, owned 4 becomes owned 2, owned 4, unowned 5.
        /// </summary>
        public List<t_role> RankRole()
        {
            List<t_role> t_roles = new List<t_role>();

            foreach (KeyValuePair<int, t_role> item in Config.t_roles)
            {
                if (item.Value.type == 1 || item.Value.get_type == 99)
                {
                    continue;
                }

                t_roles.Add(item.Value);
            }

            // Each pass makes Count - 1 comparisons, each with two get_role_id lookups. Equal
            // pairs are never swapped, so ties keep the dictionary's enumeration order.
            for (int i = 0; i < t_roles.Count; i++)
            {
                for (int j = 0; j < t_roles.Count - 1; j++)
                {
                    if (ComPareRole(t_roles[j], t_roles[j+1]) == -1)
                    {
                        t_role temp = t_roles[j+1];
                        t_roles[j+1] = t_roles[j];
                        t_roles[j] = temp;
                    }
                }
            }

            return t_roles;
        }

        /// <summary>
        /// 更新角色上的星星
        /// </summary>
        public void UpdateLevelStar(Transform tempTran, int star, bool isTween = false)
        {
            Transform starTran = tempTran.transform.Find("star_bg");
            // Every child is hidden and its TweenAlpha stopped first. star_res is itself a child
            // of starTran, so it is hidden here and may be shown again by index like any other
            // child.
            for (int j = 0; j < starTran.childCount; j++)
            {
                starTran.GetChild(j).gameObject.SetActive(false);
                if (starTran.GetChild(j).GetComponent<TweenAlpha>())
                    starTran.GetChild(j).GetComponent<TweenAlpha>().enabled = false;
            }
            GameObject star_res = starTran.Find("star_res").gameObject;
            for (int i = 1; i <= star; i++)
            {
                if (i <= starTran.childCount)
                {
                    starTran.GetChild(i - 1).gameObject.SetActive(true);

                    // With isTween, only the last star shown gets its TweenAlpha enabled. That
                    // child is expected to carry the component.
                    if (isTween && i == star)
                    {
                        starTran.GetChild(i - 1).transform.GetComponent<TweenAlpha>().enabled = true;
                    }
                }
                else
                {
                    // Example: 3 existing children and star 5 show all 3 and clone 2 more from
                    // star_res.
                    GameObject new_star = LuaHelper.Instantiate(star_res);
                    new_star.transform.parent = starTran;
                    new_star.transform.localScale = Vector3.one;
                    new_star.SetActive(true);

                    if (isTween && i == star)
                    {
                        new_star.transform.GetComponent<TweenAlpha>().enabled = true;
                    }
                }
            }

            // Repositioning after activation lays out only the active stars.
            starTran.GetComponent<UIGrid>().Reposition();
        }
    }
}
