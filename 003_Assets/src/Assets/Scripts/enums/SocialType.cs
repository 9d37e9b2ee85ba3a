/// <summary>
/// 与某玩家的关系(self.social_type 的值).
/// </summary>
public enum SocialType
{
    /// <summary>
    /// Values must match social_type. No member uses 1.
    /// </summary>
    eNONE = 0, // 陌生人
    eFRIEND = 2, // 好友
    eBLACK = 3, // 黑名单
    eAPPLY = 4, // 已申请
}
