/*
 * Carries one landaren.social_t as the protobuf-net message smsg_social_add, written as a
 * length-prefixed sub-message under tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_social_add")]
    public class smsg_social_add : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// It is null when tag 1 is absent, since the field has no initializer.
        /// </summary>
        private global::landaren.social_t _social;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"social", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::landaren.social_t social
        {
            get { return _social; }
            set { _social = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
