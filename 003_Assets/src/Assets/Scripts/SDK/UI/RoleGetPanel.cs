/*
 * Shows newly obtained roles one at a time in the hall scene, then restores the interface. OnParam
 * takes the role list, the names of panels to hide and optional rewards. It moves the camera,
 * shows the first role and hides those panels. Each ok click steps through the list. After the
 * last role, or when a team_join_msg message arrives, the panel closes, the camera returns and the
 * hidden panels are reactivated. Awake must run before OnParam, because it fetches the managers
 * and the name label.
 */
using System.Collections.Generic;
using UnityEngine;
using SHOOTER.Tool;
using SHOOTER.Framework;

namespace SHOOTER
{
    public class RoleGetPanel : BEventListener
    {
        LuaUIBehaviour lua_script_;
        GameObject hecheng_panel_;
        UILabel hecheng_name_;
        List<string> hide_panel_ = new List<string>();
        List<landaren.role_t> role_list_ = new List<landaren.role_t>();
        List<Rds> show_rewards = new List<Rds>();
        /// <summary>
        /// One-based: the shown role is role_list_[cur_index_ - 1], so the index starts at 1 and
        /// OnDestroy resets it to 1.
        /// </summary>
        int cur_index_ = 1;
        MapManager mapMgr;
        PanelManager panelMgr;
        public void Awake()
        {
            mapMgr = LuaHelper.GetMapManager();
            panelMgr = LuaHelper.GetPanelManager();
            // The horizontal offset of -0.533 times panelMgr.wh matches the one TeamJoin and
            // HechengOK set again when the panel closes.
            mapMgr.SetTargetCam(-0.533f * panelMgr.wh, 0.6f, 3.0f);
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            hecheng_panel_ = transform.Find("HechengPanel").gameObject;
            GameObject ok = transform.Find("HechengPanel/Anchor_bottom/ok_btn").gameObject;
            GameObject share = transform.Find("HechengPanel/Anchor_bottom/share_btn").gameObject;
            lua_script_.AddButtonEvent(ok, "click", HechengOK);
            lua_script_.AddButtonEvent(share, "click", Share);
            // Pairs with RemoveMessage in OnDestroy, so the handler does not outlive the panel.
            RegisterMessage();
            hecheng_name_ = transform.Find("HechengPanel/Anchor_bottom/name").GetComponent<UILabel>();
            hecheng_panel_.SetActive(false);
        }
        public void OnDestroy()
        {
            hide_panel_.Clear();
            role_list_.Clear();
            show_rewards.Clear();
            cur_index_ = 1;
            RemoveMessage();
        }
        public override void OnParam(params object[] param)
        {
            // param[0] must hold at least one role, or the index 0 lookup below fails. A null
            // param[1] gives an empty hide list, and param[2] may be missing or null.
            role_list_ = (List<landaren.role_t>)param[0];
            t_role role = Config.get_t_role(role_list_[cur_index_ - 1].template_id);
            hide_panel_ = new List<string>((IEnumerable<string>)param[1] ?? new string[0]);
            show_rewards = param.Length > 2 ? (List<Rds>)param[2] : null;
            if (show_rewards == null)
            {
                show_rewards = new List<Rds>();
            }
            mapMgr.SetVCam(0.0f, 0.6f, 3.0f);
            mapMgr.SetCurCam(50.0f, 0.0f, 0.0f);
            Singleton<HallScene>.Instance.AddShowRole(role.id);
            hecheng_name_.text = role.name;
            IconPanel.InitQualityLabel(hecheng_name_, role.color % 10);
            // Panels hidden here are the ones reactivated on close.
            for (int i = 0; i < hide_panel_.Count; i++)
            {
                GUIRoot.HideGUI(hide_panel_[i], false);
            }
            hecheng_panel_.SetActive(true);
        }
        public void TeamJoin(s_message message)
        {
            // Closes the panel at once, whatever roles remain, and skips the reward and
            // achievement step that HechengOK runs.
            GUIRoot.HideGUI("RoleGetPanel", true);
            mapMgr.SetVCam(-0.533f * panelMgr.wh, 0.6f, 3.0f);
            mapMgr.SetCurCam(0.0f, 0.0f, 0.0f);
            Singleton<HallScene>.Instance.RemoveShowRole();
            for (int i = 0; i < hide_panel_.Count; i++)
            {
                GameObject hidden;
                // Names that are missing from GUIRoot.guis, or that map to null, are skipped.
                if (GUIRoot.guis.TryGetValue(hide_panel_[i], out hidden) && hidden != null)
                {
                    hidden.SetActive(true);
                }
            }
        }
        public void RegisterMessage()
        {
            Message.register_handle("team_join_msg", TeamJoin);
        }
        public void RemoveMessage()
        {
            Message.remove_handle("team_join_msg", TeamJoin);
        }
        public void HechengOK(GameObject obj)
        {
            // With three roles, clicks raise the index to 2 and 3 to show the next roles. The
            // third click makes it 4, which is greater than 3, so the panel closes.
            cur_index_ += 1;
            if (cur_index_ > role_list_.Count)
            {
                GUIRoot.HideGUI("RoleGetPanel", true);
                mapMgr.SetVCam(-0.533f * panelMgr.wh, 0.6f, 3.0f);
                mapMgr.SetCurCam(0.0f, 0.0f, 0.0f);
                Singleton<HallScene>.Instance.RemoveShowRole();
                for (int i = 0; i < hide_panel_.Count; i++)
                {
                    GameObject hidden;
                    if (GUIRoot.guis.TryGetValue(hide_panel_[i], out hidden) && hidden != null)
                    {
                        hidden.SetActive(true);
                    }
                }
                // If there are rewards, GainPanel takes over. Otherwise hall achievements are
                // checked.
                if (show_rewards.Count > 0)
                {
                    GUIRoot.ShowGUI<GainPanel>("GainPanel", show_rewards);
                }
                else if (show_rewards.Count == 0)
                {
                    AchieveAnimation.Instance.CheckHallAchieve();
                }
                return;
            }
            // Only the shown model and name text change for the next role.
            t_role role = Config.get_t_role(role_list_[cur_index_ - 1].template_id);
            Singleton<HallScene>.Instance.AddShowRole(role.id);
            hecheng_name_.text = role.name;
        }
        public void Share(GameObject obj)
        {
            GUIRoot.ShowGUI<SharePanel>("SharePanel", 2, "new_role");
        }
    }
}
