/*
 * Defines the protobuf message mapping_role for protobuf-net. It has three integer fields under
 * tags 1 to 3, each written as a plain varint and left out of the output whenever it holds zero.
 * Fields with any other tag are held in an extension store, so they survive a read and rewrite.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"mapping_role")]
    public class mapping_role : IExtensible
    {
        public mapping_role() { }

        private int _userid;
        /// <summary>
        /// A negative userid such as -1 still takes ten bytes on the wire, because TwosComplement
        /// varints sign-extend to 64 bits.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"userid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int userid
        {
            get { return _userid;}
            set { _userid = value; }
        }
        private ulong _tokenid;
        [ProtoMember(2, IsRequired = false, Name = @"tokenid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong tokenid
        {
            get { return _tokenid;}
            set { _tokenid = value; }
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
