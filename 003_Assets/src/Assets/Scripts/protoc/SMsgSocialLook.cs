/*
 * Carries a list of landaren.social_t records under tag 1 as the protobuf-net message
 * smsg_social_look.
 */
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_social_look")]
    public class smsg_social_look : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The empty starting list means an empty message reads back as zero entries, not null, and
        /// protobuf-net appends each record it reads to this list.
        /// </summary>
        private List<global::landaren.social_t> _socials = new List<global::landaren.social_t>();
        [global::ProtoBuf.ProtoMember(1, Name = @"socials", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::landaren.social_t> socials
        {
            get { return _socials; }
            set { _socials = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
