/// <summary>
/// 资源类型(同 RewardType).
/// </summary>
public enum Resource_type
{
    /// <summary>
    /// Bound to RewardType members, so the two enums cannot drift apart.
    /// </summary>
    RESOURCE_GOLD = RewardType.eGOLD, // 金币
    RESOURCE_JEWEL = RewardType.eJEWEL, // 钻石
}
