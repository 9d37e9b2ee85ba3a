/*
 * Flat field set shared by tdic_item, tdic_chest and tdic_resource, with the section comments
 * grouping role, drop, suipian, money and chest fields; tdic_item and tdic_resource add nothing,
 * while tdic_chest adds methods.
 */
using System.Collections.Generic;

public class tdic_reward
{
    public int id;
    public string name;
    public int price;
    public int color;
    public int type;
    public int sell_type;
    public int sell;
    public string desc;
    public string icon;
    public string small_icon;
    public string mid_icon;
    public int def1; // 属性
    public int def2;
    public int def3;
    public int def4;
    //role
    public int level;
    public int sex;
    public string[] yy;
    public int hp;
    public int hp_add;
    public int atk;
    public int atk_add;
    public int def;
    public int def_add;
    public int range;
    public int aspeed;
    public int speed;
    public List<int> gskills;
    /// <summary>
    /// gskills and bskills have no initializer, so they stay null unless the loader fills them,
    /// unlike the list fields in other rows, which start empty.
    /// </summary>
    public List<int> bskills;
    public int suipian_id;
    public int suipian_cost;

    public string res;
    
    //drop
    public int get_type;
    public int pf_x;
    public int pf_y;
    public int pf_z;

    public int role_id;
    
    //suipian
    public string desc1;
    public string desc2;
    public int lock_state;
    public int treasure_num;
    

    //money
    public int item_type;
    public int item_num;
    
    
    //chest
    public int gold_max;
    /// <summary>
    /// gold_min and gold_max are base bounds; tdic_chest adds self.get_out_attr(5) to each of them.
    /// </summary>
    public int gold_min;
    public int value;
    public float get_time;
    public int past_type;
    /// <summary>
    /// Base duration that tdic_chest.get_time scales down by self.get_out_attr(6) percent; for
    /// example, 600 with 25 gives 600*75/100 = 450.
    /// </summary>
    public int time;
    public string big_icon;

    public string model;
    public string hit_effect;
    public string down_effect;
    public string show;
    public int buchang;

    public int param_type;
    public int param1;
    public int param2;
    public int param3;
}

public class tdic_resource : tdic_reward
{
}
