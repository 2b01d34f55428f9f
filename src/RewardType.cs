/// <summary>
/// Kinds of reward: health, a doubled reward or cash.
/// </summary>
public enum RewardType
{
    Health,
    DoubleReward,
    Cash
}
