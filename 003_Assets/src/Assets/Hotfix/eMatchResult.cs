namespace SHOOTER
{
    /// <summary>
    /// 组队匹配结果(下行的 type).
    /// </summary>
    public enum eMatchResult
    {
        eInvalid = 0,
        eSuccess = 1,
        eTimeout = 2,
        eCreateRoomFail = 3,
    }
}
