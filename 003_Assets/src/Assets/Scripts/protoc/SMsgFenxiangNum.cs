/*
 * Protobuf-net message carrying two int counters, fenxiang_num and fenxiang_total_num, under tags
 * 1 and 2.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_fenxiang_num")]
    public class smsg_fenxiang_num : global::ProtoBuf.IExtensible
    {
        private int _fenxiang_num;
        /// <summary>
        /// No relation between the two counters is checked here. For example, fenxiang_num 5 with
        /// fenxiang_total_num 3 decodes exactly as sent, and a missing tag reads as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"fenxiang_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int fenxiang_num
        {
            get { return _fenxiang_num; }
            set { _fenxiang_num = value; }
        }
        private int _fenxiang_total_num;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"fenxiang_total_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int fenxiang_total_num
        {
            get { return _fenxiang_total_num; }
            set { _fenxiang_total_num = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
