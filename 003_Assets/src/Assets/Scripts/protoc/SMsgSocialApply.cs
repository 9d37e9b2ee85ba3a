/*
 * Carries one int under tag 1 as the protobuf-net message smsg_social_apply.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_social_apply")]
    public class smsg_social_apply : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// It reads back as 0 when tag 1 is missing, and under TwosComplement varint encoding a
        /// negative value costs ten bytes on the wire.
        /// </summary>
        private int _num;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
