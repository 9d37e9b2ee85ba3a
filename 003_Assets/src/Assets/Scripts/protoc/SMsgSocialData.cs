/*
 * Packs two guid lists and four scalar fields into the protobuf-net message smsg_social_data,
 * under tags 1 through 6. The lists start empty and are filled on read, while scalars absent from
 * the bytes keep 0 or false. Fields with unknown tags go to the extension object, so writing the
 * message out again keeps them.
 */
using System.Collections.Generic;

namespace protocol.game
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"smsg_social_data")]
    public class smsg_social_data : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Each guid is an unsigned varint, so a guid of 300 takes two bytes and one above
        /// long.MaxValue takes ten.
        /// </summary>
        private List<ulong> _friend_guids = new List<ulong>();
        [global::ProtoBuf.ProtoMember(1, Name = @"friend_guids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> friend_guids
        {
            get { return _friend_guids; }
            set { _friend_guids = value; }
        }
        /// <summary>
        /// This list has its own tag 2, kept apart from tag 1, so the two lists never mix on read.
        /// </summary>
        private List<ulong> _black_guids = new List<ulong>();
        [global::ProtoBuf.ProtoMember(2, Name = @"black_guids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> black_guids
        {
            get { return _black_guids; }
            set { _black_guids = value; }
        }
        private int _apply_num;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"apply_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int apply_num
        {
            get { return _apply_num; }
            set { _apply_num = value; }
        }
        private int _msg_num;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"msg_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int msg_num
        {
            get { return _msg_num; }
            set { _msg_num = value; }
        }
        /// <summary>
        /// A bool in Default format is a varint of 0 or 1, and a missing field means false.
        /// </summary>
        private bool _social_gold;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"social_gold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool social_gold
        {
            get { return _social_gold; }
            set { _social_gold = value; }
        }
        private bool _reject;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"reject", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool reject
        {
            get { return _reject; }
            set { _reject = value; }
        }
        /// <summary>
        /// This holds fields whose tags this contract lacks; it is created only when protobuf-net
        /// asks with createIfMissing set.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
