/*
 * Protobuf-net message with a nested landaren.battle_his_t record under tag 1 and four int fields
 * under tags 2 to 5. Only the nested record can come back null; the ints default to 0.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_battle_end")]
    public class smsg_battle_end : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// There is no initializer, so when tag 1 is absent this property stays null and readers
        /// must check it before dereferencing.
        /// </summary>
        private global::landaren.battle_his_t _battle_his;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"battle_his", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::landaren.battle_his_t battle_his
        {
            get { return _battle_his; }
            set { _battle_his = value; }
        }
        private int _box_id;
        /// <summary>
        /// The four int fields use TwosComplement varints: a small positive value such as 30 fits
        /// in one byte, while a negative value costs ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"box_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int box_id
        {
            get { return _box_id; }
            set { _box_id = value; }
        }
        private int _cup;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"cup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cup
        {
            get { return _cup; }
            set { _cup = value; }
        }
        private int _gold;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }
        private int _exp;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
        /// <summary>
        /// Holds tags this class does not define, so a sender adding tag 6 or higher does not make
        /// decoding fail.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
