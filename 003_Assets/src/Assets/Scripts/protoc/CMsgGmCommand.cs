/*
 * Defines message cmsg_gm_command, which carries one free-text string, text, under field tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_gm_command")]
    public class cmsg_gm_command : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Initialized to the empty string so a fresh message has non-null text; it is encoded as
        /// length-prefixed UTF-8.
        /// </summary>
        private string _text = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
