/*
 * Carries one unsigned amount under tag 1 as the protobuf-net message smsg_withdraw_amcp.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_withdraw_amcp")]
    public class smsg_withdraw_amcp : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// As a ulong varint the value cannot be negative, and it reads back as 0 when tag 1 is
        /// absent.
        /// </summary>
        private ulong _amcp_num;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"amcp_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong amcp_num
        {
            get { return _amcp_num; }
            set { _amcp_num = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
