/*
 * Defines request cmsg_get_amc_transfer_tx, holding one unsigned 64-bit amount serialized as a
 * varint under field tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_get_amc_transfer_tx")]
    public class cmsg_get_amc_transfer_tx : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Being ulong, amount cannot be negative; values up to ulong.MaxValue take at most ten
        /// varint bytes.
        /// </summary>
        private ulong _amount;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
