/*
 * Reward kinds stored in rds.type, each naming which table rds.value1 indexes; Config.get_t_reward
 * switches on these exact integer values to pick the matching lookup.
 */
namespace landaren
{
    //奖励类型 (rds.type), rds.value1 为对应表的 id
    [ProtoBuf.ProtoContract(Name = @"reward_type")]
    public enum reward_type
    {
        [ProtoBuf.ProtoEnum(Name = @"RESOURCE")]
        RESOURCE = 1,
        [ProtoBuf.ProtoEnum(Name = @"ITEM")]
        ITEM = 2,
        [ProtoBuf.ProtoEnum(Name = @"ROLE")]
        ROLE = 3,
        [ProtoBuf.ProtoEnum(Name = @"CHEST")]
        CHEST = 4,
        [ProtoBuf.ProtoEnum(Name = @"AVATAR")]
        AVATAR = 5,
        [ProtoBuf.ProtoEnum(Name = @"TOUKUANG")]
        TOUKUANG = 6,
        [ProtoBuf.ProtoEnum(Name = @"FASHION")]
        FASHION = 7,
    }
}
