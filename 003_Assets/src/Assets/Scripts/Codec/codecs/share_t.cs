/*
 * Defines the protobuf message share_t: a ulong, an int and a ulong under tags 1 to 3. Each is
 * written as a plain varint and omitted when zero, and unrecognized tags are held in
 * extensionObject.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"share_t")]
    public class share_t : IExtensible
    {
        public share_t() { }

        private ulong _guid;
        [ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong guid
        {
            get { return _guid;}
            set { _guid = value; }
        }
        /// <summary>
        /// num is a signed int, so it can hold negatives, which cost ten bytes on the wire; zero is
        /// not written, so an absent field and zero decode the same.
        /// </summary>
        private int _num;
        [ProtoMember(2, IsRequired = false, Name = @"num", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int num
        {
            get { return _num;}
            set { _num = value; }
        }
        private ulong _ctime;
        [ProtoMember(3, IsRequired = false, Name = @"ctime", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong ctime
        {
            get { return _ctime;}
            set { _ctime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
