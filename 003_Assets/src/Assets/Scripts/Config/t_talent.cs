/// <summary>
/// Config row for a talent; its attribute values are the inherited SAttr fields.
/// </summary>
public class t_talent : SAttr
{
    public int id;
    public string icon;
    public string desc1;
    public string desc2; // {N2} param3
}
