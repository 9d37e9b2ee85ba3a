/*
 * Protobuf-net message bundling a nested landaren.player_t record, repeated role_t and
 * battle_his_t lists, an int post_num and a 64-bit server_time. The player record is null when its
 * tag is absent, while both lists start empty, so after decoding only the record needs a null
 * check.
 */
using System.Collections.Generic;

namespace protocol.game
{

    //登录后的玩家全部数据
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_login_player")]
    public class smsg_login_player : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// There is no initializer, so an absent tag 1 leaves player null.
        /// </summary>
        private global::landaren.player_t _player;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::landaren.player_t player
        {
            get { return _player; }
            set { _player = value; }
        }
        private List<global::landaren.role_t> _roles = new List<global::landaren.role_t>();
        /// <summary>
        /// Each role_t is one length-prefixed tag-2 entry, so the list order matches the order on
        /// the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"roles", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::landaren.role_t> roles
        {
            get { return _roles; }
            set { _roles = value; }
        }
        private List<global::landaren.battle_his_t> _battle_his = new List<global::landaren.battle_his_t>();
        /// <summary>
        /// Holds a list of the same battle_his_t type that smsg_battle_end carries as a single
        /// record.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"battle_his", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::landaren.battle_his_t> battle_his
        {
            get { return _battle_his; }
            set { _battle_his = value; }
        }
        private int _post_num;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"post_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int post_num
        {
            get { return _post_num; }
            set { _post_num = value; }
        }
        private ulong _server_time;
        /// <summary>
        /// Unsigned 64-bit varint whose unit this class does not fix; 0 means either absent or
        /// zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"server_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong server_time
        {
            get { return _server_time; }
            set { _server_time = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
