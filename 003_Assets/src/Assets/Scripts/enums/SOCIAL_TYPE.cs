/// <summary>
/// 与某玩家的关系(同 SocialType).
/// </summary>
public enum SOCIAL_TYPE
{
    /// <summary>
    /// Derived from SocialType, so casting between the two keeps the same number.
    /// </summary>
    SOCIAL_NONE = SocialType.eNONE, // 陌生人
    SOCIAL_FRIEND = SocialType.eFRIEND, // 好友
    SOCIAL_BLACK = SocialType.eBLACK, // 黑名单
    SOCIAL_APPLY = SocialType.eAPPLY, // 已申请
}
