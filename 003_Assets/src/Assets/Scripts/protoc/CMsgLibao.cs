/*
 * Defines message cmsg_libao, whose single string field code travels under tag 1 as
 * length-prefixed UTF-8.
 */
namespace protocol.game
{

    //礼包码
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_libao")]
    public class cmsg_libao : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as the empty string so callers can read code without a null check until someone
        /// assigns null.
        /// </summary>
        private string _code = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
