/*
 * Protobuf-net message with a nested landaren.player_t under tag 1 and a repeated battle_his_t
 * list under tag 2. These are the first and third fields of smsg_login_player, renumbered 1 and 2.
 */
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_player_look")]
    public class smsg_player_look : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// player is null when tag 1 is missing, while battle_his starts empty, so after decoding
        /// only player needs a null check.
        /// </summary>
        private global::landaren.player_t _player;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::landaren.player_t player
        {
            get { return _player; }
            set { _player = value; }
        }
        private List<global::landaren.battle_his_t> _battle_his = new List<global::landaren.battle_his_t>();
        [global::ProtoBuf.ProtoMember(2, Name = @"battle_his", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::landaren.battle_his_t> battle_his
        {
            get { return _battle_his; }
            set { _battle_his = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
