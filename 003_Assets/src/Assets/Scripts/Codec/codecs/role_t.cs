/*
 * Defines the protobuf message role_t: two ulong fields and two int fields under tags 1 to 4. Each
 * is written as a plain varint and skipped when zero, and fields with unknown tags are kept in
 * extensionObject.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"role_t")]
    public class role_t : IExtensible
    {
        /// <summary>
        /// protobuf-net calls this parameterless constructor to create each decoded instance.
        /// </summary>
        public role_t() { }

        private ulong _guid;
        [ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong guid
        {
            get { return _guid;}
            set { _guid = value; }
        }
        private ulong _player_guid;
        [ProtoMember(2, IsRequired = false, Name = @"player_guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong player_guid
        {
            get { return _player_guid;}
            set { _player_guid = value; }
        }
        private int _template_id;
        [ProtoMember(3, IsRequired = false, Name = @"template_id", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int template_id
        {
            get { return _template_id;}
            set { _template_id = value; }
        }
        /// <summary>
        /// Varint size grows with the value: a level of 100 fits in one byte and 300 takes two,
        /// while any negative level takes ten because TwosComplement sign-extends it.
        /// </summary>
        private int _level;
        [ProtoMember(4, IsRequired = false, Name = @"level", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int level
        {
            get { return _level;}
            set { _level = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
