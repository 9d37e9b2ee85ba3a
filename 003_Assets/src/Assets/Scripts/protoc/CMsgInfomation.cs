/*
 * Defines message cmsg_infomation with a single string info under field tag 1; the contract name
 * must match the peer's schema spelling exactly.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_infomation")]
    public class cmsg_infomation : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Defaults to the empty string, so info is non-null on a new message before anything is
        /// set.
        /// </summary>
        private string _info = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string info
        {
            get { return _info; }
            set { _info = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
