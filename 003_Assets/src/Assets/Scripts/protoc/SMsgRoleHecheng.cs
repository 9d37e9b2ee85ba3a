/*
 * Carries one landaren.role_t, nested under tag 1, as the protobuf-net message smsg_role_hecheng.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_role_hecheng")]
    public class smsg_role_hecheng : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// It stays null until a role is set or read, so a message without tag 1 gives back null.
        /// </summary>
        private global::landaren.role_t _role;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"role", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::landaren.role_t role
        {
            get { return _role; }
            set { _role = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
