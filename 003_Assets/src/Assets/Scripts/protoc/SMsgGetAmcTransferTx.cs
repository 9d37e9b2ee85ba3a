/*
 * Protobuf-net message whose single string field, under tag 1, holds the JSON text described
 * above.
 */
namespace protocol.game
{

    //amc_tx: json {from,to,gas,data}
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_get_amc_transfer_tx")]
    public class smsg_get_amc_transfer_tx : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Stored as raw text: this class does no JSON parsing, so callers parse it themselves and
        /// must handle the "" default left when the tag is absent.
        /// </summary>
        private string _amc_tx = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"amc_tx", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string amc_tx
        {
            get { return _amc_tx; }
            set { _amc_tx = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
