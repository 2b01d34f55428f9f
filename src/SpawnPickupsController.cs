/*
 * Spawns the level's pickups from the crates the player has unlocked, then adds health pickups
 * over time. Start counts the unlock flags stored in PlayerPrefs. SetTotalPickupFactor turns that
 * count into a factor, and SetPickups packs the unlocked crates' item arrays into the front of
 * openCrates before placing twelve random items. The count must be final before the factor is set,
 * and both must be ready before items are chosen. A repeating timer then adds health pickups and
 * stops itself after ten.
 */
using UnityEngine;

public class SpawnPickupsController : MonoBehaviour
{
    public Transform[] spawnPoints;
    /// <summary>
    /// Set from the unlock count as 12, 6, 4 or 3, which is twelve divided by the count. It stays 0
    /// when nothing is unlocked, and SetPickups then places nothing.
    /// </summary>
    int factor;
    int TotalcratesUnlocked;
    public bool crate0Unlocked;
    public bool crate1Unlocked;
    public bool crate2Unlocked;
    public bool crate3Unlocked;
    public GameObject[] crate0PickupItems;
    public GameObject[] crate1PickupItems;
    public GameObject[] crate2PickupItems;
    public GameObject[] crate3PickupItems;
    /// <summary>
    /// SetPickups fills this from index 0 upward, so it needs at least as many entries as there are
    /// unlocked crates. The spawn branches read slots 0 to count minus one.
    /// </summary>
    public OpenCrates[] openCrates;
    /// <summary>
    /// Marks a crate as already copied into openCrates, so each pass of the SetPickups loop takes
    /// the next unlocked crate instead of the same one again.
    /// </summary>
    bool crate0isLoaded, crate1isLoaded, crate2isLoaded, crate3isLoaded;
    public GameObject healthPickup;
    public Transform[] healthPoints;
    public float spawnHealthRate;
    int count;
    int rand;

