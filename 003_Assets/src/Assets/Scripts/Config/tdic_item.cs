/// <summary>
/// Adds nothing to tdic_reward; it only gives item rows their own type.
/// </summary>
public class tdic_item : tdic_reward
{

}
