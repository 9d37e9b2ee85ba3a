/*
 * Carries one int gold value under tag 1 as the protobuf-net message smsg_social_gold.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_social_gold")]
    public class smsg_social_gold : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// It reads as 0 if tag 1 is missing, so a zero that was sent and a field that was left out
        /// look the same after reading.
        /// </summary>
        private int _gold;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
