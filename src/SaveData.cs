using UnityEngine;
using Belderix.Achievements;

/// <summary>
/// Achievement progress and statistic totals, kept in PlayerPrefs under "Achievement" and
/// "Statistics" followed by the type name, e.g. "AchievementGlassEye" and "StatisticsHeadShots".
/// </summary>
public class SaveData : MonoBehaviour
{
    /// <summary>
    /// One entry per Belderix.Achievements.Type, in the enum's order.
    /// </summary>
    public ItemData[] achievements;

    void Awake()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].current = PlayerPrefs.GetInt("Achievement" + (Belderix.Achievements.Type)i, 0);
        }
    }

    public void UpdateAchievements(Belderix.Achievements.Type type, int amount)
    {
        ItemData achievement = achievements[(int)type];
        achievement.current += amount;
        PlayerPrefs.SetInt("Achievement" + type, achievement.current);
    }

    public void UpdateStatistics(Belderix.Statistics.Type type, int amount)
    {
        PlayerPrefs.SetInt("Statistics" + type, PlayerPrefs.GetInt("Statistics" + type, 0) + amount);
    }
}
