/// <summary>
/// 战斗模式, 即 t_mode 的 id(战绩的 type).
/// </summary>
public enum BATTLE_MODE
{
    /// <summary>
    /// Numbers must match t_mode ids and the type stored in records.
    /// </summary>
    BATTLE_MODE_NORMAL = 1, // 普通模式
    BATTLE_MODE_DNA = 2, // 组队模式
}
