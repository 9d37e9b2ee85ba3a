namespace ElsaFen.Game
{
    /// <summary>
    /// 实体可见状态
    /// </summary>
    public enum Visibility
    {
        /// <summary>
        /// 激活
        /// </summary>
        Actived,

        /// <summary>
        /// 未激活
        /// </summary>
        Inactived,
    }
}
