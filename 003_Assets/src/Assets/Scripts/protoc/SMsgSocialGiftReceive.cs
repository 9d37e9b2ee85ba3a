/*
 * Carries a target guid and an int gold amount, under tags 1 and 2, as the protobuf-net message
 * smsg_social_gift_receive.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_social_gift_receive")]
    public class smsg_social_gift_receive : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An absent tag 1 leaves 0, and as a ulong varint the full unsigned range round-trips.
        /// </summary>
        private ulong _target_guid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong target_guid
        {
            get { return _target_guid; }
            set { _target_guid = value; }
        }
        /// <summary>
        /// An absent tag 2 leaves 0, and a negative gold would be sign-extended to a ten-byte
        /// varint.
        /// </summary>
        private int _gold;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
