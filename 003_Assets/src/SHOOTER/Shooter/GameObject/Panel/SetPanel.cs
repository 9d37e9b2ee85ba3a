/*
 * Drives a settings popup built from five sibling sub-panels (main, code, music, gonggao,
 * quality), switching between them by calling CloseAllPanel before activating the next one. Awake
 * resolves every child transform by path and routes all button clicks through the single Click
 * dispatcher, which branches on the clicked object's name. It also registers the network and
 * team-join handlers, draws the quality markers and binds the volume sliders. OnParam then picks
 * the opening view: mode 0 shows the main menu, and mode 1 goes straight to the newest gonggao
 * entry. Quality choices are staged in quality_id_ and eff_quality and reach self and
 * QualitySettings only when SetQuality runs, while the sliders write to the sound manager on every
 * change.
 */
using System.Collections.Generic;
using protocol;
using protocol.game;
using UnityEngine;

namespace SHOOTER
{
    public class SetPanel : BEventListener
    {
        /// <summary>
        /// Clip offset and position of the gonggao scroll view, captured in Awake so
        /// InitGongGaoPanel can put the list back at its starting scroll state each time it is
        /// rebuilt.
        /// </summary>
        Vector2 view_offset = new Vector2(0, 0);
        Vector3 view_pos = new Vector3(0, 0, 0);
        /// <summary>
        /// Base offset for gonggao rows: InitGongGaoPanel places row i at this position plus (0,
        /// -(i - 1) * space_y_, 0).
        /// </summary>
        Vector3 gonggao_pos = new Vector3(-174, 77, 0);
        LuaUIBehaviour lua_script_;
        Transform code_panel_;
        Transform mus_panel_;
        Transform main_panel_;
        Transform gonggao_panel_;
        Transform quality_panel_;

        UIInput code_input_;
        UISlider mus_slider_;
        UISlider eff_slider_;
        Transform mus_thumb_;
        Transform eff_thumb_;
        Transform low_btn_;
        Transform mid_btn_;
        Transform high_btn_;
        Transform normal_eff_;
        Transform high_eff_;

        Transform gonggao_view_;
        Transform gonggao_res_;
        /// <summary>
        /// Id of the gonggao entry being loaded; ReadGongGao sets it before the web request so
        /// ShowGongGao can mark the same entry as read when the reply arrives.
        /// </summary>
        int gonggao_select_id;

        /// <summary>
        /// Staged quality choices: 0/1/2 for low/mid/high and 0/1 for normal/high effects. Clicks
        /// only change these and redraw the markers; self is updated only by SetQuality.
        /// </summary>
        int quality_id_ = 0;
        int eff_quality = 0;
        /// <summary>
        /// 0 when opened as the settings menu, 1 when opened directly on the latest gonggao; in
        /// mode 1, hiding the detail view or a load error closes the whole panel instead of
        /// returning to the main menu.
        /// </summary>
        int open_mode_ = 0;

        GameObject code_btn_;
        Transform mus_volum_;
        Transform eff_volum_;
        /// <summary>
        /// Vertical spacing in UI units between gonggao list rows.
        /// </summary>
        int space_y_ = 50;

