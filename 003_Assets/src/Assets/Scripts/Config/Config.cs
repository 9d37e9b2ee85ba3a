/*
 * Loads the game's JSON config tables into static collections and serves lookups over them. Init
 * must run before the getters are used. It reads each table through load_asset, parses it with
 * load or load_text, and indexes rows with load_dic by a key selector. It then derives side data
 * such as id lists, maximum keys and achievements grouped by type. The getters read only these
 * statics and return null, or the key or code itself for text, when a row is missing; a missing or
 * empty asset yields an empty collection, so later lookups simply miss.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 配置表: 每张表是 shooter 资源包 config/ 下的一个 json 文本 (表名.json, 按文件名加载)
/// 文字表 (t_script_str, t_ui_string, t_lang) 为 {"key": "文字"}; t_name 为 ["名字", ...];
/// 其他表为行数组 [{...}, ...], 字段同行类 (t_xxx / tdic_xxx)
/// </summary>
public static class Config
{
    /// <summary>
    /// Appended to each table name when loading the asset, e.g. "t_item" is requested as
    /// "t_item.json".
    /// </summary>
    public const string ext = ".json";

    //文字
    public static Dictionary<string, string> t_script_str = new Dictionary<string, string>();
    public static Dictionary<string, string> t_ui_string = new Dictionary<string, string>();
    public static Dictionary<string, string> t_lang = new Dictionary<string, string>();
    /// <summary>
    /// Keyed by error code and read by get_t_error.
    /// </summary>
    public static Dictionary<int, t_error> t_errors = new Dictionary<int, t_error>();
    /// <summary>
    /// Flat list of names from the array-shaped t_name table; get_battle_random_name picks from it.
    /// </summary>
    public static List<string> t_names = new List<string>();
    /// <summary>
    /// Shared generator that all get_battle_random_name calls draw from.
    /// </summary>
    private static readonly System.Random random = new System.Random();

    //道具 奖励
    public static Dictionary<int, tdic_item> t_items = new Dictionary<int, tdic_item>();
    /// <summary>
    /// Snapshot of t_items keys taken in Init, in dictionary enumeration order; it is rebuilt only
    /// when Init runs again.
    /// </summary>
    public static List<int> t_item_ids = new List<int>();
    public static Dictionary<int, tdic_itembox> t_itemboxs = new Dictionary<int, tdic_itembox>();
    public static Dictionary<int, tdic_resource> t_resources = new Dictionary<int, tdic_resource>();
    public static Dictionary<int, tdic_chest> t_chests = new Dictionary<int, tdic_chest>();
    /// <summary>
    /// Keyed by shop row id, not by item id; get_shop_by_item scans the values to find an item's
    /// shop row.
    /// </summary>
    public static Dictionary<int, tdic_shop> tdic_shopDic = new Dictionary<int, tdic_shop>();
    public static Dictionary<int, tdic_recharge> tdic_rechargeDic = new Dictionary<int, tdic_recharge>();
    public static Dictionary<int, tdic_withdrawal> t_withdrawals = new Dictionary<int, tdic_withdrawal>();
    /// <summary>
    /// Keyed by attribute id; get_t_acc_add looks rows up by its param1 argument.
    /// </summary>
    public static Dictionary<int, tdic_attr> t_attrs = new Dictionary<int, tdic_attr>();
    public static Dictionary<int, t_vip_attr> t_vip_attrs = new Dictionary<int, t_vip_attr>();

    //角色 外观
    public static Dictionary<int, t_role> t_roles = new Dictionary<int, t_role>();
    /// <summary>
    /// Keyed by level rather than id, and the source of max_role_lev.
    /// </summary>
    public static Dictionary<int, tdic_role_level> t_role_levels = new Dictionary<int, tdic_role_level>();
    public static Dictionary<int, t_role_skill> t_role_skills = new Dictionary<int, t_role_skill>();
    public static Dictionary<int, t_role_buff> t_role_buffs = new Dictionary<int, t_role_buff>();
    public static Dictionary<int, t_talent> t_talents = new Dictionary<int, t_talent>();
    public static Dictionary<int, t_avatar> t_avatars = new Dictionary<int, t_avatar>();
    /// <summary>
    /// Snapshot of t_avatars keys taken in Init, like t_item_ids.
    /// </summary>
    public static List<int> t_avatar_ids = new List<int>();
    public static Dictionary<int, t_toukuang> t_toukuangs = new Dictionary<int, t_toukuang>();
    public static List<int> t_toukuang_ids = new List<int>();
    public static Dictionary<int, t_fashion> t_fashions = new Dictionary<int, t_fashion>();
    /// <summary>
    /// Highest level key in t_role_levels; stays 0 when the table is empty or has no positive key.
    /// </summary>
    public static int max_role_lev = 0;

    //等级 奖杯 任务 成就
    public static Dictionary<int, t_exp> t_exps = new Dictionary<int, t_exp>();
    /// <summary>
    /// Highest level key in t_exps, computed the same way as max_role_lev.
    /// </summary>
    public static int max_level = 0;
    /// <summary>
    /// Keyed by cup id, which get_t_cup treats as a trophy threshold for range lookups rather than
    /// only as an exact key.
    /// </summary>
    public static Dictionary<int, t_cup> t_cups = new Dictionary<int, t_cup>();
    public static Dictionary<int, t_task> t_tasks = new Dictionary<int, t_task>();
    public static Dictionary<int, t_daily> t_dailys = new Dictionary<int, t_daily>();
    public static Dictionary<int, tdic_daily_reward> t_daily_reward = new Dictionary<int, tdic_daily_reward>();
    public static Dictionary<int, t_achievement> t_achievements = new Dictionary<int, t_achievement>();
    /// <summary>
    /// Achievements grouped by type_id; each type in achieve_types has an entry after Init, even
    /// when its list is empty.
    /// </summary>
    public static Dictionary<int, List<t_achievement>> t_achieve_types = new Dictionary<int, List<t_achievement>>();
    public static Dictionary<int, tdic_achievement_reward> t_achievement_rewards = new Dictionary<int, tdic_achievement_reward>();
    /// <summary>
    /// Highest id in t_achievement_rewards, with those ids used as levels.
    /// </summary>
    public static int max_achieve_level = 0;
    public static Dictionary<int, tdic_rank_type> t_rank_types = new Dictionary<int, tdic_rank_type>();

    //其他
    public static List<tdic_mode> t_mode = new List<tdic_mode>();
    public static Dictionary<int, t_region> t_regions = new Dictionary<int, t_region>();
    /// <summary>
    /// Number of region rows after load_dic has folded duplicate ids, not the highest region id.
    /// </summary>
    public static int max_flagCount = 0;
    /// <summary>
    /// Raw address rows (country, province, city) in table order; get_t_province and get_t_city
    /// filter them.
    /// </summary>
    public static List<tdic_region> t_address = new List<tdic_region>();
    public static Dictionary<int, tdic_biaoqing> t_biaoqing = new Dictionary<int, tdic_biaoqing>();
    public static List<tdic_preload> t_preload = new List<tdic_preload>();

    //成就类型: LuaAchieve 直接按这些类型取表
    private static readonly int[] achieve_types = new int[] { 1, 2, 3, 30, 130 };

    /// <summary>
    /// Replaces every static table with a freshly loaded one. Each derived value is computed right
    /// after its source table, so moving a derived line above its load would read the old or empty
    /// collection.
    /// </summary>
    public static void Init()
    {
        t_script_str = load_text("t_script_str");
        t_ui_string = load_text("t_ui_string");
        t_lang = load_text("t_lang");
        t_errors = load_dic<t_error>("t_error", x => x.id);
        // t_name is a bare JSON array of strings, so it goes through load instead of load_dic.
        t_names = load<string>("t_name");

        t_items = load_dic<tdic_item>("t_item", x => x.id);
        t_item_ids = new List<int>(t_items.Keys);
        t_itemboxs = load_dic<tdic_itembox>("t_itembox", x => x.id);
        t_resources = load_dic<tdic_resource>("t_resource", x => x.id);
        t_chests = load_dic<tdic_chest>("t_chest", x => x.id);
        tdic_shopDic = load_dic<tdic_shop>("t_shop", x => x.id);
        tdic_rechargeDic = load_dic<tdic_recharge>("t_recharge", x => x.id);
        t_withdrawals = load_dic<tdic_withdrawal>("t_withdrawal", x => x.id);
        t_attrs = load_dic<tdic_attr>("t_attr", x => x.id);
        t_vip_attrs = load_dic<t_vip_attr>("t_vip_attr", x => x.id);

        t_roles = load_dic<t_role>("t_role", x => x.id);
        t_role_levels = load_dic<tdic_role_level>("t_role_level", x => x.level);
        // Must follow the t_role_levels load; with levels 1 to 60 present it yields 60.
        max_role_lev = max_key(t_role_levels);
        t_role_skills = load_dic<t_role_skill>("t_role_skill", x => x.id);
        t_role_buffs = load_dic<t_role_buff>("t_role_buff", x => x.id);
        t_talents = load_dic<t_talent>("t_talent", x => x.id);
        t_avatars = load_dic<t_avatar>("t_avatar", x => x.id);
        t_avatar_ids = new List<int>(t_avatars.Keys);
        t_toukuangs = load_dic<t_toukuang>("t_toukuang", x => x.id);
        t_toukuang_ids = new List<int>(t_toukuangs.Keys);
        t_fashions = load_dic<t_fashion>("t_fashion", x => x.id);

        t_exps = load_dic<t_exp>("t_exp", x => x.level);
        max_level = max_key(t_exps);
        t_cups = load_dic<t_cup>("t_cup", x => x.id);
        t_tasks = load_dic<t_task>("t_task", x => x.id);
        t_dailys = load_dic<t_daily>("t_daily", x => x.id);
        t_daily_reward = load_dic<tdic_daily_reward>("t_daily_reward", x => x.id);
        t_achievements = load_dic<t_achievement>("t_achievement", x => x.id);
        // A new dictionary on each Init keeps a repeated call from appending achievements onto
        // lists left from the previous load.
        t_achieve_types = new Dictionary<int, List<t_achievement>>();
        for (int i = 0; i < achieve_types.Length; i++)
        {
            t_achieve_types[achieve_types[i]] = new List<t_achievement>();
        }
        // Achievements whose type is outside achieve_types get a list created on demand; list
        // order follows t_achievements enumeration order.
        foreach (t_achievement achieve in t_achievements.Values)
        {
            if (!t_achieve_types.ContainsKey(achieve.type_id))
            {
                t_achieve_types[achieve.type_id] = new List<t_achievement>();
            }
            t_achieve_types[achieve.type_id].Add(achieve);
        }
        t_achievement_rewards = load_dic<tdic_achievement_reward>("t_achievement_reward", x => x.id);
        max_achieve_level = max_key(t_achievement_rewards);
        t_rank_types = load_dic<tdic_rank_type>("t_rank_type", x => x.id);

        t_mode = load<tdic_mode>("t_mode");
        // The t_foregion asset fills t_regions, and get_t_foregion reads it.
        t_regions = load_dic<t_region>("t_foregion", x => x.id);
        max_flagCount = t_regions.Count;
        t_address = load<tdic_region>("t_address");
        t_biaoqing = load_dic<tdic_biaoqing>("t_biaoqing", x => x.id);
        t_preload = load<tdic_preload>("t_preload");
    }

    #region 读表
    /// <summary>
    /// Returns the asset text, or null with a logged warning when the asset is not found; callers
    /// treat null and empty text alike.
    /// </summary>
    private static string load_asset(string name)
    {
        TextAsset asset = ElsaFen.Client.Resource.LoadAsset<TextAsset>(name + ext);
        if (asset == null)
        {
            Debug.LogWarning("config not found: " + name + ext);
            return null;
        }
        return asset.text;
    }

    /// <summary>
    /// Parses a JSON array into List&lt;T&gt;. A missing or empty asset, or text that deserializes
    /// to null such as the literal null, gives an empty list; malformed JSON still throws from
    /// JsonConvert.
    /// </summary>
    public static List<T> load<T>(string name)
    {
        string text = load_asset(name);
        if (string.IsNullOrEmpty(text))
        {
            return new List<T>();
        }
        return JsonConvert.DeserializeObject<List<T>>(text) ?? new List<T>();
    }

    /// <summary>
    /// Indexes the rows of load by the key selector.
    /// </summary>
    public static Dictionary<int, T> load_dic<T>(string name, Func<T, int> key)
    {
        Dictionary<int, T> dic = new Dictionary<int, T>();
        List<T> rows = load<T>(name);
        for (int i = 0; i < rows.Count; i++)
        {
            // The indexer is used instead of Add, so duplicate keys do not throw: two rows with id
            // 5 leave the later one in the dictionary.
            dic[key(rows[i])] = rows[i];
        }
        return dic;
    }

    /// <summary>
    /// Same fallbacks as load, but for tables shaped as one JSON object mapping keys to strings.
    /// </summary>
    public static Dictionary<string, string> load_text(string name)
    {
        string text = load_asset(name);
        if (string.IsNullOrEmpty(text))
        {
            return new Dictionary<string, string>();
        }
        return JsonConvert.DeserializeObject<Dictionary<string, string>>(text) ?? new Dictionary<string, string>();
    }

    /// <summary>
    /// Starts from 0, so an empty dictionary or one with only negative keys returns 0; keys {1, 2,
    /// 30} return 30.
    /// </summary>
    private static int max_key<T>(Dictionary<int, T> dic)
    {
        int max = 0;
        foreach (int key in dic.Keys)
        {
            if (key > max)
            {
                max = key;
            }
        }
        return max;
    }

    /// <summary>
    /// Returns null on a miss; the class constraint is what allows null as the result.
    /// </summary>
    private static T get<T>(Dictionary<int, T> dic, int id) where T : class
    {
        T t;
        if (dic.TryGetValue(id, out t))
        {
            return t;
        }
        return null;
    }
    #endregion

    #region 文字
    public static string get_t_script_str(string key)
    {
        string text;
        if (key != null && t_script_str.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public static string get_t_ui_string(string key)
    {
        string text;
        if (key != null && t_ui_string.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public static string get_t_lang(string key)
    {
        string text;
        if (key != null && t_lang.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public static string get_t_error(int code)
    {
        t_error error = get(t_errors, code);
        if (error == null)
        {
            return code.ToString();
        }
        return error.text;
    }

    /// <summary>
    /// 把 text 里的 {0} {1} ... 换成参数
    /// </summary>
    public static string Format(string text, params object[] args)
    {
        // A null text or a null args array returns text unchanged.
        if (text == null || args == null)
        {
            return text;
        }
        // Placeholders are replaced in index order, so an argument containing a later placeholder
        // is replaced again: "{0}" with args ("{1}", "x") becomes "{1}" and then "x". A form such
        // as "{0:N2}" is not matched.
        for (int i = 0; i < args.Length; i++)
        {
            // A null argument becomes an empty string.
            text = text.Replace("{" + i + "}", args[i] == null ? "" : args[i].ToString());
        }
        return text;
    }

    public static string get_battle_random_name()
    {
        // Returns an empty string when no names were loaded; otherwise each name has an equal
        // chance.
        if (t_names.Count == 0)
        {
            return "";
        }
        return t_names[random.Next(t_names.Count)];
    }
    #endregion

    #region 道具 奖励
    public static tdic_item get_t_item(int id)
    {
        return get(t_items, id);
    }

    public static tdic_itembox get_t_item_box(int id)
    {
        return get(t_itemboxs, id);
    }

    public static tdic_resource get_t_resource(int id)
    {
        return get(t_resources, id);
    }

    public static tdic_chest get_t_chest(int id)
    {
        return get(t_chests, id);
    }

    public static tdic_shop get_t_shop(int id)
    {
        return get(tdic_shopDic, id);
    }

    /// <summary>
    /// 卖这个道具的商品
    /// </summary>
    public static tdic_shop get_shop_by_item(int item_id)
    {
        // Only rows whose item_type is ITEM qualify; the first match in dictionary enumeration
        // order is returned, and null if none matches.
        foreach (tdic_shop shop in tdic_shopDic.Values)
        {
            if (shop.item_type == (int)landaren.reward_type.ITEM && shop.value1 == item_id)
            {
                return shop;
            }
        }
        return null;
    }

    public static tdic_recharge get_t_recharge(int id)
    {
        return get(tdic_rechargeDic, id);
    }

    public static tdic_withdrawal get_tdic_withdrawal(int id)
    {
        return get(t_withdrawals, id);
    }

    /// <summary>
    /// 属性加成的描述 (type: 加成类别, param1: 属性 id)
    /// </summary>
    public static tdic_attr get_t_acc_add(int type, int param1)
    {
        // Returns the t_attrs row whose id is param1, or null.
        return get(t_attrs, param1);
    }

    public static t_vip_attr get_t_vip_attr(int id)
    {
        return get(t_vip_attrs, id);
    }

    /// <summary>
    /// 奖励 (rds.type, rds.value1) 对应的表行
    /// </summary>
    public static tdic_reward get_t_reward(int type, int value1)
    {
        // Dispatches on the reward_type value, e.g. (2, 1001) looks up item 1001 in t_items; each
        // of the seven row kinds is returned as tdic_reward. An unlisted type, or a missing id in
        // the chosen table, gives null.
        switch (type)
        {
            case (int)landaren.reward_type.RESOURCE:
                return get_t_resource(value1);
            case (int)landaren.reward_type.ITEM:
                return get_t_item(value1);
            case (int)landaren.reward_type.ROLE:
                return get_t_role(value1);
            case (int)landaren.reward_type.CHEST:
                return get_t_chest(value1);
            case (int)landaren.reward_type.AVATAR:
                return get_t_avatar(value1);
            case (int)landaren.reward_type.TOUKUANG:
                return get_t_toukuang(value1);
            case (int)landaren.reward_type.FASHION:
                return get_t_fashion(value1);
        }
        return null;
    }
    #endregion

    #region 角色 外观
    public static t_role get_t_role(int id)
    {
        return get(t_roles, id);
    }

    public static tdic_role_level get_t_role_level(int level)
    {
        // Looked up by level, the key t_role_levels was built with.
        return get(t_role_levels, level);
    }

    public static t_role_skill get_t_role_skill(int id)
    {
        return get(t_role_skills, id);
    }

    public static t_role_buff get_t_role_buff(int id)
    {
        return get(t_role_buffs, id);
    }

    public static t_talent get_t_talent(int id)
    {
        return get(t_talents, id);
    }

    public static t_avatar get_t_avatar(int id)
    {
        return get(t_avatars, id);
    }

    public static t_toukuang get_t_toukuang(int id)
    {
        return get(t_toukuangs, id);
    }

    public static t_fashion get_t_fashion(int id)
    {
        return get(t_fashions, id);
    }
    #endregion

    #region 等级 奖杯 任务 成就
    public static t_exp get_t_exp(int level)
    {
        // Looked up by level, the key t_exps was built with.
        return get(t_exps, level);
    }

    /// <summary>
    /// 奖杯数 id 所在的一行: id 不大于它的最后一行 (该段位的星级从这一行数起)
    /// </summary>
    public static t_cup get_t_cup(int id)
    {
        // Scans all rows for the largest cup id not above id, so the result does not depend on
        // dictionary order. With rows 0, 100 and 250 and id 180, rows 0 and 100 qualify and 100 is
        // returned; an id below every row gives null.
        t_cup found = null;
        foreach (t_cup cup in t_cups.Values)
        {
            if (cup.id <= id && (found == null || cup.id > found.id))
            {
                found = cup;
            }
        }
        return found;
    }

    /// <summary>
    /// 段位 duan 的第一个奖杯
    /// </summary>
    public static t_cup get_t_cup_lv(int duan)
    {
        // Returns the row with the smallest id among those whose duan matches, or null when no row
        // has that duan.
        t_cup first = null;
        foreach (t_cup cup in t_cups.Values)
        {
            if (cup.duan == duan && (first == null || cup.id < first.id))
            {
                first = cup;
            }
        }
        return first;
    }

    public static t_task get_t_task(int id)
    {
        return get(t_tasks, id);
    }

    public static t_daily get_t_daily(int id)
    {
        return get(t_dailys, id);
    }

    public static tdic_daily_reward get_t_daily_reward(int id)
    {
        return get(t_daily_reward, id);
    }

    public static t_achievement get_t_achievement(int id)
    {
        return get(t_achievements, id);
    }

    public static tdic_achievement_reward get_t_achievement_reward(int id)
    {
        return get(t_achievement_rewards, id);
    }

    public static tdic_rank_type get_t_rank_type(int id)
    {
        return get(t_rank_types, id);
    }
    #endregion

    #region 其他
    public static tdic_mode get_tdic_mode(int id)
    {
        // Linear scan over the list; the first row with a matching id is returned, and null if
        // none matches.
        for (int i = 0; i < t_mode.Count; i++)
        {
            if (t_mode[i].id == id)
            {
                return t_mode[i];
            }
        }
        return null;
    }

    public static t_region get_t_foregion(int id)
    {
        return get(t_regions, id);
    }

    /// <summary>
    /// 国家的省份 (按表中顺序, 不重复)
    /// </summary>
    public static List<string> get_t_province(string country)
    {
        // Keeps first-seen table order and lists each province once even when many rows repeat it;
        // an unknown country gives an empty list.
        List<string> list = new List<string>();
        for (int i = 0; i < t_address.Count; i++)
        {
            if (t_address[i].country == country && !list.Contains(t_address[i].province))
            {
                list.Add(t_address[i].province);
            }
        }
        return list;
    }

    /// <summary>
    /// 省份的城市
    /// </summary>
    public static List<string> get_t_city(string province)
    {
        // Filters on the province name alone, listing each city once in first-seen order; an
        // unknown province gives an empty list.
        List<string> list = new List<string>();
        for (int i = 0; i < t_address.Count; i++)
        {
            if (t_address[i].province == province && !list.Contains(t_address[i].city))
            {
                list.Add(t_address[i].city);
            }
        }
        return list;
    }
    #endregion
}
