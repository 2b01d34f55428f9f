using System;
using UnityEngine;

/// <summary>
/// Seven-day login bonus, saved in PlayerPrefs: "DailyBonusStatus" holds the days collected in
/// the cycle (0 to 6) and "DailyBonusLastDate" the day of the last collection (yyyy-MM-dd).
/// </summary>
public class CheckDailyBonuns : MonoBehaviour
{
    public GameObject dailyBonusPanel;

    void Start()
    {
        if (PlayerPrefs.GetString("DailyBonusLastDate") != Today())
        {
            dailyBonusPanel.SetActive(true);
            dailyBonusPanel.GetComponent<DailyBonusUiController>().ActiveRewardImage();
        }
    }

    public int CurrentGiftStatus()
    {
        return PlayerPrefs.GetInt("DailyBonusStatus", 0);
    }

    public void RewardCollected(int amount)
    {
        PlayerPrefs.SetInt("Dollars", PlayerPrefs.GetInt("Dollars", 0) + amount);
        PlayerPrefs.SetString("DailyBonusLastDate", Today());
        PlayerPrefs.SetInt("DailyBonusStatus", (CurrentGiftStatus() + 1) % 7);
    }

    static string Today()
    {
        return DateTime.Now.Date.ToString("yyyy-MM-dd");
    }
}
