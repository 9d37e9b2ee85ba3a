/// <summary>
/// 属性参数: param1 属性 id (87 为万分比), param2 每级品质的成长, param3 基础值, param4 第二个值
/// </summary>
public class SAttr
{
    public int type;
    public int param1;
    public int param2;
    public int param3;
    public int param4;

    /// <summary>
    /// 品质 color 时的值
    /// </summary>
    public int param_value(int color)
    {
        return param3 + param2 * color;
    }
}
