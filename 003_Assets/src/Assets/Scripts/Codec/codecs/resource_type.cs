/*
 * Resource kinds whose numeric values are ids into the t_resource table, used as rds.value1 when a
 * reward's type is RESOURCE.
 */
namespace landaren
{
    //资源类型 (奖励类型为 RESOURCE 时的 rds.value1, t_resource 的 id)
    [ProtoBuf.ProtoContract(Name = @"resource_type")]
    public enum resource_type
    {
        [ProtoBuf.ProtoEnum(Name = @"GOLD")]
        GOLD = 1,
        [ProtoBuf.ProtoEnum(Name = @"JEWEL")]
        JEWEL = 2,
        [ProtoBuf.ProtoEnum(Name = @"SNOW")]
        SNOW = 4,
        [ProtoBuf.ProtoEnum(Name = @"AMC")]
        AMC = 9,
        [ProtoBuf.ProtoEnum(Name = @"AMCP")]
        AMCP = 10,
    }
}
