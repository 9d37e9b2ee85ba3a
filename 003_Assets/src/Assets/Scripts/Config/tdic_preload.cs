/// <summary>
/// Names one effect and how many times State.PreLoad creates and deletes it.
/// </summary>
public class tdic_preload
{
    public string name;
    public int num;
}
