/// <summary>
/// 奖励类型, 即奖励(Rds)的 type.
/// </summary>
public enum E_REWARDTYPE
{
    /// <summary>
    /// Values must match the Rds type numbers, so do not reorder them.
    /// </summary>
    E_REWARDTYPE_RESOURCE = 1, // 资源
    E_REWARDTYPE_ITEM = 2, // 道具
    E_REWARDTYPE_ROLE = 3, // 角色
    E_REWARDTYPE_AVATAR = 4, // 头像
    E_REWARDTYPE_TOUKUANG = 5, // 头像框
    E_REWARDTYPE_TITLE = 6, // 称号
    E_REWARDTYPE_FASHION = 7, // 时装
    E_REWARDTYPE_SUIXI = 8, // 随机奖励
}
