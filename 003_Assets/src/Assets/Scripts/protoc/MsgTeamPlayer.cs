/*
 * Flat protobuf contract msg_team_player with a ulong guid, a string name and five integer fields.
 * It is the element type of smsg_team_tuijian's players list.
 */
using ProtoBuf;
using System;

namespace protocol.game
{

[global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"msg_team_player")]
public class msg_team_player : global::ProtoBuf.IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong guid { get; set; }
        /// <summary>
        /// Strings are written as UTF-8 with a length prefix, so a name of "abc" costs one tag
        /// byte, one length byte and three data bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sex { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"avatar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int avatar { get; set; }
        /// <summary>
        /// Tag 5 is skipped between avatar and toukuang, so a field 5 arriving on the wire lands in
        /// extensionObject rather than in any property.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"toukuang", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int toukuang { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"cup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cup { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"name_color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int name_color { get; set; }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
