/*
 * Holds a guid, a userid string and a token string, under tags 1 to 3, as the protobuf-net
 * contract acc_t; smsg_web_login nests it under its own tag 2.
 */
namespace protocol.login
{

    //账号
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"acc_t")]
    public class acc_t : global::ProtoBuf.IExtensible
    {
        private ulong _guid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        /// <summary>
        /// Both strings start as "", so an absent tag 2 or tag 3 reads back as empty rather than
        /// null.
        /// </summary>
        private string _userid = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"userid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string userid
        {
            get { return _userid; }
            set { _userid = value; }
        }
        private string _token = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"token", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string token
        {
            get { return _token; }
            set { _token = value; }
        }
        /// <summary>
        /// This keeps any tags this contract does not declare, so they survive being read and
        /// written out again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
