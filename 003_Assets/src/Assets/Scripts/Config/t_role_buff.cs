public class t_role_buff : SAttr
{
    public int id;
    public string name;
    public string desc; // {N1} param_value(品质), {N2} param4
}
