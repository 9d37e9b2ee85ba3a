/*
 * Controls a share popup with a main view (share url, code texture, progress toward a chest) and a
 * share_panel of platform buttons. Awake wires every button to the Click dispatcher, which
 * branches on the object's name. It also hides both views and registers a team-join handler that
 * closes the popup. OnParam picks the entry view: mode 1 opens the main view through InitPanel,
 * mode 2 opens only the platform buttons, and hide_btn returns to whichever mode the popup was
 * opened in. The optional second parameter names the share_text key Share uses, falling back to
 * "common".
 */
using protocol;
using UnityEngine;

namespace SHOOTER
{
    public class SharePanel : BEventListener
    {
        /// <summary>
        /// Static handle assigned to the instance in Awake.
        /// </summary>
        public static SharePanel Instance;
        LuaUIBehaviour lua_script_;
        Transform main_panel_;
        Transform share_panel_;
        
        Transform chest_btn_;
        UILabel url_label_;
        UITexture share_code_;
        Transform jewel_slider_;

        /// <summary>
        /// Entry mode from OnParam (1 main view, 2 share buttons only) and the share_text key;
        /// OnDestroy restores both defaults.
        /// </summary>
        int open_mode_ = 1;
        string share_type_ = "common";

        public void Awake()
        {
            Instance = this;
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            main_panel_ = transform.Find("main_panel");
            share_panel_ = transform.Find("share_panel");
            jewel_slider_ = main_panel_.Find("jewel_pro");
            url_label_ = main_panel_.Find("url").GetComponent<UILabel>();
            share_code_ = main_panel_.Find("z_code").GetComponent<UITexture>();
            Transform close_btn = main_panel_.Find("close_btn");
            Transform copy_btn = main_panel_.Find("copy_btn");
            Transform share_btn = main_panel_.Find("share_btn");
            Transform hide_btn = share_panel_.Find("hide_btn");
            chest_btn_ = main_panel_.Find("chest_btn");

            lua_script_.AddButtonEvent(close_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(copy_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(share_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(hide_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(chest_btn_.gameObject, "click", Click);
            Transform share_view = share_panel_.Find("share_view");
            // Each child of share_view is a platform button; Click recognises wx_btn and wxm_btn,
            // and any other child name does nothing.
            if (share_view.childCount > 0)
            {
                for (int i = 0; i < share_view.childCount; i++)
                {
                    lua_script_.AddButtonEvent(share_view.GetChild(i).gameObject, "click", Click);
                }
            }
            main_panel_.gameObject.SetActive(false);
            share_panel_.gameObject.SetActive(false);
            RegisterMessage();
        }

        public void OnDestroy()
        {
            open_mode_ = 1;
            share_type_ = "common";
            lua_script_ = null;
            RemoveMessage();
        }

        public void RegisterMessage()
        {
            Message.register_handle("team_join_msg", TeamJoin);
        }

        public void RemoveMessage()
        {
            Message.remove_handle("team_join_msg", TeamJoin);
        }

        public override void OnParam(params object[] parm)
        {
            open_mode_ = (int)parm[0];
            // A missing or null second parameter falls back to "common"; parm[0] must be a boxed
            // int.
            share_type_ = parm.Length > 1 ? (string)parm[1] : null;
            if (share_type_ == null)
            {
                share_type_ = "common";
            }
            if (open_mode_ == 1)
            {
                GUIRoot.UIEffectScalePos(main_panel_.gameObject, true);
                InitPanel();
            }
            else if (open_mode_ == 2)
            {
                GUIRoot.UIEffectScalePos(share_panel_.gameObject, true);
                share_panel_.gameObject.SetActive(true);
            }
        }

        public void TeamJoin(s_message message)
        {
            GUIRoot.HideGUI("SharePanel", true);
        }

        public void Click(GameObject obj)
        {
            if (obj.name == "close_btn")
            {
                ClosePanel();
            }
            else if (obj.name == "copy_btn")
            {
                // Copies self.share_url through the tool manager and confirms with a message.
                LuaHelper.GetToolManager().copy(self.share_url);
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("SharePanel_001"));
            }
            else if (obj.name == "chest_btn")
            {
                OpenChest();
            }
            else if (obj.name == "wxm_btn")
            {
                // Platform ids passed to Share: 2 for wxm_btn, 1 for wx_btn.
                Share(2, share_type_);
            }
            else if (obj.name == "wx_btn")
            {
                Share(1, share_type_);
            }
            else if (obj.name == "share_btn")
            {
                GUIRoot.UIEffectScalePos(share_panel_.gameObject, true);
                share_panel_.gameObject.SetActive(true);
            }
            else if (obj.name == "hide_btn")
            {
                // In mode 1 hide_btn goes back to the main view, and InitPanel also hides
                // share_panel; in mode 2 there is no main view to return to, so the popup closes.
                if (open_mode_ == 1)
                {
                    InitPanel();
                }
                else if (open_mode_ == 2)
                {
                    ClosePanel();
                }
            }
        }

        public void OpenChest()
        {
            // fenxiang_state 2 matches the gray chest button in InitPanel, so clicks then do
            // nothing; otherwise ChestPanel opens with arguments 3 and 301 and this popup closes.
            if (self.player.fenxiang_state != 2)
            {
                GUIRoot.ShowGUI<ChestPanel>("ChestPanel", 3, 301);
                GUIRoot.HideGUI("SharePanel",true);
            }
        }

        public void Share(int pt, string share_type = "common")
        {
            // Title and description are looked up under share_type in self.share_text; the url and
            // icon are the same for every type.
            LuaHelper.GetShareManager().Share(pt, self.share_text[share_type]["title"], self.share_text[share_type]["desc"], self.share_url, self.icon_url);
        }

        public void ClosePanel()
        {
            GUIRoot.HideGUI("SharePanel", true);
        }

        public void InitPanel()
        {
            // Stops calls made after OnDestroy has nulled lua_script_.
            if (lua_script_ == null) // 界面已关闭
            {
                return;
            }
            if (lua_script_ != null)
            {
                // The chest button's look follows fenxiang_state: 2 gray, 0 plain, 1 green, each
                // with its own label; any other value leaves the button as it was.
                if (self.player.fenxiang_state == 2)
                {
                    chest_btn_.GetComponent<UISprite>().spriteName = "b1_gray";
                    chest_btn_.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("SharePanel_002");
                }
                else if (self.player.fenxiang_state == 0)
                {
                    chest_btn_.GetComponent<UISprite>().spriteName = "b1";
                    chest_btn_.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("SharePanel_003");
                }
                else if (self.player.fenxiang_state == 1)
                {
                    chest_btn_.GetComponent<UISprite>().spriteName = "b1_green";
                    chest_btn_.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("SharePanel_004");
                }

            }
            share_panel_.gameObject.SetActive(false);
            main_panel_.Find("icon").GetComponent<UISprite>().spriteName = Config.get_t_chest(301).icon;
            url_label_.text = self.share_url;
            share_code_.mainTexture = self.share_code;
            // Progress is measured against a fixed 20: fenxiang_num 5 gives slider 0.25 and label
            // "5/20".
            jewel_slider_.GetComponent<UISlider>().value = self.player.fenxiang_num / 20f;
            jewel_slider_.Find("num").GetComponent<UILabel>().text = self.player.fenxiang_num.ToString() + "/" + 20.ToString();
            main_panel_.gameObject.SetActive(true);
        }

    }
}
