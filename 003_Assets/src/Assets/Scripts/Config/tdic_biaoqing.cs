/// <summary>
/// Plain field holder for one config row of ids, prices, icon names and def values, with no
/// behavior.
/// </summary>
public class tdic_biaoqing
{
    public int id;
    public int level_up_point;
    public int price;
    public int color;
    public int type;
    public int sell_type;
    public int sell;
    public string desc;
    public string icon;
    public string small_icon;
    public string mid_icon;
    public int def2; // 属性
    public int def3;
    public int def4;
}
