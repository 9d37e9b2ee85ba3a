/*
 * Defines the protobuf message social_t, the widest in this set. It has ulong fields for guid,
 * player_guid, target_guid and ttime, strings for name and verify, two repeated lists, and a run
 * of int fields. Tags run from 1 to 24 with 6 and 20 unused, so data a sender writes under either
 * is kept in extensionObject rather than dropped, and it is written back if the object is
 * serialized again. Every scalar and string is left out of the output when it equals zero or the
 * empty string, so readers cannot tell those values from absent fields.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"social_t")]
    public class social_t : IExtensible
    {
        public social_t() { }

        private ulong _guid;
        [ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong guid
        {
            get { return _guid;}
            set { _guid = value; }
        }
        private ulong _player_guid;
        [ProtoMember(2, IsRequired = false, Name = @"player_guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong player_guid
        {
            get { return _player_guid;}
            set { _player_guid = value; }
        }
        private ulong _target_guid;
        [ProtoMember(3, IsRequired = false, Name = @"target_guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong target_guid
        {
            get { return _target_guid;}
            set { _target_guid = value; }
        }
        /// <summary>
        /// name starts as "" and decodes to "" when tag 4 is missing, so it is null only if a
        /// caller assigns null.
        /// </summary>
        private string _name = "";
        [ProtoMember(4, IsRequired = false, Name = @"name", DataFormat = DataFormat.Default), DefaultValue("")]
        public string name
        {
            get { return _name;}
            set { _name = value; }
        }
        private int _cup;
        [ProtoMember(5, IsRequired = false, Name = @"cup", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int cup
        {
            get { return _cup;}
            set { _cup = value; }
        }
        /// <summary>
        /// Declaring a new field with tag 6 would pick up whatever data is already sent under that
        /// number instead of leaving it in the extension store.
        /// </summary>
        private int _avatar;
        [ProtoMember(7, IsRequired = false, Name = @"avatar", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int avatar
        {
            get { return _avatar;}
            set { _avatar = value; }
        }
        private int _toukuang;
        [ProtoMember(8, IsRequired = false, Name = @"toukuang", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int toukuang
        {
            get { return _toukuang;}
            set { _toukuang = value; }
        }
        private int _region_id;
        [ProtoMember(9, IsRequired = false, Name = @"region_id", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int region_id
        {
            get { return _region_id;}
            set { _region_id = value; }
        }
        private int _level;
        [ProtoMember(10, IsRequired = false, Name = @"level", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int level
        {
            get { return _level;}
            set { _level = value; }
        }
        private int _sex;
        [ProtoMember(11, IsRequired = false, Name = @"sex", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int sex
        {
            get { return _sex;}
            set { _sex = value; }
        }
        /// <summary>
        /// stype and sflag are plain ints with no range checks in this class; any int value
        /// round-trips, and negatives take ten bytes.
        /// </summary>
        private int _stype;
        [ProtoMember(12, IsRequired = false, Name = @"stype", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int stype
        {
            get { return _stype;}
            set { _stype = value; }
        }
        private int _sflag;
        [ProtoMember(13, IsRequired = false, Name = @"sflag", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int sflag
        {
            get { return _sflag;}
            set { _sflag = value; }
        }
        /// <summary>
        /// verify is sent as length-prefixed UTF-8 bytes and skipped entirely when empty.
        /// </summary>
        private string _verify = "";
        [ProtoMember(14, IsRequired = false, Name = @"verify", DataFormat = DataFormat.Default), DefaultValue("")]
        public string verify
        {
            get { return _verify;}
            set { _verify = value; }
        }
        private int _gold;
        [ProtoMember(15, IsRequired = false, Name = @"gold", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int gold
        {
            get { return _gold;}
            set { _gold = value; }
        }
        /// <summary>
        /// msgs and msgtimes are held side by side, but nothing here keeps their lengths equal, and
        /// each is appended to in place when decoding.
        /// </summary>
        private readonly List<string> _msgs = new List<string>();
        [ProtoMember(16, Name = @"msgs", DataFormat = DataFormat.Default)]
        public List<string> msgs
        {
            get { return _msgs; }
        }

        private readonly List<ulong> _msgtimes = new List<ulong>();
        [ProtoMember(17, Name = @"msgtimes", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> msgtimes
        {
            get { return _msgtimes; }
        }

        /// <summary>
        /// ttime is a ulong, so any value up to 2^64-1 fits; the largest values take ten varint
        /// bytes.
        /// </summary>
        private ulong _ttime;
        [ProtoMember(18, IsRequired = false, Name = @"ttime", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong ttime
        {
            get { return _ttime;}
            set { _ttime = value; }
        }
        private int _name_color;
        [ProtoMember(19, IsRequired = false, Name = @"name_color", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int name_color
        {
            get { return _name_color;}
            set { _name_color = value; }
        }
        /// <summary>
        /// Moving this field to tag 20 to close the gap would change how existing encoded data is
        /// read, since tag numbers, not names, identify fields on the wire.
        /// </summary>
        private int _achieve_point;
        [ProtoMember(21, IsRequired = false, Name = @"achieve_point", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int achieve_point
        {
            get { return _achieve_point;}
            set { _achieve_point = value; }
        }
        /// <summary>
        /// max_score, max_sha and max_lsha are separate ints; this class does no comparison or
        /// update between them and only stores the last value assigned or decoded.
        /// </summary>
        private int _max_score;
        [ProtoMember(22, IsRequired = false, Name = @"max_score", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int max_score
        {
            get { return _max_score;}
            set { _max_score = value; }
        }
        private int _max_sha;
        [ProtoMember(23, IsRequired = false, Name = @"max_sha", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int max_sha
        {
            get { return _max_sha;}
            set { _max_sha = value; }
        }
        private int _max_lsha;
        [ProtoMember(24, IsRequired = false, Name = @"max_lsha", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int max_lsha
        {
            get { return _max_lsha;}
            set { _max_lsha = value; }
        }
        /// <summary>
        /// Created on the first request with createIfMissing set; until then it is null and holds
        /// no unknown fields.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
