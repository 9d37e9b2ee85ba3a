/*
 * Describes one item record in protobuf-net form with two ulong fields and one int field, all
 * optional and defaulting to 0. Decoding fills only the fields present in the bytes, and encoding
 * leaves out the ones still at 0. Unknown fields pass through the extension slot.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"nft_t")]
    public class nft_t : IExtensible
    {
        public nft_t() { }

        /// <summary>
        /// tokenid is field 1 with tag byte 0x08. A zero value is not written and cannot be told
        /// apart from an absent one.
        /// </summary>
        private ulong _tokenid;
        [ProtoMember(1, IsRequired = false, Name = @"tokenid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong tokenid
        {
            get { return _tokenid;}
            set { _tokenid = value; }
        }
        private ulong _ctime;
        [ProtoMember(2, IsRequired = false, Name = @"ctime", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong ctime
        {
            get { return _ctime;}
            set { _ctime = value; }
        }
        /// <summary>
        /// dailystatus is a signed varint at field 3, tag 0x18. The class does not restrict its
        /// values.
        /// </summary>
        private int _dailystatus;
        [ProtoMember(3, IsRequired = false, Name = @"dailystatus", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int dailystatus
        {
            get { return _dailystatus;}
            set { _dailystatus = value; }
        }
        /// <summary>
        /// Keeps any undeclared field numbers so that they round-trip unchanged.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
