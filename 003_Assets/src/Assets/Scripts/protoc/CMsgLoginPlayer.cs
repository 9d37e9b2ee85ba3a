/*
 * Defines cmsg_login_player, which holds one acc_t value, acc, under field tag 1.
 */
namespace protocol.login
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_login_player")]
    public class cmsg_login_player : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Has no initializer, so acc holds the default of acc_t on a new message until the caller
        /// assigns one.
        /// </summary>
        private acc_t _acc;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"acc", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
