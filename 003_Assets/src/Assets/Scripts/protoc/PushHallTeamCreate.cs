/*
 * Protobuf contract push_hall_team_create pairing a nested msg_battle_player_info at tag 1 with an
 * integer team_type at tag 2. The same team_type sits at tag 1 in cmsg_team_create, so the two
 * layouts differ.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"push_hall_team_create")]
    public class push_hall_team_create : global::ProtoBuf.IExtensible
    {
        private msg_battle_player_info _player;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_battle_player_info player
        {
            get { return _player; }
            set { _player = value; }
        }
        private int _team_type;
        /// <summary>
        /// With TwosComplement, a negative team_type is written as a ten-byte varint, while values
        /// 0 to 127 fit in one byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int team_type
        {
            get { return _team_type; }
            set { _team_type = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
