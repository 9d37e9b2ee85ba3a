/*
 * Wraps a repeated list of landaren.amcp_withdraw_log entries under tag 1 for protobuf-net, and
 * each entry is serialized as a nested message.
 */
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"msg_amcp_withdraw_log_list")]
    public class msg_amcp_withdraw_log_list : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts empty rather than null, so an empty log arrives as a list with Count 0. Merging
        /// into an existing instance adds the decoded items after the ones already there.
        /// </summary>
        private List<global::landaren.amcp_withdraw_log> _withdraw_list = new List<global::landaren.amcp_withdraw_log>();
        [global::ProtoBuf.ProtoMember(1, Name = @"withdraw_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::landaren.amcp_withdraw_log> withdraw_list
        {
            get { return _withdraw_list; }
            set { _withdraw_list = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
