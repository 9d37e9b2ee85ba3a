/*
 * Protobuf-net message with an int id and jewel under tags 1 and 2, followed by four repeated int
 * lists, types and value1s to value3s, under tags 3 to 6. The lists start empty and are filled
 * independently, so nothing in this class keeps their lengths equal.
 */
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_end_open_box")]
    public class smsg_end_open_box : global::ProtoBuf.IExtensible
    {
        private int _id;
        /// <summary>
        /// A missing id tag reads as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _jewel;
        /// <summary>
        /// Signed int with TwosComplement encoding, so a negative jewel value takes ten bytes on
        /// the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"jewel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int jewel
        {
            get { return _jewel; }
            set { _jewel = value; }
        }
        private List<int> _types = new List<int>();
        /// <summary>
        /// Each list is its own unpacked repeated field. For example, if types holds 3 entries but
        /// value3s holds 2, reading value3s[2] throws ArgumentOutOfRangeException, so compare each
        /// Count before pairing items by index.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"types", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> types
        {
            get { return _types; }
            set { _types = value; }
        }
        private List<int> _value1s = new List<int>();
        /// <summary>
        /// One varint per element under tag 4; the values [5, 200] take one tag byte plus one value
        /// byte for 5, and one tag byte plus two value bytes for 200.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"value1s", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> value1s
        {
            get { return _value1s; }
            set { _value1s = value; }
        }
        private List<int> _value2s = new List<int>();
        [global::ProtoBuf.ProtoMember(5, Name = @"value2s", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> value2s
        {
            get { return _value2s; }
            set { _value2s = value; }
        }
        private List<int> _value3s = new List<int>();
        [global::ProtoBuf.ProtoMember(6, Name = @"value3s", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> value3s
        {
            get { return _value3s; }
            set { _value3s = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
