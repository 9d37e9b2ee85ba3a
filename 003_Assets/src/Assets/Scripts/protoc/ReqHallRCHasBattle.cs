/*
 * Protobuf contract req_hall_rc_has_battle holding a single required ulong guid at tag 1. Its name
 * matches rep_hall_rc_has_battle, which carries is_new, the UDP and TCP endpoints and a code.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"req_hall_rc_has_battle")]
    public class req_hall_rc_has_battle : global::ProtoBuf.IExtensible
    {
        private ulong _guid;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong guid
        {
            get => _guid;
            set => _guid = value;
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