        /// <summary>
        /// Assigned in SetMus from the sound_set sliders; their onChange callbacks feed SetVolume.
        /// </summary>
        public UISlider soundSlider_;
        public UISlider musicSlider_;
        public void Awake()
        {
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            main_panel_ = transform.Find("main_panel");
            code_panel_ = transform.Find("code_panel");
            mus_panel_ = transform.Find("mus_panel");
            gonggao_panel_ = transform.Find("gonggao_panel");
            quality_panel_ = transform.Find("quality_panel");

            code_btn_ = transform.Find("main_panel/btn_root/code_btn").gameObject;
            GUIRoot.UIEffectScalePos(main_panel_.gameObject, true);

            code_input_ = code_panel_.Find("code_input").GetComponent<UIInput>();
            mus_volum_ = mus_panel_.Find("sound_set/mus_volum");
            eff_volum_ = mus_panel_.Find("sound_set/eff_volum");
            low_btn_ = quality_panel_.Find("low");
            mid_btn_ = quality_panel_.Find("mid");
            high_btn_ = quality_panel_.Find("high");
            normal_eff_ = quality_panel_.Find("normal_eff");
            high_eff_ = quality_panel_.Find("high_eff");

            gonggao_view_ = gonggao_panel_.Find("list_panel/m_view");
            gonggao_res_ = gonggao_panel_.Find("list_panel/gonggao_res");

            // Captured before any rebuild, so the original scroll state is what every later reset
            // returns to.
            view_offset = gonggao_view_.GetComponent<UIPanel>().clipOffset;
            view_pos = gonggao_view_.localPosition;


            Transform get_btn = code_panel_.Find("get_btn");

            Transform code_close_btn = code_panel_.Find("close_btn");
            Transform mus_close_btn = mus_panel_.Find("close_btn");
            Transform gg_close_btn = gonggao_panel_.Find("list_panel/close_btn");
            Transform gg_hide_btn = gonggao_panel_.Find("detail_panel/hide_btn");

            Transform quality_close_btn = quality_panel_.Find("close_btn");
            Transform quality_ok_btn = quality_panel_.Find("quality_ok_btn");

            Transform btn_root = main_panel_.Find("btn_root");

            // Every child under btn_root becomes a click source. Click tells them apart only by
            // GameObject name, so a renamed button no longer reaches its branch.
            if (btn_root.childCount > 0)
            {
                for (int i = 0; i < btn_root.childCount; i++)
                {
                    lua_script_.AddButtonEvent(btn_root.GetChild(i).gameObject, "click", Click);
                }
            }
            // Close and hide buttons on different sub-panels share the names close_btn and
            // hide_btn, so each name maps to one Click branch whichever panel it sits on.
            lua_script_.AddButtonEvent(code_close_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(mus_close_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(gg_close_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(gg_hide_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(get_btn.gameObject, "click", Click);

            lua_script_.AddButtonEvent(low_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(mid_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(high_btn_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(normal_eff_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(high_eff_.gameObject, "click", Click);
            lua_script_.AddButtonEvent(quality_close_btn.gameObject, "click", Click);
            lua_script_.AddButtonEvent(quality_ok_btn.gameObject, "click", Click);

            // Order matters: handlers are registered, every sub-panel is hidden so OnParam can
            // reveal the right one, the quality markers are drawn from the staged values, and
            // SetMus binds the volume sliders.
            RegisterMessage();
            CloseAllPanel();
            InitSetPanel();
            SetMus();
        }

        public void OnDestroy()
        {
            // Nulling lua_script_ marks the panel as gone; ShowGongGao checks it so a web reply
            // that arrives after destruction skips the widget updates.
            lua_script_ = null;
            quality_id_ = 0;
            RemoveMessage();
        }

        /// <summary>
        /// Subscribes to the SMSG_LIBAO reply for code redemption and to team_join_msg, which
        /// closes this panel; RemoveMessage removes the same two pairs.
        /// </summary>
        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_LIBAO, SMSG_LIBAO);
            Message.register_handle("team_join_msg", TeamJoin);
        }

        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_LIBAO, SMSG_LIBAO);
            Message.remove_handle("team_join_msg", TeamJoin);
        }

        public override void OnParam(params object[] param)
        {
            // param[0] must be a boxed int. Since Awake hid every sub-panel, a value other than 0
            // or 1 leaves all of them hidden.
            open_mode_ = (int)param[0];
            if (open_mode_ == 0)
            {
                main_panel_.gameObject.SetActive(true);
            }
            else if (open_mode_ == 1)
            {
                // Delays achievement animations while the gonggao is shown; the delay is lifted
                // again in the hide_btn and load-error branches of mode 1.
                AchieveAnimation.Instance.SetDelayStatus(true);
                gonggao_panel_.gameObject.SetActive(true);
                ReadGongGao();
            }
        }

        public void TeamJoin(s_message message)
        {
            // Any team join closes the settings panel.
            GUIRoot.HideGUI("SetPanel", true);
        }

        public void InitSetPanel()
        {
            ShowQuality();
        }

        /// <summary>
        /// Rebuilds the gonggao list from self.gonggao. List, detail and empty tip start hidden,
        /// old rows are destroyed and the scroll state is restored before one row is created per
        /// entry, and the list is shown only once it is filled.
        /// </summary>
        public void InitGongGaoPanel()
        {
            gonggao_select_id = 0;
            gonggao_panel_.gameObject.SetActive(true);
            Transform empty_tip = gonggao_panel_.Find("list_panel/empty_tip");
            empty_tip.gameObject.SetActive(false);
            gonggao_panel_.Find("list_panel").gameObject.SetActive(false);
            gonggao_panel_.Find("detail_panel").gameObject.SetActive(false);

            // Destroy takes effect only at the end of the frame, so childCount stays constant
            // during this loop and every old row is visited.
            if (gonggao_view_.childCount > 0)
            {
                for (int i = 0; i < gonggao_view_.childCount; i++)
                {
                    GameObject.Destroy(gonggao_view_.GetChild(i).gameObject);
                }
            }
            // A SpringPanel left running would keep moving the view away from the offset restored
            // below.
            if (gonggao_view_.GetComponent<SpringPanel>() != null)
            {
                gonggao_view_.GetComponent<SpringPanel>().enabled = false;
            }

            gonggao_view_.GetComponent<UIPanel>().clipOffset = view_offset;
            gonggao_view_.localPosition = view_pos;

            List<Dictionary<string, string>> gonggao_list = self.gonggao;
            if (gonggao_list.Count == 0)
            {
                empty_tip.gameObject.SetActive(true);
            }
            for (int i = 0; i < gonggao_list.Count; i++)
            {
                GameObject obj = LuaHelper.Instantiate(gonggao_res_.gameObject);
                obj.transform.parent = gonggao_view_;
                // With space_y_ at 50, row 0 lands at (-174, 127), row 1 at (-174, 77) and row 2
                // at (-174, 27).
                obj.transform.localPosition = new Vector3(0, -(i - 1) * space_y_, 0) + gonggao_pos;
                obj.transform.localScale = Vector3.one;
                UILabel txt = obj.transform.Find("Label").GetComponent<UILabel>();
                // Titles longer than 48 characters are cut to their first 48 plus "..."; a
                // 60-character title shows as 48 characters and the ellipsis.
                if (gonggao_list[i]["title"].Length > 48)
                {
                    txt.text = gonggao_list[i]["title"].Substring(0, 48) + "...";
                }
                else
                {
                    txt.text = gonggao_list[i]["title"];
                }
                // The row name carries the entry id; SelectGongGao reads it back and ReadGongGao
                // parses it with int.Parse, so ids must be numeric strings.
                obj.name = gonggao_list[i]["id"];
                lua_script_.AddButtonEvent(obj, "click", SelectGongGao);
                obj.SetActive(true);
            }
            GUIRoot.UIEffectScalePos(gonggao_panel_.gameObject, true);
            gonggao_panel_.Find("list_panel").gameObject.SetActive(true);
        }

        /// <summary>
        /// Row click handler; the clicked row's name is its gonggao id.
        /// </summary>
        public void SelectGongGao(GameObject obj)
        {
            ReadGongGao(obj.name);
        }

        //读所选的公告(id 为空时读最新的一条); 没有公告时显示空的公告列表
        public void ReadGongGao(string id = null)
        {
            if (self.gonggao.Count == 0)
            {
                InitGongGaoPanel();
                return;
            }
            // A null id falls back to the first entry in self.gonggao; the id string must parse as
            // an int or int.Parse throws.
            gonggao_select_id = int.Parse(id ?? self.gonggao[0]["id"]);
            // The content is fetched asynchronously from the entry's url. ShowGongGao receives the
            // WWW result and hides the MaskPanel shown here first thing.
            self.load_weburl(self.get_gonggao(gonggao_select_id)["url"], ShowGongGao);
            GUIRoot.ShowGUI<MaskPanel>("MaskPanel", Config.get_t_script_str("SetPanel_001"));
        }

        /// <summary>
        /// Callback for the web request started in ReadGongGao.
        /// </summary>
        public void ShowGongGao(WWW www)
        {
 
            GUIRoot.HideGUI("MaskPanel", true);
            if (www.error == null)
            {
                // lua_script_ is null once OnDestroy has run, so a late reply skips every widget
                // update.
                if (lua_script_ != null)
                {
                    self.get_gonggao(gonggao_select_id);

                    Transform desc_v = gonggao_panel_.Find("detail_panel/m_view");

                    // Stops any running spring and resets the detail view's position and clip
                    // offset, so new text starts scrolled to the top.
                    if (desc_v.GetComponent<SpringPanel>() != null)
                    {
                        desc_v.GetComponent<SpringPanel>().enabled = false;
                    }

                    desc_v.localPosition = new Vector3(0, 0, 0);
                    desc_v.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);

                    // Both sub-panels are deactivated while the label is refilled; detail_panel is
                    // activated again at the end, leaving only the detail view visible.
                    gonggao_panel_.Find("list_panel").gameObject.SetActive(false);
                    gonggao_panel_.Find("detail_panel").gameObject.SetActive(false);
                    UILabel desc_label = gonggao_panel_.Find("detail_panel/m_view/desc").GetComponent<UILabel>();
                    desc_label.text = www.text;
                    // ProcessText updates localSize for the new text, so the collider below can be
                    // sized to it.
                    desc_label.ProcessText();
                    // The collider is 800 wide and as tall as the text, centred half the text
                    // height down and offset by the label's negative x; a label at x 20 with
                    // height 600 gets size (800, 600, 1) and centre (-20, -300, 0).
                    desc_label.transform.GetComponent<BoxCollider>().size = new Vector3(800, desc_label.localSize.y, 1);
                    desc_label.transform.GetComponent<BoxCollider>().center = new Vector3(-desc_label.transform.localPosition.x, -desc_label.localSize.y / 2, 0);
                    // The entry is marked read only after its content has actually been loaded
                    // into the label.
                    self.read_gonggao(gonggao_select_id);
                    GUIRoot.UIEffectScalePos(gonggao_panel_.gameObject, true);
                    gonggao_panel_.gameObject.SetActive(true);
                    gonggao_panel_.Find("detail_panel").gameObject.SetActive(true);
                }
            }
            else
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("SetPanel_002"));
                // In mode 1 a failed load ends the same way as hide_btn: close the panel, show
                // SignPanel if sign_finish is 0, and lift the animation delay.
                if (open_mode_ == 1)
                {
                    GUIRoot.HideGUI("SetPanel", true);
                    if (self.player.sign_finish == 0)
                    {
                        GUIRoot.ShowGUI<SignPanel>("SignPanel");
                    }
                    AchieveAnimation.Instance.SetDelayStatus(false);
                }
            }
        }

        /// <summary>
        /// Single dispatcher for every button registered in Awake (gonggao rows go to SelectGongGao
        /// instead); it branches purely on the GameObject name.
        /// </summary>
        public void Click(GameObject obj)
        {

            if (obj.name == "main_close_btn")
            {
                CloseSetPanel();
            }
            else if (obj.name == "mus_volum")//音量控制
            {
                // SetVolum(0) toggles self.mus_volum between 0 and 1 and saves; SetVolum(1) does
                // the same for effects.
                SetVolum(0);
            }
            else if (obj.name == "eff_volum")
            {
                SetVolum(1);
            }
            else if (obj.name == "acc_btn")
            {
                // Tears down in order: hide the panel, drop the TCP connection, reset State, then
                // destroy the app facade and the MonoSingleton object immediately rather than at
                // frame end, so they are gone before the sub-game is unloaded.
                GUIRoot.HideGUI("SetPanel", true);
                GameTcp.Disconnect();
                State.Reset();
                GameObject.DestroyImmediate(AppFacade._instance.gameObject);
                GameObject.DestroyImmediate(GameObject.Find("MonoSingleton"));
                ElsaFen.Client.Game.UnloadSubGame();
            }
            else if (obj.name == "get_btn")//领取兑换码
            {
                CheckCode();
            }
            else if (obj.name == "gonggao_btn")//公告
            {
                CloseAllPanel();
                ReadGongGao();
            }
            else if (obj.name == "mus_btn")//音乐
            {
                CloseAllPanel();
                GUIRoot.UIEffectScalePos(mus_panel_.gameObject, true);
                mus_panel_.gameObject.SetActive(true);
            }
            else if (obj.name == "code_btn")//兑换码
            {
                CloseAllPanel();
                GUIRoot.UIEffectScalePos(code_panel_.gameObject, true);
                code_panel_.gameObject.SetActive(true);
            }
            else if (obj.name == "quality_btn")
            {
                CloseAllPanel();
                GUIRoot.UIEffectScalePos(quality_panel_.gameObject, true);
                // Staged values are reloaded from self each time the quality panel opens, dropping
                // unconfirmed clicks from a previous visit.
                quality_id_ = self.quality;
                eff_quality = self.eff_quality;
                ShowQuality();
                quality_panel_.gameObject.SetActive(true);
            }
            else if (obj.name == "share_btn")
            {
                GUIRoot.ShowGUI<SharePanel>("SharePanel", 1);
                GUIRoot.HideGUI("SetPanel", true);
            }
            else if (obj.name == "forum_btn")//进入论坛
            {
                UnityEngine.Application.OpenURL(self.bbs_url);
            }
            else if (obj.name == "host_btn")//进入官网
            {
                UnityEngine.Application.OpenURL(self.home_url);
            }
            else if (obj.name == "active_btn")//进入活动
            {
                UnityEngine.Application.OpenURL(self.activity_url);
            }
            else if (obj.name == "help_btn")//帮助
            {
                UnityEngine.Application.OpenURL(self.help_url);
            }
            else if (obj.name == "close_btn")//关闭
            {
                // close_btn on the code, music, gonggao list and quality panels all return to the
                // main menu; choices staged on the quality panel are not applied.
                CloseAllPanel();
                GUIRoot.UIEffectScalePos(main_panel_.gameObject, true);
                main_panel_.gameObject.SetActive(true);
            }
            else if (obj.name == "hide_btn")
            {
                // In mode 1 the panel was opened only for the gonggao, so hiding the detail closes
                // everything: SignPanel opens if sign_finish is 0, then the animation delay is
                // lifted.
                if (open_mode_ == 1)
                {
                    GUIRoot.HideGUI("SetPanel", true);
                    if (self.player.sign_finish == 0)
                    {
                        GUIRoot.ShowGUI<SignPanel>("SignPanel");
                    }
                    AchieveAnimation.Instance.SetDelayStatus(false);
                }
                else
                {
                    CloseAllPanel();
                    GUIRoot.UIEffectScalePos(main_panel_.gameObject, true);
                    main_panel_.gameObject.SetActive(true);
                }
            }

            else if (obj.name == "low")
            {
                // Quality buttons only stage the choice and redraw the markers.
                quality_id_ = 0;
                ShowQuality();
            }
            else if (obj.name == "mid")
            {
                quality_id_ = 1;
                ShowQuality();
            }
            else if (obj.name == "high")
            {
                quality_id_ = 2;
                ShowQuality();
            }
            else if (obj.name == "quality_ok_btn")
            {
                SetQuality();
            }
            else if (obj.name == "normal_eff")
            {
                eff_quality = 0;
                ShowQuality();
            }
            else if (obj.name == "high_eff")
            {
                eff_quality = 1;
                ShowQuality();
            }
        }

        /// <summary>
        /// An empty code shows a message instead of sending. Otherwise the code goes out as
        /// cmsg_libao with SMSG_LIBAO as the expected reply, and the input is cleared at once
        /// without waiting for it.
        /// </summary>
        public void CheckCode()
        {
            if (!string.IsNullOrEmpty(code_input_.value))
            {
                cmsg_libao request = new cmsg_libao();
                request.code = code_input_.value;
                GameTcp.Send(opclient_t.CMSG_LIBAO, request, new List<int>() { (int)opclient_t.SMSG_LIBAO });
                code_input_.value = "";
            }
            else
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("SetPanel_003"));
            }
        }

