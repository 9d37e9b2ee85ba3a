/// <summary>
/// 成就(任务)计数的类型, 即 t_achievement 的 type_id.
/// </summary>
public enum AchieveType
{
    /// <summary>
    /// Values must match type_id in t_achievement. The gaps belong to that mapping, so do not
    /// renumber.
    /// </summary>
    eTYPE_ROLE_NUM = 1, // 拥有角色数
    eTYPE_ACCOUNT_LEVEL = 2, // 账号等级
    eTYPE_ROLE_STAR = 3, // 角色升星
    eTYPE_PVP_WIN = 10, // 对战胜利
    eTYPE_PVE_WIN = 11, // 离线战斗胜利
    eTYPE_FRIEND_WIN = 12, // 与好友组队胜利
    eTYPE_UPDATE_CUP = 20, // 奖杯段位提升
    eTYPE_ADD_FRIEND = 50, // 添加好友
    eTYPE_SHARE = 60, // 分享
}
