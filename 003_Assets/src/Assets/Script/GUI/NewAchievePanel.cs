/*
 * Builds one row per entry of Config.t_achievements, in Awake and again on each
 * refresh_all_achieve message, and shows the stored count or full progress for each. Every row is
 * named by its achievement id, which is how a claim button finds its achievement.
 */
using protocol.game;
using ProtoBuf;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 成就界面(大厅 achiv_btn 打开): 成就列表, 进度(self 的成就计数), 已领取的标记.
    /// 领取完成的成就: 交给成就动画(AchieveAnimation 发 CMSG_ACHIEVE 并播放), 回来的 refresh_all_achieve 重新列出.
    /// 返回(BackPanel)回大厅.
    /// </summary>
    public class NewAchievePanel : BEventListener
    {
        private LuaUIBehaviour lua_script_;
        private Transform achieve_content_;
        private Transform achieve_res_;

        void Awake()
        {
            GUIRoot.ShowGUI<BackPanel>("BackPanel", 3);
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            achieve_content_ = transform.Find("achieve_view/content");
            achieve_res_ = transform.Find("achieve_res");
            Message.register_handle("back_panel_msg", Back);
            Message.register_handle("refresh_all_achieve", Refresh);
            Refresh(null);
        }

        void OnDestroy()
        {
            Message.remove_handle("back_panel_msg", Back);
            Message.remove_handle("refresh_all_achieve", Refresh);
        }

        public void Back(s_message message)
        {
            GUIRoot.HideGUI("NewAchievePanel");
            GUIRoot.HideGUI("BackPanel");
            GUIRoot.ShowGUI<HallPanel>("HallPanel");
        }

        //成就列表, 领取后重新列出
        public void Refresh(s_message message)
        {
            // Rows are destroyed and recreated on each refresh rather than pooled; Destroy takes
            // effect later, so childCount stays the same through this loop.
            for (int i = 0; i < achieve_content_.childCount; i++)
            {
                Destroy(achieve_content_.GetChild(i).gameObject);
            }
            achieve_content_.DetachChildren(); //销毁在帧末才生效, 先移出, 新行才从头排
            foreach (t_achievement achieve in Config.t_achievements.Values)
            {
                // Claimed means the id is in self.player.achieve_reward; such rows hide the claim
                // button and show the finished label.
                bool taken = self.player.achieve_reward.Contains(achieve.id);
                GameObject item = LuaHelper.Instantiate(achieve_res_.gameObject);
                item.name = achieve.id.ToString();
                item.transform.parent = achieve_content_;
                item.transform.localScale = Vector3.one;
                item.transform.Find("name").GetComponent<UILabel>().text = achieve.name;
                item.transform.Find("desc").GetComponent<UILabel>().text = achieve.desc;
                // Shows count over target, e.g. 3 of 10 gives "3/10"; claimed rows show the target
                // on both sides whatever the count.
                item.transform.Find("num").GetComponent<UILabel>().text = (taken ? achieve.target_num : self.get_achieve_num(achieve.id)) + "/" + achieve.target_num;
                Transform get_btn = item.transform.Find("get_btn");
                get_btn.Find("Label").GetComponent<UILabel>().text = Config.get_t_script_str("NewAchievePanel_001");
                get_btn.gameObject.SetActive(!taken);
                item.transform.Find("finished").GetComponent<UILabel>().text = Config.get_t_script_str("NewAchievePanel_002");
                item.transform.Find("finished").gameObject.SetActive(taken);
                lua_script_.AddButtonEvent(get_btn.gameObject, "click", GetAchieve);
                item.SetActive(true);
            }
            achieve_content_.GetComponent<UIGrid>().Reposition();
        }

        public void GetAchieve(GameObject obj)
        {
            // The button's parent is the row, whose name is the achievement id set in Refresh.
            t_achievement achieve = Config.get_t_achievement(int.Parse(obj.transform.parent.name));
            // Below the target only a message is shown and the list is left as it is.
            if (self.get_achieve_num(achieve.id) < achieve.target_num)
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("NewAchievePanel_003"));
                return;
            }
            AchieveAnimation.Instance.AddHallAchieve(achieve.id);
        }
    }
}
