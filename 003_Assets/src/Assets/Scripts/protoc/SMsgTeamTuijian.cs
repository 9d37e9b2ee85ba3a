/*
 * Protobuf contract smsg_team_tuijian holding a repeated list of msg_team_player entries at tag 1.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"smsg_team_tuijian")]
    public class smsg_team_tuijian : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// The list is created up front and has no setter, so it starts non-null. Each player is
        /// written as its own length-delimited field 1 record, and an empty list writes nothing.
        /// </summary>
        [ProtoMember(1, Name = @"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<msg_team_player> players { get; } = new List<msg_team_player>();

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
