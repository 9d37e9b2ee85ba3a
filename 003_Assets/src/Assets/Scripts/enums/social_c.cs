/// <summary>
/// 关系列表的类型(同 SocialType).
/// </summary>
public enum social_c
{
    /// <summary>
    /// Has no NONE member. Each value equals its SocialType counterpart.
    /// </summary>
    SOCIAL_FRIEND = SocialType.eFRIEND, // 好友
    SOCIAL_BLACK = SocialType.eBLACK, // 黑名单
    SOCIAL_APPLY = SocialType.eAPPLY, // 申请
}
