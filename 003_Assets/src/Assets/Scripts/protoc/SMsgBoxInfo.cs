/*
 * Protobuf-net message with five fields: two int counters, a repeated list of int box ids, an int
 * slot and an unsigned 64-bit time. Each scalar reads as 0 when its tag is missing, and the list
 * reads as empty.
 */
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_box_info")]
    public class smsg_box_info : global::ProtoBuf.IExtensible
    {
        private int _box_zd_num;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"box_zd_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int box_zd_num
        {
            get { return _box_zd_num; }
            set { _box_zd_num = value; }
        }
        private int _box_zd_opened;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"box_zd_opened", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int box_zd_opened
        {
            get { return _box_zd_opened; }
            set { _box_zd_opened = value; }
        }
        /// <summary>
        /// Repeated field that is not packed: each id is written as its own tag-3 entry with one
        /// varint, so three ids cost three tag bytes plus their values. The list starts empty, not
        /// null.
        /// </summary>
        private List<int> _box_ids = new List<int>();
        [global::ProtoBuf.ProtoMember(3, Name = @"box_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> box_ids
        {
            get { return _box_ids; }
            set { _box_ids = value; }
        }
        private int _box_open_slot;
        /// <summary>
        /// A missing slot tag and an explicit slot 0 both read as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"box_open_slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int box_open_slot
        {
            get { return _box_open_slot; }
            set { _box_open_slot = value; }
        }
        private ulong _box_open_time;
        /// <summary>
        /// Because the type is unsigned, a value above 2^63-1 still reads as positive here;
        /// converting it to a signed long would make it negative.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"box_open_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong box_open_time
        {
            get { return _box_open_time; }
            set { _box_open_time = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
