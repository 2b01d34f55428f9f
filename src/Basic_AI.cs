/*
 * Drives one enemy that, once alerted, switches between running to its next waypoint and standing
 * still to shoot bullets at the player target. It also handles its death and, for a boss, the
 * timed escape that ends the level. Awake caches components and copies waypoint positions, and
 * Start activates and alerts the enemy. Update then runs the loop on timers: changePositionTimer
 * triggers GoToFiringPosition, arriving within 0.05 units enables firing, and the first shot
 * schedules SetStatus to allow running again. TakeDamage lowers health and hands off to
 * EnemyDeath, while a boss ignores damage and instead leaves after bossEscapeRate seconds.
 */
using Belderix;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

using Firebase.Analytics;

public class Basic_AI : MonoBehaviour
{
    private NavMeshAgent agent;
    private Animator anim;
    private CapsuleCollider enemyCollider;
    private AudioSource fireAudio;
    private AudioSource deadAudio;

    /// <summary>
    /// A boss takes no damage, needs a third AudioSource for screams, and returns to its spawn
    /// point instead of patrolling waypoints.
    /// </summary>
    public bool isBoss;
    public string name;
    public Text nameText;
    public Image flagImg;

    [Range(10, 200)]
    public float health;
    [Range(0, 10)]
    public float damageToPlayer;

    [Range(2, 10)]
    public float runningSpeed;
    [Range(1, 5)]
    public float walkingSpeed;
    [Range(10, 50)]
    public float alertDistance;
    public OffMeshLinkMoveMethod jumpMethod = OffMeshLinkMoveMethod.Teleport;

    /// <summary>
    /// Public so Detector can read it; once true it stays true, because SetEnemyAlertStatus returns
    /// early when the enemy is already alerted.
    /// </summary>
    public bool isAlerted;
    /// <summary>
    /// Set only by SetEnemyBehaviour; until then Update skips the whole combat loop.
    /// </summary>
    private bool isActive;
    private bool isDead;
    /// <summary>
    /// canRun and canFire alternate: Update sets canFire and clears canRun on arrival, and
    /// SetStatus does the reverse.
    /// </summary>
    private bool canFire;
    /// <summary>
    /// Cleared when the boss escape starts, which also makes getNextPoint send the boss back to
    /// bossPos.
    /// </summary>
    public bool canEscape;
    private bool canRun = true;
    private bool isFirstFire = true;

    private float fireTimer;
    private float changePositionTimer;
    private float changeWalkPosTimer;
    private float bossEscapeTimer;

    [Range(0.1f, 100f)]
    public float bossEscapeRate;

    [Range(2f, 20f)]
    public float changeWalkingPositionRate;

    [Range(0.1f, 2f)]
    public float fireRate;

    [Range(5, 10)]
    public float randomWalkPositionRadius;

    [Range(0, 20)]
    public float changePositionRate;

    public Transform eyePoint;
    public GameObject enemyGun;
    public GameObject muzzle;
    public GameObject bullet;
    public AudioClip fireSound;

    public GameObject deadReplacement;
    public AudioClip deadSound;
    public GameObject deadParticles;
    public float destroyTime;

    public weaponselector fpsPlayer;
    public Transform playerTarget;
    public int currentIndex;
    public Transform[] Waypoints;
    [HideInInspector]
    public Vector3[] CurrentWaypoints;

    /// <summary>
    /// Spawn position, used as the boss's destination.
    /// </summary>
    Vector3 bossPos;
    Vector3 fireDir;
    RaycastHit hit;
    Collider[] col;
    public GameObject[] jumpPoints;

    int index;
    public AudioClip[] bossSounds;
    AudioSource bossAudioSource;
    int nextPoint;
    float distance;
    float findNearestJumpRate;
    public Transform firstFiringPos;
    public bool isDummy;

    Transform deadBody;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.autoTraverseOffMeshLink = false;
        // The AudioSource order on the object matters: index 0 plays shots, index 1 is the death
        // source, and index 2 plays boss screams.
        fireAudio = GetComponents<AudioSource>()[0];
        deadAudio = GetComponents<AudioSource>()[1];

        if (isBoss)
        {
            bossAudioSource = GetComponents<AudioSource>()[2];
        }

        playerTarget = GameObject.FindGameObjectWithTag("PlayerTarget").transform;
        // Replaces whatever jumpMethod was chosen in the Inspector.
        jumpMethod = OffMeshLinkMoveMethod.Parabola;
        anim = GetComponent<Animator>();
        fpsPlayer = FindObjectOfType<weaponselector>();
        CurrentWaypoints = new Vector3[Waypoints.Length];

