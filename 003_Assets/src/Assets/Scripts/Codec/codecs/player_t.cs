/*
 * Holds one player's record as a protobuf-net contract of 85 numbered members of int, ulong,
 * string and repeated int or ulong, plus an extension slot. Decoding fills each member whose
 * number appears in the bytes. Members that are absent keep their starting value: 0, "" or an
 * empty list. Encoding leaves out every scalar equal to its DefaultValue. The field numbers are
 * the contract shared with the other end, so renaming a property changes nothing on the wire,
 * while renumbering one or reusing a number breaks decoding.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace landaren
{
    //玩家数据
    [Serializable, ProtoContract(Name = @"player_t")]
    public class player_t : IExtensible
    {
        /// <summary>
        /// protobuf-net builds instances through this parameterless constructor, so the field
        /// initializers below run before any decoded value is applied.
        /// </summary>
        public player_t() { }

        /// <summary>
        /// guid is field 1, an unsigned varint with tag byte 0x08. A zero guid is not written and
        /// decodes the same as a missing one.
        /// </summary>
        private ulong _guid;
        [ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong guid
        {
            get { return _guid;}
            set { _guid = value; }
        }
        /// <summary>
        /// serverid, like every int member here, uses TwosComplement, which writes a negative value
        /// as a ten-byte varint. Example: -1 becomes nine 0xFF bytes and a final 0x01.
        /// </summary>
        private int _serverid;
        [ProtoMember(2, IsRequired = false, Name = @"serverid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int serverid
        {
            get { return _serverid;}
            set { _serverid = value; }
        }
        /// <summary>
        /// Strings start as "" and are written as length-prefixed UTF-8 under tag 0x1A. An empty
        /// name is skipped because it equals the declared default. A CJK character costs three
        /// bytes.
        /// </summary>
        private string _name = "";
        [ProtoMember(3, IsRequired = false, Name = @"name", DataFormat = DataFormat.Default), DefaultValue("")]
        public string name
        {
            get { return _name;}
            set { _name = value; }
        }
        private int _region_id;
        [ProtoMember(4, IsRequired = false, Name = @"region_id", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int region_id
        {
            get { return _region_id;}
            set { _region_id = value; }
        }
        /// <summary>
        /// infomation is the second string member, field 5, tag 0x2A. Like name, it reads back as
        /// "" when the sender left it empty.
        /// </summary>
        private string _infomation = "";
        [ProtoMember(5, IsRequired = false, Name = @"infomation", DataFormat = DataFormat.Default), DefaultValue("")]
        public string infomation
        {
            get { return _infomation;}
            set { _infomation = value; }
        }
        /// <summary>
        /// sex is a plain int at field 6. The class does not limit its range.
        /// </summary>
        private int _sex;
        [ProtoMember(6, IsRequired = false, Name = @"sex", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int sex
        {
            get { return _sex;}
            set { _sex = value; }
        }
        /// <summary>
        /// birth_time and the last_*_time members are ulong varints at fields 7 to 12. A 41-bit
        /// value takes six bytes, and values of 2^63 or above take ten.
        /// </summary>
        private ulong _birth_time;
        [ProtoMember(7, IsRequired = false, Name = @"birth_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong birth_time
        {
            get { return _birth_time;}
            set { _birth_time = value; }
        }
        private ulong _last_daily_time;
        [ProtoMember(8, IsRequired = false, Name = @"last_daily_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong last_daily_time
        {
            get { return _last_daily_time;}
            set { _last_daily_time = value; }
        }
        private ulong _last_week_time;
        [ProtoMember(9, IsRequired = false, Name = @"last_week_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong last_week_time
        {
            get { return _last_week_time;}
            set { _last_week_time = value; }
        }
        private ulong _last_month_time;
        [ProtoMember(10, IsRequired = false, Name = @"last_month_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong last_month_time
        {
            get { return _last_month_time;}
            set { _last_month_time = value; }
        }
        private ulong _last_login_time;
        [ProtoMember(11, IsRequired = false, Name = @"last_login_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong last_login_time
        {
            get { return _last_login_time;}
            set { _last_login_time = value; }
        }
        private ulong _last_check_time;
        [ProtoMember(12, IsRequired = false, Name = @"last_check_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong last_check_time
        {
            get { return _last_check_time;}
            set { _last_check_time = value; }
        }
        /// <summary>
        /// is_guide is typed int rather than bool, so any integer round-trips. It is field 13, tag
        /// 0x68.
        /// </summary>
        private int _is_guide;
        [ProtoMember(13, IsRequired = false, Name = @"is_guide", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int is_guide
        {
            get { return _is_guide;}
            set { _is_guide = value; }
        }
        /// <summary>
        /// gold is field 14, tag 0x70. Example: 300 encodes as 0x70 0xAC 0x02.
        /// </summary>
        private int _gold;
        [ProtoMember(14, IsRequired = false, Name = @"gold", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int gold
        {
            get { return _gold;}
            set { _gold = value; }
        }
        /// <summary>
        /// jewel is field 15, the last number whose tag fits in one byte (0x78).
        /// </summary>
        private int _jewel;
        [ProtoMember(15, IsRequired = false, Name = @"jewel", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int jewel
        {
            get { return _jewel;}
            set { _jewel = value; }
        }
        /// <summary>
        /// From level, field 16, onward every tag takes two bytes: 16 × 8 = 128 is written as 0x80
        /// 0x01.
        /// </summary>
        private int _level;
        [ProtoMember(16, IsRequired = false, Name = @"level", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int level
        {
            get { return _level;}
            set { _level = value; }
        }
        /// <summary>
        /// exp and level are separate fields. Nothing in this class derives one from the other.
        /// </summary>
        private int _exp;
        [ProtoMember(17, IsRequired = false, Name = @"exp", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int exp
        {
            get { return _exp;}
            set { _exp = value; }
        }
        /// <summary>
        /// cup and max_cup, fields 18 and 21, are independent. The class does not keep cup at or
        /// below max_cup.
        /// </summary>
        private int _cup;
        [ProtoMember(18, IsRequired = false, Name = @"cup", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int cup
        {
            get { return _cup;}
            set { _cup = value; }
        }
        /// <summary>
        /// snow is field 19 with tag bytes 0x98 0x01.
        /// </summary>
        private int _snow;
        [ProtoMember(19, IsRequired = false, Name = @"snow", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int snow
        {
            get { return _snow;}
            set { _snow = value; }
        }
        /// <summary>
        /// battle_gold is a signed int, unlike the ulong amc, amcp and amcpfrozen that follow.
        /// Copying one of those into an int needs an explicit cast.
        /// </summary>
        private int _battle_gold;
        [ProtoMember(20, IsRequired = false, Name = @"battle_gold", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int battle_gold
        {
            get { return _battle_gold;}
            set { _battle_gold = value; }
        }
        private int _max_cup;
        [ProtoMember(21, IsRequired = false, Name = @"max_cup", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int max_cup
        {
            get { return _max_cup;}
            set { _max_cup = value; }
        }
        /// <summary>
        /// box_zd_num and box_zd_opened are separate counters at fields 22 and 23. Neither is
        /// checked against the other.
        /// </summary>
        private int _box_zd_num;
        [ProtoMember(22, IsRequired = false, Name = @"box_zd_num", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int box_zd_num
        {
            get { return _box_zd_num;}
            set { _box_zd_num = value; }
        }
        private int _box_zd_opened;
        [ProtoMember(23, IsRequired = false, Name = @"box_zd_opened", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int box_zd_opened
        {
            get { return _box_zd_opened;}
            set { _box_zd_opened = value; }
        }
        /// <summary>
        /// amc is field 24 and, being ulong, never decodes to a negative value. C# subtraction
        /// below zero on a ulong wraps around unless it runs in a checked context.
        /// </summary>
        private ulong _amc;
        [ProtoMember(24, IsRequired = false, Name = @"amc", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong amc
        {
            get { return _amc;}
            set { _amc = value; }
        }
        /// <summary>
        /// A zero is never written, so merging a message in which amcp has dropped to 0 into an
        /// existing object leaves the old amcp in place. The same holds for every scalar member.
        /// </summary>
        private ulong _amcp;
        [ProtoMember(25, IsRequired = false, Name = @"amcp", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong amcp
        {
            get { return _amcp;}
            set { _amcp = value; }
        }
        /// <summary>
        /// amcpfrozen is a separate field, 26, beside amcp. The class keeps no sum or link between
        /// the two.
        /// </summary>
        private ulong _amcpfrozen;
        [ProtoMember(26, IsRequired = false, Name = @"amcpfrozen", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong amcpfrozen
        {
            get { return _amcpfrozen;}
            set { _amcpfrozen = value; }
        }
        /// <summary>
        /// box_ids is the first repeated member. It is not packed, so each element goes out with
        /// its own tag 0xD8 0x01: three ids cost six tag bytes plus their values. It starts as an
        /// empty list.
        /// </summary>
        private List<int> _box_ids = new List<int>();
        [ProtoMember(27, Name = @"box_ids", DataFormat = DataFormat.TwosComplement)]
        public List<int> box_ids
        {
            get { return _box_ids;}
            set { _box_ids = value; }
        }
        /// <summary>
        /// box_open_slot is an int and box_open_time a ulong, at fields 28 and 29. Nothing ties
        /// either one to an entry in box_ids.
        /// </summary>
        private int _box_open_slot;
        [ProtoMember(28, IsRequired = false, Name = @"box_open_slot", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int box_open_slot
        {
            get { return _box_open_slot;}
            set { _box_open_slot = value; }
        }
        private ulong _box_open_time;
        [ProtoMember(29, IsRequired = false, Name = @"box_open_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong box_open_time
        {
            get { return _box_open_time;}
            set { _box_open_time = value; }
        }
        /// <summary>
        /// sign_time, sign_index and sign_finish are independent scalars at fields 30 to 32.
        /// </summary>
        private ulong _sign_time;
        [ProtoMember(30, IsRequired = false, Name = @"sign_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong sign_time
        {
            get { return _sign_time;}
            set { _sign_time = value; }
        }
        private int _sign_index;
        [ProtoMember(31, IsRequired = false, Name = @"sign_index", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int sign_index
        {
            get { return _sign_index;}
            set { _sign_index = value; }
        }
        private int _sign_finish;
        [ProtoMember(32, IsRequired = false, Name = @"sign_finish", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int sign_finish
        {
            get { return _sign_finish;}
            set { _sign_finish = value; }
        }
        /// <summary>
        /// Each role_guid value is written as field 33 with tag 0x88 0x02. Decoding into an object
        /// whose list already has entries appends to it rather than replacing it, which is
        /// protobuf-net's default for lists.
        /// </summary>
        private List<ulong> _role_guid = new List<ulong>();
        [ProtoMember(33, Name = @"role_guid", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> role_guid
        {
            get { return _role_guid;}
            set { _role_guid = value; }
        }
        /// <summary>
        /// role_on is a single ulong at field 34. The class does not check that it appears in
        /// role_guid.
        /// </summary>
        private ulong _role_on;
        [ProtoMember(34, IsRequired = false, Name = @"role_on", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong role_on
        {
            get { return _role_on;}
            set { _role_on = value; }
        }
        /// <summary>
        /// item_id and item_num are two independent repeated fields, 35 and 36. Nothing here keeps
        /// their counts equal, so code that pairs them by index must check both lengths.
        /// </summary>
        private List<int> _item_id = new List<int>();
        [ProtoMember(35, Name = @"item_id", DataFormat = DataFormat.TwosComplement)]
        public List<int> item_id
        {
            get { return _item_id;}
            set { _item_id = value; }
        }
        private List<int> _item_num = new List<int>();
        [ProtoMember(36, Name = @"item_num", DataFormat = DataFormat.TwosComplement)]
        public List<int> item_num
        {
            get { return _item_num;}
            set { _item_num = value; }
        }
        /// <summary>
        /// avatar is a list while avatar_on, field 38, is a single int. Membership of one in the
        /// other is not enforced.
        /// </summary>
        private List<int> _avatar = new List<int>();
        [ProtoMember(37, Name = @"avatar", DataFormat = DataFormat.TwosComplement)]
        public List<int> avatar
        {
            get { return _avatar;}
            set { _avatar = value; }
        }
        private int _avatar_on;
        [ProtoMember(38, IsRequired = false, Name = @"avatar_on", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int avatar_on
        {
            get { return _avatar_on;}
            set { _avatar_on = value; }
        }
        /// <summary>
        /// battle_his_guids holds only ulong values at field 39. No battle_his_t record is embedded
        /// in this message.
        /// </summary>
        private List<ulong> _battle_his_guids = new List<ulong>();
        [ProtoMember(39, Name = @"battle_his_guids", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> battle_his_guids
        {
            get { return _battle_his_guids;}
            set { _battle_his_guids = value; }
        }
        /// <summary>
        /// post_guids is another ulong list, at field 40, encoded one tag per element.
        /// </summary>
        private List<ulong> _post_guids = new List<ulong>();
        [ProtoMember(40, Name = @"post_guids", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> post_guids
        {
            get { return _post_guids;}
            set { _post_guids = value; }
        }
        /// <summary>
        /// achieve_id, achieve_num and achieve_reward (ints) and achieve_time (ulong) are four
        /// separate lists, fields 41 to 44. Each is encoded on its own, so their lengths can differ
        /// on the wire.
        /// </summary>
        private List<int> _achieve_id = new List<int>();
        [ProtoMember(41, Name = @"achieve_id", DataFormat = DataFormat.TwosComplement)]
        public List<int> achieve_id
        {
            get { return _achieve_id;}
            set { _achieve_id = value; }
        }
        private List<int> _achieve_num = new List<int>();
        [ProtoMember(42, Name = @"achieve_num", DataFormat = DataFormat.TwosComplement)]
        public List<int> achieve_num
        {
            get { return _achieve_num;}
            set { _achieve_num = value; }
        }
        private List<int> _achieve_reward = new List<int>();
        [ProtoMember(43, Name = @"achieve_reward", DataFormat = DataFormat.TwosComplement)]
        public List<int> achieve_reward
        {
            get { return _achieve_reward;}
            set { _achieve_reward = value; }
        }
        private List<ulong> _achieve_time = new List<ulong>();
        [ProtoMember(44, Name = @"achieve_time", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> achieve_time
        {
            get { return _achieve_time;}
            set { _achieve_time = value; }
        }
        /// <summary>
        /// achieve_point and achieve_index are single ints at fields 45 and 46, apart from the
        /// achieve lists.
        /// </summary>
        private int _achieve_point;
        [ProtoMember(45, IsRequired = false, Name = @"achieve_point", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int achieve_point
        {
            get { return _achieve_point;}
            set { _achieve_point = value; }
        }
        private int _achieve_index;
        [ProtoMember(46, IsRequired = false, Name = @"achieve_index", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int achieve_index
        {
            get { return _achieve_index;}
            set { _achieve_index = value; }
        }
        /// <summary>
        /// toukuang (int) and toukuang_time (ulong) are separate lists at fields 47 and 48, with no
        /// length tie between them.
        /// </summary>
        private List<int> _toukuang = new List<int>();
        [ProtoMember(47, Name = @"toukuang", DataFormat = DataFormat.TwosComplement)]
        public List<int> toukuang
        {
            get { return _toukuang;}
            set { _toukuang = value; }
        }
        private List<ulong> _toukuang_time = new List<ulong>();
        [ProtoMember(48, Name = @"toukuang_time", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> toukuang_time
        {
            get { return _toukuang_time;}
            set { _toukuang_time = value; }
        }
        /// <summary>
        /// toukuang_on is a single int at field 49. It is not checked against the toukuang list.
        /// </summary>
        private int _toukuang_on;
        [ProtoMember(49, IsRequired = false, Name = @"toukuang_on", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int toukuang_on
        {
            get { return _toukuang_on;}
            set { _toukuang_on = value; }
        }
        /// <summary>
        /// task_id, task_num and task_reward are three independent int lists, fields 50 to 52.
        /// Pairing them by index is up to the reader.
        /// </summary>
        private List<int> _task_id = new List<int>();
        [ProtoMember(50, Name = @"task_id", DataFormat = DataFormat.TwosComplement)]
        public List<int> task_id
        {
            get { return _task_id;}
            set { _task_id = value; }
        }
        private List<int> _task_num = new List<int>();
        [ProtoMember(51, Name = @"task_num", DataFormat = DataFormat.TwosComplement)]
        public List<int> task_num
        {
            get { return _task_num;}
            set { _task_num = value; }
        }
        private List<int> _task_reward = new List<int>();
        [ProtoMember(52, Name = @"task_reward", DataFormat = DataFormat.TwosComplement)]
        public List<int> task_reward
        {
            get { return _task_reward;}
            set { _task_reward = value; }
        }
        /// <summary>
        /// fashion_on is a list, field 54, unlike the single-int avatar_on and toukuang_on. Any
        /// number of entries may be present.
        /// </summary>
        private List<int> _fashion_id = new List<int>();
        [ProtoMember(53, Name = @"fashion_id", DataFormat = DataFormat.TwosComplement)]
        public List<int> fashion_id
        {
            get { return _fashion_id;}
            set { _fashion_id = value; }
        }
        private List<int> _fashion_on = new List<int>();
        [ProtoMember(54, Name = @"fashion_on", DataFormat = DataFormat.TwosComplement)]
        public List<int> fashion_on
        {
            get { return _fashion_on;}
            set { _fashion_on = value; }
        }
        /// <summary>
        /// daily_id, daily_num and daily_reward are independent int lists at fields 55 to 57.
        /// </summary>
        private List<int> _daily_id = new List<int>();
        [ProtoMember(55, Name = @"daily_id", DataFormat = DataFormat.TwosComplement)]
        public List<int> daily_id
        {
            get { return _daily_id;}
            set { _daily_id = value; }
        }
        private List<int> _daily_num = new List<int>();
        [ProtoMember(56, Name = @"daily_num", DataFormat = DataFormat.TwosComplement)]
        public List<int> daily_num
        {
            get { return _daily_num;}
            set { _daily_num = value; }
        }
        private List<int> _daily_reward = new List<int>();
        [ProtoMember(57, Name = @"daily_reward", DataFormat = DataFormat.TwosComplement)]
        public List<int> daily_reward
        {
            get { return _daily_reward;}
            set { _daily_reward = value; }
        }
        /// <summary>
        /// daily_point is a single int, field 58, kept apart from the daily lists.
        /// </summary>
        private int _daily_point;
        [ProtoMember(58, IsRequired = false, Name = @"daily_point", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int daily_point
        {
            get { return _daily_point;}
            set { _daily_point = value; }
        }
        /// <summary>
        /// daily_get_id is an int list at field 59, and level_reward at 60 is another. Both start
        /// empty.
        /// </summary>
        private List<int> _daily_get_id = new List<int>();
        [ProtoMember(59, Name = @"daily_get_id", DataFormat = DataFormat.TwosComplement)]
        public List<int> daily_get_id
        {
            get { return _daily_get_id;}
            set { _daily_get_id = value; }
        }
        private List<int> _level_reward = new List<int>();
        [ProtoMember(60, Name = @"level_reward", DataFormat = DataFormat.TwosComplement)]
        public List<int> level_reward
        {
            get { return _level_reward;}
            set { _level_reward = value; }
        }
        /// <summary>
        /// social_golds is a list of ulong at field 61, a different type from the int gold.
        /// </summary>
        private List<ulong> _social_golds = new List<ulong>();
        [ProtoMember(61, Name = @"social_golds", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> social_golds
        {
            get { return _social_golds;}
            set { _social_golds = value; }
        }
        /// <summary>
        /// total_recharge and total_spend are ints, fields 62 and 63, so neither can go above
        /// 2,147,483,647.
        /// </summary>
        private int _total_recharge;
        [ProtoMember(62, IsRequired = false, Name = @"total_recharge", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int total_recharge
        {
            get { return _total_recharge;}
            set { _total_recharge = value; }
        }
        private int _total_spend;
        [ProtoMember(63, IsRequired = false, Name = @"total_spend", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int total_spend
        {
            get { return _total_spend;}
            set { _total_spend = value; }
        }
        /// <summary>
        /// change_name_num is an int counter at field 64.
        /// </summary>
        private int _change_name_num;
        [ProtoMember(64, IsRequired = false, Name = @"change_name_num", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int change_name_num
        {
            get { return _change_name_num;}
            set { _change_name_num = value; }
        }
        /// <summary>
        /// fenxiang_num, fenxiang_total_num and fenxiang_state are separate ints at fields 65 to
        /// 67. None is derived from another.
        /// </summary>
        private int _fenxiang_num;
        [ProtoMember(65, IsRequired = false, Name = @"fenxiang_num", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int fenxiang_num
        {
            get { return _fenxiang_num;}
            set { _fenxiang_num = value; }
        }
        private int _fenxiang_total_num;
        [ProtoMember(66, IsRequired = false, Name = @"fenxiang_total_num", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int fenxiang_total_num
        {
            get { return _fenxiang_total_num;}
            set { _fenxiang_total_num = value; }
        }
        private int _fenxiang_state;
        [ProtoMember(67, IsRequired = false, Name = @"fenxiang_state", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int fenxiang_state
        {
            get { return _fenxiang_state;}
            set { _fenxiang_state = value; }
        }
        /// <summary>
        /// libao_nums is an int list at field 68. It starts empty, so an index into it needs a
        /// Count check.
        /// </summary>
        private List<int> _libao_nums = new List<int>();
        [ProtoMember(68, Name = @"libao_nums", DataFormat = DataFormat.TwosComplement)]
        public List<int> libao_nums
        {
            get { return _libao_nums;}
            set { _libao_nums = value; }
        }
        /// <summary>
        /// battle_num, field 69, is independent of battle_his_guids and is not their count.
        /// </summary>
        private int _battle_num;
        [ProtoMember(69, IsRequired = false, Name = @"battle_num", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int battle_num
        {
            get { return _battle_num;}
            set { _battle_num = value; }
        }
        /// <summary>
        /// offline_battle_time is a ulong at field 70, with tag bytes 0xB0 0x04.
        /// </summary>
        private ulong _offline_battle_time;
        [ProtoMember(70, IsRequired = false, Name = @"offline_battle_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong offline_battle_time
        {
            get { return _offline_battle_time;}
            set { _offline_battle_time = value; }
        }
        /// <summary>
        /// first_recharge is an int, field 71, not a bool, so any integer round-trips.
        /// </summary>
        private int _first_recharge;
        [ProtoMember(71, IsRequired = false, Name = @"first_recharge", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int first_recharge
        {
            get { return _first_recharge;}
            set { _first_recharge = value; }
        }
        /// <summary>
        /// yue_time, yue_reward and yue_first are a ulong and two ints at fields 72 to 74.
        /// </summary>
        private ulong _yue_time;
        [ProtoMember(72, IsRequired = false, Name = @"yue_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong yue_time
        {
            get { return _yue_time;}
            set { _yue_time = value; }
        }
        private int _yue_reward;
        [ProtoMember(73, IsRequired = false, Name = @"yue_reward", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int yue_reward
        {
            get { return _yue_reward;}
            set { _yue_reward = value; }
        }
        private int _yue_first;
        [ProtoMember(74, IsRequired = false, Name = @"yue_first", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int yue_first
        {
            get { return _yue_first;}
            set { _yue_first = value; }
        }
        /// <summary>
        /// nian_time, nian_reward and nian_first repeat the same three types at fields 75 to 77.
        /// </summary>
        private ulong _nian_time;
        [ProtoMember(75, IsRequired = false, Name = @"nian_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong nian_time
        {
            get { return _nian_time;}
            set { _nian_time = value; }
        }
        private int _nian_reward;
        [ProtoMember(76, IsRequired = false, Name = @"nian_reward", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int nian_reward
        {
            get { return _nian_reward;}
            set { _nian_reward = value; }
        }
        private int _nian_first;
        [ProtoMember(77, IsRequired = false, Name = @"nian_first", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int nian_first
        {
            get { return _nian_first;}
            set { _nian_first = value; }
        }
        /// <summary>
        /// duobao_items is an int list at field 78. duobao_num, field 79, is a separate int and not
        /// the list's length.
        /// </summary>
        private List<int> _duobao_items = new List<int>();
        [ProtoMember(78, Name = @"duobao_items", DataFormat = DataFormat.TwosComplement)]
        public List<int> duobao_items
        {
            get { return _duobao_items;}
            set { _duobao_items = value; }
        }
        private int _duobao_num;
        [ProtoMember(79, IsRequired = false, Name = @"duobao_num", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int duobao_num
        {
            get { return _duobao_num;}
            set { _duobao_num = value; }
        }
        /// <summary>
        /// max_score, max_sha and max_lsha are independent ints at fields 80 to 82.
        /// </summary>
        private int _max_score;
        [ProtoMember(80, IsRequired = false, Name = @"max_score", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int max_score
        {
            get { return _max_score;}
            set { _max_score = value; }
        }
        private int _max_sha;
        [ProtoMember(81, IsRequired = false, Name = @"max_sha", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int max_sha
        {
            get { return _max_sha;}
            set { _max_sha = value; }
        }
        private int _max_lsha;
        [ProtoMember(82, IsRequired = false, Name = @"max_lsha", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int max_lsha
        {
            get { return _max_lsha;}
            set { _max_lsha = value; }
        }
        /// <summary>
        /// daily_zd_num is an int at field 83, separate from box_zd_num.
        /// </summary>
        private int _daily_zd_num;
        [ProtoMember(83, IsRequired = false, Name = @"daily_zd_num", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int daily_zd_num
        {
            get { return _daily_zd_num;}
            set { _daily_zd_num = value; }
        }
        /// <summary>
        /// advertisement_num is an int at field 84, and advertisement_time is the ulong that
        /// follows it.
        /// </summary>
        private int _advertisement_num;
        [ProtoMember(84, IsRequired = false, Name = @"advertisement_num", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int advertisement_num
        {
            get { return _advertisement_num;}
            set { _advertisement_num = value; }
        }
        /// <summary>
        /// advertisement_time carries the highest field number, 85, with tag bytes 0xA8 0x05. A new
        /// member needs a number not used here, such as 86.
        /// </summary>
        private ulong _advertisement_time;
        [ProtoMember(85, IsRequired = false, Name = @"advertisement_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong advertisement_time
        {
            get { return _advertisement_time;}
            set { _advertisement_time = value; }
        }
        /// <summary>
        /// Keeps fields whose numbers this class does not declare, so a record decoded from a peer
        /// with extra fields writes them back out when it is encoded again.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
