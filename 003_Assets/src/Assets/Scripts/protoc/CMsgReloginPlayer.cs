/*
 * Defines message cmsg_relogin_player with a string code under tag 1 and an unsigned 64-bit guid
 * under tag 2.
 */
namespace protocol.game
{

    //断线重连
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_relogin_player")]
    public class cmsg_relogin_player : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// code starts empty and guid at 0; the class pairs them in one message but checks neither
        /// before serialization.
        /// </summary>
        private string _code = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private ulong _guid;
        /// <summary>
        /// Varint-encoded, so a small guid takes few bytes and the largest needs ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
