/*
 * Plain field holder for one config row with two names, an icon, price, level and check values,
 * and no behavior.
 */
using ElsaFen;

public class tdic_teamid
{
    public int id;
    public string name1;
    public string name2;
    public int exp;
    public int value2;
    public int value3;
    public string icon;
    public int value;
    public int price;
    public int past_type;
    public string desc;
    public string code;
    public int level;

    public int check;
}
