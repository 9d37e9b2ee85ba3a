/*
 * Protobuf-net message with a repeated list of landaren.nft_t entries under tag 1 and an int
 * status under tag 2.
 */
using System.Collections.Generic;

namespace protocol.game
{

    //status: 0 可领取
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_get_nft_reward_list")]
    public class smsg_get_nft_reward_list : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Each nft_t is a nested message. The list starts empty, so an empty reward list arrives
        /// with Count 0 rather than null.
        /// </summary>
        private List<global::landaren.nft_t> _nftlist = new List<global::landaren.nft_t>();
        [global::ProtoBuf.ProtoMember(1, Name = @"nftlist", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::landaren.nft_t> nftlist
        {
            get { return _nftlist; }
            set { _nftlist = value; }
        }
        private int _status;
        /// <summary>
        /// Absence decodes as 0, so a message with no status tag reads the same as the status 0 in
        /// the comment above.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
