/// <summary>
/// Plain field holder for one sign row; day is kept as a string and not parsed here.
/// </summary>
public class tdic_sign
{
    public int id;
    public int type; // 1金币、5符石、101首充双倍
    public int item_type;
    public int value1;
    public int value2;
    public int value3;
    public string name;
    public int value;
    public int price;
    public int past_type; // 类型：1临时时间(有时间限制)
    public string icon;
    public int color;
    public string day;
}