        /// <summary>
        /// Flips the chosen channel's flag between 0 and 1, so any non-zero value becomes 0, then
        /// persists settings; an id other than 0 or 1 only saves.
        /// </summary>
        public void SetVolum(int id)
        {
            if (id == 0)
            {
                if (self.mus_volum == 0)
                {
                    self.mus_volum = 1;
                }
                else
                {
                    self.mus_volum = 0;
                }
            }
            else if (id == 1)
            {
                if (self.eff_volum == 0)
                {
                    self.eff_volum = 1;
                }
                else
                {
                    self.eff_volum = 0;
                }
            }
            self.save_set();
        }

        /// <summary>
        /// Off hides the fg sprite and puts the thumb at x 10; on shows fg with the thumb at x 50.
        /// </summary>
        public void ShowVolum()
        {
            if (self.mus_volum == 0)
            {
                mus_volum_.Find("fg").gameObject.SetActive(false);
                mus_thumb_.localPosition = new Vector3(10, 0, 0);
            }
            else
            {
                mus_volum_.Find("fg").gameObject.SetActive(true);
                mus_thumb_.localPosition = new Vector3(50, 0, 0);
            }

            if (self.eff_volum == 0)
            {
                eff_volum_.Find("fg").gameObject.SetActive(false);
                eff_thumb_.localPosition = new Vector3(10, 0, 0);
            }
            else
            {
                eff_volum_.Find("fg").gameObject.SetActive(true);
                eff_thumb_.localPosition = new Vector3(50, 0, 0);
            }
        }

