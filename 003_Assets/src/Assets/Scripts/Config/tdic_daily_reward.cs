/*
 * Plain field holder for one config row; callers read check and the other fields directly.
 */
using ElsaFen;

public class tdic_daily_reward
{
    public int id;
    public int point;
    public int type;
    public int value1;
    public int value2;
    public int value3;
    public int past_type;
    public string desc;
    public string code;
    public int level;

    public int check;
}
