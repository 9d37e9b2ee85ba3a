/*
 * Protobuf contract push_hall_team_exit with a required ulong player_guid at tag 1 and a required
 * integer mauto at tag 2, both encoded as varints.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"push_hall_team_exit")]
    public class push_hall_team_exit : global::ProtoBuf.IExtensible
    {
        private ulong _player_guid;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
        private int _mauto;
        /// <summary>
        /// IsRequired means mauto is written even when it is 0, so player_guid 5 with mauto 0
        /// encodes as 08 05 10 00.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = @"mauto", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mauto
        {
            get { return _mauto; }
            set { _mauto = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