        for (var i = 0; i < Waypoints.Length; i++)
            CurrentWaypoints[i] = Waypoints[i].position;

        bossPos = transform.position;
    }

    void Start()
    {
        col = this.GetComponentsInChildren<Collider>();
        findNearestJumpRate = changePositionRate - 2;
        jumpPoints = GameObject.FindGameObjectsWithTag("OffMesh");
        // Alerts the enemy at once, so Update starts moving and firing without waiting for the
        // player to come within alertDistance.
        SetEnemyBehaviour();
        // After two seconds this also resets changePositionRate to 5, overriding the Inspector
        // value.
        this.Invoke("AddIndicators", 2f);

        if (isBoss)
            InvokeRepeating(nameof(PlayBossSounds), 8f, 4); // Repeating Screams in given rate
    }

    void PlayBossSounds()
    {
        bossAudioSource.PlayOneShot(bossSounds[Random.Range(0, bossSounds.Length)]); // Boss Sounds during Boss Fight
    }

    void AddIndicators()
    {
        if (Greyman.OffScreenIndicator.Instance)
            Greyman.OffScreenIndicator.Instance.AddIndicator(transform, 0);

        changePositionRate = 5.0f;
    }

    /// <summary>
    /// A boss that is not escaping heads back to its spawn point and stops its screams; any other
    /// enemy advances to the next waypoint in order.
    /// </summary>
    public void getNextPoint()
    {
        // For boss levels
        if (isBoss == true && canEscape == false)
        {
            CancelInvoke(nameof(PlayBossSounds));
            agent.SetDestination(bossPos);
            return;
        }

        // For Normal Levels
        currentIndex++;

        // With three waypoints, index 2 advances to 3, wraps to 0, and the agent heads for the
        // first point again.
        if (currentIndex >= CurrentWaypoints.Length)
            currentIndex = 0;

        nextPoint = currentIndex;
        agent.SetDestination(CurrentWaypoints[nextPoint]);
    }

    void SetEnemyTarget()
    {
        if (playerTarget != null)
            CheckPlayerDistance();
    }

    void CheckPlayerDistance()
    {
        if (isDead || isAlerted) { 
            return;
        }

        if (isAlerted == false)
        {
            distance = Vector3.Distance(transform.position, playerTarget.position);

            if (distance < alertDistance)
            {
                SetEnemyAlertStatus(true);
            }
        }
    }

    void SetEnemyBehaviour()
    {
        agent.enabled = true;
        foreach (Collider collider in col)
        {
            collider.enabled = true;
        }

        isActive = true;
        SetEnemyAlertStatus(true);
    }

    public void SetEnemyAlertStatus(bool status)
    {
        // Because of this early return, a call with false after alerting changes nothing.
        if (isAlerted)
            return;

        // Falls back to any PlayerTarget component if the tagged object found in Awake is missing.
        if (playerTarget == null)
            playerTarget = FindObjectOfType<PlayerTarget>().transform;

        anim.SetBool("Alerted", status);

        if (status == true)
        {
            isAlerted = true;
        }
        else
        {
            isAlerted = false;
        }
    }

    void Update()
    {
        if (isDead)
            return;

        // All three timers only advance while the enemy is alerted and active.
        if (isAlerted && isActive)
        {
            changePositionTimer += Time.deltaTime;
            fireTimer += Time.deltaTime;
            bossEscapeTimer += Time.deltaTime;

            if (playerTarget)
                fireDir = playerTarget.transform.position - transform.position;

            // bossEscapeTimer counts from the start of the alert, so with bossEscapeRate 60 the
            // boss leaves a minute in, and the level completion UI follows seven seconds later.
            if (bossEscapeTimer >= bossEscapeRate && canEscape == true)
            {
                canEscape = false;
                GoToFiringPosition();
                Invoke(nameof(BossLevelComplete), 7f);
                // Skips moving and firing for this frame.
                return;
            }

            if (canRun == true)
            {
                // changePositionTimer keeps growing while the enemy stands and fires, so when
                // SetStatus re-enables running the timer is usually already past the rate and the
                // enemy moves on the next frame.
                if (changePositionTimer >= changePositionRate)
                {
                    Debug.Log("Getting Position");
                    changePositionTimer = 0.0f;
                    GoToFiringPosition();
                }
            }

            if (canRun == true)
            {
                // This is the plain distance to the current waypoint; within 0.05 units the enemy
                // counts as arrived.
                if (Mathf.Sqrt((transform.position - CurrentWaypoints[currentIndex]).sqrMagnitude) <= 0.05f)
                {
                    Debug.Log("Reached Position");
                    canFire = true;
                    canRun = false;
                }
            }

            if (canFire == true)
            {
                if (fireTimer >= fireRate)
                {
                    Debug.Log("Firing");
                    fireTimer = 0.0f;
                    Fire();
                }
            }
        }
    }

    /// <summary>
    /// Sets the next standing time to 10 seconds for regular enemies or 5 for a boss, then starts a
    /// run to the next point.
    /// </summary>
    void GoToFiringPosition()
    {
        if (!isBoss)
            changePositionRate = 10;
        else
            changePositionRate = 5;

        SetAnimation("run");
        canFire = false;
        agent.isStopped = false;
        agent.speed = runningSpeed;
        agent.updateRotation = true;
        getNextPoint();
    }

    void Fire()
    {
        int ran = Random.Range(0, 2);
        if (ran == 0)
        {
            SetAnimation("fire1");
        }
        else
        {
            SetAnimation("fire2");
        }

        isFirstFire = false;
        // Keeps the enemy standing while it shoots; GoToFiringPosition clears this again.
        agent.isStopped = true;

        // Uses the full offset including height, so the enemy tilts when the player is above or
        // below it.
        transform.rotation = Quaternion.LookRotation(fireDir);

        GameObject clone = Instantiate(bullet, muzzle.transform.position, muzzle.transform.rotation);
        // The bullet is given the player target, the enemy name and damageToPlayer, and keeps them
        // after it is spawned.
        clone.GetComponent<EffectSettings>().Target = playerTarget.gameObject;
        clone.GetComponentInChildren<DamagePlayer>().enemyName = name;
        clone.GetComponentInChildren<DamagePlayer>().damage = damageToPlayer;

        if (fireAudio)
            fireAudio.PlayOneShot(fireSound);

        // Only one SetStatus is pending per firing phase; otherwise every shot at fireRate would
        // queue another. With changePositionRate 10 the enemy fires for ten seconds before it may
        // run again.
        if (oneTime == true)
        {
            Invoke("SetStatus", changePositionRate);
            oneTime = false;
        }
    }

    bool oneTime = true;
    /// <summary>
    /// Ends the firing phase and reopens the oneTime gate for the next one.
    /// </summary>
    void SetStatus()
    {
        canFire = false;
        canRun = true;
        oneTime = true;
    }

    void DeadSound()
    {
        GameController.Instance.PlayDeadSound();
    }

    public void TakeDamage(float damage, bool isHeadshot)
    {
        if (isDead == true)
            return;

        // Bosses cannot be killed; their fight ends through the escape timer instead.
        if (isBoss == true)
            return;

        SetEnemyAlertStatus(true);
        // With health 100, three hits of 40 leave 60, then 20, then -20, and the third hit
        // triggers death.
        health -= damage;

        if (health <= 0)
        {
            if (!isDummy)
                Invoke("DeadSound", 0.5f);

            canFire = false;
            EnemyDeath(isHeadshot);
        }
    }

    void EnemyDeath(bool isHeadshot)
    {
        // Dummies count toward the tutorial instead of stats. Non-dummy kills go to the
        // SpawnEnemiesController when the scene has one, else to its LevelHandler.
        if (!isDummy)
        {
            // Kills are credited before the enemy is marked dead, and a kill with no spawner
            // requires a LevelHandler in the scene.
            UpdateAchievementAndStats(isHeadshot);

            SpawnEnemiesController spawner = FindObjectOfType<SpawnEnemiesController>();
            if (spawner)
            {
                spawner.enemiesKilled++;
                spawner.currentEnemies--;
                spawner.UpdateKillCount();
                spawner.ShowEnemyKillUi(name, fpsPlayer.currentweapon, flagImg.sprite);
            }
            else
            {
                LevelHandler levelHandler = FindObjectOfType<LevelHandler>();
                levelHandler.UpdateEnemyKillCount();
            }
        }
        else
        {
            FindObjectOfType<TutorialManager>().ActiveStep4();
            FindObjectOfType<TutorialManager>().ActiveStep6();
        }

        // From here on, Update and TakeDamage return immediately.
        isDead = true;

        // Disabling every child collider stops further hits from registering on the body.
        foreach (Collider collider in col)
        {
            collider.enabled = false;
        }

        Instantiate(deadParticles, eyePoint.position, Quaternion.identity);

        if (Greyman.OffScreenIndicator.Instance)
            Greyman.OffScreenIndicator.Instance.RemoveIndicator(transform);

        if (agent.speed != 0)
        {
            agent.speed = 0;
            // isStopped is set only while the agent is active and enabled.
            if (agent.isActiveAndEnabled)
                agent.isStopped = true;
        }

        if (enemyGun)
        {
            // Detaching the gun and giving it a rigidbody and convex collider lets it drop with
            // physics.
            enemyGun.transform.parent = null;
            enemyGun.AddComponent<Rigidbody>();
            enemyGun.AddComponent<MeshCollider>().convex = true;
            enemyGun.GetComponent<Rigidbody>().AddForce(Vector3.forward * 0.5f, ForceMode.Impulse);
        }

        if (deadReplacement)
        {
            GameObject clone = Instantiate(deadReplacement, transform.position, transform.rotation);
            deadBody = clone.transform;

            Rigidbody[] rigidbody = deadBody.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody rigid in rigidbody)
            {
                // Only the spine bone of the ragdoll is pushed, with an impulse of 10 directed
                // away from the player.
                if (rigid.transform.name == "mixamorig:Spine")
                {
                    rigid.AddForce(((transform.position - playerTarget.position).normalized * 10), ForceMode.Impulse);
                }
            }

            // This enemy is hidden only when a dead replacement exists; the ragdoll and the
            // dropped gun are destroyed after destroyTime seconds.
            gameObject.SetActive(false);
            Destroy(clone, destroyTime);
            Destroy(enemyGun, destroyTime);
        }
    }

    /// <summary>
    /// Maps a state name to the animator's State_ID and AnimType floats. Walk and run share
    /// State_ID 2 and differ only in AnimType, some cases leave AnimType unchanged, and an unknown
    /// name changes nothing.
    /// </summary>
    void SetAnimation(string name)
    {
        switch (name)
        {
            case "born":
                anim.SetFloat("State_ID", 0);
                break;
            case "idle":
                anim.SetFloat("State_ID", 1);
                break;
            case "walk":
                anim.SetFloat("State_ID", 2);
                break;

            case "fire1":
                anim.SetFloat("State_ID", 3);
                anim.SetFloat("AnimType", 1);
                break;

            case "fire2":
                anim.SetFloat("State_ID", 4);
                anim.SetFloat("AnimType", 1);
                break;

            case "run":
                anim.SetFloat("State_ID", 2);
                anim.SetFloat("AnimType", 2);
                break;

            case "jump":
                anim.SetFloat("State_ID", 5);
                anim.SetFloat("AnimType", 1);
                break;

            case "jumpIdle":
                anim.SetFloat("State_ID", 4);
                break;
        }
    }

    // UpdateAchievements
    void UpdateAchievementAndStats(bool isHeadshot)
    {
        if (AdsManager.Instance)
        {
            if (isHeadshot)
            {
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.GlassEye, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.HeadHunter, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.MarksMan, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.SharpShooter, 1);
                AdsManager.Instance.saveData.UpdateStatistics(Belderix.Statistics.Type.HeadShots, 1); // update HeadShot stats
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.Assault, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.ShockTrooper, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.ProfessionalKiller, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.LoneWolf, 1);
                AdsManager.Instance.saveData.UpdateStatistics(Belderix.Statistics.Type.EnemyKills, 1); // update EnemyKill through headshot stats
            }
            else
            {
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.Assault, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.ShockTrooper, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.ProfessionalKiller, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.LoneWolf, 1);
                AdsManager.Instance.saveData.UpdateStatistics(Belderix.Statistics.Type.EnemyKills, 1); // update EnemyKill stats
            }
        }
    }

    

    /// <summary>
    /// Fades the screen in and shows the boss UI, then finishes the level four seconds later.
    /// </summary>
    void BossLevelComplete()
    {
        UIController.Instance.fadeImg.GetComponent<FadeInController>().enabled = true;
        UIController.Instance.bossUI.SetActive(true);
        Invoke("LevelCompleted", 4f);
    }

    void LevelCompleted()
    {
        UIController.Instance.bossUI.SetActive(false);
        UIController.Instance.HUD.SetActive(false);
        UIController.Instance.fadeImg.GetComponent<FadeOutController>().enabled = true;
        // The coroutine runs on this enemy, which stays active because a boss never dies.
        StartCoroutine(UIController.Instance.CompleteGame());
    }

    public enum OffMeshLinkMoveMethod
    {
        Teleport,
        NormalSpeed,
        Parabola
    }
}
