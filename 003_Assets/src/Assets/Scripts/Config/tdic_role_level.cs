/*
 * Computes gold cost the same way tdic_region does: it takes gold_cost[color] and cuts it by
 * self.get_out_attr(3) percent for color 2 or self.get_out_attr(4) percent for color 3, so 500
 * with 20 gives 400. Other colors return the list value unchanged, and a color out of range
 * throws.
 */
using System.Collections.Generic;

public class tdic_role_level
{
    public int id;
    public int level;
    public int suipian_cost;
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

    public List<int> gold_cost = new List<int>();
    public List<int> exp = new List<int>();

    public int get_gold_cost(int color)
    {
        int cost = gold_cost[color];
        if (color == 2)
        {
            cost = (int)(cost * (100 - self.get_out_attr(3)) / 100);
        }
        else if (color == 3)
        {
            cost = (int)(cost * (100 - self.get_out_attr(4)) / 100);
        }
        return cost;
    }
}
