/*
 * Defines the protobuf message post_new_t: three ulong fields, three strings and four repeated int
 * lists under tags 1 to 10. Scalars and strings are left out of the output when they equal their
 * defaults of zero or the empty string. The lists have no setter, so protobuf-net fills the
 * instances created here. Tags the class does not declare are kept in extensionObject.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"post_new_t")]
    public class post_new_t : IExtensible
    {
        public post_new_t() { }

        private ulong _pid;
        [ProtoMember(1, IsRequired = false, Name = @"pid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong pid
        {
            get { return _pid;}
            set { _pid = value; }
        }
        private ulong _player_guid;
        [ProtoMember(2, IsRequired = false, Name = @"player_guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong player_guid
        {
            get { return _player_guid;}
            set { _player_guid = value; }
        }
        private ulong _send_date;
        [ProtoMember(3, IsRequired = false, Name = @"send_date", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong send_date
        {
            get { return _send_date;}
            set { _send_date = value; }
        }
        /// <summary>
        /// Because the field starts as "" rather than null, an object decoded without tag 4 reports
        /// an empty title, and an empty title is never written.
        /// </summary>
        private string _title = "";
        [ProtoMember(4, IsRequired = false, Name = @"title", DataFormat = DataFormat.Default), DefaultValue("")]
        public string title
        {
            get { return _title;}
            set { _title = value; }
        }
        private string _text = "";
        [ProtoMember(5, IsRequired = false, Name = @"text", DataFormat = DataFormat.Default), DefaultValue("")]
        public string text
        {
            get { return _text;}
            set { _text = value; }
        }
        private string _sender_name = "";
        [ProtoMember(6, IsRequired = false, Name = @"sender_name", DataFormat = DataFormat.Default), DefaultValue("")]
        public string sender_name
        {
            get { return _sender_name;}
            set { _sender_name = value; }
        }
        /// <summary>
        /// type and the three value lists are separate repeated fields with no code tying them
        /// together, so any pairing by index rests on whoever fills them. IsPacked is not set, so
        /// each element is written with its own tag.
        /// </summary>
        private readonly List<int> _type = new List<int>();
        [ProtoMember(7, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public List<int> type
        {
            get { return _type; }
        }

        private readonly List<int> _value1 = new List<int>();
        [ProtoMember(8, Name = @"value1", DataFormat = DataFormat.TwosComplement)]
        public List<int> value1
        {
            get { return _value1; }
        }

        private readonly List<int> _value2 = new List<int>();
        [ProtoMember(9, Name = @"value2", DataFormat = DataFormat.TwosComplement)]
        public List<int> value2
        {
            get { return _value2; }
        }

        private readonly List<int> _value3 = new List<int>();
        [ProtoMember(10, Name = @"value3", DataFormat = DataFormat.TwosComplement)]
        public List<int> value3
        {
            get { return _value3; }
        }

        /// <summary>
        /// Holds unknown fields collected during decoding; it stays null until protobuf-net asks
        /// for it with createIfMissing set.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
