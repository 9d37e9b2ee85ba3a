using System.Collections.Generic;

public class t_vip_attr
{
    public int id; // 1 月卡 2 年卡
    public List<SAttr> attrs = new List<SAttr>(); // param1 属性 id, param3 值
}
