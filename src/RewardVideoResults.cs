/// <summary>
/// Rewarded video outcomes; only Completed is defined.
/// </summary>
public enum RewardVideoResults
{
    Completed
}