        /// <summary>
        /// Writes only when something changed, passing quality_id_ directly as the Unity quality
        /// level index, then closes the panel either way.
        /// </summary>
        public void SetQuality()
        {
            if (self.quality != quality_id_ || self.eff_quality != eff_quality)
            {
                self.quality = quality_id_;
                QualitySettings.SetQualityLevel(self.quality);
                self.eff_quality = eff_quality;
                self.save_set();
            }

            GUIRoot.HideGUI("SetPanel", true);
        }

        /// <summary>
        /// All three level markers are cleared before the one for quality_id_ is lit, so a value
        /// outside 0..2 leaves none lit; an eff_quality outside 0..1 leaves the effect markers as
        /// they were.
        /// </summary>
        public void ShowQuality()
        {
            low_btn_.Find("tip").gameObject.SetActive(false);
            high_btn_.Find("tip").gameObject.SetActive(false);
            mid_btn_.Find("tip").gameObject.SetActive(false);
            if (quality_id_ == 0)
            {
                low_btn_.Find("tip").gameObject.SetActive(true);
            }
            else if (quality_id_ == 1)
            {
                mid_btn_.Find("tip").gameObject.SetActive(true);
            }
            else if (quality_id_ == 2)
            {
                high_btn_.Find("tip").gameObject.SetActive(true);
            }

            if (eff_quality == 0)
            {
                normal_eff_.Find("tip").gameObject.SetActive(true);
                high_eff_.Find("tip").gameObject.SetActive(false);
            }
            else if (eff_quality == 1)
            {
                normal_eff_.Find("tip").gameObject.SetActive(false);
                high_eff_.Find("tip").gameObject.SetActive(true);
            }


        }

