/*
 * Config row for a counted task: counter type, target count and rewards.
 */
using System.Collections.Generic;

public class t_task
{
    public int id;
    public int type; // 计数类型 (self.add_all_type_num)
    public string desc;
    public int target_num;

    public List<Rds> rewards = new List<Rds>();
}
