/*
 * Defines login-protocol message cmsg_login with three optional strings, username under tag 1,
 * password under tag 2 and pt under tag 3, each length-prefixed UTF-8.
 */
namespace protocol.login
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_login")]
    public class cmsg_login : global::ProtoBuf.IExtensible
    {
        private string _username = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }
        /// <summary>
        /// All three strings start empty, so an unset field reads as empty rather than null.
        /// </summary>
        private string _password = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
        private string _pt = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"pt", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string pt
        {
            get { return _pt; }
            set { _pt = value; }
        }
        /// <summary>
        /// Collects wire fields this class does not declare, so they survive a decode followed by a
        /// re-encode.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
