/*
 * Protobuf contract push_team_hall_other_join carrying a repeated ulong guids list at tag 1 and
 * one msg_team_member at tag 2. smsg_team_other_join carries that same member at tag 1 and has no
 * guid list.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"push_team_hall_other_join")]
    public class push_team_hall_other_join : global::ProtoBuf.IExtensible
    {


        /// <summary>
        /// Repeated and unpacked; an empty list emits no bytes.
        /// </summary>
        [ProtoMember(1, Name = @"guids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> guids { get; } = new List<ulong>();

        [ProtoMember(2, IsRequired = true, Name = @"member", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_team_member member { get; set; }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
