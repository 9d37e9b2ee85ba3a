/*
 * Holds the client's global state for one logged-in player as static fields: connection and login
 * values, the player_t record, owned roles, battle history, friend lists, settings and share data.
 * Methods change player in place, keep its parallel id and count lists aligned, and recount hall
 * red-dot totals from Config tables. Attribute bonuses are cached in out_attrs by calc_out_attr,
 * which is called again after level, role or reward changes; card bonuses are added at read time
 * against server time. ClearData drops session data, while host, port, userid, token, settings and
 * share values stay.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using landaren;
using Newtonsoft.Json;
using SHOOTER;
using UnityEngine;

/// <summary>
/// 玩家自己的数据: 服务器地址, 登录信息, 玩家数据 (player_t), 角色, 战绩, 好友, 本地设置
/// </summary>
public static class self
{
    //资源 id (add_resource / get_resource 的 type, 奖励类型为资源时的 rds.value1)
    public const int RES_GOLD = 1;
    public const int RES_JEWEL = 2;
    public const int RES_EXP = 3;
    public const int RES_SNOW = 4;
    public const int RES_CUP = 5;
    public const int RES_FENXIANG_NUM = 6;
    public const int RES_AMC = 9;
    public const int RES_AMCP = 10;

    //好友关系 (add_social_guid / social_type)
    public const int SOCIAL_APPLY = 1;
    public const int SOCIAL_FRIEND = 2;
    public const int SOCIAL_BLACK = 3;

    //信用点等小数资源: 存的是 显示值 * NUM_RATE
    public const int NUM_RATE = 100;

    /// <summary>
    /// Upper bound on battle_results, kept newest first by add_battle_result.
    /// </summary>
    public const int MAX_BATTLE_RESULT = 20;

    #region 服务器 登录
    public static string host = "";     //连接服务器 (ConnectTcp)
    public static int port = 0;
    public static int wh = 0;           //1: 维护中, 只有白名单能登录
    public static string whtext = "";
    public static List<string> whitelist = new List<string>();

    public static string guid = "";
    public static string game_code = "";
    public static string userid = "";
    public static string token = "";
    public static string battle_code = "";
    public static bool IsBrokenLine = false;
    #endregion

    #region 玩家数据
    public static player_t player = null;
    public static List<role_t> roles = new List<role_t>();
    public static List<battle_his_t> battle_results = new List<battle_his_t>();
    public static List<Rds> chest_rewards = new List<Rds>();
    public static int old_level = 0;
    public static int post_num = 0;
    public static int is_role_show = 0;
    public static int is_achiv_show = 0;
    /// <summary>
    /// Maps an attribute id to its summed bonus from level and active role. calc_out_attr rebuilds
    /// it from scratch, and get_out_attr reads it and adds card bonuses.
    /// </summary>
    private static Dictionary<int, int> out_attrs = new Dictionary<int, int>();
    #endregion

    #region 好友
    /// <summary>
    /// get_social_guids hands out these list objects directly. ClearData replaces them with new
    /// lists, so a reference taken before that no longer sees later changes.
    /// </summary>
    public static List<ulong> friend_guids = new List<ulong>();
    public static List<ulong> black_guids = new List<ulong>();
    public static List<ulong> apply_guids = new List<ulong>();
    public static int apply_num = 0;
    public static int unread_msg_num = 0;
    public static bool social_gold = false;
    public static bool reject = false;
    #endregion

    #region 设置 公告 分享
    public static int mus_volum = 1;
    public static int eff_volum = 1;
    public static int quality = 2;
    public static int eff_quality = 2;

    public static List<Dictionary<string, string>> gonggao = new List<Dictionary<string, string>>(); //id title url
    public static int max_gonggao_id = 0;
    public static List<string> ios_purchase = new List<string>();

    public static string share_url = "";
    public static string icon_url = "";
    public static string bbs_url = "";
    public static string home_url = "";
    public static string activity_url = "";
    public static string help_url = "";
    public static Dictionary<string, Dictionary<string, string>> share_text = new Dictionary<string, Dictionary<string, string>>(); //类型 -> title desc
    public static Texture2D share_code = null;

    //品质颜色 (NGUI 颜色码), 下标为 color
    public static string[] font_color = new string[]
    {
        "[FFFFFF]", "[FFFFFF]", "[3EE03E]", "[33B5FF]", "[D15BFF]", "[FF9D23]", "[FF4C4C]", "[FFE35A]", "[FFFFFF]", "[FFFFFF]"
    };
    #endregion

    public static bool is_whitelist(string username)
    {
        // Null or empty names are rejected before the lookup, so an empty entry in whitelist never
        // matches.
        return !string.IsNullOrEmpty(username) && whitelist.Contains(username);
    }

    public static void ClearData()
    {
        player = null;
        guid = "";
        game_code = "";
        battle_code = "";
        roles.Clear();
        battle_results.Clear();
        // roles and battle_results are cleared in place, but chest_rewards and the social lists
        // get new objects. Anything still holding the old lists keeps their old contents.
        chest_rewards = new List<Rds>();
        old_level = 0;
        post_num = 0;
        is_role_show = 0;
        is_achiv_show = 0;
        out_attrs.Clear();
        friend_guids = new List<ulong>();
        black_guids = new List<ulong>();
        apply_guids = new List<ulong>();
        apply_num = 0;
        unread_msg_num = 0;
        social_gold = false;
        reject = false;
    }

    #region 数字 时间
    /// <summary>
    /// 小数资源的显示 (保留两位小数)
    /// </summary>
    public static string getNumRate(long num)
    {
        // Dividing as decimal avoids binary rounding, and "0.##" drops trailing zeros: 12345 gives
        // "123.45", 1250 gives "12.5", and 1200 gives "12". The invariant culture keeps '.' as the
        // separator.
        return (num / (decimal)NUM_RATE).ToString("0.##", CultureInfo.InvariantCulture);
    }

    public static string getNumRate(ulong num)
    {
        return (num / (decimal)NUM_RATE).ToString("0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 显示值还原成存储值
    /// </summary>
    public static double getNumRateRestore(float num)
    {
        // Rounding absorbs float error: 1.23f times 100 is about 122.99999, which rounds to 123.
        return Math.Round((double)num * NUM_RATE);
    }

    /// <summary>
    /// 是否为非负小数 (数字, 最多一个小数点)
    /// </summary>
    public static bool IsDecimalSign(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        // Spaces are removed first, so "1 2.5" passes. "." alone fails because it has no digit,
        // "1.2.3" fails because it has two dots, and "-1" fails because signs are rejected. "5."
        // and ".5" both pass.
        text = text.Replace(" ", "");
        int dot = 0;
        int digit = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '.')
            {
                dot++;
            }
            else if (text[i] >= '0' && text[i] <= '9')
            {
                digit++;
            }
            else
            {
                return false;
            }
        }
        return digit > 0 && dot <= 1;
    }

    /// <summary>
    /// 毫秒 (或秒) 时间戳的本地时间
    /// </summary>
    public static string GetTime(ulong time)
    {
        // Values below 100000000000 are read as seconds and scaled, so 5 becomes 5000 ms; larger
        // values are used as milliseconds. The result is formatted in the device's local time
        // zone.
        long ms = time < 100000000000UL ? (long)time * 1000 : (long)time;
        return DateTimeOffset.FromUnixTimeMilliseconds(ms).ToLocalTime().ToString("yyyy-MM-dd HH:mm");
    }

    /// <summary>
    /// 服务器当前时间 (毫秒)
    /// </summary>
    public static ulong GetTimeStamp()
    {
        ulong now;
        // Parsing the timer manager's text gives its server-adjusted time. If parsing fails, the
        // local UTC clock is used instead.
        if (ulong.TryParse(LuaHelper.GetTimerManager().now_string(), out now))
        {
            return now;
        }
        return (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
    #endregion

    #region 资源 道具 奖励
    public static int get_resource(int type)
    {
        if (player == null)
        {
            return 0;
        }
        switch (type)
        {
            case RES_GOLD: return player.gold;
            case RES_JEWEL: return player.jewel;
            case RES_EXP: return player.exp;
            case RES_SNOW: return player.snow;
            case RES_CUP: return player.cup;
            case RES_FENXIANG_NUM: return player.fenxiang_num;
            // amc and amcp are ulong and are cast to int on the way out.
            case RES_AMC: return (int)player.amc;
            case RES_AMCP: return (int)player.amcp;
        }
        return 0;
    }

    public static void add_resource(int type, int num)
    {
        if (player == null)
        {
            return;
        }
        switch (type)
        {
            case RES_GOLD:
                player.gold += num;
                break;
            case RES_JEWEL:
                player.jewel += num;
                break;
            case RES_EXP:
                // Experience goes through add_exp so level-ups happen, and cups go through set_cup
                // so max_cup follows.
                add_exp(num);
                break;
            case RES_SNOW:
                player.snow += num;
                break;
            case RES_CUP:
                set_cup(player.cup + num);
                break;
            case RES_FENXIANG_NUM:
                player.fenxiang_num += num;
                break;
            case RES_AMC:
                // Computing in long and clamping at 0 keeps the ulong from wrapping: amc 5 plus -8
                // gives 0, not a huge value.
                player.amc = (ulong)Math.Max(0L, (long)player.amc + num);
                break;
            case RES_AMCP:
                player.amcp = (ulong)Math.Max(0L, (long)player.amcp + num);
                break;
        }
    }

    /// <summary>
    /// 加经验, 够 t_exp[level + 1].exp 就升级
    /// </summary>
    private static void add_exp(int num)
    {
        player.exp += num;
        int level = player.level;
        t_exp next = Config.get_t_exp(player.level + 1);
        // Each pass spends the next level's requirement. Example: level 3 with exp 90 gains 30;
        // t_exp(4).exp 100 leaves exp 20 at level 4, then t_exp(5) is checked. The loop stops when
        // the next row is missing or its exp is 0 or less.
        while (next != null && next.exp > 0 && player.exp >= next.exp)
        {
            player.exp -= next.exp;
            player.level++;
            next = Config.get_t_exp(player.level + 1);
        }
        // Bonuses are recalculated and the achievement hook runs only when at least one level was
        // gained.
        if (player.level != level)
        {
            calc_out_attr();
            if (AchieveAnimation.Instance != null)
            {
                LuaAchieve.AccountLevelUp();
            }
        }
    }

    public static int get_item_num(int id)
    {
        if (player == null)
        {
            return 0;
        }
        // item_id and item_num are parallel lists. An id whose index lies past the end of item_num
        // counts as 0.
        int index = player.item_id.IndexOf(id);
        if (index < 0 || index >= player.item_num.Count)
        {
            return 0;
        }
        return player.item_num[index];
    }

    public static void add_item_num(int id, int num)
    {
        if (player == null)
        {
            return;
        }
        int index = player.item_id.IndexOf(id);
        if (index < 0)
        {
            // New ids are appended to both lists together so the indices stay aligned. The count
            // is stored as given, even when negative.
            player.item_id.Add(id);
            player.item_num.Add(num);
        }
        else
        {
            player.item_num[index] += num;
        }
    }

    public static void delete_item_num(int id, int num)
    {
        if (player == null)
        {
            return;
        }
        int index = player.item_id.IndexOf(id);
        if (index < 0)
        {
            return;
        }
        player.item_num[index] -= num;
        // At zero or below, both entries are removed, so get_item_num returns 0 and a later add
        // starts a new pair.
        if (player.item_num[index] <= 0)
        {
            player.item_id.RemoveAt(index);
            player.item_num.RemoveAt(index);
        }
    }

    /// <summary>
    /// 宝箱放进第一个空位 (box_ids 里 0 为空)
    /// </summary>
    public static void add_chest(int box_id)
    {
        if (player == null || box_id <= 0)
        {
            return;
        }
        // Only existing slots are filled. When no slot is 0, the chest is dropped and box_ids does
        // not grow.
        for (int i = 0; i < player.box_ids.Count; i++)
        {
            if (player.box_ids[i] == 0)
            {
                player.box_ids[i] = box_id;
                return;
            }
        }
    }

    /// <summary>
    /// 服务器发来的奖励 (四个等长的表) 组成 Rds
    /// </summary>
    public static List<Rds> count_reward(List<int> types, List<int> value1s, List<int> value2s, List<int> value3s)
    {
        List<Rds> rewards = new List<Rds>();
        if (types == null)
        {
            return rewards;
        }
        for (int i = 0; i < types.Count; i++)
        {
            Rds rd = new Rds();
            rd.type = types[i];
            // The output length follows types. A shorter or null value list gives 0 at the missing
            // positions: types [1,2] with value1s [7] gives the second Rds a value1 of 0.
            rd.value1 = value1s != null && i < value1s.Count ? value1s[i] : 0;
            rd.value2 = value2s != null && i < value2s.Count ? value2s[i] : 0;
            rd.value3 = value3s != null && i < value3s.Count ? value3s[i] : 0;
            rewards.Add(rd);
        }
        return rewards;
    }

    /// <summary>
    /// 把奖励加到玩家身上 (角色由消息里的 roles 另外加); refresh 为 false 时不重算属性
    /// </summary>
    public static void add_reward(Rds rd, bool refresh = true)
    {
        if (player == null || rd == null)
        {
            return;
        }
        switch (rd.type)
        {
            case (int)reward_type.RESOURCE:
                // For resource rewards, value1 is the RES_ id and value2 the amount.
                add_resource(rd.value1, rd.value2);
                break;
            case (int)reward_type.ITEM:
                add_item_num(rd.value1, rd.value2);
                break;
            case (int)reward_type.CHEST:
                add_chest(rd.value1);
                break;
            case (int)reward_type.AVATAR:
                if (!player.avatar.Contains(rd.value1))
                {
                    player.avatar.Add(rd.value1);
                }
                break;
            case (int)reward_type.TOUKUANG:
                // value3 becomes the toukuang_time entry, with negatives turned into 0. An id that
                // is already owned only has its time replaced.
                int index = player.toukuang.IndexOf(rd.value1);
                if (index < 0)
                {
                    player.toukuang.Add(rd.value1);
                    player.toukuang_time.Add((ulong)Math.Max(0, rd.value3));
                }
                else if (index < player.toukuang_time.Count)
                {
                    player.toukuang_time[index] = (ulong)Math.Max(0, rd.value3);
                }
                break;
            case (int)reward_type.FASHION:
                if (!player.fashion_id.Contains(rd.value1))
                {
                    player.fashion_id.Add(rd.value1);
                }
                break;
        }
        // Callers applying several rewards can pass false and call calc_out_attr once at the end.
        if (refresh)
        {
            calc_out_attr();
        }
    }

    public static bool has_avatar(int id)
    {
        return player != null && player.avatar.Contains(id);
    }

    public static bool has_toukuang(int id)
    {
        return player != null && player.toukuang.Contains(id);
    }

    public static bool has_fashion(int id)
    {
        return player != null && player.fashion_id.Contains(id);
    }

    public static void set_cup(int cup)
    {
        if (player == null)
        {
            return;
        }
        player.cup = cup;
        // max_cup only grows, so a lower cup count keeps the record.
        if (cup > player.max_cup)
        {
            player.max_cup = cup;
        }
    }
    #endregion

    #region 角色
    /// <summary>
    /// 新角色 (或更新已有的), 同时得到这个角色的头像
    /// </summary>
    public static void add_role(role_t role)
    {
        if (role == null)
        {
            return;
        }
        for (int i = 0; i < roles.Count; i++)
        {
            // A role with a known guid replaces the stored object and returns before the avatar
            // grant below, so that grant runs only for new roles.
            if (roles[i].guid == role.guid)
            {
                roles[i] = role;
                return;
            }
        }
        roles.Add(role);
        if (player == null)
        {
            return;
        }
        if (!player.role_guid.Contains(role.guid))
        {
            player.role_guid.Add(role.guid);
        }
        // A new role grants every avatar in Config.t_avatars whose role_id matches its
        // template_id, skipping avatars already owned.
        foreach (t_avatar avatar in Config.t_avatars.Values)
        {
            if (avatar.role_id == role.template_id && !player.avatar.Contains(avatar.id))
            {
                player.avatar.Add(avatar.id);
            }
        }
    }

    public static role_t get_role(ulong guid)
    {
        for (int i = 0; i < roles.Count; i++)
        {
            if (roles[i].guid == guid)
            {
                return roles[i];
            }
        }
        return null;
    }

    public static role_t get_role_id(int template_id)
    {
        for (int i = 0; i < roles.Count; i++)
        {
            // Returns the first owned role with this template id, or null.
            if (roles[i].template_id == template_id)
            {
                return roles[i];
            }
        }
        return null;
    }

    public static void role_on(role_t role)
    {
        if (player == null || role == null)
        {
            return;
        }
        // Only the guid is stored; calc_out_attr resolves it through get_role.
        player.role_on = role.guid;
        calc_out_attr();
    }

    public static void role_upgrage(role_t role)
    {
        if (role == null)
        {
            return;
        }
        // Only the level changes here. Costs are not deducted, and the level is not checked
        // against config.
        role.level++;
        calc_out_attr();
    }

    /// <summary>
    /// 可以合成或升级的角色数 (大厅红点)
    /// </summary>
    public static void check_role()
    {
        is_role_show = 0;
        if (player == null)
        {
            return;
        }
        foreach (t_role role_temp in Config.t_roles.Values)
        {
            // Templates with suipian_id 0 are skipped.
            if (role_temp.suipian_id == 0)
            {
                continue;
            }
            int has = get_item_num(role_temp.suipian_id);
            role_t role = get_role_id(role_temp.id);
            if (role == null)
            {
                // An unowned role counts once the owned count of its suipian_id item reaches a
                // positive suipian_cost.
                if (role_temp.suipian_cost > 0 && has >= role_temp.suipian_cost)
                {
                    is_role_show++;
                }
                continue;
            }
            tdic_role_level upper = Config.get_t_role_level(role.level + 1);
            // An owned role counts when the next-level row exists, its gold_cost list has an entry
            // at the role's color, and both that row's suipian_cost and get_gold_cost(color) are
            // met.
            if (upper != null && upper.gold_cost.Count > role_temp.color && has >= upper.suipian_cost && player.gold >= upper.get_gold_cost(role_temp.color))
            {
                is_role_show++;
            }
        }
    }
    #endregion

    #region 属性加成
    /// <summary>
    /// 重算加成: 等级加成 (t_exp.level_add), 出战角色的光环 (t_role.gskills -> t_role_buff)
    /// </summary>
    public static void calc_out_attr()
    {
        // Cleared before the player check, so with no player every cached bonus reads 0.
        out_attrs.Clear();
        if (player == null)
        {
            return;
        }
        t_exp exp = Config.get_t_exp(player.level);
        if (exp != null)
        {
            for (int i = 0; i < exp.level_add.Count; i++)
            {
                // param1 is the attribute id and param3 the amount. Rows sharing an id are summed.
                add_out_attr(exp.level_add[i].param1, exp.level_add[i].param3);
            }
        }
        role_t role = get_role(player.role_on);
        t_role role_temp = role == null ? null : Config.get_t_role(role.template_id);
        if (role_temp != null && role_temp.gskills != null)
        {
            for (int i = 0; i < role_temp.gskills.Count; i++)
            {
                t_role_buff buff = Config.get_t_role_buff(role_temp.gskills[i]);
                if (buff != null)
                {
                    // The buff amount depends on the role template's color through param_value.
                    add_out_attr(buff.param1, buff.param_value(role_temp.color));
                }
            }
        }
    }

    private static void add_out_attr(int id, int value)
    {
        int old;
        out_attrs.TryGetValue(id, out old);
        // A missing id starts from 0, because TryGetValue leaves old at its default.
        out_attrs[id] = old + value;
    }

    /// <summary>
    /// 加成值 (月卡 年卡有效时加上 t_vip_attr 1 / 2)
    /// </summary>
    public static int get_out_attr(int id)
    {
        int value;
        out_attrs.TryGetValue(id, out value);
        if (player == null)
        {
            return value;
        }
        // Card bonuses are checked against server time on every read, so they stop as soon as
        // yue_time or nian_time passes, with no recalculation. Both cards can add at once.
        ulong now = GetTimeStamp();
        if (player.yue_time > now)
        {
            value += get_vip_attr(1, id);
        }
        if (player.nian_time > now)
        {
            value += get_vip_attr(2, id);
        }
        return value;
    }

    private static int get_vip_attr(int vip, int id)
    {
        int value = 0;
        t_vip_attr attr = Config.get_t_vip_attr(vip);
        if (attr == null)
        {
            return value;
        }
        for (int i = 0; i < attr.attrs.Count; i++)
        {
            // Every row whose param1 matches is added, so repeated rows stack.
            if (attr.attrs[i].param1 == id)
            {
                value += attr.attrs[i].param3;
            }
        }
        return value;
    }
    #endregion

    #region 任务 每日 成就
    private static int get_num(List<int> ids, List<int> nums, int id)
    {
        // Shared by the task, daily and achievement getters over their parallel id and count
        // lists; a missing id counts as 0.
        int index = ids.IndexOf(id);
        if (index < 0 || index >= nums.Count)
        {
            return 0;
        }
        return nums[index];
    }

    private static void add_num(List<int> ids, List<int> nums, int id, int num)
    {
        int index = ids.IndexOf(id);
        if (index < 0)
        {
            // Appended as a pair. When nums is shorter than ids, an existing id is not
            // incremented.
            ids.Add(id);
            nums.Add(num);
        }
        else if (index < nums.Count)
        {
            nums[index] += num;
        }
    }

    private static void del_num(List<int> ids, List<int> nums, int id)
    {
        int index = ids.IndexOf(id);
        if (index < 0)
        {
            return;
        }
        // The count is removed only when nums is long enough to hold it.
        ids.RemoveAt(index);
        if (index < nums.Count)
        {
            nums.RemoveAt(index);
        }
    }

    public static int get_task_num(int id)
    {
        return player == null ? 0 : get_num(player.task_id, player.task_num, id);
    }

    public static void del_task_num(int id)
    {
        if (player != null)
        {
            del_num(player.task_id, player.task_num, id);
        }
    }

    public static int get_daily_num(int id)
    {
        return player == null ? 0 : get_num(player.daily_id, player.daily_num, id);
    }

    public static void del_daily_num(int id)
    {
        if (player != null)
        {
            del_num(player.daily_id, player.daily_num, id);
        }
    }

    public static int get_achieve_num(int id)
    {
        return player == null ? 0 : get_num(player.achieve_id, player.achieve_num, id);
    }

    public static void del_achieve_num(int id)
    {
        if (player != null)
        {
            del_num(player.achieve_id, player.achieve_num, id);
        }
    }

    /// <summary>
    /// 某类事情做了 num 次: 同类型的任务 每日 成就 计数都加
    /// </summary>
    public static void add_all_type_num(int type, int num)
    {
        if (player == null)
        {
            return;
        }
        foreach (t_task task in Config.t_tasks.Values)
        {
            // Only entries not yet rewarded count up; claimed ones keep their count. add_num
            // creates missing entries.
            if (task.type == type && !player.task_reward.Contains(task.id))
            {
                add_num(player.task_id, player.task_num, task.id, num);
            }
        }
        foreach (t_daily daily in Config.t_dailys.Values)
        {
            if (daily.type == type && !player.daily_reward.Contains(daily.id))
            {
                add_num(player.daily_id, player.daily_num, daily.id, num);
            }
        }
        List<t_achievement> achieves;
        // Achievements are found through the per-type index rather than by scanning every
        // achievement.
        if (Config.t_achieve_types.TryGetValue(type, out achieves))
        {
            for (int i = 0; i < achieves.Count; i++)
            {
                if (!player.achieve_reward.Contains(achieves[i].id))
                {
                    add_num(player.achieve_id, player.achieve_num, achieves[i].id, num);
                }
            }
        }
    }

    /// <summary>
    /// 完成未领的成就数 (大厅红点)
    /// </summary>
    public static void check_achieve()
    {
        is_achiv_show = 0;
        if (player == null)
        {
            return;
        }
        foreach (t_achievement achieve in Config.t_achievements.Values)
        {
            // An achievement with target_num 0 or less never counts.
            if (!player.achieve_reward.Contains(achieve.id) && achieve.target_num > 0 && get_achieve_num(achieve.id) >= achieve.target_num)
            {
                is_achiv_show++;
            }
        }
    }

    /// <summary>
    /// 完成未领的等级任务, 每日任务, 活跃度奖励数
    /// </summary>
    public static int check_task_daily_num()
    {
        int num = 0;
        if (player == null)
        {
            return num;
        }
        // Level tasks come from every level from 1 through the current level.
        for (int level = 1; level <= player.level; level++)
        {
            t_exp exp = Config.get_t_exp(level);
            if (exp == null)
            {
                continue;
            }
            for (int i = 0; i < exp.tasks.Count; i++)
            {
                t_task task = Config.get_t_task(exp.tasks[i]);
                if (task != null && !player.task_reward.Contains(task.id) && get_task_num(task.id) >= task.target_num)
                {
                    num++;
                }
            }
        }
        foreach (t_daily daily in Config.t_dailys.Values)
        {
            if (!player.daily_reward.Contains(daily.id) && get_daily_num(daily.id) >= daily.target_num)
            {
                num++;
            }
        }
        foreach (tdic_daily_reward reward in Config.t_daily_reward.Values)
        {
            // A daily reward tier counts once daily_point reaches its point and its id is not in
            // daily_get_id.
            if (!player.daily_get_id.Contains(reward.id) && player.daily_point >= reward.point)
            {
                num++;
            }
        }
        return num;
    }
    #endregion

    #region 战绩
    public static void add_battle_result(battle_his_t result)
    {
        if (result == null)
        {
            return;
        }
        // The newest result goes to the front, and anything past MAX_BATTLE_RESULT is trimmed from
        // the end, dropping the oldest.
        battle_results.Insert(0, result);
        if (battle_results.Count > MAX_BATTLE_RESULT)
        {
            battle_results.RemoveRange(MAX_BATTLE_RESULT, battle_results.Count - MAX_BATTLE_RESULT);
        }
    }

    /// <summary>
    /// 给个人空间看的战绩: 新的在前, 去掉新手引导战 (没有角色的记录)
    /// </summary>
    public static List<battle_his_t> rank_battle_result(List<battle_his_t> results)
    {
        List<battle_his_t> list = new List<battle_his_t>();
        if (results == null)
        {
            return list;
        }
        for (int i = 0; i < results.Count; i++)
        {
            // Null entries and records with role_id 0 are dropped. The result is a new list sorted
            // by time, newest first; the input is left as it was.
            if (results[i] != null && results[i].role_id != 0)
            {
                list.Add(results[i]);
            }
        }
        list.Sort((a, b) => b.time.CompareTo(a.time));
        return list;
    }
    #endregion

    #region 好友
    public static List<ulong> get_social_guids(int type)
    {
        switch (type)
        {
            // The live list is returned, so changes through it change self's state. An unknown
            // type gives null, which add_social_guid and del_social_guid ignore.
            case SOCIAL_APPLY: return apply_guids;
            case SOCIAL_FRIEND: return friend_guids;
            case SOCIAL_BLACK: return black_guids;
        }
        return null;
    }

    public static void add_social_guid(int type, ulong guid)
    {
        List<ulong> guids = get_social_guids(type);
        if (guids != null && !guids.Contains(guid))
        {
            guids.Add(guid);
        }
    }

    public static void del_social_guid(int type, ulong guid)
    {
        List<ulong> guids = get_social_guids(type);
        if (guids != null)
        {
            guids.Remove(guid);
        }
    }

    /// <summary>
    /// 和这个玩家的关系: SOCIAL_FRIEND, SOCIAL_BLACK, SOCIAL_APPLY 或 0
    /// </summary>
    public static int social_type(ulong guid)
    {
        // Friend is checked first, then black, then apply, so a guid found in several lists
        // reports the first match.
        if (friend_guids.Contains(guid))
        {
            return SOCIAL_FRIEND;
        }
        if (black_guids.Contains(guid))
        {
            return SOCIAL_BLACK;
        }
        if (apply_guids.Contains(guid))
        {
            return SOCIAL_APPLY;
        }
        return 0;
    }

    /// <summary>
    /// 今天已经送过金币
    /// </summary>
    public static bool send_social_golds(ulong guid)
    {
        return player != null && player.social_golds.Contains(guid);
    }
    #endregion

    #region 设置 公告
    public static void load_set()
    {
        // The second argument is the value used when the key has never been saved.
        mus_volum = PlayerPrefs.GetInt("mus_volum", 1);
        eff_volum = PlayerPrefs.GetInt("eff_volum", 1);
        quality = PlayerPrefs.GetInt("quality", 2);
        eff_quality = PlayerPrefs.GetInt("eff_quality", 2);
        max_gonggao_id = PlayerPrefs.GetInt("max_gonggao_id", 0);
    }

    public static void save_set()
    {
        PlayerPrefs.SetInt("mus_volum", mus_volum);
        PlayerPrefs.SetInt("eff_volum", eff_volum);
        PlayerPrefs.SetInt("quality", quality);
        PlayerPrefs.SetInt("eff_quality", eff_quality);
        PlayerPrefs.SetInt("max_gonggao_id", max_gonggao_id);
        // PlayerPrefs.Save writes all values to storage right away.
        PlayerPrefs.Save();
    }

    public static Dictionary<string, string> get_gonggao(int id)
    {
        for (int i = 0; i < gonggao.Count; i++)
        {
            string gid;
            // Ids are compared as text, so a stored "07" does not match 7.
            if (gonggao[i].TryGetValue("id", out gid) && gid == id.ToString())
            {
                return gonggao[i];
            }
        }
        return null;
    }

    public static void read_gonggao(int id)
    {
        // max_gonggao_id only rises, and raising it saves every setting.
        if (id > max_gonggao_id)
        {
            max_gonggao_id = id;
            save_set();
        }
    }

    /// <summary>
    /// 分享: 分享文本 (share_text.json: 类型 -> title desc), 玩家的分享链接 (分享 id) 和它的二维码
    /// </summary>
    public static void load_share()
    {
        TextAsset asset = ElsaFen.Client.Resource.LoadAsset<TextAsset>("share_text.json");
        if (asset != null)
        {
            // The table is replaced wholesale only when the asset loads; otherwise the previous
            // one stays.
            share_text = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(asset.text);
        }
        // share_url is GetShareID's text for the current guid, and share_code is the QR code of
        // that text at about 256 pixels.
        share_url = LuaHelper.GetShareManager().GetShareID(guid);
        share_code = (Texture2D)LuaHelper.GetShareManager().ShareZcode(share_url, 256, 256);
    }

    /// <summary>
    /// 下载 url, 完成后回调
    /// </summary>
    public static void load_weburl(string url, Action<WWW> callback)
    {
        WWW www = new WWW(url);
        // Adding the hash code gives each download its own repeating timer name.
        string timer = "load_weburl" + www.GetHashCode();
        LuaHelper.GetTimerManager().AddRepeatTimer(timer, () =>
        {
            // The check repeats every 0.1 seconds. The timer is removed before the callback, so
            // the callback runs once even if it throws.
            if (!www.isDone)
            {
                return;
            }
            LuaHelper.GetTimerManager().RemoveRepeatTimer(timer);
            if (callback != null)
            {
                callback(www);
            }
        }, 0.1f, 0.1f);
    }
    #endregion
}
