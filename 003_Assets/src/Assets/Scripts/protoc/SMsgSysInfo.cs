/*
 * Carries one text string under tag 1 as the protobuf-net message smsg_sys_info.
 */
namespace protocol.game
{

    //系统消息
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_sys_info")]
    public class smsg_sys_info : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// It is initialized to "", so a message without tag 1 gives an empty string rather than
        /// null; strings travel as length-prefixed UTF-8.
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