        public void CloseSetPanel()
        {
            GUIRoot.HideGUI("SetPanel", true);
        }

        /// <summary>
        /// Every sub-panel goes inactive; callers then activate the one they want.
        /// </summary>
        public void CloseAllPanel()
        {
            code_panel_.gameObject.SetActive(false);
            mus_panel_.gameObject.SetActive(false);
            main_panel_.gameObject.SetActive(false);
            gonggao_panel_.gameObject.SetActive(false);
            quality_panel_.gameObject.SetActive(false);
        }

        /// <summary>
        /// Decodes the protobuf reply and turns its parallel type and value arrays into reward
        /// items via count_reward. Each item is passed to self.add_reward, then a message and the
        /// GainPanel are shown with the same list.
        /// </summary>
        public void SMSG_LIBAO(s_net_message message)
        {
            smsg_libao response = new smsg_libao();
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(message.buffer))
                response = ProtoBuf.Serializer.Deserialize<smsg_libao>(stream);
            List<Rds> _rewardItems = self.count_reward(response.types, response.value1s, response.value2s, response.value3s);
            for (int i = 0; i < _rewardItems.Count; i++)
            {
                self.add_reward(_rewardItems[i]);
            }
            GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("SetPanel_004"));
            GUIRoot.ShowGUI<GainPanel>("GainPanel", _rewardItems);
        }

        public void SetMus()
        {
            // Slider and label start from the sound manager volume for channel 0 (music) or 1
            // (effects), divided by 100 for the slider's 0-1 range; a volume of 80 gives slider
            // value 0.8.
            musicSlider_ = mus_panel_.Find("sound_set/mus_volum/slider").GetComponent<UISlider>();
            mus_panel_.Find("sound_set/mus_volum/value_Label").GetComponent<UILabel>().text = LuaHelper.GetSoundManager().GetVolume(0).ToString();
            musicSlider_.value = LuaHelper.GetSoundManager().GetVolume(0) / 100f;
            musicSlider_.onChange.Add(new EventDelegate(() => { SetVolume(); }));


            soundSlider_ = mus_panel_.Find("sound_set/eff_volum/slider").GetComponent<UISlider>();
            mus_panel_.Find("sound_set/eff_volum/value_Label").GetComponent<UILabel>().text = LuaHelper.GetSoundManager().GetVolume(1).ToString();
            soundSlider_.value = LuaHelper.GetSoundManager().GetVolume(1) / 100f;
            soundSlider_.onChange.Add(new EventDelegate(() => { SetVolume(1); }));

        }

        /// <summary>
        /// The label shows the slider value times 100, truncated, so 0.756 displays 75, while the
        /// sound manager receives the raw 0-1 value.
        /// </summary>
        private void SetVolume(int index = 0)
        {
            switch (index)
            {
                case 0:
                    {
                        var v = musicSlider_.value;
                        int showValue = (int)(musicSlider_.value * 100);
                        mus_panel_.Find("sound_set/mus_volum/value_Label").GetComponent<UILabel>().text = showValue.ToString();
                        LuaHelper.GetSoundManager().SetVolume(0, v);
                        break;
                    }
                case 1:
                    {
                        var val = soundSlider_.value;
                        int showValue = (int)(soundSlider_.value * 100);
                        mus_panel_.Find("sound_set/eff_volum/value_Label").GetComponent<UILabel>().text = showValue.ToString();
                        LuaHelper.GetSoundManager().SetVolume(1, val);
                        break;
                    }
            }
        }
    }
}
