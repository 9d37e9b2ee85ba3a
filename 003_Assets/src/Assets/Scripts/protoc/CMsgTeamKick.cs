/*
 * Protobuf contract cmsg_team_kick carrying one required ulong, target_guid, at tag 1. Its wire
 * layout matches cmsg_team_join byte for byte, so only the contract the reader chooses tells the
 * two apart.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"cmsg_team_kick")]
    public class cmsg_team_kick : global::ProtoBuf.IExtensible
    {
        private ulong _target_guid;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong target_guid
        {
            get { return _target_guid; }
            set { _target_guid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Creates the extension store only when protobuf-net asks with createIfMissing set to
        /// true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
