/*
 * Protobuf contract push_team_hall_join with a ulong player_guid at tag 1 and a msg_team at tag 2.
 * Its wire layout is identical to push_team_hall_create, so only the type the reader chooses
 * separates the two.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"push_team_hall_join")]
    public class push_team_hall_join : global::ProtoBuf.IExtensible
    {
        private ulong _player_guid;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
        private msg_team _team;
        /// <summary>
        /// The setter keeps the reference it is given, so later edits to that msg_team show up
        /// here.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = @"team", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_team team
        {
            get { return _team; }
            set { _team = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
