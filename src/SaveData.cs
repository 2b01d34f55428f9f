using UnityEngine;
using Belderix.Achievements;

/// <summary>
/// Achievement progress, collected rewards and statistic totals, kept in PlayerPrefs under
/// "Achievement", "AchievementCollected" and "Statistics" followed by the type name, e.g.
/// "AchievementGlassEye" and "StatisticsHeadShots".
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
            achievements[i].isRewadCollect = PlayerPrefs.GetString("AchievementCollected" + (Belderix.Achievements.Type)i, "") == "true";
        }
    }

    public void UpdateAchievements(Belderix.Achievements.Type type, int amount)
    {
        ItemData achievement = achievements[(int)type];
        bool wasReached = achievement.current >= achievement.max;
        achievement.current += amount;
        PlayerPrefs.SetInt("Achievement" + type, achievement.current);
        if (!wasReached && achievement.current >= achievement.max)
            GameController.Instance.AchievementUnlockedUI(achievement.Title);
    }

    /// <summary>
    /// Keeps an achievement's collected reward, read back in Awake.
    /// </summary>
    public void SaveRewardCollected(ItemData data)
    {
        PlayerPrefs.SetString("AchievementCollected" + (Belderix.Achievements.Type)System.Array.IndexOf(achievements, data), "true");
    }

    public void UpdateStatistics(Belderix.Statistics.Type type, int amount)
    {
        PlayerPrefs.SetInt("Statistics" + type, PlayerPrefs.GetInt("Statistics" + type, 0) + amount);
    }
}
