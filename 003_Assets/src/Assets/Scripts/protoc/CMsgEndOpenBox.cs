/*
 * Defines message cmsg_end_open_box with two optional integers, slot under tag 1 and is_jewel
 * under tag 2, each written as a varint.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_end_open_box")]
    public class cmsg_end_open_box : global::ProtoBuf.IExtensible
    {
        private int _slot;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int slot
        {
            get { return _slot; }
            set { _slot = value; }
        }
        /// <summary>
        /// An int rather than a bool, so whatever integer is set goes onto the wire unchanged; both
        /// fields are 0 on a new message.
        /// </summary>
        private int _is_jewel;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"is_jewel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int is_jewel
        {
            get { return _is_jewel; }
            set { _is_jewel = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
