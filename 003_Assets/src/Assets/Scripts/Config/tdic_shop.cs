/// <summary>
/// Plain field holder for one shop row; callers interpret pre_item and the coded type and color
/// values.
/// </summary>
public class tdic_shop
{
    public int id;
    public int type; // 1金币、5符石、101+礼包、301+角色、401+符石
    public int item_type;
    public int value1;
    public int value2;
    public int value3;
    public string name;
    public int value;
    public int price;
    public int past_type;
    public string icon;
    public int color; // 品质
    public int pre_item;
}
