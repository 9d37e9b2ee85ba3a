/*
 * Rds is one reward entry with type, id, count, weight and display fields. tdic_itembox is a
 * config row plus a list of Rds that starts empty, the same list shape tdic_achievement_reward
 * uses.
 */
using System.Collections.Generic;

public class Rds
{
    public int type;
    public int value1;
    public int value2;
    public int value3;
    public int id;
    public int num;
    public int show;
    public string[] avatars;
    public int show_type;
    public int weight;
}

public class tdic_itembox
{
    public int id;
    public string name;
    public int index;
    public int value1;
    public int value2;
    public int value3;
    public int past_type;
    public string desc;
    public string code;
    public int level;
    public int check;

    public List<Rds> rewards = new List<Rds>();
}
