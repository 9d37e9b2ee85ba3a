using System.Collections.Generic;

public class t_exp
{
    public int level;
    public int exp; // 升到下一级的经验

    public List<SAttr> level_add = new List<SAttr>(); // 属性加成: param1 属性 id, param3 值
    public List<Rds> rewards = new List<Rds>(); // 等级奖励
    public List<int> tasks = new List<int>(); // 等级任务 t_task
}
