/*
 * Spawns enemies on a timer at shuffled spawn points. Start shuffles the spawn-point indices once
 * into RandNumList and calls SpawnEnemies every spawnTime after 5 s. Each call places a random
 * enemy prefab at the next point in the shuffled order, but only while fewer than
 * maxEnemiesInScene are counted and fewer than totalEnemies have spawned. The game completes once
 * enemiesKilled reaches totalEnemies. ShowEnemyKillUi shows a kill banner for 3 s.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpawnEnemiesController : MonoBehaviour
{

    public GameObject[] enemies;
    public Transform[] spawnPoints;

    /// <summary>
    /// Counts spawned enemies in the scene; this class only increments it, so it drops only if
    /// other code lowers it.
    /// </summary>
    public int currentEnemies;


    public int enemiesKilled = 0;
    [SerializeField]
    int totalEnemies;
    [SerializeField]
    int maxEnemiesInScene;
    [SerializeField]
    float spawnTime;

    int Rand;
    int count = 0;


    List<int> RandNumList = new List<int>();
    int enemiesSpawned = 0;



    public GameObject EnemyKillUi;
    public GameObject fpsPlayer;
    public Text enemyNameText;
    public Image gunImage;
    public Image flagImg;

    void Start()
    {
        UIController.Instance.UpdateEnemiesCounter(enemiesKilled, totalEnemies);

        GenerateRandomNumList(spawnPoints.Length - 1);

        InvokeRepeating("SpawnEnemies", 5f, spawnTime);
    }

    /// <summary>
    /// max is the last index, so max + 1 numbers are drawn one at a time without repeats; with 3
    /// points the list becomes an ordering such as 2, 0, 1.
    /// </summary>
    void GenerateRandomNumList(int max)
    {
        List<int> numbers = new List<int>();
        for (int i = 0; i < max + 1; i++)
        {
            numbers.Add(i);
        }
        while (numbers.Count > 0)
        {
            int index = Random.Range(0, numbers.Count);
            int value = numbers[index];
            numbers.RemoveAt(index);
            RandNumList.Add(value);
        }
    }
    void SpawnEnemies()
    {
        // Checked before the spawn limits, so completion fires on the first tick after the last
        // kill, and CancelInvoke stops further calls.
        if (enemiesKilled >= totalEnemies)
        {
            CancelInvoke("SpawnEnemies");
            StartCoroutine(UIController.Instance.CompleteGame());
            return;
        }

        if (enemiesSpawned >= totalEnemies)
            return;
        // After the last shuffled point the same order is reused from the start.
        if (count >= RandNumList.Count)
        {
            count = 0;
        }
        // Picked before the checks; if the scene is full the choice is discarded and count does
        // not advance.
        int enemyToIns = Random.Range(0, enemies.Length);
        if (count < totalEnemies)
        {
            if (currentEnemies < maxEnemiesInScene)
            {
                Instantiate(enemies[enemyToIns], spawnPoints[RandNumList[count]].position, Quaternion.identity);
                currentEnemies++;
                enemiesSpawned++;
                count++;
            }
            else
            {
                return;
            }
        }
    }

    public void UpdateKillCount()
    {
        UIController.Instance.UpdateEnemiesCounter(enemiesKilled, totalEnemies);
    }

    public void ShowEnemyKillUi(string enemyName, int gunIndex, Sprite flag)
    {
        enemyNameText.text = enemyName;
        // Only these three names get a colour; any other name keeps whatever colour was set last.
        if (enemyName == "logan")
        {
            enemyNameText.color = Color.red;
        }
        else if (enemyName == "xavier")
        {
            enemyNameText.color = Color.magenta;
        }
        else if (enemyName == "katniss")
        {
            enemyNameText.color = Color.green;
        }

        // gunIndex indexes the weaponsprites of the weaponselector on fpsPlayer.
        gunImage.sprite = fpsPlayer.GetComponent<weaponselector>().weaponsprites[gunIndex];
        flagImg.sprite = flag;

        EnemyKillUi.SetActive(true);
        Invoke("HideEnemyKillUi", 3f);

    }
    void HideEnemyKillUi()
    {
        EnemyKillUi.SetActive(false);
    }
}
