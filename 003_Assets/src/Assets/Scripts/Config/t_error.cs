/// <summary>
/// Pairs an integer id with a text string and has no behavior.
/// </summary>
public class t_error
{
    public int id;
    public string text;
}
