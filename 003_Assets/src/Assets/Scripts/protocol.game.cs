/*
 * Defines protobuf-net message contracts for match notices, match results, room-match requests,
 * the connection details handed out before a battle, and per-unit battle state for plain units,
 * bosses and monsters. Each class is a property bag that protobuf-net reads through its
 * ProtoMember attributes to turn instances into protobuf wire bytes and back. The tag numbers, not
 * the property names or their declaration order, are what sender and receiver must agree on.
 * Required members are always written, while optional members carry a DefaultValue and are left
 * off the wire when they equal it. Every class also keeps an extension slot, so fields with tags
 * it does not declare survive a decode and re-encode.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.ComponentModel;
using landaren;

namespace protocol.game
{
    /// <summary>
    /// Carries a map id and a team id, both required, so both varints are written even when zero.
    /// For example, map_id 3 and team_id 7 encode as four bytes: key 0x08 and value 0x03, then key
    /// 0x10 and value 0x07.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_match_notice")]
    public class smsg_match_notice : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing store for map_id. protobuf-net reads and writes through the property, so any
        /// logic later added to the setter also runs while a message is being decoded.
        /// </summary>
        private int _map_id;

        /// <summary>
        /// TwosComplement is a plain varint. Non-negative values take one to five bytes, but a
        /// negative int is sign-extended to 64 bits and always takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"map_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int map_id
        {
            get { return _map_id; }
            set { _map_id = value; }
        }

        /// <summary>
        /// An unsigned varint: values below 128 fit in one byte, and the full ulong range can need
        /// up to ten.
        /// </summary>
        private ulong _team_id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"team_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong team_id
        {
            get { return _team_id; }
            set { _team_id = value; }
        }

        /// <summary>
        /// Collects fields whose tags this class does not declare as they are met during
        /// deserialization, so that serializing the object again writes them back instead of
        /// dropping them. It stays null until something requests it with createIfMissing set.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Explicit interface implementation, reachable only through an IExtensible reference.
        /// Extensible.GetExtensionObject creates the buffer on first request when createIfMissing
        /// is true; otherwise it returns whatever is already stored, which may be null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// Result for a single player identified by replayer_guid. replayer_result is a bare int with
    /// no enumeration attached, so only the code that reads it gives its values meaning.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_sb_match_result")]
    public class smsg_sb_match_result : global::ProtoBuf.IExtensible
    {
        private ulong _replayer_guid;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"replayer_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong replayer_guid
        {
            get { return _replayer_guid; }
            set { _replayer_guid = value; }
        }

        /// <summary>
        /// Required int, so a result of zero is still written. A negative result would cost ten
        /// bytes under this encoding.
        /// </summary>
        private int _replayer_result;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"replayer_result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int replayer_result
        {
            get { return _replayer_result; }
            set { _replayer_result = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// Request to be placed in a room on a map, carrying the requesting player's battle info as a
    /// nested message. An unsigned and a signed varint produce identical bytes for any value from 0
    /// up to int.MaxValue.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"req_hall_rc_match_room")]
    public class req_hall_rc_match_room : global::ProtoBuf.IExtensible
    {
        private uint _map_id;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"map_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint map_id
        {
            get { return _map_id; }
            set { _map_id = value; }
        }

        private msg_battle_player_info _player;

        /// <summary>
        /// DataFormat.Default on a class-typed member makes protobuf-net write
        /// msg_battle_player_info as a length-prefixed submessage: a key byte, the byte length of
        /// the inner message, then the inner message's own fields.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_battle_player_info player
        {
            get { return _player; }
            set { _player = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// Outcome pushed for a room match. result and player_guid are always sent, and teamid only
    /// when it is non-zero.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"push_hall_rc_match_result")]
    public class push_hall_rc_match_result : global::ProtoBuf.IExtensible
    {
        private uint _result;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint result
        {
            get { return _result; }
            set { _result = value; }
        }

        private ulong _player_guid;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }

        /// <summary>
        /// Optional team id. When it is zero it is left off the wire, and a message arriving
        /// without tag 3 keeps this initializer of zero, so after decoding a zero team and an
        /// absent team look the same.
        /// </summary>
        private ulong _teamid = default(ulong);

        /// <summary>
        /// The DefaultValue here and the field initializer above must agree. protobuf-net skips
        /// writing any value equal to the attribute, while a reader that finds the tag missing
        /// keeps the initializer. If the two differed, a value equal to the attribute would arrive
        /// as the initializer instead.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"teamid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong teamid
        {
            get { return _teamid; }
            set { _teamid = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// Connection details for a battle: a player guid, a map id, UDP and TCP address and port
    /// pairs, a code string and an is_new value, all eight required. After guid it carries the same
    /// fields as smsg_match_ready_in, but map_id takes tag 2 here, which shifts every later tag up
    /// by one. The bytes of one class therefore do not line up with the other's tags.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"push_rc_hall_ready_battle")]
    public class push_rc_hall_ready_battle : global::ProtoBuf.IExtensible
    {
        private ulong _guid;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private uint _map_id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"map_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint map_id
        {
            get { return _map_id; }
            set { _map_id = value; }
        }

        /// <summary>
        /// Strings go on the wire as UTF-8 bytes prefixed by their length. The address arrives as
        /// text, and turning it into an endpoint is left to the code that reads it.
        /// </summary>
        private string _udp_ip;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"udp_ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string udp_ip
        {
            get { return _udp_ip; }
            set { _udp_ip = value; }
        }

        /// <summary>
        /// Ports travel as a signed varint. Any value up to 65535 needs at most three bytes, since
        /// everything above 16383 takes the third.
        /// </summary>
        private int _udp_port;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"udp_port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int udp_port
        {
            get { return _udp_port; }
            set { _udp_port = value; }
        }

        private string _tcp_ip;

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"tcp_ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string tcp_ip
        {
            get { return _tcp_ip; }
            set { _tcp_ip = value; }
        }

        private int _tcp_port;

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"tcp_port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int tcp_port
        {
            get { return _tcp_port; }
            set { _tcp_port = value; }
        }

        /// <summary>
        /// Required text whose content these classes neither check nor interpret. It is passed
        /// through exactly as received.
        /// </summary>
        private string _code;

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Sent as an int rather than a bool, so any non-zero value survives the round trip
        /// unchanged, and callers decide which values count as new.
        /// </summary>
        private int _is_new;

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"is_new", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int is_new
        {
            get { return _is_new; }
            set { _is_new = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// Same connection details as push_rc_hall_ready_battle without the map id, numbered
    /// consecutively from 1. udp_ip therefore sits at tag 2 here, where the other class puts
    /// map_id.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_match_ready_in")]
    public class smsg_match_ready_in : global::ProtoBuf.IExtensible
    {
        private ulong _guid;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _udp_ip;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"udp_ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string udp_ip
        {
            get { return _udp_ip; }
            set { _udp_ip = value; }
        }

        private int _udp_port;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"udp_port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int udp_port
        {
            get { return _udp_port; }
            set { _udp_port = value; }
        }

        private string _tcp_ip;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"tcp_ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string tcp_ip
        {
            get { return _tcp_ip; }
            set { _tcp_ip = value; }
        }

        private int _tcp_port;

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"tcp_port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int tcp_port
        {
            get { return _tcp_port; }
            set { _tcp_port = value; }
        }

        private string _code;

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        private int _is_new;

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"is_new", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int is_new
        {
            get { return _is_new; }
            set { _is_new = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// Wraps a required landaren.battle_result_t as a length-prefixed nested message, plus an
    /// optional team_type.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_match_battle_result")]
    public class smsg_match_battle_result : global::ProtoBuf.IExtensible
    {
        private global::landaren.battle_result_t _battle_result;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battle_result", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::landaren.battle_result_t battle_result
        {
            get { return _battle_result; }
            set { _battle_result = value; }
        }

        /// <summary>
        /// Omitted when zero, and decoded as zero when absent, so team_type 0 cannot be told apart
        /// from a sender that never set it.
        /// </summary>
        private int _team_type = default(int);

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int team_type
        {
            get { return _team_type; }
            set { _team_type = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// Snapshot of one battle unit in which only guid is required. Every other scalar is dropped
    /// when it is zero or false, so a unit with just guid set encodes in a few bytes. The tags jump
    /// from 2 to 10 and from 38 to 200. A field key is (tag &lt;&lt; 3) | wiretype, so tags 1 to 15
    /// fit in one key byte and tags 16 to 2047 need two.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"msg_battle_unit")]
    public class msg_battle_unit : global::ProtoBuf.IExtensible
    {
        private ulong _guid;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// Optional role id. Zero is never sent, and a missing tag leaves zero, so a role_id of 0
        /// and no role look the same to the receiver.
        /// </summary>
        private int _role_id = default(int);

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"role_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int role_id
        {
            get { return _role_id; }
            set { _role_id = value; }
        }

        /// <summary>
        /// Coordinates are integers. A unit standing at x = 0 sends no x field, and the receiver
        /// still reads 0 from the initializer, so the position comes through intact.
        /// </summary>
        private int _x = default(int);

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int x
        {
            get { return _x; }
            set { _x = value; }
        }

        private int _y = default(int);

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int y
        {
            get { return _y; }
            set { _y = value; }
        }

        private int _r = default(int);

        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"r", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int r
        {
            get { return _r; }
            set { _r = value; }
        }

        private int _r_py = default(int);

        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"r_py", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int r_py
        {
            get { return _r_py; }
            set { _r_py = value; }
        }

        /// <summary>
        /// A bool is written as a varint 0 or 1, and with DefaultValue false only true ever reaches
        /// the wire.
        /// </summary>
        private bool _is_move = default(bool);

        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"is_move", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool is_move
        {
            get { return _is_move; }
            set { _is_move = value; }
        }

        /// <summary>
        /// Tag 15 with varint wire type gives key 15 &lt;&lt; 3 = 120, still one byte. This is the
        /// last member here whose key fits in one byte.
        /// </summary>
        private int _re_tid = default(int);

        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"re_tid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int re_tid
        {
            get { return _re_tid; }
            set { _re_tid = value; }
        }

        /// <summary>
        /// Tag 16 gives key 128, which no longer fits in seven bits, so from here on every field
        /// written costs two key bytes.
        /// </summary>
        private int _re_state = default(int);

        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"re_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int re_state
        {
            get { return _re_state; }
            set { _re_state = value; }
        }

        private int _re_id = default(int);

        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"re_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int re_id
        {
            get { return _re_id; }
            set { _re_id = value; }
        }

        private int _re_level = default(int);

        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"re_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int re_level
        {
            get { return _re_level; }
            set { _re_level = value; }
        }

        private int _re_time = default(int);

        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"re_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int re_time
        {
            get { return _re_time; }
            set { _re_time = value; }
        }

        private int _re_x = default(int);

        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"re_x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int re_x
        {
            get { return _re_x; }
            set { _re_x = value; }
        }

        private int _re_y = default(int);

        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"re_y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int re_y
        {
            get { return _re_y; }
            set { _re_y = value; }
        }

        private int _re_r = default(int);

        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"re_r", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int re_r
        {
            get { return _re_r; }
            set { _re_r = value; }
        }

        /// <summary>
        /// Getter-only and readonly, so protobuf-net adds decoded elements to this existing list
        /// rather than replacing it. Merging into an object that already holds items appends to
        /// them. Without IsPacked, each element gets its own two-byte key plus its varint, so the
        /// values 1, 2, 3 take nine bytes. An empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _save_re_id = new global::System.Collections.Generic.List<int>();

        [global::ProtoBuf.ProtoMember(23, Name = @"save_re_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> save_re_id
        {
            get { return _save_re_id; }
        }

        /// <summary>
        /// Nothing in this class ties this list's length to save_re_id. Any pairing of the two by
        /// index has to be kept by the code that fills them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _save_re_zhen = new global::System.Collections.Generic.List<int>();

        [global::ProtoBuf.ProtoMember(24, Name = @"save_re_zhen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> save_re_zhen
        {
            get { return _save_re_zhen; }
        }

        /// <summary>
        /// Optional flag sent only when true. The jf_ integers that follow are each dropped
        /// independently when zero, so a receiver sees zero for any of them that was not sent.
        /// </summary>
        private bool _is_jf = default(bool);

        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"is_jf", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool is_jf
        {
            get { return _is_jf; }
            set { _is_jf = value; }
        }

        private int _jf_sx = default(int);

        [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name = @"jf_sx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int jf_sx
        {
            get { return _jf_sx; }
            set { _jf_sx = value; }
        }

        private int _jf_sy = default(int);

        [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name = @"jf_sy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int jf_sy
        {
            get { return _jf_sy; }
            set { _jf_sy = value; }
        }

        private int _jf_xx = default(int);

        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name = @"jf_xx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int jf_xx
        {
            get { return _jf_xx; }
            set { _jf_xx = value; }
        }

        private int _jf_yy = default(int);

        [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name = @"jf_yy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int jf_yy
        {
            get { return _jf_yy; }
            set { _jf_yy = value; }
        }

        private int _jf_speed = default(int);

        [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name = @"jf_speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int jf_speed
        {
            get { return _jf_speed; }
            set { _jf_speed = value; }
        }

        private int _jf_r = default(int);

        [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name = @"jf_r", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int jf_r
        {
            get { return _jf_r; }
            set { _jf_r = value; }
        }

        /// <summary>
        /// Repeated field that keeps both element order and duplicates: writing 4, 4, 9 sends three
        /// entries, and decoding yields 4, 4, 9 again.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _bhit_tids = new global::System.Collections.Generic.List<int>();

        [global::ProtoBuf.ProtoMember(32, Name = @"bhit_tids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> bhit_tids
        {
            get { return _bhit_tids; }
        }

        /// <summary>
        /// Optional time value. Zero is omitted and comes back as zero, so a death_time of 0 cannot
        /// be told apart from one that was never set.
        /// </summary>
        private int _death_time = default(int);

        [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name = @"death_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int death_time
        {
            get { return _death_time; }
            set { _death_time = value; }
        }

        private int _rtime = default(int);

        [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name = @"rtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int rtime
        {
            get { return _rtime; }
            set { _rtime = value; }
        }

        private int _attackr = default(int);

        [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name = @"attackr", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int attackr
        {
            get { return _attackr; }
            set { _attackr = value; }
        }

        /// <summary>
        /// A unit at 0 hp sends no hp field at all. The receiver still reads 0, because an absent
        /// tag leaves the initializer.
        /// </summary>
        private int _hp = default(int);

        [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name = @"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int hp
        {
            get { return _hp; }
            set { _hp = value; }
        }

        /// <summary>
        /// Like the other lists, this one is appended to on decode and written one element per key.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _buffs = new global::System.Collections.Generic.List<int>();

        [global::ProtoBuf.ProtoMember(37, Name = @"buffs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> buffs
        {
            get { return _buffs; }
        }

        /// <summary>
        /// Nothing in this class keeps this list the same length as buffs. Any match between a buff
        /// and a time by index is up to the code that fills them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _buffs_time = new global::System.Collections.Generic.List<int>();

        [global::ProtoBuf.ProtoMember(38, Name = @"buffs_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> buffs_time
        {
            get { return _buffs_time; }
        }

        /// <summary>
        /// Tag 200 gives key 200 &lt;&lt; 3 = 1600, written as the two bytes 0xC0 0x0C. This is
        /// still a two-byte key like tags 16 to 38, so the gap before 200 costs nothing extra per
        /// field.
        /// </summary>
        private int _is_ai = default(int);

        [global::ProtoBuf.ProtoMember(200, IsRequired = false, Name = @"is_ai", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int is_ai
        {
            get { return _is_ai; }
            set { _is_ai = value; }
        }

        private int _eyeRange = default(int);

        [global::ProtoBuf.ProtoMember(201, IsRequired = false, Name = @"eyeRange", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int eyeRange
        {
            get { return _eyeRange; }
            set { _eyeRange = value; }
        }

        private int _ai_state = default(int);

        [global::ProtoBuf.ProtoMember(202, IsRequired = false, Name = @"ai_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ai_state
        {
            get { return _ai_state; }
            set { _ai_state = value; }
        }

        private int _nextPoint_x = default(int);

        [global::ProtoBuf.ProtoMember(203, IsRequired = false, Name = @"nextPoint_x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int nextPoint_x
        {
            get { return _nextPoint_x; }
            set { _nextPoint_x = value; }
        }

        private int _nextPoint_y = default(int);

        [global::ProtoBuf.ProtoMember(204, IsRequired = false, Name = @"nextPoint_y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int nextPoint_y
        {
            get { return _nextPoint_y; }
            set { _nextPoint_y = value; }
        }

        /// <summary>
        /// Last declared member of the unit. Any higher tag in an incoming message lands in the
        /// extension object rather than being lost.
        /// </summary>
        private int _totalZhen = default(int);

        [global::ProtoBuf.ProtoMember(205, IsRequired = false, Name = @"totalZhen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int totalZhen
        {
            get { return _totalZhen; }
            set { _totalZhen = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// A boss holds a msg_battle_unit rather than deriving from it. On the wire, the unit's own
    /// fields sit inside a length-prefixed submessage under tag 1, with the boss-only fields
    /// alongside it at tags 2 to 4.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"msg_battle_boss")]
    public class msg_battle_boss : global::ProtoBuf.IExtensible
    {
        private msg_battle_unit _unit;

        /// <summary>
        /// Required nested unit. Everything about the boss's position, health and buffs travels
        /// inside this submessage, not in the boss message itself.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"unit", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_battle_unit unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// Optional boss state values. Each is sent only when non-zero and decoded as zero when
        /// absent.
        /// </summary>
        private int _attack_state = default(int);

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"attack_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int attack_state
        {
            get { return _attack_state; }
            set { _attack_state = value; }
        }

        private int _attackZhen = default(int);

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"attackZhen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int attackZhen
        {
            get { return _attackZhen; }
            set { _attackZhen = value; }
        }

        /// <summary>
        /// Optional birth time, skipped when zero like the other optional ints.
        /// </summary>
        private int _boss_birth_time = default(int);

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"boss_birth_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int boss_birth_time
        {
            get { return _boss_birth_time; }
            set { _boss_birth_time = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// attack_guid is declared first but tagged 4. protobuf-net writes fields in ascending tag
    /// order, so the declaration order here has no effect on the bytes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"msg_battle_monster")]
    public class msg_battle_monster : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Defaults to the empty string rather than null. A message without tag 4 decodes to "",
        /// and a value of "" is not sent.
        /// </summary>
        private string _attack_guid = "";

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"attack_guid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string attack_guid
        {
            get { return _attack_guid; }
            set { _attack_guid = value; }
        }

        /// <summary>
        /// Required nested unit, written as a length-prefixed submessage under tag 1, the same way
        /// msg_battle_boss holds its unit.
        /// </summary>
        private msg_battle_unit _unit;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"unit", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_battle_unit unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// Optional spawn coordinates. A birth point at 0 sends no field, and the receiver still
        /// reads 0.
        /// </summary>
        private int _birth_x = default(int);

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"birth_x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int birth_x
        {
            get { return _birth_x; }
            set { _birth_x = value; }
        }

        private int _birth_y = default(int);

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"birth_y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int birth_y
        {
            get { return _birth_y; }
            set { _birth_y = value; }
        }

        /// <summary>
        /// Same role as in every other contract here: it keeps unknown tags from a received monster
        /// message so that re-encoding the object writes them back.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
