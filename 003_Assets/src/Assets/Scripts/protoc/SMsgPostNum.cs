/*
 * Carries one int count under tag 1 as the protobuf-net message smsg_post_num.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_post_num")]
    public class smsg_post_num : global::ProtoBuf.IExtensible
    {
        private int _post_num;
        /// <summary>
        /// When tag 1 is absent from the bytes, post_num keeps its initial 0; under TwosComplement
        /// a negative value would be written as a ten-byte varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"post_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int post_num
        {
            get { return _post_num; }
            set { _post_num = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
