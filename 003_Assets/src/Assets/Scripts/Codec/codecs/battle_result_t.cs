/*
 * Declares no fields of its own, so decoding any bytes into it leaves every field in the extension
 * object, and encoding it writes only what that object still holds.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace landaren
{
    //匹配服的战斗结果 (客户端尚未读取其字段)
    [Serializable, ProtoContract(Name = @"battle_result_t")]
    public class battle_result_t : IExtensible
    {
        public battle_result_t() { }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
