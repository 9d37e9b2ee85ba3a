/*
 * Drives the map-loading screen. Each frame, Update eases the shown progress toward the map
 * manager's load progress and updates the percent label, the slider and a moving sprite. Once it
 * reaches 1, it either closes through End or jumps straight to HallPanel. End works in two phases
 * over the accumulated end_time_, playing an end track and one stored callback before hiding.
 * OnParam must come before close, since it clears the callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SHOOTER
{
    public class LoadPanel : BEventListener
    {
        public static LoadPanel Instance = null;
        GameObject obj;
        UILabel desc_;
        UISlider pro_slider_;
        UISprite pro_fg_sprite_;
        Transform anim_sprite_;
        float progress_;
        bool autoclose_;
        float end_time_;
        float end_state_;
        System.Action func_;
        public string mus_play_end_;
        void Awake()
        {
            Instance = this;
            obj = gameObject;
            desc_ = transform.Find("Anchor_bottom/des").GetComponent<UILabel>();
            pro_slider_ = transform.Find("Anchor_bottom/pro_slider").GetComponent<UISlider>();
            pro_fg_sprite_ = transform.Find("Anchor_bottom/pro_slider").GetComponent<UISprite>();
            anim_sprite_ = transform.Find("Anchor_bottom/am_sprite");
            progress_ = 0;
            desc_.text = Config.get_t_script_str("LoadPanel_001");
            pro_slider_.value = progress_;
            autoclose_ = true;
            end_time_ = 0;
            end_state_ = 0;         
            func_ = null;
           
        }
        public override void OnParam(params object[] param)
        {
            Debug.LogError("autoclose_:" + autoclose_);
            autoclose_ = (bool)param[0];
            Debug.LogError("autoclose_:" + autoclose_);

            mus_play_end_ = (string)param[1];
            func_ = null;
        }

        void Update()
        {
            // The percent rounds up, so a progress of 0.421 shows as 43.
            desc_.text = Config.Format(Config.get_t_script_str("LoadPanel_002"), Mathf.CeilToInt(progress_ * 100));
            float progress = LuaHelper.GetMapManager().LoadProgress();
            // The displayed value climbs at most 0.5 per second while behind the real progress,
            // e.g. 0.5 with a 0.02 s frame becomes 0.51, and otherwise it snaps to the real value.
            if (progress_ < progress)
            {
                progress_ += Time.deltaTime / 2;
            }
            else
            {
                progress_ = progress;
            }
            // This check follows the percent label update, so the completion text replaces it on
            // the same frame; end_time_ only counts frames after loading finishes.
            if (progress_ >= 1)
            {
                desc_.text = Config.get_t_script_str("LoadPanel_003");
                progress_ = 1;
                end_time_ += Time.deltaTime;
                if (autoclose_)
                {
                    End();
                }
                else
                {
                    GUIRoot.HideGUI("LoadPanel", true);
                    GUIRoot.ShowGUI<HallPanel>("HallPanel");
                }
            }
            pro_slider_.value = progress_;
            // With W as GUIRoot.width, x runs from -W/2 + 100 at progress 0 to W/2 - 100 at
            // progress 1, keeping the sprite 100 units inside each edge.
            anim_sprite_.localPosition = new Vector3((GUIRoot.width - 160) * progress_ - GUIRoot.width / 2 + 100 - progress_ * 40, anim_sprite_.localPosition.y, 0);
        }

        public void End()
        {
            // Called every frame after loading. The first pass past 0.1 s runs the music and
            // callback once, then a later frame past 0.2 s hides the panel.
            if (end_state_ == 0)
            {
                if (end_time_ > 0.1f)
                {
                    if (!string.IsNullOrEmpty(mus_play_end_))
                    {
                        LuaHelper.GetSoundManager().play_mus(mus_play_end_);
                    }
                    if (func_ != null)
                    {
                        func_();
                    }
                    end_state_ = 1;
                }
            }
            else if (end_time_ > 0.2f)
            {
                GUIRoot.HideGUI("LoadPanel", true);
            }
        }
        public void close(System.Action func)
        {
            autoclose_ = true;
            func_ = func;
        }
        public void csharpclose()
        {
            autoclose_ = true;
            Battle.OnLoadPanelClosed();
        }
        void OnDestroy()
        {
            Instance = null;
        }
    }
}
