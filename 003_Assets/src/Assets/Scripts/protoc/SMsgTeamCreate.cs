/*
 * Protobuf contract smsg_team_create wrapping one required msg_team at tag 1. Its wire layout
 * matches smsg_team_join, so only the type chosen when reading tells them apart.
 */
using ProtoBuf;
using System;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"smsg_team_create")]
    public class smsg_team_create : global::ProtoBuf.IExtensible
    {

        [ProtoMember(1, IsRequired = true, Name = @"team", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public msg_team team { get; set; }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
