/*
 * Protobuf-net message pairing an int error code under tag 1 with a text string under tag 2;
 * unknown tags are kept in the extension object.
 */
namespace protocol.game
{

    //错误: code 为 opclient_t.ERROR_*
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_error")]
    public class smsg_error : global::ProtoBuf.IExtensible
    {
        private int _code;
        /// <summary>
        /// A missing code tag reads as 0, so 0 is indistinguishable from an absent code.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _text = "";
        /// <summary>
        /// Starts as "", so an error sent without text yields an empty string and not null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
