/*
 * Protobuf contract msg_team describing a team: a required team_id and team_type, plus a repeated
 * list of msg_team_member entries. Each entry is written as its own length-delimited field 2
 * record.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace protocol.game
{

	[global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"msg_team")]
	public class msg_team : global::ProtoBuf.IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"team_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int team_id { get; set; }
        /// <summary>
        /// The list is get-only and created up front, so protobuf-net appends decoded members to
        /// it. An empty list writes nothing, and merging into a reused instance adds to the entries
        /// already there.
        /// </summary>
        [ProtoMember(2, Name = @"member", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<msg_team_member> member { get; } = new List<msg_team_member>();

        [ProtoMember(3, IsRequired = true, Name = @"team_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int team_type { get; set; }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
