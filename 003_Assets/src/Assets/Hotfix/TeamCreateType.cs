namespace SHOOTER
{
    /// <summary>
    /// 队伍类型(上行的 team_type; 减 1 是队伍列表左侧页签的序号).
    /// </summary>
    public enum TeamCreateType
    {
        Free = 1,
        Charge = 2,
    }
}
