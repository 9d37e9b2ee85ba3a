/// <summary>
/// 特定道具, 即 t_item 的 id.
/// </summary>
public enum ITEMTYPE
{
    /// <summary>
    /// Must stay equal to this item's id in t_item.
    /// </summary>
    ITEMTYPE_CHANGENAME = 1, // 改名卡
}
