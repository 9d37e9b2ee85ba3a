/*
 * Protobuf-net message describing one player by guid (tag 1), role_id (tag 2) and name (tag 3),
 * with unknown tags held in the extension object.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"msg_battle_player_info")]
    public class msg_battle_player_info : global::ProtoBuf.IExtensible
    {
        private ulong _guid;
        /// <summary>
        /// Tag numbers, not property names, identify fields on the wire. Renaming a property keeps
        /// compatibility, but changing a tag number breaks it with the other side.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        private int _role_id;
        /// <summary>
        /// An absent role_id reads as 0, the same as an explicit 0, so the receiver cannot tell the
        /// two apart.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"role_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int role_id
        {
            get { return _role_id; }
            set { _role_id = value; }
        }
        private string _name = "";
        /// <summary>
        /// Defaults to "", so a missing name never comes back as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
