/*
 * Wraps a list of landaren.post_t records as the protobuf-net message smsg_post_look; each entry
 * travels as a length-prefixed sub-message under tag 1.
 */
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_post_look")]
    public class smsg_post_look : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Because the list starts empty, a message with no posts reads back as an empty list
        /// rather than null.
        /// </summary>
        private List<global::landaren.post_t> _posts = new List<global::landaren.post_t>();
        [global::ProtoBuf.ProtoMember(1, Name = @"posts", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::landaren.post_t> posts
        {
            get { return _posts; }
            set { _posts = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
