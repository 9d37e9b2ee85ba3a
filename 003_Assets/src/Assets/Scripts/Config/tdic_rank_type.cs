/*
 * Plain field holder for one config row of ids, names, counts and codes, with no behavior.
 */
using ElsaFen;

public class tdic_rank_type
{
    public int id;
    public string name;
    public int num;
    public int value1;
    public int value2;
    public int value3;
    public int past_type;
    public string desc;
    public string code;
    public int level;
    public int check;
}
