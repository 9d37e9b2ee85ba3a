/*
 * Protobuf-net message with an int op, int gold and jewel, and three unsigned 64-bit amounts, amc,
 * amcp and amcpfrozen, under tags 1 to 6. Each field decodes to 0 when its tag is missing.
 */
namespace protocol.game
{

    //资源变化通知
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_notify_resource")]
    public class smsg_notify_resource : global::ProtoBuf.IExtensible
    {
        private int _op;
        /// <summary>
        /// op is not validated, so any int is kept as sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"op", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int op
        {
            get { return _op; }
            set { _op = value; }
        }
        private int _gold;
        /// <summary>
        /// gold and jewel are signed int, so negative values can be represented, but each costs ten
        /// bytes as a TwosComplement varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }
        private int _jewel;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"jewel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int jewel
        {
            get { return _jewel; }
            set { _jewel = value; }
        }
        private ulong _amc;
        /// <summary>
        /// amc, amcp and amcpfrozen are ulong and cannot go negative. Adding one to an int variable
        /// such as gold does not compile without an explicit cast, because C# has no implicit
        /// conversion between ulong and int.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"amc", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong amc
        {
            get { return _amc; }
            set { _amc = value; }
        }
        private ulong _amcp;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"amcp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong amcp
        {
            get { return _amcp; }
            set { _amcp = value; }
        }
        private ulong _amcpfrozen;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"amcpfrozen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong amcpfrozen
        {
            get { return _amcpfrozen; }
            set { _amcpfrozen = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
