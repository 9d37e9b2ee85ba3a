/*
 * Runs a two-tab task window. The level tab shows a horizontal track of player levels; for the
 * selected level it shows attribute bonuses, level rewards and up to three experience tasks. The
 * daily tab shows daily task rows and a bar of activity-point rewards. Awake resolves the scene
 * objects, registers message and network handlers, builds both pages and shows the tab held in
 * select_tab. OnClick routes button clicks by the clicked object's name and reads ids back from
 * child names or hidden labels. Claims go out through the CMSG_ methods, which store the requested
 * id in a field that the matching SMSG_ handler reads to update self.player, grant rewards and
 * redraw.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ProtoBuf;
using protocol.game;
using System.Linq;
using UnityEngine;

namespace SHOOTER
{
    public class LevelTask : BEventListener
    {
        /// <summary>
        /// Set in Awake to the panel instance that last woke.
        /// </summary>
        public static LevelTask Instance;
        int select_tab;//0级，1日
        /// <summary>
        /// Registry that gives each pooled level-page object an id; positions and scales of those
        /// objects are set through it by that id.
        /// </summary>
        bobjpool bobjpool;
        private LuaUIBehaviour lua_script_;
        private GameObject level_task_obj_;
        private GameObject daily_task_obj_;
        private UILabel level_task_lb_;
        private UILabel daily_task_lb_;
        private GameObject level_task_redObj_;
        private GameObject level_daily_redObj_;
        private GameObject level_item_top_res_;
        private GameObject level_item_bottom_res_;
        private Transform level_panel_;
        /// <summary>
        /// Pools of level-page widgets keyed by the template object's name. An entry whose state is
        /// false is free for reuse by GetObjByName. The dictionary is set to null in OnDestroy.
        /// </summary>
        private Dictionary<string, List<DT>> level_task_pools_;
        private GameObject level_desc_res;
        private GameObject exp_reward_res_;
        private Transform add_scroll_;
        /// <summary>
        /// Attribute-bonus rows currently shown for current_level. RefreshLevelAddDesc releases
        /// them before it builds new ones.
        /// </summary>
        private List<DT> level_task_adds;
        private UILabel level_task_title_;
        private UISprite level_reward_get_btn_;
        private GameObject lyObj_;
        private UILabel level_right_top_lb_;
        /// <summary>
        /// Task slots exp_task_1..3 at index 0..2, matched to expt.tasks by index.
        /// </summary>
        private List<Transform> exp_level_tasks_;
        /// <summary>
        /// Reward slots reward_1..3 at index 0..2, matched to expt.rewards by index.
        /// </summary>
        private List<Transform> level_task_rewards_;
        /// <summary>
        /// Frame sprite per reward color 1..3; a color missing from the table falls back to key 1.
        /// </summary>
        private Dictionary<int, string> frame_color_;
        /// <summary>
        /// Frame sprites used when a reward color is above 10, keyed by color % 10. For example, 12
        /// gives key 2 and djframe-purple_sp.
        /// </summary>
        private Dictionary<int, string> frame_color_two_;
        /// <summary>
        /// Count-label colors for task rewards, indexed by color % 10 - 1 clamped at 0. Color 0 or
        /// 1 gives index 0 and color 13 gives index 2.
        /// </summary>
        private List<Color> frame_true_color;
        private GameObject level_exp_task_obj_;
        private GameObject level_exp_notask_obj_;
        private GameObject can_get_reward;
        /// <summary>
        /// Highest level id whose item has been appended to level_panel_. Items 1..this exist, each
        /// named by its level id. It is zero until the level page first opens.
        /// </summary>
        int level_task_load_Pos;
        /// <summary>
        /// Level selected on the track. It drives RefreshLevelAddDesc and decides which icon is
        /// highlighted.
        /// </summary>
        int current_level;
        #region 日常变量
        private Transform daily_task_panel_;
        private Transform daily_task_content;
        private GameObject daily_task_res_;
        private UILabel daily_active_degree_lb_; //活跃度显示
        private UIProgressBar daily_probar_; //活跃度显示进度条
        private GameObject daily_reward_res_;//活跃度奖励
        private Transform daily_activedegree_panel_;//活跃度奖励面板显示transform
        private GameObject sign_res_;
        private Transform active_degree_sign_panel_;
        private List<tdic_daily_reward> daily_degrees;//活跃度表
        private List<t_daily> daily_tasks;//日常任务表
        private List<DT> daily_task_pools_;//日常任务对象池
        public List<GameObject> daily_task_RewardList;//用来储存活跃度奖励列表
        public List<GameObject> daily_task_List;//用来储存日常任务列表
        public List<GameObject> sign_res_List;//用来储存进度条上的字
        #endregion
        /// <summary>
        /// Level of the latest reward request. SMSG_LEVEL_REWARD records this value as claimed, so
        /// only the most recent request is tracked.
        /// </summary>
        int level_reward_id;//点击
        /// <summary>
        /// Task id of the latest CMSG_TASK, read back by SMSG_TASK.
        /// </summary>
        int level_task_id;//点击
        /// <summary>
        /// Daily task id of the latest CMSG_DAILY, read back by SMSG_DAILY.
        /// </summary>
        int send_daily_task_id;//点击
        /// <summary>
        /// Activity reward id of the latest CMSG_DAILY_REWARD, read back by SMSG_DAILY_REWARD.
        /// </summary>
        int send_daily_activedegree_id;//点击

        public LevelTask()
        {
            // Starts on the daily tab, so the first Show call from Awake opens the daily page.
            select_tab = 1;
            level_task_pools_ = new Dictionary<string, List<DT>>();
            level_task_adds = new List<DT>();
            exp_level_tasks_ = new List<Transform>();
            level_task_rewards_ = new List<Transform>();
            frame_color_ = new Dictionary<int, string>()
            {
                { 1,"djframe-blue"},
                {2,"djframe-purple"},
                {3,"djframe-y" }
            };
            frame_color_two_ = new Dictionary<int, string>()
            {
                { 1,"djframe-blue_sp"},
                {2,"djframe-purple_sp"},
                {3,"djframe-y_sp" }
            };
            frame_true_color = new List<Color>()
            {
                new Color(0,0,1),
                new Color(1,0,0),
                new Color(1,0,0)
            };
            current_level = 1;
            #region 日常
            daily_degrees = new List<tdic_daily_reward>();
            daily_tasks = new List<t_daily>();
            daily_task_pools_ = new List<DT>();
            daily_task_RewardList = new List<GameObject>();
            daily_task_List = new List<GameObject>();
            sign_res_List = new List<GameObject>();
            #endregion
            // -1 marks that no request has been sent yet.
            level_reward_id = -1;
            level_task_id = -1;
        }

        public void Awake()
        {
            Instance = this;
            GUIRoot.ShowGUI<BackPanel>("BackPanel", 2);
            GUIRoot.UIEffect(gameObject, 0);
            // lua_script_ must be fetched here, before any AddButtonEvent call, including the
            // calls made in InitLevelTask.
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            bobjpool = new bobjpool();
            level_task_obj_ = transform.Find("level_task_page").gameObject;
            daily_task_obj_ = transform.Find("daily_task_page").gameObject;
            Transform level_task_tf = transform.Find("left_menu/level_task");
            Transform daily_task_tf = transform.Find("left_menu/daily_task");
            level_task_lb_ = level_task_tf.Find("label").GetComponent<UILabel>();
            daily_task_lb_ = daily_task_tf.Find("label").GetComponent<UILabel>();
            level_task_redObj_ = level_task_tf.Find("red").gameObject;
            level_daily_redObj_ = daily_task_tf.Find("red").gameObject;
            lua_script_.AddButtonEvent(level_task_tf.gameObject, "click", OnClick);
            lua_script_.AddButtonEvent(daily_task_tf.gameObject, "click", OnClick);
            current_level = 1;
            // Handlers are registered and both pages' objects resolved before Show, because Show
            // reads them to build the tab in select_tab.
            RegisterMessage();
            InitLevelTask(gameObject);
            InitDailyTask(gameObject);
            Show();
        }

        /// <summary>
        /// Each handle added here has a matching removal in RemoveMessage, which OnDestroy calls,
        /// so a new entry must go in both methods.
        /// </summary>
        public void RegisterMessage()
        {
            Message.register_handle("back_panel_msg", Back);
            Message.register_handle("back_panel_recharge", Recharge);
            Message.register_handle("team_join_msg", TeamJoin);
            Message.register_net_handle(opclient_t.SMSG_LEVEL_REWARD, SMSG_LEVEL_REWARD);
            Message.register_net_handle(opclient_t.SMSG_TASK, SMSG_TASK);
            Message.register_net_handle(opclient_t.SMSG_DAILY, SMSG_DAILY);
            Message.register_net_handle(opclient_t.SMSG_DAILY_REWARD, SMSG_DAILY_REWARD);
        }

        public void RemoveMessage()
        {
            Message.remove_handle("back_panel_msg", Back);
            Message.remove_handle("back_panel_recharge", Recharge);
            Message.remove_handle("team_join_msg", TeamJoin);
            Message.remove_net_handle(opclient_t.SMSG_LEVEL_REWARD, SMSG_LEVEL_REWARD);
            Message.remove_net_handle(opclient_t.SMSG_TASK, SMSG_TASK);
            Message.remove_net_handle(opclient_t.SMSG_DAILY, SMSG_DAILY);
            Message.remove_net_handle(opclient_t.SMSG_DAILY_REWARD, SMSG_DAILY_REWARD);
        }

        /// <summary>
        /// Resolves the level page's fixed widgets and wires their click handlers. The experience
        /// task slots and reward slots are looked up by numbered name, so list index i refers to
        /// the child numbered i+1.
        /// </summary>
        public void InitLevelTask(GameObject obj)
        {
            level_item_top_res_ = obj.transform.Find("level_task_page/level_item_top_res").gameObject;
            level_item_bottom_res_ = obj.transform.Find("level_task_page/level_item_bottom_res").gameObject;
            level_panel_ = obj.transform.Find("level_task_page/bottomArea");
            level_desc_res = obj.transform.Find("level_task_page/leftArea/desc_res").gameObject;
            add_scroll_ = obj.transform.Find("level_task_page/leftArea/add_scrollview");
            level_task_title_ = obj.transform.Find("level_task_page/top/level_title").GetComponent<UILabel>();
            level_reward_get_btn_ = obj.transform.Find("level_task_page/leftArea/level_reward/level_btn").GetComponent<UISprite>();
            lua_script_.AddButtonEvent(level_reward_get_btn_.gameObject, "click", OnClick);
            lyObj_ = obj.transform.Find("level_task_page/leftArea/level_reward/lyLabel").gameObject;
            level_right_top_lb_ = obj.transform.Find("level_task_page/rightArea/right_top_icon/label").GetComponent<UILabel>();
            exp_reward_res_ = obj.transform.Find("level_task_page/rightArea/exp_reward_res").gameObject;
            can_get_reward = obj.transform.Find("level_task_page/rightArea/go_btn").gameObject;
            lua_script_.AddButtonEvent(can_get_reward, "click", OnClick);
            level_exp_task_obj_ = obj.transform.Find("level_task_page/rightArea/exp_task").gameObject;
            level_exp_notask_obj_ = obj.transform.Find("level_task_page/rightArea/no_exp_task").gameObject;
            Transform exp_task1_get_btn = obj.transform.Find("level_task_page/rightArea/exp_task/exp_task_1/task/get_btn");
            Transform exp_task2_get_btn = obj.transform.Find("level_task_page/rightArea/exp_task/exp_task_2/task/get_btn");
            Transform exp_task3_get_btn = obj.transform.Find("level_task_page/rightArea/exp_task/exp_task_3/task/get_btn");
            lua_script_.AddButtonEvent(exp_task1_get_btn.gameObject, "click", OnClick);
            lua_script_.AddButtonEvent(exp_task2_get_btn.gameObject, "click", OnClick);
            lua_script_.AddButtonEvent(exp_task3_get_btn.gameObject, "click", OnClick);
            // Both slot lists are rebuilt here and replace the empty lists made in the
            // constructor.
            level_task_rewards_ = new List<Transform>();
            for (int x = 1; x <= 3; x++)
            {
                Transform tf = obj.transform.Find("level_task_page/leftArea/level_reward/reward_" + x);
                level_task_rewards_.Add(tf);
            }
            exp_level_tasks_ = new List<Transform>(); ;
            for (int i = 1; i <= 3; i++)
            {
                Transform tf = obj.transform.Find("level_task_page/rightArea/exp_task/exp_task_" + i);
                exp_level_tasks_.Add(tf);
            }

        }

        /// <summary>
        /// Hides the daily page, grows the loaded range by 20 (capped at max_level) and appends
        /// items 1 through that range. For example, the first opening with max_level 50 appends
        /// 1..20. The items come from the pool, which ClearCurrent released when the tab was left.
        /// </summary>
        public void OpenLevelTaskPage()
        {
            if (daily_task_obj_.activeSelf)
            {
                daily_task_obj_.SetActive(false);
            }
            if (!level_task_obj_.activeSelf)
            {
                level_task_obj_.SetActive(true);
            }
            level_task_load_Pos += 20;
            if (level_task_load_Pos > Config.max_level)
            {
                level_task_load_Pos = Config.max_level;
            }
            for (int i = 1; i <= level_task_load_Pos; i++)
            {
                AppendLevelItem(i);
            }
            // Fills the left and right areas for current_level once the track exists.
            RefreshLevelAddDesc();
        }

        /// <summary>
        /// Drag handler on level items. It appends the next batch of up to 20 items, but only once
        /// the scroll view reports it is at its end. With a load position of 20 and max_level 45,
        /// one drag adds 21..40, a later drag adds 41..45, and further drags add nothing.
        /// </summary>
        public void LoadLevelItem(GameObject obj)
        {
            if (!NavUtil.IsScrollviewEnd(level_panel_.gameObject))
            {
                return;
            }
            if (level_task_load_Pos < Config.max_level)
            {
                int newStart = level_task_load_Pos + 1;
                int newEnd = level_task_load_Pos + 20;
                if(newEnd > Config.max_level)
                {
                    newEnd = Config.max_level;
                }
                // The old last item had its next_lines hidden by AppendLevelItem; it is shown
                // again now that more items follow it.
                Transform preTf = level_panel_.Find(level_task_load_Pos + "");
                if(preTf != null)
                {
                    GameObject preObj = preTf.Find("next_lines").gameObject;
                    if(!preObj.activeSelf)
                    {
                        preObj.SetActive(true);
                    }
                }
                // Updated before appending, because AppendLevelItem hides next_lines only on the
                // item equal to level_task_load_Pos, which must be the new last item.
                level_task_load_Pos = newEnd;
                
                for(int i = newStart; i <= newEnd; i++)
                {
                    AppendLevelItem(i);
                }
            }
        }

        /// <summary>
        /// Takes a pooled item, names it by level id so that later Find(level_id) calls locate it,
        /// and places it on the track. Odd levels use the top template and even levels the bottom
        /// template.
        /// </summary>
        public void AppendLevelItem(int level_id)
        {
            DT dT = null;
            if(level_id % 2 == 1)
            {
                dT = GetObjByName(level_item_top_res_);
            }
            else
            {
                dT = GetObjByName(level_item_bottom_res_);
            }
            dT.obj.SetActive(true);
            dT.obj.name = level_id + "";
            dT.objt.parent = level_panel_;
            // Items are 140 apart starting at -275: level 1 sits at -275, level 3 at 5 and level
            // 10 at 985.
            float x = -275 + (level_id - 1) * 140;
            bobjpool.set_localScale(dT.objid, 1, 1, 1);
            bobjpool.set_localPosition(dT.objid, x, 0, 0);
            Transform icon_tf = dT.obj.transform.Find("circle");
            Transform icon = dT.obj.transform.Find("icon");
            // The circle's first child carries the level id as its name; OnClick parses it when
            // the circle is clicked.
            icon_tf.GetChild(0).name = level_id + "";
            lua_script_.AddButtonEvent(icon_tf.gameObject, "click", OnClick);
            dT.objt.Find("level").GetComponent<UILabel>().text = level_id + "";
            // Both the item and its circle forward drags to LoadLevelItem, so a drag on either can
            // trigger the next batch.
            lua_script_.AddButtonEvent(dT.obj, "drag", LoadLevelItem);
            lua_script_.AddButtonEvent(icon_tf.gameObject, "drag", LoadLevelItem);
            GameObject nextObj = dT.objt.Find("next_lines").gameObject;
            // Only the item equal to the load position hides next_lines; every earlier item shows
            // it.
            if(level_task_load_Pos == level_id)
            {
                if(nextObj.activeSelf)
                {
                    nextObj.SetActive(false);
                }
            }
            else
            {
                if(!nextObj.activeSelf)
                {
                    nextObj.SetActive(true);
                }
            }
            UpdateSelectLevelIcon(level_id, dT.objt);
        }

        /// <summary>
        /// Jumps the track to the level passed in param[0]. If that level is the last loaded one or
        /// lies beyond it, every remaining level up to max_level is appended first. The view then
        /// scrolls to the level, the selection moves, and the left and right areas refresh. Null or
        /// empty param does nothing.
        /// </summary>
        public override void OnParam(params object[] param)
        {
            if (param == null || param.Length == 0)
                return;
            int pos = (int)param[0];
            if (pos >= level_task_load_Pos)
            {

                int preStart = 0;
                if (pos == level_task_load_Pos)
                {
                    preStart = level_task_load_Pos + 1;
                }
                else
                {
                    preStart = level_task_load_Pos + 1;
                    // The old last item regains next_lines because items will now follow it.
                    Transform preTf = level_panel_.Find(level_task_load_Pos + "");
                    if (preTf != null)
                    {
                        preTf.Find("next_lines").gameObject.SetActive(true);
                    }
                }
                // Set before appending, so only the max_level item ends up with next_lines hidden.
                level_task_load_Pos = Config.max_level;
                for (int i = preStart; i <= Config.max_level; i++)
                {
                    AppendLevelItem(i);
                }
            }
            float x = -275 + (pos - 1) * 140;
            // Picks the scroll mode from how much track lies after the target: fewer than 5 items
            // (700/140) gives mode 1. With 40 loaded, target 37 gives 420 and mode 1, while target
            // 30 gives 1400 and mode 0.
            if((level_task_load_Pos - pos) * 140 < 700)
            {
                NavUtil.AdjustScrollview(level_panel_.gameObject, -275, 225, x, 1);
            }
            else
                NavUtil.AdjustScrollview(level_panel_.gameObject, -275, 225, x, 0);
            // Both the old and the new selection are redrawn, so only one icon keeps the selected
            // look.
            int preId = current_level;
            current_level = pos;
            UpdateSelectLevelIcon(preId);
            UpdateSelectLevelIcon(current_level);
            RefreshLevelAddDesc();
        }

        /// <summary>
        /// Rebuilds everything that depends on current_level. That covers the bonus description
        /// rows, the title labels, up to three level rewards and their claim button, and the three
        /// experience tasks when the player has reached the level. It then updates the level tab's
        /// red-dot count and the go button.
        /// </summary>
        public void RefreshLevelAddDesc()
        {
            // Released rows go back to the pool by setting state to false; the list is then
            // emptied so it can hold the new rows.
            if (level_task_adds != null)
            {
                for (int i = 0; i < level_task_adds.Count; i++)
                {
                    level_task_adds[i].obj.SetActive(false);
                    level_task_adds[i].state = false;
                }
            }

            level_task_adds.Clear();
            t_exp expt = Config.get_t_exp(current_level);
            for (int i = 0; i < expt.level_add.Count; i++)
            {
                tdic_attr tdic = Config.get_t_acc_add(expt.level_add[i].type, expt.level_add[i].param1);
                if (tdic != null)
                {
                    // {N1} in the attribute description is replaced by the entry's param3.
                    string str = TimeUtil.gsub(tdic.desc, "{N1}", expt.level_add[i].param3);
                    DT dt = GetObjByName(level_desc_res);
                    dt.obj.SetActive(true);
                    dt.objt.parent = add_scroll_;
                    // Rows step down 25 per entry index: i 0 sits at 65, i 1 at 40 and i 2 at 15.
                    // An entry skipped for a missing attribute still uses up its index, so its
                    // slot stays empty.
                    int y = 40 - ((i-1)* 25);
                    dt.objt.Find("label").GetComponent<UILabel>().text = str;
                    bobjpool.set_localScale(dt.objid, 1, 1, 1);
                    bobjpool.set_localPosition(dt.objid, 0, y, 0);
                    level_task_adds.Add(dt);
                }
            }
            level_task_title_.text = Config.get_t_script_str("LevelTask_001") + current_level;
            level_right_top_lb_.text = Config.get_t_script_str("LevelTask_001") + current_level + Config.get_t_script_str("LevelTask_002");

            // Slot i shows expt.rewards[i] when that reward exists; slots past the reward count
            // are hidden.
            for (int i = 0; i < 3; i++)
            {
                if (expt.rewards.Count > i)
                {
                    tdic_reward tr = Config.get_t_reward(expt.rewards[i].type, expt.rewards[i].value1);
                    // Color defaults to 1 when the reward has none. Colors above 10 use the _sp
                    // frames keyed by color % 10, so 13 gives 3 and djframe-y_sp. Any key missing
                    // from a table, such as 5 or 15, falls back to key 1.
                    int color = 1;
                    if (tr.color > 0)
                    {
                        color = tr.color;
                    }
                    UISprite spr = level_task_rewards_[i].GetComponent<UISprite>();
                    if (color > 10)
                    {
                        int v = color % 10;
                        if (!frame_color_two_.ContainsKey(v))
                        {
                            v = 1;
                        }
                        spr.spriteName = frame_color_two_[v];
                    }
                    else
                    {
                        int sc = color;
                        if(!frame_color_.ContainsKey(sc))
                        {
                            sc = 1;
                        }
                        spr.spriteName = frame_color_[sc];
                    }
                    

                    level_task_rewards_[i].gameObject.SetActive(true);
                    Transform icon_tf = level_task_rewards_[i].Find("level_reward_icon");
                    icon_tf.GetComponent<UISprite>().spriteName = tr.icon;
                    // The icon's first child is renamed type+value1, which is the string OnClick
                    // passes to DetailPanel.
                    icon_tf.GetChild(0).name = expt.rewards[i].type + "+" + expt.rewards[i].value1;
                    lua_script_.AddButtonEvent(icon_tf.gameObject, "click", OnClick);
                    UILabel num_label = level_task_rewards_[i].Find("num").GetComponent<UILabel>();
                    // The count label is shown only for quantities above 1.
                    if (expt.rewards[i].value2 > 1)
                    {
                        num_label.text = expt.rewards[i].value2 + "";
                        num_label.gameObject.SetActive(true);
                    }
                    else
                    {
                        num_label.gameObject.SetActive(false);
                    }
                }
                else
                {
                    level_task_rewards_[i].gameObject.SetActive(false);
                }
            }

            // An already claimed level (found in player.level_reward) shows the claimed label. An
            // unclaimed level the player has reached shows the button. An unclaimed level above
            // the player's level shows neither, and so does a level with no rewards.
            if (expt.rewards.Count > 0)
            {
                bool isGet = false;
                for (int i = 0; i < self.player.level_reward.Count; i++)
                {
                    if (self.player.level_reward[i] == current_level)
                    {
                        isGet = true;
                        break;
                    }
                }
                if (!isGet)
                {
                    if(current_level > self.player.level)
                    {
                        level_reward_get_btn_.gameObject.SetActive(false);
                        lyObj_.SetActive(false);
                    }
                    else
                    {
                        level_reward_get_btn_.gameObject.SetActive(true);
                        lyObj_.SetActive(false);
                    }
                    
                }
                else
                {
                    level_reward_get_btn_.gameObject.SetActive(false);
                    lyObj_.SetActive(true);
                }
            }
            else
            {
                level_reward_get_btn_.gameObject.SetActive(false);
                lyObj_.SetActive(false);
            }

            // Tasks appear only for levels the player has reached; otherwise the no-task
            // placeholder is shown.
            if (self.player.level >= current_level)
            {
                level_exp_task_obj_.SetActive(true);
                level_exp_notask_obj_.SetActive(false);
                for (int i = 0; i < 3; i++)
                {
                    // Slots past expt.tasks.Count show their no_task child instead.
                    if (i < expt.tasks.Count)
                    {
                        Transform task_tf = exp_level_tasks_[i].Find("task");
                        task_tf.gameObject.SetActive(true);
                        exp_level_tasks_[i].Find("no_task").gameObject.SetActive(false);
                        t_task tt = Config.get_t_task(expt.tasks[i]);
                        task_tf.Find("desc_label").GetComponent<UILabel>().text = tt.desc;
                        Transform rewards_tf = task_tf.Find("task_rewards");
                        // Every existing child of the rewards holder, including widgets from
                        // earlier refreshes, is hidden before this task's rewards are placed.
                        for (int j = 0; j < rewards_tf.childCount; j++)
                        {
                            rewards_tf.GetChild(j).gameObject.SetActive(false);
                        }
                        for (int j = 0; j < tt.rewards.Count; j++)
                        {
                            DT dT = GetObjByName(exp_reward_res_);
                            dT.objt.parent = rewards_tf;
                            // Rewards are 110 apart starting at -145, giving -145, -35 and 75.
                            bobjpool.set_localPosition(dT.objid, -145 + (j * 110), -14, 0);
                            bobjpool.set_localScale(dT.objid, 1, 1, 1);
                            dT.obj.SetActive(true);
                            
                            UISprite reward_frame = dT.objt.GetComponent<UISprite>();
                            tdic_reward reward = Config.get_t_reward(tt.rewards[j].type, tt.rewards[j].value1);
                            // Here color defaults to 0. Because 0 is not a frame_color_ key it
                            // takes frame 1, and as a text-color index color % 10 - 1 is clamped
                            // to 0.
                            int color = 0;
                            if (reward.color > 0)
                            {
                                color = reward.color;
                            }
                            if (color > 10)
                            {
                                int v = color % 10;
                                if (!frame_color_two_.ContainsKey(v))
                                {
                                    v = 1;
                                }
                                reward_frame.spriteName = frame_color_two_[v];
                            }
                            else
                            {
                                int sc = color;
                                if (!frame_color_.ContainsKey(sc))
                                {
                                    sc = 1;
                                }
                                reward_frame.spriteName = frame_color_[sc];
                            }
                            Transform icon_tf = dT.objt.Find("level_reward_icon");
                            UISprite icon = icon_tf.GetComponent<UISprite>();
                            icon.spriteName = reward.icon;
                            icon.transform.GetChild(0).name = tt.rewards[j].type + "+" + tt.rewards[j].value1;
                            lua_script_.AddButtonEvent(icon.gameObject, "click", OnClick);
                            UILabel num_lable = dT.objt.Find("num_label").GetComponent<UILabel>();
                            if (tt.rewards[j].value2 > 0)
                            {
                                num_lable.text = "x" + tt.rewards[j].value2;
                                // Color 2 gives index 1, which is red (1,0,0), while color 0 or 1
                                // gives index 0, which is blue (0,0,1).
                                num_lable.color = frame_true_color[Math.Max(color % 10 - 1, 0)];
                                num_lable.gameObject.SetActive(true);
                            }
                            else
                            {
                                num_lable.gameObject.SetActive(false);
                            }
                        }
                        // A task found in player.task_reward counts as claimed and shows full
                        // progress, whatever count is stored for it.
                        bool isGet = false;
                        for (int j = 0; j < self.player.task_reward.Count; j++)
                        {
                            if (self.player.task_reward[j] == tt.id)
                            {
                                isGet = true;
                                break;
                            }
                        }
                        int task_num = self.get_task_num(tt.id);
                        if (isGet)
                        {
                            task_tf.Find("score_label").GetComponent<UILabel>().text = tt.target_num + "/" + tt.target_num;
                        }
                        else
                        {
                            task_tf.Find("score_label").GetComponent<UILabel>().text = task_num + "/" + tt.target_num;
                        }

                        bool isTaskGet = false;
                        for (int j = 0; j < self.player.task_reward.Count; j++)
                        {
                            if (self.player.task_reward[j] == tt.id)
                            {
                                isTaskGet = true;
                                break;
                            }
                        }
                        // Three states. A claimed task hides the button and shows lyLabel. An
                        // unclaimed task below target shows a grey button with its collider off,
                        // so it takes no clicks. Otherwise the button is active.
                        if (isTaskGet)
                        {
                            task_tf.Find("get_btn").gameObject.SetActive(false);
                            task_tf.Find("lyLabel").gameObject.SetActive(true);
                        }
                        else if(!isTaskGet && task_num < tt.target_num)
                        {
                            task_tf.Find("get_btn").GetComponent<UISprite>().spriteName = "b1_gray-78";
                            task_tf.Find("get_btn").GetComponent<BoxCollider>().enabled = false;
                            task_tf.Find("get_btn").gameObject.SetActive(true);
                            task_tf.Find("lyLabel").gameObject.SetActive(false);
                        }
                        else
                        {
                            task_tf.Find("get_btn").GetComponent<UISprite>().spriteName = "b1-78";
                            task_tf.Find("get_btn").GetComponent<BoxCollider>().enabled = true;
                            task_tf.Find("get_btn").gameObject.SetActive(true);
                            task_tf.Find("lyLabel").gameObject.SetActive(false);
                        }
                        // OnClick reads the task id for get_btn from this hidden label.
                        task_tf.Find("task_id").GetComponent<UILabel>().text = tt.id + "";
                    }
                    else
                    {
                        exp_level_tasks_[i].Find("task").gameObject.SetActive(false);
                        exp_level_tasks_[i].Find("no_task").gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                level_exp_task_obj_.SetActive(false);
                level_exp_notask_obj_.SetActive(true);
            }

            // The level tab's red dot counts every level from 1 to max_level that has something to
            // claim, not only the loaded ones.
            int complete_num = GetCompleteTaskNum();
            if (complete_num > 0)
            {
                level_task_redObj_.SetActive(true);
                level_task_redObj_.transform.Find("num").GetComponent<UILabel>().text = complete_num + "";
            }
            else
            {
                level_task_redObj_.SetActive(false);
            }

            // go_btn is visible only while at least one level has something to claim; the loop
            // stops at the first such level.
            can_get_reward.gameObject.SetActive(false);
            for (int i = 1; i <= Config.max_level; i++)
            {
                if (IsComplete(i))
                {
                    if (!can_get_reward.gameObject.activeSelf)
                        can_get_reward.gameObject.SetActive(true);
                    break;
                }
            }

        }
        /// <summary>
        /// 更新前往icon选中效果
        /// </summary>
        /// <param name="level_id"></param>
        public void UpdateSelectLevelIcon(int level_id, Transform objt = null)
        {
            // With no transform passed, the item is found by its level-id name, so that level must
            // already be appended under level_panel_.
            if(objt == null)
            {
                objt = level_panel_.Find(level_id + "");
            }
            Transform icon_background = objt.Find("circle");
            Transform icon = objt.Find("icon");
            t_exp expt = Config.get_t_exp(level_id);
            Animator ani = icon_background.GetComponent<Animator>();
            UILabel number_l = objt.Find("level").GetComponent<UILabel>();
            GameObject red = objt.Find("red").gameObject;
            // The red marker mirrors IsComplete for this level.
            if (IsComplete(level_id))
            {
                red.SetActive(true);
            }
            else
            {
                red.SetActive(false);
            }
            // Four looks: reached and selected, reached and not selected, unreached and selected,
            // unreached and not selected. Only a selected icon enables its animator and calls
            // Rebind on it. Unreached levels use the grey label colors in both cases.
            if (level_id <= self.player.level)
            {
                if (level_id == current_level)
                {
                    icon.GetComponent<UISprite>().spriteName = "jycz_new";
                    icon_background.GetComponent<UISprite>().spriteName = "zcz_002";
                    ani.enabled = true;
                    ani.Rebind();
                    number_l.effectColor = new Color(0.6705882f, 0.2f, 0f);
                    number_l.gradientTop = new Color(0.9764706f, 0.9058824f, 0.5686275f);
                    number_l.gradientBottom = Color.white;
                }
                else
                {
                    icon.GetComponent<UISprite>().spriteName = "jycz_new2";
                    icon_background.GetComponent<UISprite>().spriteName = "zcz_003";
                    ani.enabled = false;
                    number_l.effectColor = new Color(0.08235294f, 0.4627451f, 0.5372549f);
                    number_l.gradientTop = new Color(0.6784314f, 1f, 0.9843137f);
                    number_l.gradientBottom = Color.white;
                }
            }
            else
            {
                icon.GetComponent<UISprite>().spriteName = "jycz_new3";
                if (level_id == current_level)
                {
                    icon_background.GetComponent<UISprite>().spriteName = "zcz_002";
                    ani.enabled = true;
                    ani.Rebind();
                    number_l.effectColor = new Color(0.3960784f, 0.3960784f, 0.3960784f);
                    number_l.gradientTop = new Color(0.854902f, 0.854902f, 0.854902f);
                    number_l.gradientBottom = Color.white;
                }
                else
                {
                    icon_background.GetComponent<UISprite>().spriteName = "zcz_004";
                    ani.enabled = false;
                    number_l.effectColor = new Color(0.3960784f, 0.3960784f, 0.3960784f);
                    number_l.gradientTop = new Color(0.854902f, 0.854902f, 0.854902f);
                    number_l.gradientBottom = Color.white;
                }
            }

        }

        /// <summary>
        /// Counts levels 1..max_level for which IsComplete is true; the result feeds the level
        /// tab's red dot.
        /// </summary>
        public int GetCompleteTaskNum()
        {
            int num = 0;
            for (int i = 1; i <= Config.max_level; i++)
            {
                if (IsComplete(i))
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// True when a reached level has something to claim. That is either an unclaimed level
        /// reward on a level that has rewards, or a task missing from player.task_reward whose
        /// progress has met its target. Levels above the player's level return false. For example,
        /// a claimed level reward plus one unclaimed task at 3/3 gives true.
        /// </summary>
        public bool IsComplete(int level)
        {
            if (self.player.level < level)
                return false;
            t_exp expt = Config.get_t_exp(level);
            bool isGet = false;
            for (int i = 0; i < self.player.level_reward.Count; i++)
            {
                if (self.player.level_reward[i] == level)
                {
                    isGet = true;
                    break;
                }
            }
            if (!isGet && expt.rewards.Count > 0)
            {
                
                return true;
            }
            for (int i = 0; i < expt.tasks.Count; i++)
            {
                isGet = false;
                for (int j = 0; j < self.player.task_reward.Count; j++)
                {
                    if (self.player.task_reward[j] == expt.tasks[i])
                    {
                        isGet = true;
                        break;
                    }
                }
                if(!isGet)
                {
                    t_task tt = Config.get_t_task(expt.tasks[i]);
                    int task_num = self.get_task_num(expt.tasks[i]);
                    if (task_num >= tt.target_num)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Hands out a pooled copy of ori_obj, keyed by ori_obj's name. The first entry with state
        /// false is marked busy and returned. If none is free, a new instance is made, registered
        /// in bobjpool and added to the list. Callers then parent, position and activate the
        /// object, and release it by setting state back to false.
        /// </summary>
        public DT GetObjByName(GameObject ori_obj)
        {
            string name = ori_obj.name;
            if (!level_task_pools_.ContainsKey(name))
            {

                GameObject obj = LuaHelper.Instantiate(ori_obj);
                int objid = bobjpool.add(obj);
                Transform objt = obj.transform;
                bobjpool.set_localScale(objid, 1, 1, 1);
                DT dt = new DT(obj, objt, objid, true);
                level_task_pools_[name] = new List<DT>() { dt };
                return dt;
            }
            else
            {
                for (int i = 0; i < level_task_pools_[name].Count; i++)
                {
                    if (!level_task_pools_[name][i].state)
                    {
                        level_task_pools_[name][i].state = true;
                        return level_task_pools_[name][i];
                    }
                }
                GameObject obj = LuaHelper.Instantiate(ori_obj);
                int objid = bobjpool.add(obj);
                Transform objt = obj.transform;
                bobjpool.set_localScale(objid, 1, 1, 1);
                DT dt = new DT(obj, objt, objid, true);
                level_task_pools_[name].Add(dt);
                return dt;
            }
        }

        /// <summary>
        /// Resolves the daily-page widgets and hides the three templates that task rows, reward
        /// slots and point markers are cloned from.
        /// </summary>
        public void InitDailyTask(GameObject obj)
        {
            daily_task_panel_ = obj.transform.Find("daily_task_page/daily_task_panel");
            daily_task_content = daily_task_panel_.Find("content");
            daily_task_res_ = obj.transform.Find("daily_task_page/daily_task_res").gameObject;
            daily_task_res_.SetActive(false);
            daily_active_degree_lb_ = obj.transform.Find("daily_task_page/top/active_degree_pic/active_degree_value").GetComponent<UILabel>();
            daily_probar_ = obj.transform.Find("daily_task_page/top/active_degree_bar").GetComponent<UIProgressBar>();
            daily_reward_res_ = obj.transform.Find("daily_task_page/top/reward_res").gameObject;
            daily_reward_res_.SetActive(false);
            daily_activedegree_panel_ = obj.transform.Find("daily_task_page/top/active_degree_reward");
            active_degree_sign_panel_ = obj.transform.Find("daily_task_page/top/active_degree_sign");
            sign_res_ = obj.transform.Find("daily_task_page/top/sign_res").gameObject;
            sign_res_.SetActive(false);
        }

        /// <summary>
        /// Counts what can be claimed on the daily page. That is every unclaimed daily task whose
        /// progress reaches target_num, plus every unclaimed activity reward whose point threshold
        /// daily_point has reached. A negative target_num in the config, or a negative daily_point,
        /// is written back as 0 before comparing, so a zero-target task counts at once.
        /// </summary>
        public int GetDailyTaskCompleteNumber()
        {
            int num = 0;
            foreach (var dt in Config.t_dailys)
            {
                bool isGet = false;
                for (int i = 0; i < self.player.daily_reward.Count; i++)
                {
                    if (self.player.daily_reward[i] == dt.Key)
                    {
                        isGet = true;
                        break;
                    }
                }
                if (!isGet)
                {
                    if (dt.Value.target_num <= 0)
                    {
                        dt.Value.target_num = 0;
                    }
                    if (self.get_daily_num(dt.Key) >= dt.Value.target_num)
                        num++;
                }

            }
            foreach (var dt in Config.t_daily_reward)
            {
                bool isGet = false;
                for (int i = 0; i < self.player.daily_get_id.Count; i++)
                {
                    if (self.player.daily_get_id[i] == dt.Key)
                    {
                        isGet = true;
                        break;
                    }
                }
                if (!isGet)
                {
                    if (self.player.daily_point <= 0)
                    {
                        self.player.daily_point = 0;
                    }
                    if (self.player.daily_point >= dt.Value.point)
                        num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Shows the daily page and lays it out from the config tables: activity reward icons,
        /// point markers on the bar, and one row per daily task. GameObjects cached in the public
        /// lists from earlier openings are reused, and only missing ones are instantiated.
        /// RefreshDailyTask then fills in the claim states.
        /// </summary>
        public void OpenDailyTaskPage()
        {
            if (level_task_obj_.activeSelf)
            {
                level_task_obj_.SetActive(false);
            }
            if (!daily_task_obj_.activeSelf)
            {
                daily_task_obj_.SetActive(true);
            }

            daily_task_pools_ = new List<DT>();
            daily_degrees = new List<tdic_daily_reward>();
            foreach (var kvp in Config.t_daily_reward)
            {
                daily_degrees.Add(kvp.Value);
            }
            daily_tasks = new List<t_daily>();
            foreach (var kvp in Config.t_dailys)
            {
                daily_tasks.Add(kvp.Value);
            }

            // count indexes the reusable reward list, which leaves out the first reward.
            int count = 0;
            //初始化活跃度显示
            for (int i = 0; i < daily_degrees.Count; i++)
            {
                Transform child;
                // The first reward uses the fixed top/oneReward slot and the rest go into the grid
                // panel. Slots are named 1, 2, 3 and so on by position. RefreshDailyTask and the
                // degree_reward click parse that name as the reward id, so config ids are expected
                // to follow enumeration order starting at 1.
                if (i == 0)
                {
                    child = daily_task_obj_.transform.Find("top/oneReward").GetChild(0);
                    child.name = 1.ToString();
                }
                else
                {
                    if (count < daily_task_RewardList.Count)
                    {
                        child = daily_task_RewardList[count].transform;
                    }
                    else
                    {
                        child = UnityEngine.Object.Instantiate(daily_reward_res_).transform;
                        daily_task_RewardList.Add(child.gameObject);
                    }
                    child.SetParent(daily_activedegree_panel_);
                    child.localScale = Vector3.one;
                    child.name = (count + 2).ToString();
                    count++;
                }
                tdic_reward reward = Config.get_t_reward(daily_degrees[i].type, daily_degrees[i].value1);
                Transform icon_tf = child.Find("degree_reward");
                icon_tf.GetComponent<UISprite>().spriteName = reward.icon;
                icon_tf.GetChild(0).name = daily_degrees[i].type + "+" + daily_degrees[i].value1;
                UILabel num_label = child.Find("num").GetComponent<UILabel>();
                if (daily_degrees[i].value2 > 1)
                {
                    num_label.text = daily_degrees[i].value2 + "";
                    num_label.gameObject.SetActive(true);
                }
                else
                {
                    num_label.gameObject.SetActive(false);
                }

                lua_script_.AddButtonEvent(icon_tf.gameObject, "click", OnClick);
                child.gameObject.SetActive(true);
            }
            // The grid lays out the reward slots once all of them are parented.
            daily_activedegree_panel_.GetComponent<UIGrid>().Reposition();

            //初始化活跃度进度条         
            int max_point = daily_degrees[daily_degrees.Count - 1].point;
            // Every cached marker is hidden first; then one marker per reward entry is placed and
            // shown.
            for (int i = 0; i < sign_res_List.Count; i++)
            {
                sign_res_List[i].SetActive(false);
            }

            int backgroundWidth = 966;
            for (int j = 0; j < daily_degrees.Count; j++)
            {
                GameObject sign;
                if (j < sign_res_List.Count)
                {
                    sign = sign_res_List[j];
                }
                else
                {
                    sign = UnityEngine.Object.Instantiate(sign_res_);
                    sign_res_List.Add(sign);
                }
                sign.transform.SetParent(active_degree_sign_panel_);
                sign.transform.Find("label").GetComponent<UILabel>().text = daily_degrees[j].point.ToString();
                // Markers sit at point / max_point of the 966-wide bar. The last table entry's
                // point sets the full scale, so point 40 with a max of 100 gives x 386.4.
                float cellWidth = backgroundWidth * (daily_degrees[j].point / (max_point * 1.0f));
                sign.transform.localScale = Vector3.one;
                sign.transform.localPosition = new Vector3(cellWidth, 0, 0);
                sign.SetActive(true);
            }

            //初始化日常任务
            for (int i = 0; i < daily_tasks.Count; i++)
            {
                Transform child;
                if (i < daily_task_List.Count)
                {
                    child = daily_task_List[i].transform;
                }
                else
                {
                    child = UnityEngine.Object.Instantiate(daily_task_res_).transform;
                    daily_task_List.Add(child.gameObject);
                }
                child.SetParent(daily_task_content);
                child.localScale = Vector3.one;
                // Rows are named by daily task id, which RefreshDailyTask parses to look the task
                // up.
                child.name = daily_tasks[i].id.ToString();
                Transform daily_get_btn = child.Find("daily_get_btn");
                lua_script_.AddButtonEvent(daily_get_btn.gameObject, "click", OnClick);
                child.gameObject.SetActive(true);
            }
            daily_task_content.GetComponent<UIGrid>().Reposition();
            RefreshDailyTask();
        }

        /// <summary>
        /// Redraws the daily page from self.player: the point label and bar, each grid reward's
        /// mask and effect, each task row's rewards and claim state, and finally the daily tab's
        /// red dot.
        /// </summary>
        public void RefreshDailyTask()
        {
            daily_active_degree_lb_.text = self.player.daily_point + "";
            // The bar fill is daily_point divided by 110, so 55 points fill half of it.
            daily_probar_.value = self.player.daily_point / 110f;

            for (int i = 0; i < daily_activedegree_panel_.childCount; i++)
            {
                Transform child = daily_activedegree_panel_.GetChild(i);
                int id = int.Parse(child.name);
                tdic_daily_reward td = Config.get_t_daily_reward(id);
                bool isGet = false;
                for (int j = 0; j < self.player.daily_get_id.Count; j++)
                {
                    if (self.player.daily_get_id[j] == id)
                    {
                        isGet = true;
                        break;
                    }
                }
                GameObject masObj = child.Find("mask").gameObject;
                GameObject effectObj = child.Find("effect").gameObject;
                // A claimed reward shows the mask. An unclaimed reward with enough points shows
                // the effect. Otherwise both are off.
                if (isGet)
                {
                    if (!masObj.activeSelf)
                    {
                        masObj.SetActive(true);
                    }
                    if (effectObj.activeSelf)
                    {
                        effectObj.SetActive(false);
                    }
                }
                else
                {
                    if (self.player.daily_point >= td.point)
                    {
                        if (!effectObj.activeSelf)
                        {
                            effectObj.SetActive(true);
                        }
                        if (masObj.activeSelf)
                        {
                            masObj.SetActive(false);
                        }
                    }
                    else
                    {
                        if (effectObj.activeSelf)
                        {
                            effectObj.SetActive(false);
                        }
                        if (masObj.activeSelf)
                        {
                            masObj.SetActive(false);
                        }
                    }
                }
            }

            for (int i = 0; i < daily_task_List.Count; i++)
            {
                Transform child = daily_task_List[i].transform;
                t_daily td = Config.get_t_daily(int.Parse(child.name));
                child.Find("title").GetComponent<UILabel>().text = td.name;
                child.Find("desc").GetComponent<UILabel>().text = td.desc;
                Transform task_reward_parent_obj = child.Find("rewards");

                // Previous reward icons are destroyed. Unity defers Destroy to the end of the
                // frame, so they still count as children while this loop runs.
                for (int x = 0; x < task_reward_parent_obj.childCount; x++)
                {
                    GameObject.Destroy(task_reward_parent_obj.GetChild(x).gameObject);
                }
                int index = 0;
                // Icons step left by 145 for each reward found in the config, giving 0, -145 and
                // -290. Rewards missing from the config leave no gap.
                int jump = -145;
                for (int j = 0; j < td.rewards.Count; j++)
                {
                    tdic_reward tr = Config.get_t_reward(td.rewards[j].type, td.rewards[j].value1);
                    if (tr != null)
                    {
                        GameObject obj = null;
                        // A color of zero or below is passed to GetIcon as 0.
                        if (tr.color <= 0)
                        {
                            obj = IconPanel.Instance.GetIcon("reward_res", null, tr.icon, 0, td.rewards[j].value2);
                        }
                        else
                        {
                            obj = IconPanel.Instance.GetIcon("reward_res", null, tr.icon, tr.color, td.rewards[j].value2);
                        }
                        obj.transform.Find("icon").name = td.rewards[j].type + "+" + td.rewards[j].value1;
                        obj.transform.parent = task_reward_parent_obj;
                        obj.transform.localScale = Vector3.one;
                        float cellWidth = index * jump;
                        obj.transform.localPosition = new Vector3(cellWidth, 0, 0);
                        obj.SetActive(true);
                        index++;
                    }
                }

                bool isGet = false;
                for (int j = 0; j < self.player.daily_reward.Count; j++)
                {
                    if (self.player.daily_reward[j] == td.id)
                    {
                        isGet = true;
                    }
                }

                GameObject ylLabel = child.Find("yl_label").gameObject;
                GameObject get_btn = child.Find("daily_get_btn").gameObject;
                Transform timesLabel = child.Find("times_label");
                // All three status markers are cleared before exactly one is turned on below.
                child.Find("finished").gameObject.SetActive(false);
                child.Find("unfinished").gameObject.SetActive(false);
                child.Find("getUnfinished").gameObject.SetActive(false);

                if (isGet)
                {
                    ylLabel.SetActive(true);
                    get_btn.SetActive(false);
                    timesLabel.gameObject.SetActive(false);
                    child.Find("finished").gameObject.SetActive(true);
                }
                else
                {
                    int new_num = self.get_daily_num(td.id);
                    UISprite spr = get_btn.GetComponent<UISprite>();
                    // Below target, the button is grey with its collider off and the unfinished
                    // marker shows. At or past target, the button is active and getUnfinished
                    // shows.
                    if (td.target_num > new_num)
                    {
                        spr.spriteName = "get_button_02";
                        spr.GetComponent<BoxCollider>().enabled = false;
                        child.Find("unfinished").gameObject.SetActive(true);
                    }
                    else
                    {
                        spr.spriteName = "get_button_01";
                        spr.GetComponent<BoxCollider>().enabled = true;
                        child.Find("getUnfinished").gameObject.SetActive(true);
                    }

                    // OnClick reads the id for daily_get_btn from this label under the button.
                    get_btn.transform.Find("task_id").GetComponent<UILabel>().text = td.id + "";
                    timesLabel.GetComponent<UILabel>().text = new_num + "/" + td.target_num;
                    timesLabel.gameObject.SetActive(true);
                    ylLabel.SetActive(false);
                    get_btn.SetActive(true);
                }
            }

            int num = GetDailyTaskCompleteNumber();
            if (num > 0)
            {
                level_daily_redObj_.SetActive(true);
                level_daily_redObj_.transform.Find("num").GetComponent<UILabel>().text = num + "";
            }
            else
            {
                level_daily_redObj_.SetActive(false);
            }
        }

        /// <summary>
        /// Closes this window and its BackPanel, releases the current tab's pooled widgets and
        /// opens the hall panel.
        /// </summary>
        public void Back(s_message message)
        {
            GUIRoot.HideGUI("LevelTask", true);
            GUIRoot.HideGUI("BackPanel", true);
            Fini();
            GUIRoot.ShowGUI<HallPanel>("HallPanel");
        }

        public void Recharge(s_message message)
        {
        }

        /// <summary>
        /// Closes the window and releases the current tab's widgets without opening another panel.
        /// </summary>
        public void TeamJoin(s_message message)
        {
            GUIRoot.HideGUI("LevelTask", true);
            Fini();
        }

        /// <summary>
        /// Routes each click by the clicked object's name. Ids travel in child names or hidden
        /// labels that were set during layout.
        /// </summary>
        protected override void OnClick(GameObject obj)
        {
            if (obj.name == "level_task")
            {
                // Clicking the tab already shown is ignored. ClearCurrent runs before select_tab
                // changes, because it releases whatever the current value says is on screen.
                if(select_tab == 0)
                {
                    return;
                }
                ClearCurrent();
                select_tab = 0;
                Show();
            }
            else if(obj.name == "daily_task")
            {
                if(select_tab == 1)
                {
                    return;
                }
                ClearCurrent();
                select_tab = 1;
                Show();
            }
            else if(obj.name == "circle")
            {
                // The circle's first child is named after its level; AppendLevelItem sets that
                // name.
                int id =  int.Parse(obj.transform.GetChild(0).name);
                int pre_id = current_level;
                if (id == pre_id)
                    return;
                current_level = id;
                UpdateSelectLevelIcon(pre_id);
                UpdateSelectLevelIcon(id);
                RefreshLevelAddDesc();
            }
            else if(obj.name == "level_reward_icon")
            {
                string para = obj.transform.GetChild(0).name;
                GUIRoot.ShowGUI<DetailPanel>("DetailPanel", para);
            }
            else if(obj.name == "go_btn")
            {
                // Selects the first level with something to claim. If that level lies beyond the
                // loaded items, the previous last item gets next_lines back and the rest of the
                // track up to max_level is appended. The view then scrolls using the same rule as
                // OnParam.
                for (int i = 1; i <= Config.max_level; i++)
                {

                    if (IsComplete(i))
                    {
                        if (i > level_task_load_Pos)
                        {
                            
                            int preStart = level_task_load_Pos + 1;
                            level_panel_.Find(level_task_load_Pos + "").Find("next_lines").gameObject.SetActive(true);
                            level_task_load_Pos = Config.max_level;
                            for (int j = preStart; j <= Config.max_level; j++)
                            {
                                AppendLevelItem(j);
                            }
                        }
                        float x = -275 + (i - 1) * 140;
                        if ((level_task_load_Pos - i) * 140 < 700)
                        {
                            NavUtil.AdjustScrollview(level_panel_.gameObject, -275, 225, x, 1);
                        }
                        else
                            NavUtil.AdjustScrollview(level_panel_.gameObject, -275, 225, x, 0);
                        int preId = current_level;
                        current_level = i;
                        UpdateSelectLevelIcon(preId);
                        UpdateSelectLevelIcon(current_level);
                        RefreshLevelAddDesc();
                        
                        break;
                    }
                }
            }
            else if(obj.name == "level_btn")
            {
                // Requests the level reward only once the player has reached the selected level.
                if(self.player.level >= current_level)
                {
                    CMSG_LEVEL_REWARD(current_level);
                }
            }
            else if(obj.name == "get_btn")
            {
                // For experience tasks, task_id is a sibling of the button under the task
                // transform.
                string id_str = obj.transform.parent.Find("task_id").GetComponent<UILabel>().text;
                CMSG_TASK(int.Parse(id_str));
            }
            else if (obj.name == "daily_get_btn")
            {
                // For daily rows, the task_id label is a child of the button itself.
                string id_str = obj.transform.Find("task_id").GetComponent<UILabel>().text;
                CMSG_DAILY(int.Parse(id_str));
                
            }
            else if(obj.name == "degree_reward")
            {
                // The slot's parent name is the reward id assigned in OpenDailyTaskPage. A reward
                // that can be claimed is requested; otherwise the click opens its details.
                string id_str = obj.transform.parent.name;
                int id = int.Parse(id_str);
                tdic_daily_reward td = Config.get_t_daily_reward(id);
                bool isGet = false;
                for (int i = 0; i < self.player.daily_get_id.Count; i++)
                {
                    if (self.player.daily_get_id[i] == id)
                    {
                        isGet = true;
                        break;
                    }
                }
                if (!isGet && self.player.daily_point >= td.point)
                {
                    CMSG_DAILY_REWARD(id);
                }
                else
                {
                    string para = obj.transform.GetChild(0).name;
                    GUIRoot.ShowGUI<DetailPanel>("DetailPanel", para);
                }
            }
        }

        /// <summary>
        /// Releases the current tab's pooled widgets; the handlers stay registered until OnDestroy.
        /// </summary>
        public void Fini()
        {
            ClearCurrent();
        }

        /// <summary>
        /// Colors the tab labels with NGUI [RRGGBB]...[-] markup to highlight the selected tab,
        /// opens that tab's page, then updates both tabs' red-dot counts.
        /// </summary>
        public void Show()
        {
            if (select_tab == 0)
            {
                level_task_lb_.text = "[E8FCFF]" + Config.get_t_script_str("LevelTask_003") + "[-]";
                daily_task_lb_.text = "[7E90A4]" + Config.get_t_script_str("LevelTask_004") + "[-]";

                OpenLevelTaskPage();
            }
            else if (select_tab == 1)
            {
                level_task_lb_.text = "[7E90A4]" + Config.get_t_script_str("LevelTask_003") + "[-]";
                daily_task_lb_.text = "[E8FCFF]" + Config.get_t_script_str("LevelTask_004") + "[-]";

                OpenDailyTaskPage();
                
            }
            int num = GetCompleteTaskNum();
            if (num > 0)
            {
                level_task_redObj_.SetActive(true);
                level_task_redObj_.transform.Find("num").GetComponent<UILabel>().text = num + "";
            }
            else
            {
                level_task_redObj_.SetActive(false);
            }

            num = GetDailyTaskCompleteNumber();
            if (num > 0)
            {
                level_daily_redObj_.SetActive(true);
                level_daily_redObj_.transform.Find("num").GetComponent<UILabel>().text = num + "";
            }
            else
            {
                level_daily_redObj_.SetActive(false);
            }
        }

        /// <summary>
        /// Unregisters the handlers, then destroys every pooled level widget and removes each one
        /// from bobjpool.
        /// </summary>
        public void OnDestroy()
        {
            RemoveMessage();
            if (level_task_pools_ != null && level_task_pools_.Count > 0)
            {
                foreach (var kvp in level_task_pools_)
                {
                    for (int i = 0; i < kvp.Value.Count; i++)
                    {
                        GameObject.Destroy(kvp.Value[i].obj);
                        bobjpool.remove(kvp.Value[i].objid);
                    }
                }
            }
            level_task_load_Pos = 0;

            level_task_pools_ = null;
            select_tab = 0;
        }

        /// <summary>
        /// Releases the widgets of the tab named by select_tab. On the level tab, pool entries are
        /// hidden and marked free and the bonus-row list is reset. On the daily tab, the entries in
        /// daily_task_pools_ are hidden and the list is replaced.
        /// </summary>
        public void ClearCurrent()
        {
            if (select_tab == 0)
            {
                if (level_task_pools_ != null)
                {
                    foreach (var kvp in level_task_pools_)
                    {
                        for (int i = 0; i < kvp.Value.Count; i++)
                        {
                            kvp.Value[i].state = false;
                            kvp.Value[i].obj.SetActive(false);
                        }
                    }
                }
                level_task_adds = new List<DT>();
                
            }
            else if (select_tab == 1)
            {
                for (int i = 0; i < daily_task_pools_.Count; i++)
                {
                    daily_task_pools_[i].obj.SetActive(false);
                    daily_task_pools_[i].state = false;
                }
                daily_task_pools_ = new List<DT>();
            }
        }

        #region 协议请求
        /// <summary>
        /// Sends a claim for a level's reward; null or a level outside 1..max_level sends nothing.
        /// The level is kept in level_reward_id because SMSG_LEVEL_REWARD adds that field, not
        /// anything from the reply, to player.level_reward.
        /// </summary>
        public void CMSG_LEVEL_REWARD(int? level = null)
        {
            if(level == null || level < 1 || level > Config.max_level)
            {
                return;
            }
            cmsg_level_reward msg = new cmsg_level_reward();
            msg.level = (int)level;
            level_reward_id = (int)level;
            // The list names the reply opcode expected for this request.
            GameTcp.Send(opclient_t.CMSG_LEVEL_REWARD, msg, new List<int> { (int)opclient_t.SMSG_LEVEL_REWARD }, "");
        }


        /// <summary>
        /// Decodes the protobuf reply and builds rewards from its parallel type and value lists via
        /// count_reward. It grants the items and roles and marks the level claimed. It shows
        /// GainPanel if there are item rewards, and RoleGetPanel if there are roles, with a
        /// panel-name list that depends on whether item rewards exist. Last, it redraws the level
        /// icon and the page.
        /// </summary>
        public void SMSG_LEVEL_REWARD(s_net_message message)
        {
            smsg_level_reward msg = new smsg_level_reward();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_level_reward>(ms);
            }
            List<Rds> rewards = self.count_reward(msg.types, msg.value1s, msg.value2s, msg.value3s);
            for (int i = 0; i < rewards.Count; i++)
            {
                self.add_reward(rewards[i]);//发放道具奖励
            }
            for (int j = 0; j < msg.roles.Count; j++)
            {
                self.add_role(msg.roles[j]);//发放角色奖励
            }

            self.player.level_reward.Add(level_reward_id);

            if (rewards.Count > 0)
            {
                GUIRoot.ShowGUI<GainPanel>("GainPanel", rewards);
            }
            if (msg.roles.Count > 0)
            {
                if (rewards.Count > 0)
                {
                    GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", msg.roles, new List<string> { "LevelTask", "BackPanel", "GainPanel" });

                }
                else
                {
                    GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", msg.roles, new List<string> { "LevelTask", "BackPanel" });
                }
            }



            UpdateSelectLevelIcon(level_reward_id);
            RefreshLevelAddDesc();
        }

        /// <summary>
        /// Sends a claim for one experience task; level_task_id carries the id to SMSG_TASK.
        /// </summary>
        public void CMSG_TASK(int task_id)
        {
            cmsg_task msg = new cmsg_task();
            msg.id = task_id;
            level_task_id = task_id;
            GameTcp.Send(opclient_t.CMSG_TASK, msg, new List<int> { (int)opclient_t.SMSG_TASK }, "");

        }

        /// <summary>
        /// The reply body is not read: the task comes from level_task_id and its rewards from the
        /// config. Its progress is reduced through del_task_num and it is marked claimed. Its
        /// rewards are then granted and shown, and the current level is redrawn.
        /// </summary>
        public void SMSG_TASK(s_net_message message)
        {
            self.del_task_num(level_task_id);
            self.player.task_reward.Add(level_task_id);
            t_task tt = Config.get_t_task(level_task_id);
            List<Rds> rewards = new List<Rds>();
            for (int i = 0; i < tt.rewards.Count; i++)
            {
                self.add_reward(tt.rewards[i]);//发放道具奖励
                rewards.Add(tt.rewards[i]);
            }
            GUIRoot.ShowGUI<GainPanel>("GainPanel", rewards);
            UpdateSelectLevelIcon(current_level);
            RefreshLevelAddDesc();
        }

        /// <summary>
        /// Sends a claim for a daily task; send_daily_task_id carries the id to SMSG_DAILY.
        /// </summary>
        public void CMSG_DAILY(int daily_task_id)
        {
            cmsg_daily msg = new cmsg_daily();
            msg.id = daily_task_id;
            send_daily_task_id = daily_task_id;
            GameTcp.Send(opclient_t.CMSG_DAILY, msg, new List<int> { (int)opclient_t.SMSG_DAILY }, "");
        }

        /// <summary>
        /// Works like SMSG_TASK for daily tasks. It reduces the task's progress and marks it
        /// claimed, then grants and shows its config rewards and redraws the page.
        /// </summary>
        public void SMSG_DAILY(s_net_message message)
        {
            self.del_daily_num(send_daily_task_id);
            self.player.daily_reward.Add(send_daily_task_id);
            t_daily td = Config.get_t_daily(send_daily_task_id);
            List<Rds> rewards = new List<Rds>();
            for (int i = 0; i < td.rewards.Count; i++)
            {
                self.add_reward(td.rewards[i]);//发放道具奖励
                rewards.Add(td.rewards[i]);
            }

            GUIRoot.ShowGUI<GainPanel>("GainPanel", rewards);
            RefreshDailyTask();
        }

        /// <summary>
        /// Sends a claim for an activity reward; send_daily_activedegree_id carries the id to
        /// SMSG_DAILY_REWARD.
        /// </summary>
        public void CMSG_DAILY_REWARD(int daily_reward_id)
        {
            cmsg_daily_reward msg = new cmsg_daily_reward();
            msg.id = daily_reward_id;
            send_daily_activedegree_id = daily_reward_id;
            GameTcp.Send(opclient_t.CMSG_DAILY_REWARD, msg, new List<int> { (int)opclient_t.SMSG_DAILY_REWARD }, "");
        }

        /// <summary>
        /// Builds one Rds from the reward table entry's type and three values, then grants and
        /// shows it. It records the id in daily_get_id so that RefreshDailyTask masks the slot.
        /// </summary>
        public void SMSG_DAILY_REWARD(s_net_message message)
        {
            tdic_daily_reward td = Config.get_t_daily_reward(send_daily_activedegree_id);
            List<Rds> rewards = new List<Rds>();
            Rds rds = new Rds();
            rds.type = td.type;
            rds.value1 = td.value1;
            rds.value2 = td.value2;
            rds.value3 = td.value3;
            self.add_reward(rds);
            rewards.Add(rds);
            GUIRoot.ShowGUI<GainPanel>("GainPanel", rewards);

            self.player.daily_get_id.Add(send_daily_activedegree_id);

            RefreshDailyTask();
        }



        #endregion
    }
}
