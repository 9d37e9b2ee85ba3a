/*
 * Protobuf contract cmsg_team_create holding a single integer, team_type. Fields that arrive on
 * the wire but are not declared here are held in extensionObject and written back when the message
 * is serialised again.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"cmsg_team_create")]
    public class cmsg_team_create : global::ProtoBuf.IExtensible
    {
        private int _team_type;
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is 0; a value of 3 encodes
        /// as the bytes 08 03.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int team_type
        {
            get { return _team_type; }
            set { _team_type = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
