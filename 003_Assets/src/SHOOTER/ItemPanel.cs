using System;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 背包界面(大厅 item_btn 打开): 玩家的道具和数量. 点道具: 礼包(3001)打开使用界面, 其他打开出售界面.
    /// 返回(BackPanel)回大厅.
    /// </summary>
    public class ItemPanel : BEventListener
    {
        public static ItemPanel Instance;

        private LuaUIBehaviour lua_script_;
        private Transform item_content_;
        private Transform item_res_;

        void Awake()
        {
            Instance = this;
            // BackPanel's "back_panel_msg" is routed to Back. OnDestroy must remove this same
            // handler.
            GUIRoot.ShowGUI<BackPanel>("BackPanel", 3);
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            item_content_ = transform.Find("item_view/content");
            item_res_ = transform.Find("item_res");
            Message.register_handle("back_panel_msg", Back);
            Refresh();
        }

        void OnDestroy()
        {
            Message.remove_handle("back_panel_msg", Back);
            // Instance is cleared only while it still points here, so a newer panel that already
            // took Instance keeps it.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void Back(s_message message)
        {
            GUIRoot.HideGUI("ItemPanel");
            GUIRoot.HideGUI("BackPanel");
            GUIRoot.ShowGUI<HallPanel>("HallPanel");
        }

        //道具列表, 使用或出售后重新列出
        public void Refresh()
        {
            // Destroy takes effect at end of frame, so childCount stays fixed while this loop
            // runs.
            for (int i = 0; i < item_content_.childCount; i++)
            {
                Destroy(item_content_.GetChild(i).gameObject);
            }
            // item_id and item_num are parallel lists, with index i in both describing one item.
            // Ids without a config entry are skipped and get no row.
            for (int i = 0; i < self.player.item_id.Count; i++)
            {
                tdic_item t_item = Config.get_t_item(self.player.item_id[i]);
                if (t_item == null)
                {
                    continue;
                }
                GameObject item = LuaHelper.Instantiate(item_res_.gameObject);
                // The row name carries the item id, and SelectItem parses it back with int.Parse.
                item.name = t_item.id.ToString();
                item.transform.parent = item_content_;
                item.transform.localScale = Vector3.one;
                IconPanel.Instance.ModifyIcon(item.transform, t_item.icon, t_item.color);
                item.transform.Find("name").GetComponent<UILabel>().text = t_item.name;
                item.transform.Find("num").GetComponent<UILabel>().text = self.player.item_num[i].ToString();
                lua_script_.AddButtonEvent(item, "click", SelectItem);
                item.SetActive(true);
            }
            item_content_.GetComponent<UIGrid>().Reposition();
            BackPanel.RefreshMoney();
        }

        public void SelectItem(GameObject obj)
        {
            int item_id = int.Parse(obj.name);
            if (Config.get_t_item(item_id).type == 3001)
            {
                GUIRoot.ShowGUI<UsePanel>("UsePanel", item_id, new Action(Refresh));
            }
            else
            {
                GUIRoot.ShowGUI<SellPanel>("SellPanel", item_id, new Action(Refresh));
            }
        }
    }
}
