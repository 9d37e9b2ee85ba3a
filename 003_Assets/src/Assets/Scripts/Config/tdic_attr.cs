/// <summary>
/// Maps an integer id to a description string and has no behavior.
/// </summary>
public class tdic_attr
{
    public int id;
    public string desc;
}
