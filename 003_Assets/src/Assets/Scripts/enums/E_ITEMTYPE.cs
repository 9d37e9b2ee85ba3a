/// <summary>
/// 道具类型, 即 t_item 的 type.
/// </summary>
public enum E_ITEMTYPE
{
    /// <summary>
    /// Values must match t_item type. 1001 is a configured number, not the next value in sequence.
    /// </summary>
    E_ITEMTYPE_NORMAL = 1, // 普通道具
    E_ITEMTYPE_CHEST = 2, // 宝箱
    E_ITEMTYPE_COSTUME = 3, // 装扮
    E_ITEMTYPE_BOX = 1001, // 礼包
}
