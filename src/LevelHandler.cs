/*
 * Tracks kills for one level and releases enemies in waves. Each kill reported through
 * UpdateEnemyKillCount updates the UI counter and completes the game at totalEnemies. Once a wave
 * reaches its kill count, the next EnemyWaves object is activated 1.5 s later. On boss levels a
 * message and an alert sound appear when one enemy remains.
 */
using UnityEngine;
using System.Collections;

public class LevelHandler : MonoBehaviour
{
    public int totalEnemies;
    int killedEnemies = 0;
    public GameObject[] EnemyWaves;
    public int[] WavesIndex;

    int currentWave = 0;
    int enemyKilledInWave = 0;


    public bool isBossLevel = false;

    void Start()
    {
        generateNextWave();
    }

    public void UpdateEnemyKillCount()
    {
        killedEnemies++;
        UIController.Instance.UpdateEnemiesCounter(killedEnemies, totalEnemies);
        if (killedEnemies >= totalEnemies)
        {
            StartCoroutine(UIController.Instance.CompleteGame());
        }

        enemyKilledInWave++;
        // WavesIndex gives the kills needed per wave and must cover every wave; with {3,5}, wave 1
        // opens after the third kill and the final wave never advances.
        if (enemyKilledInWave == WavesIndex[currentWave])
        {
            if (currentWave + 1 < EnemyWaves.Length)
            {
                enemyKilledInWave = 0;
                currentWave++;
                Invoke("generateNextWave", 1.5f);
            }
        }

        // For example, with 10 enemies the boss message fires on the ninth kill and hides after 5
        // s.
        if (isBossLevel && killedEnemies == totalEnemies - 1)
        {
            UIController.Instance.bossMessage.SetActive(true);
            StopCoroutine(BossAlertSound());
            StartCoroutine(BossAlertSound());
            Invoke("HideBossMessage", 5f);
        }
    }

    IEnumerator BossAlertSound()
    {
        yield return new WaitForSeconds(1f);
        GameController.Instance.GetComponent<AudioSource>().PlayOneShot(GameController.Instance.bossAlert);
    }
    void HideBossMessage()
    {
        UIController.Instance.bossMessage.SetActive(false);
    }


    void generateNextWave()
    {
        EnemyWaves[currentWave].SetActive(true);
    }
}
