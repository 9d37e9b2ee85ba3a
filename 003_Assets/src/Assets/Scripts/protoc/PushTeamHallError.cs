/*
 * Protobuf contract push_team_hall_error carrying two required fields, a ulong player_guid and an
 * integer code, plus an optional string text.
 */
namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"push_team_hall_error")]
    public class push_team_hall_error : global::ProtoBuf.IExtensible
    {
        private ulong _player_guid;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
        private int _code;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// Starts as "", so a message without field 3 reads back with text empty rather than null.
        /// </summary>
        private string _text = "";
        /// <summary>
        /// IsRequired false together with DefaultValue("") makes protobuf-net skip text when it
        /// equals "". An empty text adds no bytes, while "ab" adds four: the tag, the length and
        /// two characters.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
