/*
 * Protobuf-net message for one chat entry: a type code, the text, a 64-bit time, then the sender's
 * guid, name and several int display fields, under tags 1 to 11 in order. Strings default to ""
 * and numbers to 0, so a partly filled message still decodes with no null strings.
 */
namespace protocol.game
{

    //聊天 (type 2 为公告)
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_chat")]
    public class smsg_chat : global::ProtoBuf.IExtensible
    {
        private int _type;
        /// <summary>
        /// This class does no range check, so any int the sender writes is kept, including codes
        /// other than the one noted above.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        private string _text = "";
        /// <summary>
        /// An absent text tag leaves "", so text can be shown without a null check.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
        private ulong _time;
        /// <summary>
        /// Unsigned 64-bit varint; 0 means either the tag was absent or the sender wrote zero, and
        /// the class cannot tell which.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong time
        {
            get { return _time; }
            set { _time = value; }
        }
        private ulong _player_guid;
        /// <summary>
        /// Same ulong type as target_guid in cmsg_social_chat and cmsg_social_add, so a value read
        /// here can be assigned to those fields without conversion.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
        private string _player_name = "";
        /// <summary>
        /// Defaults to "", so a missing sender name reads as empty and not null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"player_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string player_name
        {
            get { return _player_name; }
            set { _player_name = value; }
        }
        private int _sex;
        /// <summary>
        /// Tags 6 to 11 are all int varints: values 0 to 127 take one byte, and any negative value
        /// takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
        private int _level;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _avatar;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"avatar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int avatar
        {
            get { return _avatar; }
            set { _avatar = value; }
        }
        private int _toukuang;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"toukuang", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int toukuang
        {
            get { return _toukuang; }
            set { _toukuang = value; }
        }
        private int _name_color;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"name_color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int name_color
        {
            get { return _name_color; }
            set { _name_color = value; }
        }
        private int _region_id;
        /// <summary>
        /// This is the highest known tag, 11; a tag 12 or higher from the sender lands in the
        /// extension object instead of causing an error.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"region_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int region_id
        {
            get { return _region_id; }
            set { _region_id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Protobuf-net calls this with createIfMissing true when it meets an unknown tag, so the
        /// store is allocated only then; with false it returns whatever was stored, null if nothing
        /// was.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
