/*
 * Defines the protobuf message recharge_t with two ulong fields, a string and an int under tags 1
 * to 4. Each is left out of the output when it holds zero or the empty string. Other tags met
 * while reading are stored in extensionObject and written back when the object is serialized
 * again.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace landaren
{
    [Serializable, ProtoContract(Name = @"recharge_t")]
    public class recharge_t : IExtensible
    {
        public recharge_t() { }

        private ulong _guid;
        [ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong guid
        {
            get { return _guid;}
            set { _guid = value; }
        }
        /// <summary>
        /// orderno starts as "", so it is not null after construction or decoding, and as text it
        /// travels as a length-prefixed UTF-8 value.
        /// </summary>
        private string _orderno = "";
        [ProtoMember(2, IsRequired = false, Name = @"orderno", DataFormat = DataFormat.Default), DefaultValue("")]
        public string orderno
        {
            get { return _orderno;}
            set { _orderno = value; }
        }
        private int _rid;
        [ProtoMember(3, IsRequired = false, Name = @"rid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
        public int rid
        {
            get { return _rid;}
            set { _rid = value; }
        }
        private ulong _player_guid;
        [ProtoMember(4, IsRequired = false, Name = @"player_guid", DataFormat = DataFormat.TwosComplement), DefaultValue(default(ulong))]
        public ulong player_guid
        {
            get { return _player_guid;}
            set { _player_guid = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
