/*
 * Protobuf-net message of four repeated int lists, types and value1s to value3s, under tags 1 to
 * 4. This is the same list layout as the last four fields of smsg_end_open_box, but numbered from
 * 1.
 */
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_item_apply")]
    public class smsg_item_apply : global::ProtoBuf.IExtensible
    {
        private List<int> _types = new List<int>();
        /// <summary>
        /// The lists decode independently and start empty. A sender that omits value3s leaves it at
        /// Count 0 while types may hold entries, so check each Count before indexing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"types", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> types
        {
            get { return _types; }
            set { _types = value; }
        }
        private List<int> _value1s = new List<int>();
        /// <summary>
        /// Encoding is unpacked: a list of four values is written as four tag-2 entries, each with
        /// one varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"value1s", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> value1s
        {
            get { return _value1s; }
            set { _value1s = value; }
        }
        private List<int> _value2s = new List<int>();
        [global::ProtoBuf.ProtoMember(3, Name = @"value2s", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> value2s
        {
            get { return _value2s; }
            set { _value2s = value; }
        }
        private List<int> _value3s = new List<int>();
        [global::ProtoBuf.ProtoMember(4, Name = @"value3s", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
