/*
 * Defines message cmsg_player_look, holding one unsigned 64-bit target_guid as a varint under
 * field tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_player_look")]
    public class cmsg_player_look : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Kept as ulong so a full 64-bit guid fits; it is 0 on a new message until a target is
        /// set.
        /// </summary>
        private ulong _target_guid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong target_guid
        {
            get { return _target_guid; }
            set { _target_guid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
