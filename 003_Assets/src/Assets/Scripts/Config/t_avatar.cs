/// <summary>
/// Adds no members; every field and behavior comes from tdic_reward.
/// </summary>
public class t_avatar : tdic_reward
{
}
