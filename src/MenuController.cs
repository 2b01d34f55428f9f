using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject[] latestGameBtn;

    void Start()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.SetCanvas(this.gameObject);
    }

    public void addCurrency(int amount)
    {
        PlayerPrefs.SetInt("Dollars", PlayerPrefs.GetInt("Dollars", 0) + amount);
    }
}
