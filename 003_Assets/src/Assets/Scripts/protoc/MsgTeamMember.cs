/*
 * Protobuf contract msg_team_member pairing an integer member_type with a nested
 * msg_battle_player_info. It is the element type of msg_team's member list, and
 * smsg_team_other_join and push_team_hall_other_join each carry one.
 */
using ProtoBuf;
using System;

namespace protocol.game
{

[global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"msg_team_member")]
public class msg_team_member : global::ProtoBuf.IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"member_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int member_type { get; set; }
        /// <summary>
        /// Written as a length-delimited sub-message under tag 2, so its byte size is prefixed
        /// before its bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_battle_player_info player { get; set; }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
