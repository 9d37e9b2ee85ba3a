/// <summary>
/// Adjusts inherited values: time shrinks by self.get_out_attr(6) percent, and both gold bounds
/// rise by self.get_out_attr(5).
/// </summary>
public class tdic_chest : tdic_reward
{
    public int get_time()
    {
        return (int)(time * (100 - self.get_out_attr(6)) / 100);
    }
    public int get_gold_min()
    {
        return gold_min + self.get_out_attr(5);
    }
    public int get_gold_max()
    {
        return gold_max + self.get_out_attr(5);
    }
}
