/*
 * Defines message cmsg_player_data with two optional integers, region_id under tag 1 and sex under
 * tag 2, both varint-encoded.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_player_data")]
    public class cmsg_player_data : global::ProtoBuf.IExtensible
    {
        private int _region_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"region_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int region_id
        {
            get { return _region_id; }
            set { _region_id = value; }
        }
        /// <summary>
        /// Any integer is accepted here, since this class decides nothing about which values sex
        /// may take; both fields start at 0 on a new message.
        /// </summary>
        private int _sex;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
