/*
 * Defines message cmsg_role_hecheng with one optional integer, role_id, written as a varint under
 * field tag 1.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_role_hecheng")]
    public class cmsg_role_hecheng : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// role_id is an int, while cmsg_role_levelup names a role by a ulong guid, so the two
        /// identifiers are not interchangeable.
        /// </summary>
        private int _role_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"role_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int role_id
        {
            get { return _role_id; }
            set { _role_id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