    /// <summary>
    /// Serializable so the Inspector can edit openCrates as an array of item arrays, one per crate
    /// slot.
    /// </summary>
    [System.Serializable]
    public class OpenCrates
    {
        public GameObject[] crate;
    }
    void Start()
    {
        if (PlayerPrefs.GetInt("Crate0Unlocked", 0) == 1)
        {
            TotalcratesUnlocked++;
            crate0Unlocked = true;
        }
        if (PlayerPrefs.GetInt("Crate1Unlocked", 0) == 1)
        {
            TotalcratesUnlocked++;
            crate1Unlocked = true;
        }
        if(PlayerPrefs.GetInt("Crate2Unlocked", 0) == 1)
        {
            TotalcratesUnlocked++;
            crate2Unlocked = true;
        }
        if (PlayerPrefs.GetInt("Crate3Unlocked", 0) == 1)
        {
            TotalcratesUnlocked++;
            crate3Unlocked = true;
        }
        SetTotalPickupFactor();
        SetPickups();

        // The first health pickup comes 20 seconds after Start, then one every spawnHealthRate
        // seconds until SpawnHealthPickup cancels the timer.
        InvokeRepeating("SpawnHealthPickup", 20, spawnHealthRate);
    }
    void SetTotalPickupFactor()
    {
        if(TotalcratesUnlocked == 1)
        {
            factor = 12;
        }
        else if(TotalcratesUnlocked == 2)
        {
            factor = 6;
        }
        else if(TotalcratesUnlocked == 3)
        {
            factor = 4;
        }
        else if(TotalcratesUnlocked == 4)
        {
            factor = 3;
        }
    }
    void SetPickups()
    {
        // Runs once per unlocked crate. Each pass loads the lowest-numbered unlocked crate that is
        // not loaded yet into openCrates[i], so the split below reads the unlocked crates in order.
        for(int i = 0; i < TotalcratesUnlocked; i++)
        {
            if(crate0Unlocked && !crate0isLoaded)
            {
                openCrates[i].crate = crate0PickupItems;
                crate0isLoaded = true;
            }
            else if(crate1Unlocked && !crate1isLoaded)
            {
                openCrates[i].crate = crate1PickupItems;
                crate1isLoaded = true;
            }
            else if(crate2Unlocked && !crate2isLoaded)
            {
                openCrates[i].crate = crate2PickupItems;
                crate2isLoaded = true;
            }
            else if(crate3Unlocked && !crate3isLoaded)
            {
                openCrates[i].crate = crate3PickupItems;
                crate3isLoaded = true;
            }
        }
        if(factor == 12)
        {
            int rand;
            for (int i = 0; i < factor; i++)
            {
                // Random.Range with ints excludes the upper bound, so rand is 0 to 4 and is used
                // directly as the item index. Each crate array needs at least five items.
                rand = Random.Range(0, 5);
                // With one crate, all twelve points draw from openCrates[0], so spawnPoints needs
                // twelve entries.
                GameObject CratePickup = Instantiate(openCrates[0].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                CratePickup.SetActive(true);
            }
        }
        else if(factor == 6)
        {
            int rand;
            for (int i = 0; i < 12; i++)
            {
                rand = Random.Range(0, 5);
                // Even rolls 0, 2 and 4 take slot 0 and odd rolls 1 and 3 take slot 1, so slot 1
                // only ever gives items 1 and 3.
                if(rand % 2 == 0)
                {
                    GameObject CratePickup = Instantiate(openCrates[0].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                    CratePickup.SetActive(true);
                }
                else
                {
                    GameObject CratePickup = Instantiate(openCrates[1].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                    CratePickup.SetActive(true);
                }
            }
        }
        else if (factor == 4)
        {
            int rand;
            for (int i = 0; i < 12; i++)
            {
                rand = Random.Range(0, 5);
                // Rolls 0 and 3 go to slot 0, rolls 1 and 4 go to slot 1, and roll 2 goes to slot
                // 2.
                if (rand % 3 == 0)
                {
                    GameObject CratePickup = Instantiate(openCrates[0].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                    CratePickup.SetActive(true);
                }
                else if (rand % 3 == 1)
                {
                    GameObject CratePickup = Instantiate(openCrates[1].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                    CratePickup.SetActive(true);
                }
                else if (rand % 3 == 2)
                {
                    GameObject CratePickup = Instantiate(openCrates[2].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                    CratePickup.SetActive(true);
                }
            }
        }
        else if (factor == 3)
        {
            int rand;
            for (int i = 0; i < 12; i++)
            {
                rand = Random.Range(0, 5);
                // Rolls 0 and 4 go to slot 0, and rolls 1, 2 and 3 go to slots 1, 2 and 3, so each
                // of those slots gives just one item index.
                if (rand % 4 == 0)
                {
                    GameObject CratePickup = Instantiate(openCrates[0].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                    CratePickup.SetActive(true);
                }
                else if (rand % 4 == 1)
                {
                    GameObject CratePickup = Instantiate(openCrates[1].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                    CratePickup.SetActive(true);
                }
                else if (rand % 4 == 2)
                {
                    GameObject CratePickup = Instantiate(openCrates[2].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                    CratePickup.SetActive(true);
                }
                else if (rand % 4 == 3)
                {
                    GameObject CratePickup = Instantiate(openCrates[3].crate[rand].gameObject, spawnPoints[i].position, Quaternion.identity);
                    CratePickup.SetActive(true);
                }
            }
        }
    }
    void SpawnHealthPickup()
    {
        // The first ten calls each place a health pickup at a random health point. The eleventh
        // call cancels the repeating timer instead.
        if(count < 10)
        {
            Instantiate(healthPickup, healthPoints[Random.Range(0, healthPoints.Length)].position, Quaternion.identity);
            count++;
        }
        else
        {
            CancelInvoke("SpawnHealthPickup");
        }
        
    }
}
