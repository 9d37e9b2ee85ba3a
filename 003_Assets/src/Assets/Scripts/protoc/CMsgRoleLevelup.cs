/*
 * Defines message cmsg_role_levelup, which names one role by its unsigned 64-bit role_guid under
 * field tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_role_levelup")]
    public class cmsg_role_levelup : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Zero on a new message; any 64-bit value, including ulong.MaxValue, encodes as a varint
        /// of at most ten bytes.
        /// </summary>
        private ulong _role_guid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"role_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong role_guid
        {
            get { return _role_guid; }
            set { _role_guid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
