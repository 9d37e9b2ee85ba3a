namespace SHOOTER
{
    /// <summary>
    /// 邀请列表: 推荐的玩家, 好友.
    /// </summary>
    public enum InvertMemberType
    {
        Recommend = 0,
        Friend = 1,
    }
}
