/*
 * Defines the protobuf message sync_item: a ulong under tag 1 and two repeated ulong lists under
 * tags 2 and 3, with unknown tags kept in extensionObject.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"sync_item")]
    public class sync_item : IExtensible
    {
        public sync_item() { }

        private ulong _amcnum;
        [ProtoMember(1, IsRequired = false, Name = @"amcnum", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong amcnum
        {
            get { return _amcnum;}
            set { _amcnum = value; }
        }
        /// <summary>
        /// heros and heroclub have no setters, so decoding into an existing object appends to them.
        /// An empty list writes no bytes, and a zero amcnum is not written either.
        /// </summary>
        private readonly List<ulong> _heros = new List<ulong>();
        [ProtoMember(2, Name = @"heros", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> heros
        {
            get { return _heros; }
        }

        private readonly List<ulong> _heroclub = new List<ulong>();
        [ProtoMember(3, Name = @"heroclub", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> heroclub
        {
            get { return _heroclub; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
