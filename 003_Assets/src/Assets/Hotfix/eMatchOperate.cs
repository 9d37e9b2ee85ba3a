namespace SHOOTER
{
    /// <summary>
    /// 组队匹配操作(上行的 op).
    /// </summary>
    public enum eMatchOperate
    {
        eInvalid = 0,
        eMatch = 1,
        eCancel = 2,
    }
}
