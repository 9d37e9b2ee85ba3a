/*
 * Defines the protobuf message social_list_t: a ulong under tag 1, four repeated fields under tags
 * 2 to 5 (three of ulong and one of int), and another ulong under tag 6. The lists are read-only
 * properties whose instances live as long as the object, so both callers and protobuf-net add to
 * them in place. Zero scalars are not written, and unknown tags are kept in extensionObject.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"social_list_t")]
    public class social_list_t : IExtensible
    {
        public social_list_t() { }

        private ulong _guid;
        [ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong guid
        {
            get { return _guid;}
            set { _guid = value; }
        }
        /// <summary>
        /// player_guids and player_times are separate lists, and the class does not check that they
        /// have the same length; the same holds for player_bgift_guids and player_bgift_nums.
        /// </summary>
        private readonly List<ulong> _player_guids = new List<ulong>();
        [ProtoMember(2, Name = @"player_guids", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> player_guids
        {
            get { return _player_guids; }
        }

        private readonly List<ulong> _player_times = new List<ulong>();
        [ProtoMember(3, Name = @"player_times", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> player_times
        {
            get { return _player_times; }
        }

        private readonly List<ulong> _player_bgift_guids = new List<ulong>();
        [ProtoMember(4, Name = @"player_bgift_guids", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> player_bgift_guids
        {
            get { return _player_bgift_guids; }
        }

        /// <summary>
        /// A negative int here takes ten bytes, and because IsPacked is not set, every element also
        /// carries its own tag.
        /// </summary>
        private readonly List<int> _player_bgift_nums = new List<int>();
        [ProtoMember(5, Name = @"player_bgift_nums", DataFormat = DataFormat.TwosComplement)]
        public List<int> player_bgift_nums
        {
            get { return _player_bgift_nums; }
        }

        private ulong _gold_refresh_time;
        [ProtoMember(6, IsRequired = false, Name = @"gold_refresh_time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong gold_refresh_time
        {
            get { return _gold_refresh_time;}
            set { _gold_refresh_time = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
