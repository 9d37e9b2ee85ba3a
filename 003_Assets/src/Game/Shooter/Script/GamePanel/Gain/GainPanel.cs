/*
 * Shows a popup listing received rewards. Awake must run first: it caches the Lua behaviour and
 * the panel roots, and it wires the "bg" click. OnParam accepts either one Rds or a List<Rds>,
 * then calls InitRewardList. InitRewardList clears any old icons, builds one scaled-in icon for
 * each reward that has a config entry, and animates the title. Clicking bg hides the panel and
 * shows LevelUpPanel if the player's level rose above old_level. It also clears the achievement
 * delay that OnParam set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 获得奖励界面
    /// </summary>
    public class GainPanel : BEventListener
    {
        private List<Rds> reward_list_ = new List<Rds>();

        // 内存缓存
        private LuaUIBehaviour lua_script_;
        private Transform main_panel_;
        private Transform reward_root_;
        int reward_num_ = 0;

        public void Awake()
        {
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            main_panel_ = transform.Find("main_panel");
            GUIRoot.UIEffectScalePos(main_panel_.gameObject, true, 1);
            reward_root_ = main_panel_.Find("reward_root");
            Transform click_panel = transform.Find("bg");
            lua_script_.AddButtonEvent(click_panel.gameObject, "click", Click);
        }

        public void OnDestroy()
        {
            reward_list_.Clear();
            reward_num_ = 0;
        }

        public override void OnParam(params object[] parm)
        {
            if (parm == null || parm.Length < 1)
            {
                ClosePanel();
                return;
            }

            // If parm[0] is not a list, it is cast to a single Rds, so any other type throws
            // InvalidCastException.
            reward_list_ = parm[0] as List<Rds> ?? new List<Rds> { (Rds)parm[0] };
            InitRewardList();
            // The delay stays on until Click turns it off.
            AchieveAnimation.Instance.SetDelayStatus(true);
        }

        public void InitRewardList()
        {
            lua_script_.PlaySound("get_item");
            if (reward_root_.childCount > 0)
            {
                for (int i = 0; i < reward_root_.childCount; ++i)
                {
                    // Destroy is deferred to the end of the frame, so childCount does not shrink
                    // while this loop runs.
                    Destroy(reward_root_.GetChild(i).gameObject);
                }
                // Detaching removes the doomed children right away, so Reposition below does not
                // lay them out.
                reward_root_.DetachChildren();
            }

            for (int i = 0; i < reward_list_.Count; ++i)
            {
                Rds reward_data = reward_list_[i];
                tdic_reward reward_config = Config.get_t_reward(reward_data.type, reward_data.value1);

                // Zeroing value2 changes the Rds inside the list, and the value2 <= 0 check below
                // then hides "Sprite" for these rewards.
                if (reward_data.type == 6) reward_data.value2 = 0; //称号类奖励数量不要
                // A reward with no config entry gets no icon and is skipped without notice.
                if (reward_config != null)
                {
                    GameObject icon = IconPanel.Instance.GetIcon("gain_reward_res", null, reward_config.icon, reward_config.color, reward_data.value2);
                    icon.transform.SetParent(reward_root_);
                    // The icon starts at scale zero so the tween grows it to full size.
                    icon.transform.localScale = Vector3.zero;

                    Transform icon_trans = icon.transform.Find("icon");
                    var name_label = icon.transform.Find("name").GetComponent<UILabel>();

                    // For example, type 3 with id 105 renames the child to "3+105".
                    icon_trans.name = reward_data.type.ToString() + "+" + reward_config.id.ToString();
                    name_label.text = reward_config.name;
                    // Only the last digit of color sets the label quality, so 23 gives 3.
                    IconPanel.InitQualityLabel(name_label, reward_config.color % 10);
                    LuaHelper.GetTweenManager().Add_Tween_Scale(icon, 0.5f, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), 4, 0.6f);
                    icon.SetActive(true);
                    if (reward_data.type == (int)landaren.reward_type.RESOURCE && reward_data.value1 == self.RES_AMCP) //信用点的时候
                    {
                        icon.transform.Find("num").GetComponent<UILabel>().text = self.getNumRate(reward_data.value2);
                    }
                    if (reward_data.value2 <= 0)
                    {
                        icon.transform.Find("Sprite").gameObject.SetActive(false);
                    }

                }
            }
            // Reposition runs once, after every icon has been parented to the grid.
            reward_root_.GetComponent<UIGrid>().Reposition();

            // The title's alpha and position are reset on every call so its fade and slide play
            // again.
            main_panel_.Find("title").GetComponent<UIRect>().alpha = 0;
            main_panel_.Find("title").localPosition = new Vector3(43.125f, 123f, 0f);

            LuaHelper.GetTweenManager().Add_Tween_Alpha(main_panel_.Find("title").gameObject, 0.2f, 0f, 1f, 1, 0.2f);
            LuaHelper.GetTweenManager().Add_Tween_Postion(main_panel_.Find("title").gameObject, 0.2f, new Vector3(0f, 123f, 0f), new Vector3(0f, 320f, 0f), 1, 0.4f);
        }

        public void Click(GameObject obj)
        {
            if (obj.name == "bg")
            {
                ClosePanel();

                if (self.player.level > self.old_level)
                {
                    GUIRoot.ShowGUI<LevelUpPanel>("LevelUpPanel", self.old_level, self.player.level);
                    // Updating old_level means the level-up panel appears only once per level
                    // gain.
                    self.old_level = self.player.level;
                }

                AchieveAnimation.Instance.SetDelayStatus(false);
            }
        }

        public void ClosePanel()
        {
            GUIRoot.HideGUI("GainPanel", true);
        }
    }
}
