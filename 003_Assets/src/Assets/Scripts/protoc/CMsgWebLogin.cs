/*
 * Login-namespace protobuf-net message with one string token under tag 1; unknown tags go to the
 * extension object.
 */
namespace protocol.login
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_web_login")]
    public class cmsg_web_login : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Because of the empty-string default, an absent token deserializes as "" and not null, so
        /// its Length can be read directly.
        /// </summary>
        private string _token = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"token", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string token
        {
            get { return _token; }
            set { _token = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
