/*
 * Single-field protobuf-net message whose int type, under tag 1, picks one of the codes in the
 * comment above.
 */
namespace protocol.game
{

    //type: 0 首冲 1 月卡 2 年卡
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_vip_reward")]
    public class cmsg_vip_reward : global::ProtoBuf.IExtensible
    {
        private int _type;
        /// <summary>
        /// TwosComplement writes an int as a plain varint: 2 takes one byte, while -1 is
        /// sign-extended and takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
