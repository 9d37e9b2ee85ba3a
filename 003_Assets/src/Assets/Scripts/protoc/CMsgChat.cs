/*
 * Carries one chat line as message cmsg_chat, with the text in string field tag 1.
 */
namespace protocol.game
{

    //世界聊天 (ChatPanel)
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_chat")]
    public class cmsg_chat : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as the empty string, so reading text on a fresh message never yields null until
        /// someone assigns it.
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
