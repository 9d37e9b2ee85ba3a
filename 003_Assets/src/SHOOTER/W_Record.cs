/*
 * Plain record pairing an int state with a dec string.
 */
namespace SHOOTER
{

public class W_Record
{
    public int state;
    public string dec;
}

}
