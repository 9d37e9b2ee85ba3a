/*
 * Defines the protobuf message rank_t: one ulong under tag 1 and nine repeated fields under tags 2
 * to 10, one of ulong, one of strings and seven of int. The class holds the lists side by side but
 * does nothing to keep their lengths equal or their positions in step. A zero guid is not written,
 * and unknown tags read from the wire are kept in extensionObject.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"rank_t")]
    public class rank_t : IExtensible
    {
        public rank_t() { }

        private ulong _guid;
        [ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong guid
        {
            get { return _guid;}
            set { _guid = value; }
        }
        /// <summary>
        /// Each list has no setter, so callers fill it with Add and protobuf-net appends decoded
        /// elements into the same instance. An empty list writes nothing, and because IsPacked is
        /// not set, each element is written with its own tag.
        /// </summary>
        private readonly List<ulong> _player_guid = new List<ulong>();
        [ProtoMember(2, Name = @"player_guid", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> player_guid
        {
            get { return _player_guid; }
        }

        /// <summary>
        /// Each name is written as a length-prefixed UTF-8 string with tag 3 in front of it.
        /// </summary>
        private readonly List<string> _name = new List<string>();
        [ProtoMember(3, Name = @"name", DataFormat = DataFormat.Default)]
        public List<string> name
        {
            get { return _name; }
        }

        private readonly List<int> _sex = new List<int>();
        [ProtoMember(4, Name = @"sex", DataFormat = DataFormat.TwosComplement)]
        public List<int> sex
        {
            get { return _sex; }
        }

        private readonly List<int> _level = new List<int>();
        [ProtoMember(5, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public List<int> level
        {
            get { return _level; }
        }

        private readonly List<int> _avatar = new List<int>();
        [ProtoMember(6, Name = @"avatar", DataFormat = DataFormat.TwosComplement)]
        public List<int> avatar
        {
            get { return _avatar; }
        }

        private readonly List<int> _toukuang = new List<int>();
        [ProtoMember(7, Name = @"toukuang", DataFormat = DataFormat.TwosComplement)]
        public List<int> toukuang
        {
            get { return _toukuang; }
        }

        private readonly List<int> _region_id = new List<int>();
        [ProtoMember(8, Name = @"region_id", DataFormat = DataFormat.TwosComplement)]
        public List<int> region_id
        {
            get { return _region_id; }
        }

        private readonly List<int> _name_color = new List<int>();
        [ProtoMember(9, Name = @"name_color", DataFormat = DataFormat.TwosComplement)]
        public List<int> name_color
        {
            get { return _name_color; }
        }

        /// <summary>
        /// value holds the highest tag in use, so a new field needs a tag above 10.
        /// </summary>
        private readonly List<int> _value = new List<int>();
        [ProtoMember(10, Name = @"value", DataFormat = DataFormat.TwosComplement)]
        public List<int> value
        {
            get { return _value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
