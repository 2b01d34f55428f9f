/*
 * Statistic kinds, whose names SaveData turns into PlayerPrefs keys.
 */
namespace Belderix.Statistics
{
    public enum Type
    {
        HeadShots,
        EnemyKills
    }
}
