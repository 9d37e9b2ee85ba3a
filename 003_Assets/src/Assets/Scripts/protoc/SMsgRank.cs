/*
 * Carries a single landaren.rank_t, nested under tag 1, as the protobuf-net message smsg_rank.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_rank")]
    public class smsg_rank : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This field has no initializer, so rank stays null when tag 1 is missing, and readers
        /// must check for null before using it.
        /// </summary>
        private global::landaren.rank_t _rank;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::landaren.rank_t rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
