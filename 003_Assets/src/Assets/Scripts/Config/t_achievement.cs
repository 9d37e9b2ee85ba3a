/// <summary>
/// Config row for one achievement: its type, texts, icon, point value, target count and two
/// parameters.
/// </summary>
public class t_achievement
{
    public int id;
    public int type_id; // 成就类型 (Config.t_achieve_types)
    public string name;
    public string desc;
    public string icon;
    public int point; // 成就点
    public int target_num;
    public int param1;
    public int param2;
}
