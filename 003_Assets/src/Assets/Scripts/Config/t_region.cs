/// <summary>
/// Config row for one region: its id, name and flag icon.
/// </summary>
public class t_region
{
    public int id;
    public string name;
    public string icon; // 国旗
}
