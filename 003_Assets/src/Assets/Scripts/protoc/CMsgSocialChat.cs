/*
 * Protobuf-net message carrying a target guid under tag 1 and a text string under tag 2.
 * Unrecognized tags are kept in the extension object, so they survive re-serialization.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_social_chat")]
    public class cmsg_social_chat : global::ProtoBuf.IExtensible
    {
        private ulong _target_guid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong target_guid
        {
            get { return _target_guid; }
            set { _target_guid = value; }
        }
        /// <summary>
        /// Starts as "", so a message with no text tag reads back as an empty string and not as
        /// null.
        /// </summary>
        private string _text = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
