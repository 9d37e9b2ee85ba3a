/*
 * Carries a target guid, a name and an int stat, under tags 1 to 3, as the protobuf-net message
 * smsg_social_stat.
 */
namespace protocol.game
{

    //stat: 按位, 2 为上线
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_social_stat")]
    public class smsg_social_stat : global::ProtoBuf.IExtensible
    {
        private ulong _target_guid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"target_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong target_guid
        {
            get { return _target_guid; }
            set { _target_guid = value; }
        }
        /// <summary>
        /// It starts as "", so a message without tag 2 gives an empty name, not null.
        /// </summary>
        private string _name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// The value is a set of bits, not a count: a test such as (stat &amp; 2) != 0 is true for
        /// 2 and 3 but false for 0 and 1.
        /// </summary>
        private int _stat;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"stat", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int stat
        {
            get { return _stat; }
            set { _stat = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
