/*
 * Defines request cmsg_item_apply with three optional integers: item_id under tag 1, num under tag
 * 2 and item_index under tag 3.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_item_apply")]
    public class cmsg_item_apply : global::ProtoBuf.IExtensible
    {
        private int _item_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }
        private int _num;
        /// <summary>
        /// Tags, not declaration order, place each value on the wire, so a new field needs a fresh
        /// tag rather than reusing 1 to 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }
        private int _item_index;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"item_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_index
        {
            get { return _item_index; }
            set { _item_index = value; }
        }
        /// <summary>
        /// Keeps received fields this class does not declare, so protobuf-net writes them back when
        /// the message is re-serialized.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
