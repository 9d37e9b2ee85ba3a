/// <summary>
/// 资源类型, 即 t_resource 的 id(奖励 type 为 1 时的 value1).
/// </summary>
public enum RewardType
{
    /// <summary>
    /// Values must match the t_resource ids used as value1 of type-1 rewards.
    /// </summary>
    eGOLD = 1, // 金币
    eJEWEL = 2, // 钻石
    eEXP = 3, // 经验
    eSNOW = 4, // 雪花
    eCUP = 5, // 奖杯
    eFENXIANG_NUM = 6, // 分享次数
}
