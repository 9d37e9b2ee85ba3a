/*
 * Carries a code string and a nested protocol.login.acc_t, under tags 1 and 2, as the protobuf-net
 * message smsg_web_login.
 */
namespace protocol.login
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_web_login")]
    public class smsg_web_login : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An absent code reads back as "".
        /// </summary>
        private string _code = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// There is no initializer, so acc is null unless tag 2 arrives, and code that reads
        /// acc.guid or acc.token must check for null first.
        /// </summary>
        private acc_t _acc;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"acc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public acc_t acc
        {
            get { return _acc; }
            set { _acc = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
