/*
 * On Start, when an AdsManager instance exists, gives it this object as its canvas and fills each
 * achievement row from the saved achievement at the same index. addCurrency adds to the saved
 * Dollars total.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject[] latestGameBtn;
    /// <summary>
    /// The achievement rows, one per Belderix.Achievements.Type in the enum's order.
    /// </summary>
    public Belderix.Achievements.AchievementItem[] achievementItems;

    void Start()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetCanvas(this.gameObject);
            for (int i = 0; i < achievementItems.Length; i++)
                achievementItems[i].SetData(AdsManager.Instance.saveData.achievements[i]);
        }
    }

    public void addCurrency(int amount)
    {
        PlayerPrefs.SetInt("Dollars", PlayerPrefs.GetInt("Dollars", 0) + amount);
    }
}
