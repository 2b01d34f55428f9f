using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject[] latestGameBtn;

    public void addCurrency(int amount)
    {
        PlayerPrefs.SetInt("Dollars", PlayerPrefs.GetInt("Dollars", 0) + amount);
    }
}
