/*
 * Protobuf-net message with a single int reward under tag 1. An absent tag reads as 0, and a
 * negative value costs ten bytes as a TwosComplement varint.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_get_nft_reward")]
    public class smsg_get_nft_reward : global::ProtoBuf.IExtensible
    {
        private int _reward;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward
        {
            get { return _reward; }
            set { _reward = value; }
        }
        /// <summary>
        /// Unknown tags are kept here and written out again on re-serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
