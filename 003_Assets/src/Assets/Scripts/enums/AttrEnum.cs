/// <summary>
/// 玩家属性, 即 t_attr 的 id(self.get_out_attr 的参数).
/// </summary>
public enum AttrEnum
{
    /// <summary>
    /// Must stay equal to its id in t_attr.
    /// </summary>
    ATTR_BGOLD = 1, // 战斗币上限
}
