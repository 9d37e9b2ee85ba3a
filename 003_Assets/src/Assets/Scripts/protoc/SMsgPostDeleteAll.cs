/*
 * Carries a list of post guids as the protobuf-net message smsg_post_delete_all; the list starts
 * empty and protobuf-net adds each guid to it on read.
 */
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_post_delete_all")]
    public class smsg_post_delete_all : global::ProtoBuf.IExtensible
    {
        private List<ulong> _post_guids = new List<ulong>();
        /// <summary>
        /// Tag 1 must match the peer's schema, and each guid is written as an unsigned varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"post_guids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> post_guids
        {
            get { return _post_guids; }
            set { _post_guids = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
