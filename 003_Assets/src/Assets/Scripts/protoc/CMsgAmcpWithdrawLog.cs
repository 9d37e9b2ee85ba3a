/*
 * Defines request cmsg_amcp_withdraw_log, which protobuf-net serializes with one optional integer,
 * count, under field tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_amcp_withdraw_log")]
    public class cmsg_amcp_withdraw_log : global::ProtoBuf.IExtensible
    {
        private int _count;
        /// <summary>
        /// The tag and contract name must match the peer's schema; a negative count still encodes,
        /// as a ten-byte varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
