/*
 * Maps one record of eleven optional fields, numbered 1 to 11, onto a protobuf-net contract of
 * ulong and int varints. Each member defaults to 0, and protobuf-net leaves out members equal to
 * that default when encoding. A record with every field at 0 therefore encodes to no bytes at all.
 * The numbers in ProtoMember are what peers agree on: a property can be renamed freely, but
 * renumbering one breaks decoding on the other side.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace landaren
{
    //战斗记录
    [Serializable, ProtoContract(Name = @"battle_his_t")]
    public class battle_his_t : IExtensible
    {
        public battle_his_t() { }

        /// <summary>
        /// guid is field 1, an unsigned varint with tag byte 0x08.
        /// </summary>
        private ulong _guid;
        [ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong guid
        {
            get { return _guid;}
            set { _guid = value; }
        }
        /// <summary>
        /// type is a bare int. The class does not limit it to a set of values.
        /// </summary>
        private int _type;
        [ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int type
        {
            get { return _type;}
            set { _type = value; }
        }
        /// <summary>
        /// From here through achieve, every member is an int written with TwosComplement, so a
        /// negative value takes ten bytes. Example: -1 becomes nine 0xFF bytes and a final 0x01.
        /// </summary>
        private int _role_id;
        [ProtoMember(3, IsRequired = false, Name = @"role_id", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int role_id
        {
            get { return _role_id;}
            set { _role_id = value; }
        }
        /// <summary>
        /// rank and the counters after it are independent. Nothing here checks one against another.
        /// </summary>
        private int _rank;
        [ProtoMember(4, IsRequired = false, Name = @"rank", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int rank
        {
            get { return _rank;}
            set { _rank = value; }
        }
        private int _sha;
        [ProtoMember(5, IsRequired = false, Name = @"sha", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int sha
        {
            get { return _sha;}
            set { _sha = value; }
        }
        private int _die;
        [ProtoMember(6, IsRequired = false, Name = @"die", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int die
        {
            get { return _die;}
            set { _die = value; }
        }
        /// <summary>
        /// Example: a score of 300 encodes as tag 0x38 followed by 0xAC 0x02.
        /// </summary>
        private int _score;
        [ProtoMember(7, IsRequired = false, Name = @"score", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int score
        {
            get { return _score;}
            set { _score = value; }
        }
        /// <summary>
        /// winlose is an int, not a bool, so any integer the sender writes comes back unchanged.
        /// </summary>
        private int _winlose;
        [ProtoMember(8, IsRequired = false, Name = @"winlose", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int winlose
        {
            get { return _winlose;}
            set { _winlose = value; }
        }
        private int _ticket;
        [ProtoMember(9, IsRequired = false, Name = @"ticket", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int ticket
        {
            get { return _ticket;}
            set { _ticket = value; }
        }
        private int _achieve;
        [ProtoMember(10, IsRequired = false, Name = @"achieve", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int achieve
        {
            get { return _achieve;}
            set { _achieve = value; }
        }
        /// <summary>
        /// time is field 11 with tag byte 0x58. Being ulong, it cannot hold a negative value.
        /// </summary>
        private ulong _time;
        [ProtoMember(11, IsRequired = false, Name = @"time", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong time
        {
            get { return _time;}
            set { _time = value; }
        }
        /// <summary>
        /// Unknown field numbers from a newer peer are held here and written back out when the
        /// record is encoded again.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
