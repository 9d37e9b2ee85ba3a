/// <summary>
/// 排行榜, 即 t_rank_type 的 id(上行 cmsg_rank 的 id).
/// </summary>
public enum RankType
{
    /// <summary>
    /// Sent as the id of cmsg_rank, so values must match t_rank_type.
    /// </summary>
    T1_TUHAOBANG = 1, // 土豪榜
    T1_ACHIPONT = 2, // 成就榜
    T1_HUOSHAN = 3, // 火山榜
    T1_SHUIJING = 4, // 水晶榜
    T1_NATURAL_GAS = 5, // 天然气榜
}
