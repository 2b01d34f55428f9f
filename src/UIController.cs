/*
 * Drives the in-level interface: start, pause, fail and complete panels, the auto-fire and zoom
 * toggles, achievement and weapon pop-ups, and a leaderboard of made-up opponents. Other scripts
 * reach it through the Instance property. Level completion runs as a coroutine that unlocks the
 * next level, counts the reward up on screen and adds it to the Dollars value in PlayerPrefs.
 * DoubleReward can add the same amount again through a rewarded video. Every AdsManager call is
 * guarded by a check on AdsManager.Instance, so the UI still runs when none exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class UIController : MonoBehaviour
{
    public playercontroller playerController;
    public GameObject noTouchPanel;
    public GameObject gameStartPanel;
    public GameObject pausePanel;
    public GameObject gameFailPanel;
    public GameObject gameCompletePanel;
    public GameObject pickButton;
    public GameObject enemyKilledUI;
    public Text totalEnemies;
    public Text killedEnemies;
    public Text rewardCollected;
    public GameObject headShotEffect;
    public Button autoFireBtn;
    public Sprite autoFire;
    public Sprite noAutofire;
    public GameObject fireBtn;
    public raycastfire fireComponent;
    public GameObject AchievementBtn;
    public Text AchievementText;
    public GameObject HUD;
    public GameObject fadeImg;
    public Text enemyName;
    public Text defaulText;
    AudioSource AchievementAudioSource;
    public AudioClip[] sound;
    /// <summary>
    /// Starts true, so the first Autofire call switches auto fire off and shows the fire button.
    /// </summary>
    bool status = true;
    /// <summary>
    /// Hit points saved by PauseGame and put back by ResumeGame.
    /// </summary>
    float tempHealth;
    public SpawnEnemiesController enemyController;
    public float spawnTime = 4f;
    [HideInInspector]
    public bool isStartTime;
    public float timeLeft = 120f;
    string Ename;
    bool isVideo;
    int cash;
    int totalScore;
    float tempVal;
    public GameObject Tutorial;
    public GameObject jumpBtn;
    public Button watchVideoBtn;
    public Text totalEnemiesTxt;
    public GameObject healthRefilledText;
    public Button zoomBtn;
    bool zoomStatus;
    public GameObject blackScreen;
    public GameObject bossMessage;
    public bool isSpawnTime;
    public Text SpawnTimerText;
    public Text timerText;
    /// <summary>
    /// CalculateStats appends nine opponent scores and the player's kills, then sorts the list in
    /// ascending order.
    /// </summary>
    public List<int> killCount = new List<int>();
    public GameObject RankingRow;
    public GameObject ParentObj;
    public string PlayerName;
    public int PlayerKills;
    /// <summary>
    /// GenerateRandomNumList fills this with a shuffle of 1 to 15. Its first ten values pick
    /// opponent names and also serve as opponent kill counts.
    /// </summary>
    public List<int> RandNumList = new List<int>();
    public int playerRank;
    public string[] EnemyNames;
    public Sprite[] Flags;
    public Text[] KillsText;
    public Text[] NameText;
    public Text[] RewardText;
    public int[] EnemyKills;
    GameObject row;
    public GameObject WeaponTextObj;
    public GameObject noVideoEffect;
    /// <summary>
    /// Opponent names. Since RandNumList holds only 1 to 15, SetNames picks from indices 1 to 15 of
    /// this list.
    /// </summary>
    public static string[] namesList = new string[50] { "eNemYx", "PePperoni22", "suspekt28", "gabby14", "konkXx95", "pHOnY32", "sleezzX93", "wasteBASKET7", "tARGET32", 
                                                        "xxXXXx94", "geldiing2","STORK420","TOUCANxx","spaRRow2","oXx","badg3r","oyst3r93","h0und8xxx","doV3","sh4rk","r4v3n","din0s4ur","go0s3",
                                                        "li0nXXx","tuckerxOxo","mimi","sophieee","h4rleyyy","sim0n","s4lem87","soCKx","MINKA54","naLA92","lafaYYette90","loki","chilliiZ",
                                                        "precious1","koda","rocc00","prince55","aurora034","spence085","m0LLiee23","coDy","bandi2","brunswick232","tobiie","sasss101","rubben3",
                                                        "hollieee574" };
    public Text flagsText;
    /// <summary>
    /// Starts at -1 because Start calls UpdateFlagText, which raises it to 0 before the first
    /// display.
    /// </summary>
    int flags = -1;
    public GameObject bossUI;
    static UIController instance;
    /// <summary>
    /// Looks the controller up with FindObjectOfType on first use, and again once the cached one is
    /// destroyed, since destroyed Unity objects compare as false.
    /// </summary>
    public static UIController Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<UIController>();
            }
            return instance;
        }
    }
    void Start()
    {
        // Time.timeScale survives scene loads, and pause and fail set it to 0, so a restarted or
        // next level resets it here.
        Time.timeScale = 1;
        SetNames();
        if (AdsManager.Instance)
            AdsManager.Instance.SetCanvas(this.gameObject);
        // Uses the second AudioSource on this object, so the object needs at least two.
        AchievementAudioSource = GetComponents<AudioSource>()[1];
       noTouchPanel.SetActive(true);
        // Every branch opens the start panel the same way. Only whether the tutorial is activated
        // differs, and only on level 1 before FirstGame is stored.
        if (Globals.currentLevelNumber == 1)
        {
            if (PlayerPrefs.GetInt("FirstGame", 0) == 0)
            {
                Invoke("ShowStartingPanel", 0);
                Tutorial.SetActive(true);
            }
            else
            {
                Invoke("ShowStartingPanel", 0f);
                Tutorial.SetActive(false);
            }
        }
        else
        {
            Invoke("ShowStartingPanel", 0);
        }
        UpdateFlagText();
    }
    void ShowStartingPanel()
    {
        noTouchPanel.SetActive(false);
      gameStartPanel.SetActive(true);
        Tutorial.SetActive(false);
        // Storing FirstGame as 1 makes later level-1 starts skip the tutorial activation.
        PlayerPrefs.SetInt("FirstGame", 1);
    }
    public void ShowPickupUi(bool isActive,string name = "Item",int amount = 0)
    {
        if (isActive)
        {
            pickButton.SetActive(true);
        }
        else
        {
            pickButton.SetActive(false);
        }
    }
    public void PauseGame()
    {
        // Hit points are held at 100 while paused and restored on resume.
        tempHealth = playerController.hitpoints;
        playerController.hitpoints = 100;
        pausePanel.SetActive(true);
        // Time stops half a second after the panel opens. ResumeGame cancels this Invoke, so
        // resuming within that half second doesn't freeze the game.
        Invoke("GamePause",0.5f);
    }
    void GamePause()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("GamePaused");
        }
        Time.timeScale = 0;
    }
    public void ResumeGame()
    {
        CancelInvoke("GamePause");
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        playerController.hitpoints = tempHealth;
    }
    public void RestartGame()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnReplayButton();
            AdsManager.Instance.SetEvent("ReplayButton");
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void MenuBtn()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.OnHomeButton();
            AdsManager.Instance.SetEvent("HomeButton");
        }
        SceneManager.LoadScene("Main Menu");
        // LoadScene finishes loading on the next frame, so this line still runs.
        Globals.isShowRateUs = true;
    }
    public void FailGame(string enemyName="")
    {
     
     
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGameFail();
        }
       
            AchievementAudioSource.PlayOneShot(sound[0]);
        gameFailPanel.SetActive(true);
        Ename = enemyName;
        GameFail();
    }
    void GameFail()
    {
        // Levels 1 to 9 get a leading zero in the event name. Mission 2, level 3 gives
        // GameFailed_2_Level_03, while level 12 gives GameFailed_2_Level_12.
        if(Globals.currentLevelNumber <= 9)
        {
            if (AdsManager.Instance)
                AdsManager.Instance.SetEvent("GameFailed_" + Globals.currentMission + "_Level_0" + Globals.currentLevelNumber);
        }
        else
            if (AdsManager.Instance)
                AdsManager.Instance.SetEvent("GameFailed_" + Globals.currentMission + "_Level_" + Globals.currentLevelNumber);

        if (AdsManager.Instance)
            AdsManager.Instance.SetEvent("Game_Failed");
        // Freezes the game under the fail panel.
        Time.timeScale = 0;
    }
    public void CloseRespawnPopup()
    {
        gameFailPanel.SetActive(false);
        isVideo = false;
        if(AdsManager.Instance)
        AdsManager.Instance.OnGameFail();
        if (AdsManager.Instance)
            AdsManager.Instance.SetEvent("RespawnedWithoutWatchingVideo");
    }
    public IEnumerator CompleteGame()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.OnGameComplete();

        yield return new WaitForSeconds(3);
        AchievementAudioSource.PlayOneShot(sound[1]);
       
        Globals.addCash = true;
        isStartTime = false;
       gameCompletePanel.SetActive(true);



        // Unlocks the next level's key for levels up to 16. For example, mission 1, level 5 stores
        // Mission1Level6 as 1.
        if (Globals.currentLevelNumber <= 16)
        {
            PlayerPrefs.SetInt("Mission" + Globals.currentMission + "Level" + (Globals.currentLevelNumber + 1), 1);
        }
        

        if (Globals.currentLevelNumber <= 9)
        {
            if (AdsManager.Instance)
                AdsManager.Instance.SetEvent("GameComplete_" + Globals.currentMission + "_Level_0" + Globals.currentLevelNumber);
        }
        else
            if (AdsManager.Instance)
                AdsManager.Instance.SetEvent("GameComplete_" + Globals.currentMission + "_Level_" + Globals.currentLevelNumber);
        if (AdsManager.Instance)
            AdsManager.Instance.SetEvent("Game_Completed");
        // The reward is 100 per enemy in the level, so 15 enemies give 1500.
        cash = FindObjectOfType<LevelHandler>().totalEnemies * 100;
      
        // Counts the shown score up at 700 per second of scaled time, so 1500 takes about 2.1
        // seconds. MoveTowards lands exactly on cash, which ends the loop, and a cash of 0 skips
        // the loop entirely.
        while(totalScore != cash)
        {
            tempVal = Mathf.MoveTowards(tempVal, cash, 7 * 100 * Time.deltaTime);
            totalScore = (int)tempVal;
            rewardCollected.text = totalScore.ToString();
            yield return null;
        }
 
        // Dollars is saved only after the count-up finishes. The balance is read then, so a doubled
        // reward saved during the count-up is kept.
        int reward = PlayerPrefs.GetInt("Dollars", 0);
        reward += cash;
        PlayerPrefs.SetInt("Dollars", reward);

    }
    public void NextBtn()
    {

        if (AdsManager.Instance)
            AdsManager.Instance.OnNextButton();
        Globals.currentLevelNumber++;
        // Mission 1 levels load Scene_01, and every other mission loads Scene_02.
        if (Globals.currentMission == 1)
        {
            SceneManager.LoadScene("Scene_01");
        }
        else
        {
            SceneManager.LoadScene("Scene_02");
        }
        if (AdsManager.Instance)
            AdsManager.Instance.SetEvent("NextButton");
    }
    public void UpdateEnemiesCounter(int killed , int total)
    {
        enemyKilledUI.SetActive(true);
        // For 3 of 10 kills, the two texts read 3 and / 10.
        killedEnemies.text = string.Empty + killed;
        totalEnemies.text = " / " + total ;
    }
    public void ShowHeadShotEffect()
    {
        headShotEffect.SetActive(true);
    }
    public void Autofire()
    {
        // Green means auto fire is on and the manual fire button is hidden. Gray means auto fire
        // is off and the button is shown.
        status = !status;
        if (status)
        {
            autoFireBtn.image.color = Color.green;
            fireComponent.autoFire = true;
            fireBtn.SetActive(false);

        }
        else
        {
            autoFireBtn.image.color = Color.gray;
            fireComponent.autoFire = false;
            fireBtn.SetActive(true);
        }
    }
    public void ZoomBtnClick()
    {
        // Only the button colour follows zoomStatus here.
        zoomStatus = !zoomStatus;
        if (zoomStatus)
        {
            zoomBtn.image.color = Color.green;
        }
        else
        {
            zoomBtn.image.color = Color.gray;
        }
    }
    public void ShowAchUI(string Achtext)
    {
        AchievementBtn.SetActive(true);
        AchievementText.text = Achtext;
        // Plays the clip set on that AudioSource itself, and the pop-up hides three seconds later.
        AchievementAudioSource.Play();
        Invoke("HideAchUI", 3);
    }
    void HideAchUI()
    {
        AchievementBtn.SetActive(false);
    }
    public void SetNames()
    {
        // Shuffles 1 to 15 into RandNumList, then the first ten entries pick names, so EnemyNames
        // needs at least ten slots.
        GenerateRandomNumList(15);
        
        for (int i = 0; i < 10; i++)
        {
            EnemyNames[i] = namesList[RandNumList[i]];
        }
    }

    public void CalculateStats()
    {
        PlayerName = PlayerPrefs.GetString("PlayerName", "Player");
        PlayerKills = FindObjectOfType<SpawnEnemiesController>().enemiesKilled;
        for (int i = 0; i < 10; i++)
        {
            // Opponent kill counts are the same shuffled numbers used for names, so they are
            // distinct values from 1 to 15.
            EnemyKills[i] = RandNumList[i];
        }
        for (int i = 0; i < 9; i++)
        {
            killCount.Add(EnemyKills[i]);
        }
        killCount.Add(PlayerKills);
        killCount.Sort();
        bool pass= false;
        int rank = 1;
        // Walks the ascending list from the top down, so rank 1 is the highest count. For example,
        // counts of 14, 12 and 10 with the player on 10 put the player third.
        for (int i = 9; i >= 0; i--)
        {
            row = Instantiate(RankingRow, ParentObj.transform.position, Quaternion.identity);
            row.transform.parent = ParentObj.transform;
            
            // The player's row is the first one from the top whose count equals PlayerKills, so a
            // tie puts the player above the opponent. The pass flag keeps a second equal value
            // from being highlighted.
            if (killCount[i] == PlayerKills&& !pass)
            {
                row.GetComponent<Rankings>().num.text = rank.ToString();
                row.GetComponent<Rankings>().num.color = Color.yellow;
                row.GetComponent<Rankings>().name.text =PlayerName; 
                row.GetComponent<Rankings>().name.color = Color.yellow;
                row.GetComponent<Rankings>().kills.text = killCount[i].ToString();
                row.GetComponent<Rankings>().kills.color = Color.yellow;
                row.GetComponent<Rankings>().reward.text = (killCount[i] *100).ToString();
                row.GetComponent<Rankings>().reward.color = Color.yellow;
                playerRank = rank;
                pass = true;

            }
            else
            {
                row.GetComponent<Rankings>().num.text = rank.ToString();
                // Names are picked by row position i, not by which opponent had that count.
                row.GetComponent<Rankings>().name.text = EnemyNames[i];
                row.GetComponent<Rankings>().kills.text = killCount[i].ToString();
                row.GetComponent<Rankings>().reward.text = (killCount[i] *100).ToString();
                // Only opponent rows get a random flag. The player row keeps whatever the prefab
                // shows.
                row.GetComponent<Rankings>().flag.sprite = Flags[Random.Range(0, Flags.Length)];
                
            }
            rank++;
          
        }
    }
    /// <summary>
    /// Builds the list 1 to max and moves out one random entry per round, so RandNumList gains
    /// every value exactly once in random order. For example, max 15 gives 15 distinct values.
    /// </summary>
    private void GenerateRandomNumList(int max)
    {
        List<int> numbers = new List<int>();
        for(int i = 1; i < max + 1;i++)
        {
            numbers.Add(i);
        }
        while(numbers.Count > 0)
        {
            int index = Random.Range(0, numbers.Count);
            int value = numbers[index];
            numbers.RemoveAt(index);
            RandNumList.Add(value);
        }
    }
    public void ShowWeaponName(string text)
    {
        WeaponTextObj.SetActive(true);
        WeaponTextObj.GetComponent<Text>().text = "You picked " + text;
        Invoke("HideWeaponName", 3);
    }
    void HideWeaponName()
    {
        WeaponTextObj.SetActive(false);
    }
    public void DoubleReward()
    {
        if (AdsManager.Instance)
        {
            if (AdsManager.Instance.HasRewardedVideo())
            {
                // Removing before adding keeps repeated taps from attaching the handler more than
                // once.
                AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
                // Passes cash, the amount CompleteGame computed, as the reward value.
                AdsManager.Instance.ShowRewardedVideo(RewardType.DoubleReward, cash);
            }
            else {
                // With no rewarded video ready, a notice shows for two seconds.
                noVideoEffect.SetActive(true);
                Invoke("DisableEffect", 2f);
            }
        }
    }
    void DisableEffect()
    {
        noVideoEffect.SetActive(false);
    }
    private void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        // Only a finished DoubleReward video pays. It adds cash a second time beside what
        // CompleteGame saves, so the total is cash*2.
        if (_rewardType == RewardType.DoubleReward && _result == RewardVideoResults.Completed)
        {
            int reward = PlayerPrefs.GetInt("Dollars", 0);
            reward += cash;
            PlayerPrefs.SetInt("Dollars",reward);

            rewardCollected.text = (cash*2).ToString();
            if(AdsManager.Instance)
            AdsManager.Instance.SetEvent("RewardDoubledByWatchingVideo");
        }
            
        // Detaches after every result, paid or not, so the next DoubleReward call attaches it
        // again.
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }
    void OnDestroy()
    {
        // A video closed before its reward leaves the handler on the kept AdsManager.
        if (AdsManager.Instance)
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }

    /// <summary>
    /// Each call adds one flag and shows the new count.
    /// </summary>
    public void UpdateFlagText()
    {
        flags++;
        flagsText.text = flags.ToString();
        
    }
  

   
}
