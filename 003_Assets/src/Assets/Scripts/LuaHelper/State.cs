/*
 * Drives the game through its GameState values. ChangeState runs the leave step for the current
 * state, stores the new state in the static cur_state, then runs the enter step, which shows a
 * loading panel and starts a scene load with LoadEnd as its callback. LoadEnd branches on
 * cur_state again: the hall shows HallPanel after the loading panel closes, and the three battle
 * states create and delete preload effects, set the camera, copy player data into Battle and start
 * it. InitSelfData and FromClientToLuaPlayer_t copy player records between self and
 * landaren.player_t in opposite directions.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using SHOOTER;
using SHOOTER.Tool;
using UnityEngine;

/// <summary>
/// 游戏状态管理器. 管理动作逻辑，游戏状态变迁等
/// </summary>
public class State : Singleton<State>
{
    /// <summary>
    /// 游戏状态起始状态.
    /// </summary>
    public static GameState cur_state = GameState.ss_none;

    /// <summary>
    /// 切换游戏状态.
    /// </summary>
    /// <param name="state">游戏状态</param>
    public static void ChangeState(GameState state, Action action = null)
    {
        Debug.LogError("ChangeState" + (int)state);
        // LeaveState runs before cur_state changes so it tears down the old state, and cur_state
        // is set before EnterState so the LoadEnd callback started there sees the new state.
        // Changing to the state that is already current leaves it and enters it again.
        LeaveState(cur_state, action);
        cur_state = state;
        EnterState(cur_state, action);
    }

    public static void EnterState(GameState state, Action action)
    {
        Debug.LogError("state_1:"+state);
        // Only login, hall and the three battle states have a branch; any other GameState value,
        // such as ss_account or ss_battle_result, changes cur_state with nothing shown or loaded.
        if (state == GameState.ss_login)
        {
            // Login loads no scene, so LoadEnd is never triggered from this branch.
            GUIRoot.ShowGUI<SHOOTER.StartPanel>("StartPanel");

            // Login starts the hall music track itself, with no loading panel involved.
            LuaHelper.GetSoundManager().play_mus("hall");
        }
        else if (state == GameState.ss_hall)
        {
            // The hall passes false and the music name hall to LoadPanel, then loads sf_start;
            // LoadEnd finishes the hall when that load calls back.
            GUIRoot.ShowGUI<SHOOTER.LoadPanel>("LoadPanel",new object[]{false,"hall"});
           
            LuaHelper.GetMapManager().LoadScene("sf_start",(LoadEnd));
        }
        else if (state == GameState.ss_battle)
        {
            // Battle, ofbattle and newplayerguide all load the same sf_fight001 scene and differ
            // only in the Battle.Awake arguments that LoadEnd passes later.
            LuaHelper.GetMapManager().LoadScene("sf_fight001",(LoadEnd));
            // Random.Range with int arguments excludes the upper bound, so Range(1, 2) returns 1
            // and the music name is always fight_001.
            string music = "fight_00" + UnityEngine.Random.Range(1, 2);

            GUIRoot.ShowGUI<SHOOTER.LoadPanel>("LoadPanel",new object[]{false,music});
        }
        else if (state == GameState.ss_ofbattle)
        {
            LuaHelper.GetMapManager().LoadScene("sf_fight001",(LoadEnd));
            string music = "fight_00" + UnityEngine.Random.Range(1, 2);

            GUIRoot.ShowGUI<SHOOTER.LoadPanel>("LoadPanel",new object[]{false,music});
        }
        else if(state == GameState.ss_newplayerguide)
        {
            LuaHelper.GetMapManager().LoadScene("sf_fight001",(LoadEnd));
            string music = "fight_00" + UnityEngine.Random.Range(1, 2);

            GUIRoot.ShowGUI<SHOOTER.LoadPanel>("LoadPanel",new object[]{false,music});
        }

    }


    public static void LeaveState(GameState state, params object[] param)
    {
        // Each branch tears down what its state showed or built; the three battle states share
        // Battle.OnDestroy, and states without a branch run nothing here.
        if (state == GameState.ss_login)
        {
            // LoginPanel is finished before StartPanel, the panel EnterState showed for ss_login,
            // is hidden.
            SHOOTER.Tool.Singleton<LoginPanel>.Instance.Fini();
            GUIRoot.HideGUI("StartPanel", true);
        }
        else if (state == GameState.ss_hall)
        {
            // Hides HallPanel, which LoadEndHall showed, then clears the role and fashion from
            // HallScene before the next state loads its scene.
            GUIRoot.HideGUI("HallPanel", true);
            SHOOTER.NoticePanel.Instance.FiniInvert();
            SHOOTER.Tool.Singleton<SHOOTER.HallScene>.Instance.RemoveRole();
            SHOOTER.Tool.Singleton<SHOOTER.HallScene>.Instance.RemoveFashion();
        }
        else if (state == GameState.ss_battle)
        {
            // All three battle states end through the same Battle.OnDestroy call, matching their
            // shared sf_fight001 load.
            Battle.OnDestroy();
        }
        else if (state == GameState.ss_ofbattle)
        {
            Battle.OnDestroy();
        }
        else if (state == GameState.ss_newplayerguide)
        {
            Battle.OnDestroy();
        }

    }

    public static void LoadEnd()
    {
        // Runs as the LoadScene callback and reads cur_state at that moment, so if another
        // ChangeState happened during the load, the newer state's branch runs. ss_login and states
        // without an enter branch match nothing here.
        if (cur_state == GameState.ss_hall)
        {
            
            // The hall camera is set before the loading panel starts closing.
            LuaHelper.GetMapManager().SetInitCam(0f, 0.6f, 3f, -5f, 180f, 0f, 1);
           // HallPanel appears only through this close callback, after the loading panel has
           // finished closing.
           SHOOTER.LoadPanel.Instance.close(LoadEndHall);

        }
        else if (cur_state == GameState.ss_battle)
        {
            // Battle states run in this order: preload effects, set the battle camera, copy player
            // data, then Awake, so UpdateSelfData has run before Battle starts. The second Awake
            // argument is true only for ss_battle, and ss_newplayerguide also passes a third
            // argument of true.
            PreLoad();
            LuaHelper.GetMapManager().SetInitCam(0f, 17f, -16.2f, 45f, 0f, 0f, 2);

            InitSelfData();
            Battle.Awake("sf_fight001", true);
        }
        else if (cur_state == GameState.ss_ofbattle)
        {
            PreLoad();
            LuaHelper.GetMapManager().SetInitCam(0f, 17f, -16.2f, 45f, 0f, 0f, 2);

            InitSelfData();
            Battle.Awake("sf_fight001", false);
        }
        else if (cur_state == GameState.ss_newplayerguide)
        {
            PreLoad();
            LuaHelper.GetMapManager().SetInitCam(0f, 17f, -16.2f, 45f, 0f, 0f, 2);
            InitSelfData();
            Battle.Awake("sf_fight001", false, true);
            Debug.LogError("sf_fight true");
        }
    }
    public static void LoadEndHall()
    {
        // Passed as the callback to LoadPanel.close from the hall branch of LoadEnd.
        GUIRoot.ShowGUI<SHOOTER.HallPanel>("HallPanel");
    }
    public static void PreLoad()
    {
        // For each t_preload row, creates the named effect and deletes it at once, num times; a
        // row with num 3 gives three create-and-delete pairs, and a num of 0 or below gives none.
        for (int i = 0; i < Config.t_preload.Count; i++)
        {
            for (int j = 0; j < Config.t_preload[i].num; j++)
            {
                GameObject game_obj = LuaHelper.GetResManager().CreateEffect(Config.t_preload[i].name, false);
                LuaHelper.GetResManager().DeleteEffect(game_obj);
            }
        }
    }

    public static void Reset()
    {
        // Both connections are dropped and self data is cleared before any state change, so the
        // current state's leave step runs after the data is gone. If the state is already login,
        // no ChangeState happens and the current screen stays.
        SHOOTER.ConnectTcp.Disconnect();
        GameTcp.Disconnect();
        self.ClearData();
        if (cur_state != GameState.ss_login)
        {
            ChangeState(GameState.ss_login);
        }
    }

    public static void InitSelfData()
    {
        // Builds a new landaren.player_t from self.player: scalars are assigned, and each list is
        // copied element by element into the new record's own list, so list contents are copied
        // but list objects are not shared. self.player and self.roles are read without a null
        // check, so both must be set.
        landaren.player_t player = new landaren.player_t();
       
        player.guid = self.player.guid;
        player.serverid = self.player.serverid;
        player.name = self.player.name;
        // region_id, like amc, amcp and amcpfrozen below, is copied into the battle record but is
        // not copied back by FromClientToLuaPlayer_t.
        player.region_id = self.player.region_id;
        player.infomation = self.player.infomation;
        player.sex = self.player.sex;
        player.birth_time = self.player.birth_time;
        player.last_daily_time = self.player.last_daily_time;
        player.last_week_time = self.player.last_week_time;
        player.last_month_time = self.player.last_month_time;
        player.last_login_time = self.player.last_login_time;
        player.last_check_time = self.player.last_check_time;
        player.is_guide = self.player.is_guide;
        player.gold = self.player.gold;
        player.jewel = self.player.jewel;
        player.level = self.player.level;
        player.exp = self.player.exp;
        player.cup = self.player.cup;
        player.snow = self.player.snow;
        player.battle_gold = self.player.battle_gold;
        player.max_cup = self.player.max_cup;
        player.box_zd_num = self.player.box_zd_num;
        player.box_zd_opened = self.player.box_zd_opened;
        player.amc = self.player.amc;
        player.amcp = self.player.amcp;
        player.amcpfrozen = self.player.amcpfrozen;
        
        // Each list has its own loop, in the same field order FromClientToLuaPlayer_t uses, which
        // makes the two methods easy to keep in step.
        for (int i = 0; i < self.player.box_ids.Count; i++)
        {
            player.box_ids.Add(self.player.box_ids[i]);
        }
        player.box_open_slot = self.player.box_open_slot;
        player.box_open_time = self.player.box_open_time;
        player.sign_time = self.player.sign_time;
        player.sign_index = self.player.sign_index;
        player.sign_finish = self.player.sign_finish;
        for (int i = 0; i < self.player.role_guid.Count; i++)
        {
            player.role_guid.Add(self.player.role_guid[i]);
        }
        player.role_on = self.player.role_on;
        for (int i = 0; i < self.player.item_id.Count; i++)
        {
            player.item_id.Add(self.player.item_id[i]);
        }
        for (int i = 0; i < self.player.item_num.Count; i++)
        {
            player.item_num.Add(self.player.item_num[i]);
        }
        for (int i = 0; i < self.player.avatar.Count; i++)
        {
            player.avatar.Add(self.player.avatar[i]);
        }
        player.avatar_on = self.player.avatar_on;
        for (int i = 0; i < self.player.battle_his_guids.Count; i++)
        {
            player.battle_his_guids.Add(self.player.battle_his_guids[i]);
        }
        for (int i = 0; i < self.player.post_guids.Count; i++)
        {
            player.post_guids.Add(self.player.post_guids[i]);
        }
        // achieve_id, achieve_num, achieve_reward and achieve_time are copied as separate lists,
        // each keeping the order the source had.
        for (int i = 0; i < self.player.achieve_id.Count; i++)
        {
            player.achieve_id.Add(self.player.achieve_id[i]);
        }
        for (int i = 0; i < self.player.achieve_num.Count; i++)
        {
            player.achieve_num.Add(self.player.achieve_num[i]);
        }
        for (int i = 0; i < self.player.achieve_reward.Count; i++)
        {
            player.achieve_reward.Add(self.player.achieve_reward[i]);
        }
        for (int i = 0; i < self.player.achieve_time.Count; i++)
        {
            player.achieve_time.Add(self.player.achieve_time[i]);
        }
        player.achieve_point = self.player.achieve_point;
        player.achieve_index = self.player.achieve_index;
        for (int i = 0; i < self.player.toukuang.Count; i++)
        {
            player.toukuang.Add(self.player.toukuang[i]);
        }
        for (int i = 0; i < self.player.toukuang_time.Count; i++)
        {
            player.toukuang_time.Add(self.player.toukuang_time[i]);
        }
        player.toukuang_on = self.player.toukuang_on;
        for (int i = 0; i < self.player.task_id.Count; i++)
        {
            player.task_id.Add(self.player.task_id[i]);
        }
        for (int i = 0; i < self.player.task_num.Count; i++)
        {
            player.task_num.Add(self.player.task_num[i]);
        }
        for (int i = 0; i < self.player.task_reward.Count; i++)
        {
            player.task_reward.Add(self.player.task_reward[i]);
        }
        for (int i = 0; i < self.player.fashion_id.Count; i++)
        {
            player.fashion_id.Add(self.player.fashion_id[i]);
        }
        for (int i = 0; i < self.player.fashion_on.Count; i++)
        {
            player.fashion_on.Add(self.player.fashion_on[i]);
        }
        for (int i = 0; i < self.player.daily_id.Count; i++)
        {
            player.daily_id.Add(self.player.daily_id[i]);
        }
        for (int i = 0; i < self.player.daily_num.Count; i++)
        {
            player.daily_num.Add(self.player.daily_num[i]);
        }
        for (int i = 0; i < self.player.daily_reward.Count; i++)
        {
            player.daily_reward.Add(self.player.daily_reward[i]);
        }
        player.daily_point = self.player.daily_point;
        for (int i = 0; i < self.player.daily_get_id.Count; i++)
        {
            player.daily_get_id.Add(self.player.daily_get_id[i]);
        }
        for (int i = 0; i < self.player.level_reward.Count; i++)
        {
            player.level_reward.Add(self.player.level_reward[i]);
        }
        for (int i = 0; i < self.player.social_golds.Count; i++)
        {
            player.social_golds.Add(self.player.social_golds[i]);
        }
        player.total_recharge = self.player.total_recharge;
        player.total_spend = self.player.total_spend;
        player.change_name_num = self.player.change_name_num;
        player.fenxiang_num = self.player.fenxiang_num;
        player.fenxiang_total_num = self.player.fenxiang_total_num;
        player.fenxiang_state = self.player.fenxiang_state;
        for (int i = 0; i < self.player.libao_nums.Count; i++)
        {
            player.libao_nums.Add(self.player.libao_nums[i]);
        }
        player.battle_num = self.player.battle_num;
        player.offline_battle_time = self.player.offline_battle_time;
        player.first_recharge = self.player.first_recharge;
        player.yue_time = self.player.yue_time;
        player.yue_reward = self.player.yue_reward;
        player.yue_first = self.player.yue_first;
        player.nian_time = self.player.nian_time;
        player.nian_reward = self.player.nian_reward;
        player.nian_first = self.player.nian_first;
        for (int i = 0; i < self.player.duobao_items.Count; i++)
        {
            player.duobao_items.Add(self.player.duobao_items[i]);
        }
        player.duobao_num = self.player.duobao_num;
        // Each role is reduced to guid, player_guid, template_id and level; no other role data is
        // passed to Battle.
        List<landaren.role_t> roles = new List<landaren.role_t>();
        for (int i = 0; i < self.roles.Count; i++)
        {
            landaren.role_t role = new landaren.role_t();
            role.guid = self.roles[i].guid;
            role.player_guid = self.roles[i].player_guid;
            role.template_id = self.roles[i].template_id;
            role.level = self.roles[i].level;
            roles.Add(role);
        }
        // Hands the copied player and roles to Battle, together with self.guid, battle_code,
        // quality, share_url and eff_quality.
        Battle.UpdateSelfData(player,self.guid, self.battle_code, roles, self.quality, self.share_url, self.eff_quality);
    }

    public static void reset_skill_num(int num)
    {

    }

    public static void set_playerguide(int state)
    {
        // Writes only the local record; Battle gets the value at the next InitSelfData copy.
        self.player.is_guide = state;
    }

    /// <summary>
    /// Copies a landaren.player_t back into the existing self.player object. Scalars overwrite the
    /// old values, and every list is cleared before refilling, so it ends up equal in content to
    /// the source and a shorter source list drops old entries. Parallel lists such as item_id and
    /// item_num are copied separately, so they match in length only if the source's lists did.
    /// </summary>
    public static void FromClientToLuaPlayer_t(landaren.player_t player)
    {
        self.player.guid = player.guid;
        self.player.serverid = player.serverid;
        self.player.name = player.name;
        self.player.infomation = player.infomation;
        self.player.sex = player.sex;
        self.player.birth_time = player.birth_time;
        self.player.last_daily_time = player.last_daily_time;
        self.player.last_week_time = player.last_week_time;
        self.player.last_month_time = player.last_month_time;
        self.player.last_login_time = player.last_login_time;
        self.player.last_check_time = player.last_check_time;
        self.player.is_guide = player.is_guide;
        self.player.gold = player.gold;
        self.player.jewel = player.jewel;
        self.player.level = player.level;
        self.player.exp = player.exp;
        self.player.cup = player.cup;
        self.player.snow = player.snow;
        self.player.battle_gold = player.battle_gold;
        self.player.max_cup = player.max_cup;
        self.player.box_zd_num = player.box_zd_num;
        self.player.box_zd_opened = player.box_zd_opened;
        // Clearing first stops repeated calls from appending to the previous entries.
        self.player.box_ids.Clear();
        for (int i = 0; i < player.box_ids.Count; i++)
        {
            self.player.box_ids.Add(player.box_ids[i]);
        }
        self.player.box_open_slot = player.box_open_slot;
        self.player.box_open_time = player.box_open_time;
        self.player.sign_time = player.sign_time;
        self.player.sign_index = player.sign_index;
        self.player.sign_finish = player.sign_finish;
        self.player.role_guid.Clear();
        for (int i = 0; i < player.role_guid.Count; i++)
        {
            self.player.role_guid.Add(player.role_guid[i]);
        }
        self.player.role_on = player.role_on;
        self.player.item_id.Clear();
        for (int i = 0; i < player.item_id.Count; i++)
        {
            self.player.item_id.Add(player.item_id[i]);
        }
        self.player.item_num.Clear();
        for (int i = 0; i < player.item_num.Count; i++)
        {
            self.player.item_num.Add(player.item_num[i]);
        }
        self.player.avatar.Clear();
        for (int i = 0; i < player.avatar.Count; i++)
        {
            self.player.avatar.Add(player.avatar[i]);
        }
        self.player.avatar_on = player.avatar_on;
        self.player.battle_his_guids.Clear();
        for (int i = 0; i < player.battle_his_guids.Count; i++)
        {
            self.player.battle_his_guids.Add(player.battle_his_guids[i]);
        }
        self.player.post_guids.Clear();
        for (int i = 0; i < player.post_guids.Count; i++)
        {
            self.player.post_guids.Add(player.post_guids[i]);
        }
        // achieve_reward, replaced here, is the list LuaAchieve.IsFirstComplete scans, so ids in
        // the incoming record are no longer announced.
        self.player.achieve_id.Clear();
        for (int i = 0; i < player.achieve_id.Count; i++)
        {
            self.player.achieve_id.Add(player.achieve_id[i]);
        }
        self.player.achieve_num.Clear();
        for (int i = 0; i < player.achieve_num.Count; i++)
        {
            self.player.achieve_num.Add(player.achieve_num[i]);
        }
        self.player.achieve_reward.Clear();
        for (int i = 0; i < player.achieve_reward.Count; i++)
        {
            self.player.achieve_reward.Add(player.achieve_reward[i]);
        }
        self.player.achieve_time.Clear();
        for (int i = 0; i < player.achieve_time.Count; i++)
        {
            self.player.achieve_time.Add(player.achieve_time[i]);
        }
        self.player.achieve_point = player.achieve_point;
        self.player.achieve_index = player.achieve_index;
        self.player.toukuang.Clear();
        for (int i = 0; i < player.toukuang.Count; i++)
        {
            self.player.toukuang.Add(player.toukuang[i]);
        }
        self.player.toukuang_time.Clear();
        for (int i = 0; i < player.toukuang_time.Count; i++)
        {
            self.player.toukuang_time.Add(player.toukuang_time[i]);
        }
        self.player.toukuang_on = player.toukuang_on;
        self.player.task_id.Clear();
        for (int i = 0; i < player.task_id.Count; i++)
        {
            self.player.task_id.Add(player.task_id[i]);
        }
        self.player.task_num.Clear();
        for (int i = 0; i < player.task_num.Count; i++)
        {
            self.player.task_num.Add(player.task_num[i]);
        }
        self.player.task_reward.Clear();
        for (int i = 0; i < player.task_reward.Count; i++)
        {
            self.player.task_reward.Add(player.task_reward[i]);
        }
        self.player.fashion_id.Clear();
        for (int i = 0; i < player.fashion_id.Count; i++)
        {
            self.player.fashion_id.Add(player.fashion_id[i]);
        }
        self.player.fashion_on.Clear();
        for (int i = 0; i < player.fashion_on.Count; i++)
        {
            self.player.fashion_on.Add(player.fashion_on[i]);
        }
        self.player.daily_id.Clear();
        for (int i = 0; i < player.daily_id.Count; i++)
        {
            self.player.daily_id.Add(player.daily_id[i]);
        }
        self.player.daily_num.Clear();
        for (int i = 0; i < player.daily_num.Count; i++)
        {
            self.player.daily_num.Add(player.daily_num[i]);
        }
        self.player.daily_reward.Clear();
        for (int i = 0; i < player.daily_reward.Count; i++)
        {
            self.player.daily_reward.Add(player.daily_reward[i]);
        }
        self.player.daily_point = player.daily_point;
        self.player.daily_get_id.Clear();
        for (int i = 0; i < player.daily_get_id.Count; i++)
        {
            self.player.daily_get_id.Add(player.daily_get_id[i]);
        }
        self.player.level_reward.Clear();
        for (int i = 0; i < player.level_reward.Count; i++)
        {
            self.player.level_reward.Add(player.level_reward[i]);
        }
        self.player.social_golds.Clear();
        for (int i = 0; i < player.social_golds.Count; i++)
        {
            self.player.social_golds.Add(player.social_golds[i]);
        }
        self.player.total_recharge = player.total_recharge;
        self.player.total_spend = player.total_spend;
        self.player.change_name_num = player.change_name_num;
        self.player.fenxiang_num = player.fenxiang_num;
        self.player.fenxiang_total_num = player.fenxiang_total_num;
        self.player.fenxiang_state = player.fenxiang_state;
        self.player.libao_nums.Clear();
        for (int i = 0; i < player.libao_nums.Count; i++)
        {
            self.player.libao_nums.Add(player.libao_nums[i]);
        }
        self.player.battle_num = player.battle_num;
        self.player.offline_battle_time = player.offline_battle_time;
        self.player.first_recharge = player.first_recharge;
        self.player.yue_time = player.yue_time;
        self.player.yue_reward = player.yue_reward;
        self.player.yue_first = player.yue_first;
        self.player.nian_time = player.nian_time;
        self.player.nian_reward = player.nian_reward;
        self.player.nian_first = player.nian_first;
        self.player.duobao_items.Clear();
        for (int i = 0; i < player.duobao_items.Count; i++)
        {
            self.player.duobao_items.Add(player.duobao_items[i]);
        }
        self.player.duobao_num = player.duobao_num;
    }

    
}
