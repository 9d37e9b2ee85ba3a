/*
 * Defines request cmsg_post_get naming one post by its unsigned 64-bit post_guid, varint-encoded
 * under field tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_post_get")]
    public class cmsg_post_get : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Zero on a new message; the class does not check that post_guid was set before
        /// serialization.
        /// </summary>
        private ulong _post_guid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"post_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong post_guid
        {
            get { return _post_guid; }
            set { _post_guid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
