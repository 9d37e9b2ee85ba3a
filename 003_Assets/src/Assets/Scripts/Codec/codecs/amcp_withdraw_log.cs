/*
 * Describes one record as a protobuf-net contract with three optional scalar fields and an
 * extension slot. Decoding fills the fields whose numbers appear in the bytes. Encoding leaves out
 * any field that is still 0.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace landaren
{
    //status: 0 处理中
    [Serializable, ProtoContract(Name = @"amcp_withdraw_log")]
    public class amcp_withdraw_log : IExtensible
    {
        public amcp_withdraw_log() { }

        /// <summary>
        /// status is field 1, a signed varint. A negative status is written in ten bytes.
        /// </summary>
        private int _status;
        [ProtoMember(1, IsRequired = false, Name = @"status", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int status
        {
            get { return _status;}
            set { _status = value; }
        }
        /// <summary>
        /// ctime is field 2 with tag byte 0x10. An unsigned 0 is not written, so a record without
        /// it reads back as 0.
        /// </summary>
        private ulong _ctime;
        [ProtoMember(2, IsRequired = false, Name = @"ctime", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong ctime
        {
            get { return _ctime;}
            set { _ctime = value; }
        }
        /// <summary>
        /// amount is field 3 with tag byte 0x18. Being ulong, it can never decode to a negative
        /// value.
        /// </summary>
        private ulong _amount;
        [ProtoMember(3, IsRequired = false, Name = @"amount", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong amount
        {
            get { return _amount;}
            set { _amount = value; }
        }
        /// <summary>
        /// Keeps fields whose numbers this class does not declare, so they survive a decode
        /// followed by a re-encode.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
