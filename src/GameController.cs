/*
 * Coordinates one play session: sets up the chosen level and its analytics event, runs the player
 * death sequence, pauses and resumes time around the health popup, and handles purchases and
 * rewarded videos through AdsManager. Gun ownership lives in PlayerPrefs keys Gun<i>Bought, is
 * copied into userWeapons by UpdateAvailableUserWeapons, and is read by SwitchWeapon, which passes
 * the chosen slot through SelectGun to weaponSelector. Purchase handlers are subscribed just
 * before each purchase and remove themselves when AdsManager reports back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{

    /// <summary>
    /// Cached singleton. The getter searches the scene on first use, and again after the cached
    /// object is destroyed, because destroyed Unity objects compare as false.
    /// </summary>
    private static GameController instance;

    public UIController uiController;
    public weaponselector weaponSelector;
    public Transform fpsMain;
    public playercontroller fpsPlayer;
    public GameObject fpsCamera;
    public OffersManager offerManager;
    /// <summary>
    /// One flag per gun slot, 1 when owned; SwitchWeapon indexes slots 0 to 6, so it needs at least
    /// seven entries.
    /// </summary>
    public int[] userWeapons;
    public int currentWeaponIndex;
    public int level = 1;

    [Header("-----------Level Settings---------------")]
    [Space(10)]
    public LevelHandler currentLevel;
    public List<LevelHandler> Totallevels;

    public bool testLevel = false;

    /// <summary>
    /// Slot chosen by SwitchWeapon; lastWeapon holds its value after the previous call.
    /// </summary>
    int currentWeapon;
    int lastWeapon;
    /// <summary>
    /// Lets ShowHealthPopup open the popup only once, since nothing here sets it back to true.
    /// </summary>
    bool isShow = true;
    AudioSource audioSource;
    public GameObject healthPopup;
    public GameObject noCashEffect;
    public AudioClip[] sounds;
    public AudioClip bossAlert;

    public static GameController Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<GameController>();
            }
            return instance;
        }
    }
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowBanner();
        }


        // Guns 0 and 1 are marked bought before ownership is read, so the player always owns those
        // two.
        PlayerPrefs.SetInt("Gun" + 0 + "Bought", 1);
        PlayerPrefs.SetInt("Gun" + 1 + "Bought", 1);
        UpdateAvailableUserWeapons();
        // SwitchWeapon scans from currentWeapon + 1, so selectedWeapon 1 starts the search at slot
        // 1 and picks the first owned gun from there.
        currentWeapon = Globals.selectedWeapon - 1;
        SwitchWeapon();
    }
    public void SpawnEnemies()
    {
        uiController.noTouchPanel.SetActive(false);
        uiController.gameStartPanel.SetActive(false);
    }
    public void SetLevel()
    {
        Globals.isReloading = false;

        // Numbers up to 9 get a leading zero in the event name: mission 2, level 7 sends
        // MissionStart_2_Level_07, while level 12 sends MissionStart_2_Level_12.
        if (Globals.currentLevelNumber <=9)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("MissionStart_"+ Globals.currentMission+"_Level_0" + Globals.currentLevelNumber);
            }
        }
        else
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("MissionStart_"+ Globals.currentMission+ "_Level_" + Globals.currentLevelNumber);
            }
        }

        level = Globals.currentLevelNumber;
        // Level numbers start at 1 and the list at 0, so level 1 uses element 0; the number must
        // lie between 1 and the list's count.
        currentLevel = Totallevels[level - 1];
        currentLevel.gameObject.SetActive(true);
        UIController.Instance.gameStartPanel.SetActive(false);

        // Runs after the level is activated, because FindObjectOfType ignores inactive objects;
        // the result reads like "/ 12".
        uiController.totalEnemiesTxt.text = "/ " + FindObjectOfType<LevelHandler>().totalEnemies.ToString();

    }

    public IEnumerator PlayerDeath(string enemyName = "")
    {
        uiController.isStartTime = false;
        // Shooting stops and the Player tag is removed at once, so Player-tag checks elsewhere
        // stop matching during the 1.5 s before the fail screen.
        fpsCamera.GetComponent<raycastfire>().enabled = false;
        fpsPlayer.tag = "Untagged";
        yield return new WaitForSeconds(1.5f);
        uiController.FailGame(enemyName);
        fpsCamera.GetComponent<AudioListener>().enabled = false;
    }
    public void AchievementUnlockedUI(string text)
    {
        UIController.Instance.ShowAchUI(text);
    }
    public void RemoveAdsOnClick()
    {
        if (AdsManager.Instance)
        {
            // The handler unsubscribes itself once AdsManager reports any result.
            AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct(Globals.removeAds);
        }
    }

    /// <summary>
    /// Indices 1 to 3 each start the purchase of one cash-pack product ID; any other index does
    /// nothing.
    /// </summary>
    public void inAppBtnOnclick(int bundelIndex)
    {
        if (bundelIndex == 1)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
                AdsManager.Instance.PurchaseProduct("cp_4");
            }
        }
        if (bundelIndex == 2)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
                AdsManager.Instance.PurchaseProduct("cp_5");
            }
        }
        if (bundelIndex == 3)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
                AdsManager.Instance.PurchaseProduct("cp_6");
            }
        }


    }

    void AdsManager_Instance_OnItemPurchased(bool _result, string _productID)
    {
        // Only a successful result for a matched product changes PlayerPrefs; a failure or an
        // unmatched ID goes straight to the unsubscribe at the end.
        if (_productID == Globals.removeAds && _result == true)
        {
            PlayerPrefs.SetString("RemoveAds", "true");

            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("RemoveAdsPurchased");
            }
            
        }
        else if (_productID == Globals.cashpack4 && _result == true)
        {
            // Adds to the stored balance, for example 1500 Dollars becomes 5500, and sets a cp4
            // flag.
            int currency = PlayerPrefs.GetInt("Dollars", 0);
            currency += 4000;
            PlayerPrefs.SetInt("Dollars", currency);
            PlayerPrefs.SetString("cp4", "true");

            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("CashPackOf4000CurrencyPurchased");
            }
        }
        else if (_productID == Globals.cashpack5 && _result == true)
        {
            int currency = PlayerPrefs.GetInt("Dollars", 0);
            currency += 10000;
            PlayerPrefs.SetInt("Dollars", currency);
            PlayerPrefs.SetString("cp5", "true");

            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("CashPackOf10000CurrencyPurchased");
            }
        }
        else if (_productID == Globals.cashpack6 && _result == true)
        {
            int currency = PlayerPrefs.GetInt("Dollars", 0);
            currency += 20000;
            PlayerPrefs.SetInt("Dollars", currency);
            PlayerPrefs.SetString("cp6", "true");

            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("CashPackOf20000CurrencyPurchased");
            }
        }
        AdsManager.Instance.OnItemPurchased -= AdsManager_Instance_OnItemPurchased;
    }

    public void SwitchWeapon()
    {// switch to next weapon
        // Slot 6 is the last of seven; -1 makes the forward scan start again at slot 0.
        if (currentWeapon == 6)
        {
            currentWeapon = -1;
        }
        for (int i = currentWeapon + 1; i < 7; i++)
        {
            if (userWeapons[i] == 1)
            {
                currentWeapon = i;
                SelectGun(currentWeapon);
                break;
            }
        }
        // If the forward search found nothing, currentWeapon still equals the last pick
        // (lastWeapon), so the scan restarts from slot 0. With guns 0 and 1 owned and 1 selected,
        // this picks 0.
        if (currentWeapon > 0)
        {
            if (lastWeapon == currentWeapon)
            {
                for (int i = 0; i <= currentWeapon; i++)
                {
                    if (userWeapons[i] == 1)
                    {
                        currentWeapon = i;
                        SelectGun(currentWeapon);
                        break;
                    }
                }
            }
        }
        // Stored so that the next call can tell whether its forward scan left currentWeapon
        // unchanged.
        lastWeapon = currentWeapon;
    }
    
    public void UpdateAvailableUserWeapons()
    {
        for (int i = 0; i < userWeapons.Length; i++)
        {
            if (PlayerPrefs.GetInt("Gun" + i + "Bought", 0) == 1)
            {
                userWeapons[i] = 1;
            }
            else
            {
                userWeapons[i] = 0;
            }
        }

    }
    Coroutine selecting;
    /// <summary>
    /// Stops any selection still running, so two selectWeapon coroutines never drive weaponSelector
    /// at once.
    /// </summary>
    public void SelectGun(int idNotIndex)
    {
        if (selecting != null)
            StopCoroutine(selecting);
        selecting = StartCoroutine(weaponSelector.selectWeapon(idNotIndex));
    }
    public void ShowHealthPopup()
    {
        if (!isShow)
            return;
        // timeScale 0 freezes the game while the popup is open; HideHealthPopup restores 1.
        Time.timeScale = 0;
        healthPopup.SetActive(true);
        isShow = false;
    }

    public void HideHealthPopup()
    {
        Time.timeScale = 1;
        healthPopup.SetActive(false);
    }
    public void watchVideoOnClick()
    {
        if (AdsManager.Instance)
        {
            if (AdsManager.Instance.HasRewardedVideo())
            {
                // Removing before adding leaves exactly one subscription, however often the button
                // is pressed.
                AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.ShowRewardedVideo(RewardType.Health, 200);
            }
            else
            {
                noCashEffect.SetActive(true);
                // Invoke follows scaled time, so while the popup holds timeScale at 0 the effect
                // stays up until time resumes.
                Invoke("DisableEffect", 2f);
            }
        }
    }

    void AdsManager_Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {

        // Any other result leaves the popup open and the game paused.
        if (_rewardType == RewardType.Health && _result == RewardVideoResults.Completed)
        {
            FindObjectOfType<playercontroller>().hitpoints = 100;
            HideHealthPopup();
        }
    }

    void OnDestroy()
    {
        // The handler stays on the kept AdsManager, so it leaves with this GameController.
        if (AdsManager.Instance)
            AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
    }

    void DisableEffect()
    {
        noCashEffect.SetActive(false);
    }

    public void PlayDeadSound()
    {
        // A new clip starts only when the source is silent, so deaths close together do not stack
        // sounds; the integer Random.Range excludes its upper bound, so every index is valid.
        if (!audioSource.isPlaying)
        {

            audioSource.PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
        }
    }
}
