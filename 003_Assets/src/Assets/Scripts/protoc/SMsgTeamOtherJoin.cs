/*
 * Protobuf contract smsg_team_other_join carrying one required msg_team_member, length-delimited,
 * at tag 1. push_team_hall_other_join sends the same member at tag 2, after a guids list.
 */
using ProtoBuf;
using System;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"smsg_team_other_join")]
    public class smsg_team_other_join : global::ProtoBuf.IExtensible
    {

        [ProtoMember(1, IsRequired = true, Name = @"member", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_team_member member { get; set; }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
