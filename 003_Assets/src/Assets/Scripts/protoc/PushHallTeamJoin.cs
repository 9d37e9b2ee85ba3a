/*
 * Protobuf contract push_hall_team_join combining a ulong player_guid, a nested
 * msg_battle_player_info and an integer amcp_num at tags 1 to 3. The player sub-message is
 * length-delimited; the other two fields are varints.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"push_hall_team_join")]
    public class push_hall_team_join : global::ProtoBuf.IExtensible
    {
        private ulong _player_guid;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
        private msg_battle_player_info _player;
        /// <summary>
        /// The setter stores the reference it is given, so assigning one instance to two messages
        /// shares it rather than copying it.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = @"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_battle_player_info player
        {
            get { return _player; }
            set { _player = value; }
        }
        private int _amcp_num;
        /// <summary>
        /// Like the other required integers here, amcp_num is written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name = @"amcp_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int amcp_num
        {
            get { return _amcp_num; }
            set { _amcp_num = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
