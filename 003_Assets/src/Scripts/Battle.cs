/*
 * Holds the battle's parameters and flags as static fields shared by the whole process. Awake
 * records the map and mode, marks a battle as running but not started, connects the state
 * connection for online play and closes the loading panel. Start and OnLoadPanelClosed then raise
 * is_start and is_loaded, and OnDestroy clears the flags. UpdateSelfData stores the player's data
 * separately from that cycle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 战斗模块的入口. 保存战斗的参数和状态.
    /// </summary>
    public static class Battle
    {
        /// <summary>
        /// 是否联网战斗(否则离线或新手引导).
        /// </summary>
        public static bool is_online = false;

        /// <summary>
        /// 战斗是否已结束(或没有战斗).
        /// </summary>
        public static bool is_end = true;

        /// <summary>
        /// Awake sets is_guide and OnDestroy clears it. is_loaded is set only by OnLoadPanelClosed
        /// and cleared only by OnDestroy, so Awake leaves it unchanged.
        /// </summary>
        public static bool is_guide = false;
        public static bool is_start = false;
        public static bool is_loaded = false;
        /// <summary>
        /// OnDestroy does not clear map_name or the player data below, so they keep the last
        /// battle's values until the next Awake or UpdateSelfData.
        /// </summary>
        public static string map_name = "";

        public static landaren.player_t player;
        public static string guid = "";
        public static string battle_code = "";
        public static List<landaren.role_t> roles = new List<landaren.role_t>();
        public static int quality = 0;
        public static string share_url = "";
        public static int eff_quality = 0;

        /// <summary>
        /// 进入战斗场景(场景加载完后): 联网战斗连上状态服, 关掉加载界面. online: 联网战斗; guide: 新手引导.
        /// </summary>
        public static void Awake(string map, bool online, bool guide = false)
        {
            map_name = map;
            is_online = online;
            is_guide = guide;
            // Clearing is_start means a battle that is entered again counts as unstarted until
            // Start is called.
            is_end = false;
            is_start = false;
            Debug.Log("Battle.Awake " + map + " online=" + online + " guide=" + guide);
            if (online)
            {
                // Only an online battle opens the state connection; offline and guide battles skip
                // it.
                BattleStateTcp.Connect();
            }
            // The null check lets Awake run even when no loading panel instance exists.
            if (LoadPanel.Instance != null)
            {
                LoadPanel.Instance.csharpclose();
            }
        }

        /// <summary>
        /// 开始战斗(联网战斗连上战斗服后).
        /// </summary>
        public static void Start()
        {
            is_start = true;
        }

        /// <summary>
        /// 场景加载界面已关闭.
        /// </summary>
        public static void OnLoadPanelClosed()
        {
            is_loaded = true;
        }

        /// <summary>
        /// 离开战斗.
        /// </summary>
        public static void OnDestroy()
        {
            is_end = true;
            is_start = false;
            is_loaded = false;
            is_online = false;
            is_guide = false;
        }

        /// <summary>
        /// 战斗用的玩家数据.
        /// </summary>
        public static void UpdateSelfData(landaren.player_t player_data, string self_guid, string code, List<landaren.role_t> role_list, int quality_level, string url, int eff_quality_level)
        {
            player = player_data;
            guid = self_guid;
            battle_code = code;
            // A null role list becomes an empty one, so code that reads roles never gets null.
            roles = role_list ?? new List<landaren.role_t>();
            quality = quality_level;
            share_url = url;
            eff_quality = eff_quality_level;
        }
    }
}
