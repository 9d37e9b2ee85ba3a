/*
 * Config row for one rank tier, with icons, stars, trophy gain and loss, and a reward list that
 * starts empty.
 */
using System.Collections.Generic;

public class t_cup
{
    public int id;
    public string name;
    public string icon;
    public string dai_icon;
    public int duan; // 段位
    public int star;
    public int max_star;
    public int sb; // 胜利加的奖杯
    public int jb; // 失败减的奖杯
    public int tsb;
    public int tsbnum;
    public int tjb;

    public List<Rds> rewards = new List<Rds>();
}
