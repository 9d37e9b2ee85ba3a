/*
 * Protobuf contract push_team_hall_kick holding a repeated ulong guids list at tag 1 and a
 * required ulong player_guid at tag 2.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"push_team_hall_kick")]
    public class push_team_hall_kick : global::ProtoBuf.IExtensible
    {


        /// <summary>
        /// The list is get-only, so protobuf-net fills the instance that already exists. Each entry
        /// is written unpacked with its own tag, and a list of zero guids adds no bytes.
        /// </summary>
        [ProtoMember(1, Name = @"guids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> guids { get; } = new List<ulong>();

        private ulong _player_guid;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = @"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
