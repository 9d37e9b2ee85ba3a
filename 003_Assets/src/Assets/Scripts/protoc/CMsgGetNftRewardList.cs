/*
 * Defines cmsg_get_nft_reward_list with no declared fields, so its serialized body holds only
 * unknown fields kept in the extension object, if any.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"cmsg_get_nft_reward_list")]
    public class cmsg_get_nft_reward_list : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
