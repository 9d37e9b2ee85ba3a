/*
 * Carries an ip string and an int port, under tags 1 and 2, as the protobuf-net message
 * smsg_request_gate.
 */
namespace protocol.game
{

    //网关地址
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_request_gate")]
    public class smsg_request_gate : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// It starts as the empty string, so an absent ip reads back as "" rather than null.
        /// </summary>
        private string _ip = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ip
        {
            get { return _ip; }
            set { _ip = value; }
        }
        /// <summary>
        /// An absent port reads back as 0, and tag 2 must stay 2 to match the peer's schema.
        /// </summary>
        private int _port;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int port
        {
            get { return _port; }
            set { _port = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
