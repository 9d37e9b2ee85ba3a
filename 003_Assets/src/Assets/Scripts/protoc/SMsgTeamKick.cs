/*
 * Protobuf contract smsg_team_kick holding one required ulong, player_guid, at tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"smsg_team_kick")]
    public class smsg_team_kick : global::ProtoBuf.IExtensible
    {
        private ulong _player_guid;
        /// <summary>
        /// Tag 1 matches cmsg_team_kick's target_guid in number and type, so bytes of either
        /// message decode as the other, with the value moving between those two properties.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
