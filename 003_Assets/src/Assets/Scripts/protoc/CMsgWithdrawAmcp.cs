/*
 * Protobuf-net message holding one unsigned 64-bit withdraw_num under tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_withdraw_amcp")]
    public class cmsg_withdraw_amcp : global::ProtoBuf.IExtensible
    {
        private ulong _withdraw_num;
        /// <summary>
        /// Being unsigned, the value has no negative form. Values 0 to 127 take one varint byte and
        /// the largest ulong takes ten. An absent tag reads as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"withdraw_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong withdraw_num
        {
            get { return _withdraw_num; }
            set { _withdraw_num = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
