/*
 * Runs a cooldown chest: a click pays out currency, then the button stays disabled until msToWait
 * milliseconds have passed, with a countdown shown meanwhile. The last-open time is kept in
 * DateTime ticks, both in lastChestOpen and in PlayerPrefs under a key suffixed with chestId, so
 * each chest's cooldown survives restarts. Start reads it back, Update re-checks readiness each
 * frame while the button is off, and isChestReady also writes "Ready" to the timer text when it
 * returns true.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class ChestHandler : MonoBehaviour
{
    public int chestId;

    public Text chestTimer;
    public Button chestButton;
    public GameObject crateImg;
    public MenuController menuController;

    private ulong lastChestOpen;
    public float msToWait = 5000;

    private void Start()
    {
        // The "0" default makes a chest that was never opened count as ready straight away.
        lastChestOpen = ulong.Parse(PlayerPrefs.GetString("LastChessOpen" + chestId, "0"));
        if (!isChestReady())
        {
            chestButton.interactable = false;
            crateImg.GetComponent<Button>().interactable = false;
        }
        else
        {
            crateImg.GetComponent<Tween_Scale>().enabled = true;
        }
    }

    private void Update()
    {
        // This only runs while the button is disabled, so once the chest is ready the text stays
        // "Ready" until the next click.
        if (!chestButton.IsInteractable())
        {
            if (isChestReady())
            {
                chestButton.interactable = true;
                crateImg.GetComponent<Button>().interactable = true;
                crateImg.GetComponent<Tween_Scale>().enabled = true;
            }
            else
            {
                ulong msSinceChestOpened = (ulong)DateTime.Now.Ticks - lastChestOpen;
                // A tick is 100 ns, so dividing by 10000 gives milliseconds; 2 seconds elapsed is
                // 20,000,000 ticks, or 2000 ms, leaving 3000 of the default 5000 ms, shown as "00
                // : 03".
                ulong msInTicks = (msSinceChestOpened / 10000);
                float msLeft = msToWait - msInTicks;
                float timeLeft = msLeft / 1000;

                string chestTime = string.Empty;
                chestTime += ((int)(timeLeft / 60)).ToString("00") + " : ";
                chestTime += ((int)(timeLeft % 60)).ToString("00");
                chestTimer.text = chestTime;
            }
        }
    }

    /// <summary>
    /// Saving the current ticks both in memory and in PlayerPrefs restarts the cooldown now and
    /// keeps it across restarts.
    /// </summary>
    public void ChestClick(int reward)
    {
        lastChestOpen = (ulong)System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("LastChessOpen" + chestId, System.DateTime.Now.Ticks.ToString());
        chestButton.interactable = false;
        crateImg.GetComponent<Button>().interactable = false;
        menuController.addCurrency(reward);
        crateImg.GetComponent<Tween_Scale>().enabled = false;
    }

    bool isChestReady()
    {
        ulong msSinceChestOpened = (ulong)DateTime.Now.Ticks - lastChestOpen;
        ulong msInTicks = (msSinceChestOpened / 10000);
        float msLeft = msToWait - msInTicks;
        float timeLeft = msLeft / 1000;
        if (timeLeft < 0)
        {
            chestTimer.text = "Ready";
            return true;
        }
        return false;
    }
}
