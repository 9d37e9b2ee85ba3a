namespace ElsaFen
{
    /// <summary>
    /// 语言类型，数值保存在 PlayerPrefs "LanguageType"
    /// </summary>
    public enum LanguageTypeData
    {
        /// <summary>
        /// 英文
        /// </summary>
        ENGLISH = 0,

        /// <summary>
        /// 简体中文
        /// </summary>
        CHINESE_SIMPLIFIED = 1,

        /// <summary>
        /// 繁体中文
        /// </summary>
        CHINESE_TRADITIONAL = 2,
    }
}
