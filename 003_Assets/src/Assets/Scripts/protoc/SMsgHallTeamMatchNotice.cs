/*
 * Protobuf-net message with an int type, a string code and two endpoints, each an IP string
 * followed by an int port: TCP under tags 3 and 4, UDP under tags 5 and 6. Strings default to ""
 * and ints to 0, so a missing endpoint appears as an empty host with port 0.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_hall_team_match_notice")]
    public class smsg_hall_team_match_notice : global::ProtoBuf.IExtensible
    {
        private int _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        private string _code = "";
        /// <summary>
        /// The code is a string, not an int, so leading zeros or letters are kept exactly as sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _tcp_ip = "";
        /// <summary>
        /// The address is plain text and is not parsed or validated here; a caller building a
        /// socket endpoint must parse it and reject the "" default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"tcp_ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string tcp_ip
        {
            get { return _tcp_ip; }
            set { _tcp_ip = value; }
        }
        private int _tcp_port;
        /// <summary>
        /// Ports are int and not range-checked. A valid port lies in 0 to 65535, and 65535 needs
        /// three varint bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"tcp_port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int tcp_port
        {
            get { return _tcp_port; }
            set { _tcp_port = value; }
        }
        private string _udp_ip = "";
        /// <summary>
        /// Same pattern as the TCP pair: the host is text, and the port under tag 6 is an unchecked
        /// int.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"udp_ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string udp_ip
        {
            get { return _udp_ip; }
            set { _udp_ip = value; }
        }
        private int _udp_port;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"udp_port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int udp_port
        {
            get { return _udp_port; }
            set { _udp_port = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
