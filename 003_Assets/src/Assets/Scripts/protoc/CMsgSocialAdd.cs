/*
 * Protobuf-net message with a 64-bit guid under tag 1 and a bool under tag 2. Unknown tags read
 * from the wire are kept in a lazily created extension object, so they are written back out if the
 * message is serialized again.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_social_add")]
    public class cmsg_social_add : global::ProtoBuf.IExtensible
    {
        private ulong _target_guid;
        /// <summary>
        /// The tag number goes on the wire, not the name. TwosComplement writes a plain varint, so
        /// a ulong takes 1 to 10 bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong target_guid
        {
            get { return _target_guid; }
            set { _target_guid = value; }
        }
        private bool _agree;
        /// <summary>
        /// A missing tag reads back as false, the field's initial value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"agree", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool agree
        {
            get { return _agree; }
            set { _agree = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
