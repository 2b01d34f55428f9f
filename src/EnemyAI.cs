/*
 * Drives a NavMesh enemy that patrols waypoints, switches to combat once alerted by its detector
 * or by damage, shoots the player by raycast on a timer, and swaps itself for a ragdoll on death.
 * Start caches the agent and animator, snapshots the waypoint positions and configures the child
 * HitPoint detector. FixedUpdate then picks one helper each physics step (doIdle, doWalkNormal,
 * doRun, RunCustom or doFire); each helper sets the agent speed and blends the animator's State_ID
 * float. The canFire flag is shared: movement helpers clear it, doFire sets it, and the firing
 * block in FixedUpdate shoots only while it is set.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(RemoveBody))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class EnemyAI : MonoBehaviour
{
    public enum Movement
    {
        IDLE,
        WALKER,
        OTHER,
    };
    public enum AlertBehaviour
    {
        FOLLOWER,
        CROUCHER,
        CHANGE_POSITIONS,
        OTHER,
    };
    public enum EnemyType
    {
        normal,
        giant
    };
    public enum StateOfEnemy
    {
        IDLE,
        IDLE_AIM,
        WALKING,
        RUNNING,
        CROUCHING,
        FIRING,
    };
    /// <summary>
    /// With giant, each shot spawns giantFire at the muzzle; with normal, each shot toggles the
    /// Muzzle object off and on.
    /// </summary>
    public EnemyType enemyType = EnemyType.normal;
    public GameObject giantFire;
    private Animator Anim;
    private UnityEngine.AI.NavMeshAgent Agent;
    /// <summary>
    /// WALKER runs the patrol and alert logic in FixedUpdate. Any other value uses only the
    /// follower branch at the end of FixedUpdate.
    /// </summary>
    public Movement BasicBehavior = Movement.WALKER;
    /// <summary>
    /// When set, Start calls AlertNow after alertDelayedTime seconds.
    /// </summary>
    public bool AlertDelayed;
    public float alertDelayedTime = 2.0f;
    public bool Alerted;
    public bool Dead;


    public AlertBehaviour AlertMotions = AlertBehaviour.FOLLOWER;

    //Detector Region
    public GameObject Detector;
    public bool canDetectPlayer = true;
    public bool canAlertOther = true;
    public float DetectorRange = 2.0f;
    /// <summary>
    /// Time spent standing at the current point, compared against StayTime. FixedUpdate holds it at
    /// zero while the agent is still travelling to a waypoint.
    /// </summary>
    private float moveTime;
    [Header("\t Walker && Runner")]
    public float walkSpeed = 2.0f;
    public float runSpeed = 2.0f;
    /// <summary>
    /// State_ID value that doIdle blends the animator toward.
    /// </summary>
    public int idleID;
    public float StayTime = 3.0f;
    public float StayTimeAlert = 2.0f;
    public float FireDistance = 5.0f;
    public float speedOfLook = 120.0f;
    /// <summary>
    /// Each call moves State_ID by Time.smoothDeltaTime times this value, so a larger value makes
    /// animation state changes faster.
    /// </summary>
    public float speedOfChangeState = 0.5f;
    public bool randomizePoints;
    /// <summary>
    /// Start sends the agent to CurrentWaypoints[currentIndex], so this must be a valid index into
    /// Waypoints.
    /// </summary>
    public int currentIndex;
    public Transform[] Waypoints;
    private LayerMask raymask = 1 << 13;
    [HideInInspector]
    public Vector3[] CurrentWaypoints;
    /// <summary>
    /// If this is still null while alerted, FixedUpdate looks it up by the "Player" tag.
    /// </summary>
    public Transform PlayerTaregt;
    public GameObject deadReplacement;
    private Transform dead;
    private RemoveBody RemoveBodyComponent;
    private Vector3 attackerPos2;
    private Vector3 attackDir2;
    [Tooltip("Should this NPC's body be removed after Body Stay Time?")]
    public bool removeBody;
    [Tooltip("Determine if this object or parent should be removed on death. This is to allow for different hit detection collider types as children of NPC parent.")]
    public bool notParent;
    //Texutres Region
    [Header("Texture")]
    public SkinnedMeshRenderer[] bodyMeshes;
    public Texture[] Textures;
    public bool RandomTextures = true;
    public int selectedTexture = 0;
    private int randAnimType = 0;
    /// <summary>
    /// Index chosen by getNextPoint. FixedUpdate compares the agent's destination with this
    /// waypoint.
    /// </summary>
    private int nextPoint;
    /// <summary>
    /// Clamped to zero when the killing hit lands.
    /// </summary>
    public float TotalHelath = 100;
    /////hit
    public float hitForce = 0.2f;
    private float bodyForceTime;
    private Transform bodyHitted;
    public AudioClip[] AlertAnnouncings;
    private bool getHitted;
    /// <summary>
    /// Number of the last Hit_ trigger. It is reset before a new one is set, so an unconsumed
    /// trigger cannot fire later.
    /// </summary>
    private int hitTrg;

    /// <summary>
    /// Parameterless wrapper so that Invoke, which calls by name, can reach CanAlert(true).
    /// </summary>
    private void AlertNow()
    {
        CanAlert(true);
    }

    /// <summary>
    /// The living enemy keeps RemoveBody off. Die looks up the ragdoll's own RemoveBody and enables
    /// it there instead.
    /// </summary>
    void OnEnable()
    {


        RemoveBodyComponent = GetComponent<RemoveBody>();
        if (removeBody && RemoveBodyComponent != null)
            RemoveBodyComponent.enabled = false;
    }

    void Start()
    {
        Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        Anim = GetComponent<Animator>();
        // Random.Range with int arguments excludes the maximum, so AnimType is 0, 1 or 2.
        randAnimType = UnityEngine.Random.Range(0, 3);
        Anim.SetFloat("AnimType", randAnimType);
        CurrentWaypoints = new Vector3[Waypoints.Length];
        for (var i = 0; i < Waypoints.Length; i++)
            CurrentWaypoints[i] = Waypoints[i].position;
        Agent.destination = CurrentWaypoints[currentIndex];
        // Detector must carry a HitPoint. The call sizes and enables its trigger sphere.
        Detector.GetComponent<HitPoint>().doDetect(DetectorRange, canDetectPlayer, canAlertOther);

        AudioManager = GetComponent<AudioSource>();
        if (AlertDelayed)
            Invoke("AlertNow", alertDelayedTime);
    }

    /// <summary>
    /// Coroutine that picks the next waypoint. Sequential mode wraps around: with 3 points and
    /// currentIndex 2, the index becomes 3 and then 0. Random mode re-rolls once per frame until
    /// the pick differs from currentIndex. With a single point it skips the loop and keeps index 0.
    /// Random mode never updates currentIndex, so the check compares against the last sequential
    /// index.
    /// </summary>
    IEnumerator getNextPoint()
    {

        if (randomizePoints)
        {
            int randomIndex = UnityEngine.Random.Range(0, CurrentWaypoints.Length);
            while (randomIndex == currentIndex && CurrentWaypoints.Length > 1)
            {
                randomIndex = UnityEngine.Random.Range(0, CurrentWaypoints.Length);
                yield return null;
            }
            nextPoint = randomIndex;
        }
        else
        {

            currentIndex += 1;
            if (currentIndex >= CurrentWaypoints.Length)
                currentIndex = 0;
            nextPoint = currentIndex;
        }
        Agent.SetDestination(CurrentWaypoints[nextPoint]);
        // While alerted there is a 1-in-3 chance of an announcement. AlertAnnouncings must then be
        // non-empty.
        if (Alerted && AudioManager)
        {
            if (UnityEngine.Random.Range(0, 3) == 0)
                AudioManager.PlayOneShot(AlertAnnouncings[UnityEngine.Random.Range(0, AlertAnnouncings.Length)]);
        }

        StopCoroutine(getNextPoint());
    }

    #region controller
    public bool statusAlert()
    {
        return Alerted;
    }
    /// <summary>
    /// Clears the alert and the detection flags and reapplies them to the detector, which disables
    /// its trigger sphere. It also sets CHANGE_POSITIONS, so any later alert takes the non-follower
    /// branch.
    /// </summary>
    public void setNormalState()
    {
        Alerted = false;
        canAlertOther = false;
        canDetectPlayer = false;
        Detector.GetComponent<HitPoint>().doDetect(DetectorRange, canDetectPlayer, canAlertOther);
        AlertMotions = AlertBehaviour.CHANGE_POSITIONS;

    }
    /// <summary>
    /// Sets the alert state and the animator's Alerted bool. It passes canAlertOther to the
    /// detector so the alert can spread, and makes the detector's rigidbody non-kinematic.
    /// </summary>
    public void CanAlert(bool value)
    {

        Alerted = value;
        if (Anim)
        {
            Anim.SetBool("Alerted", value);
            Detector.GetComponent<HitPoint>().alertOthers(canAlertOther);

            Detector.GetComponent<Rigidbody>().isKinematic = false;
        }

        if (AudioManager)
        {
            // 1-in-2 chance of playing an announcement clip.
            if (UnityEngine.Random.Range(0, 2) == 0)
                AudioManager.PlayOneShot(AlertAnnouncings[UnityEngine.Random.Range(0, AlertAnnouncings.Length)]);
        }

    }

    /// <summary>
    /// Ignored once Dead. Each hit subtracts value from health: at 100 health, hits of 25 kill on
    /// the fourth. The killing hit stops the agent, spawns the ragdoll through Die, and schedules
    /// this object and the gun for destruction after destroyTime.
    /// </summary>
    public void getDamage(float value, Transform bodyPart, bool isGrenadeDie)
    {
        if (Dead)
            return;

        TotalHelath -= value;
        if (TotalHelath <= 0)
        {
            TotalHelath = 0;
            Dead = true;
            Muzzle.SetActive(false);
            if (AudioManager)
            {
                AudioManager.PlayOneShot(DeadSound);
            }
            // Checking speed first avoids re-stopping an agent that is already stopped.
            if (Agent.speed != 0)
            {
                Agent.speed = 0;
                Agent.velocity = Vector3.zero;
                Agent.isStopped = true;
            }
            bodyHitted = bodyPart;
            Die(isGrenadeDie);
            bodyForceTime = Time.time + 0.15f;
            // The gun is unparented first so it is not destroyed with the body. It then falls as a
            // separate physics prop until its own timed Destroy.
            if (GunObject)
            {
                GunObject.transform.parent = null;
            }
            Destroy(GunObject, destroyTime);
            Destroy(gameObject, destroyTime);
            if (GunObject)
            {
                GunObject.AddComponent<Rigidbody>();
                // A MeshCollider on a non-kinematic rigidbody must be convex.
                GunObject.AddComponent<MeshCollider>().convex = true;
                GunObject.GetComponent<Rigidbody>().AddForce(Vector3.forward * hitForce, ForceMode.Impulse);
            }
            if (Greyman.OffScreenIndicator.Instance)
                Greyman.OffScreenIndicator.Instance.RemoveIndicator(this.transform);
        }
        // OnHit is set by FixedUpdate while a Hit_ state is playing, so a new reaction starts only
        // after the previous one. This still runs on the killing blow.
        if (!OnHit)
        {
            Anim.ResetTrigger("Hit_" + hitTrg);
            // Gives 1 to 3, matching the Hit_1 to Hit_3 triggers.
            hitTrg = UnityEngine.Random.Range(1, 4);
            Anim.SetTrigger("Hit_" + hitTrg);
            if (AudioManager)
            {
                AudioManager.PlayOneShot(hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)]);
            }
        }

        // Any damage alerts an enemy that was unaware.
        if (!Alerted)
            CanAlert(true);

    }

    // Checking control

    void doIdle()
    {
        // Each speed-setting helper guards on the current speed, so repeated calls each step do
        // not re-apply the same agent settings.
        if (Agent.speed != 0)
        {
            Agent.speed = 0;
            Agent.acceleration = 80;
            Agent.velocity = Vector3.zero;
            Agent.isStopped = true;
        }
        if (Anim.GetFloat("State_ID") != idleID)
        {
            Anim.SetFloat("State_ID", Mathf.MoveTowards(Anim.GetFloat("State_ID"), idleID, Time.smoothDeltaTime * speedOfChangeState));
        }

        // Clearing canFire stops the firing block in FixedUpdate.
        if (canFire)
            canFire = false;

    }
    void doWalkNormal()
    {
        if (Agent.speed != walkSpeed)
        {
            Agent.speed = walkSpeed;
            Agent.acceleration = 20;
            Agent.isStopped = false;
        }

        // Walking and running both blend State_ID toward 2. Only the agent speed differs.
        Anim.SetFloat("State_ID", Mathf.MoveTowards(Anim.GetFloat("State_ID"), 2, Time.smoothDeltaTime * speedOfChangeState));

        if (canFire)
            canFire = false;
    }
    void doWalkAlert()
    {

    }
    void doRun()
    {
        // Resets the reposition timer used by CheckFiringTime, so running restarts the countdown.
        currentFireTime = 0;
        if (Agent.speed != runSpeed)
        {
            Agent.speed = runSpeed;
            Agent.acceleration = 20;
            Agent.isStopped = false;
        }

        if (Anim.GetFloat("State_ID") != 2)
        {
            Anim.SetFloat("State_ID", Mathf.MoveTowards(Anim.GetFloat("State_ID"), 2, Time.smoothDeltaTime * speedOfChangeState));
        }

        if (canFire)
            canFire = false;

    }
    /// <summary>
    /// Used while repositioning or while the player is in range but not visible. It runs toward the
    /// destination. Within stopingDistanceWhileFiring it fires and ends the reposition if the
    /// player is visible, and idles otherwise.
    /// </summary>
    void RunCustom()
    {
        if (Agent.speed != runSpeed)
        {
            Agent.speed = runSpeed;
            Agent.acceleration = 10;
            Agent.isStopped = false;
        }

        if (Anim.GetFloat("State_ID") != 2)
        {
            Anim.SetFloat("State_ID", Mathf.MoveTowards(Anim.GetFloat("State_ID"), 2, Time.smoothDeltaTime * speedOfChangeState));
        }

        if (canFire)
            canFire = false;


        if (Agent.remainingDistance < stopingDistanceWhileFiring)
        {
            if (CheckFacing())
            {
                doFire();
                isChangingPos = false;
            }
            else
            {
                doIdle();
            }
        }
    }
    void doLeftStraf()
    {

    }
    void doRightStraf()
    {

    }

    RaycastHit hitPlayer = new RaycastHit();
    Transform playerHead;
    /// <summary>
    /// Eye height added to the enemy's position to form the ray origin in CheckFacing.
    /// </summary>
    public Vector3 offset = new Vector3(0f, 1.728f, 0f);
    /// <summary>
    /// Line-of-sight test. It fetches the player's face transform once, casts an unlimited-length
    /// ray from the eye toward it, and returns true only if the first collider hit has the player's
    /// tag. PlayerTaregt must be non-null.
    /// </summary>
    bool CheckFacing()
    {

        if (playerHead == null)
        {
            playerHead = PlayerTaregt.GetComponent<playercontroller>().faceTransform;
        }
        if (Physics.Raycast(transform.position + offset, playerHead.position - (transform.position + offset), out hitPlayer))
        {
            if (hitPlayer.collider.gameObject.tag == PlayerTaregt.gameObject.tag)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stops the agent and picks the firing pose. FOLLOWER and CHANGE_POSITIONS snap State_ID to 3
    /// at once, while CROUCHER blends toward 4. It then arms canFire and advances the reposition
    /// timer.
    /// </summary>
    void doFire()
    {


        if (Agent.speed != 0)
        {
            Agent.speed = 0;
            Agent.acceleration = 80;
            Agent.velocity = Vector3.zero;
            Agent.isStopped = true;
        }

        if (AlertMotions == AlertBehaviour.CHANGE_POSITIONS || AlertMotions == AlertBehaviour.FOLLOWER)
        {
            if (Anim.GetFloat("State_ID") != 3)
            {
                Anim.SetFloat("State_ID", 3);
            }
        }
        else if (AlertMotions == AlertBehaviour.CROUCHER)
        {
            if (Anim.GetFloat("State_ID") != 4)
            {
                Anim.SetFloat("State_ID", Mathf.MoveTowards(Anim.GetFloat("State_ID"), 4, Time.smoothDeltaTime * speedOfChangeState));

            }

        }

        if (!canFire)
            canFire = true;

        // Change Position After Sometime
        CheckFiringTime();

    }

    #endregion
    #region Change Position

    /// <summary>
    /// Accumulates firing time. Past timeToChangePosition (default 5 s) it sends the agent to a
    /// random nearby point and sets isChangingPos. The follower branch then stops chasing the
    /// player until RunCustom reaches that point.
    /// </summary>
    void CheckFiringTime()
    {
        currentFireTime += Time.smoothDeltaTime;
        if (currentFireTime > timeToChangePosition)
        {
            currentFireTime = 0;
            Agent.SetDestination(GetPosition());
            isChangingPos = true;

        }
    }

    Vector3 randomPosition, changedPos;
    /// <summary>
    /// Takes a random point inside a sphere of sphereRadius around the enemy and snaps it to the
    /// nearest NavMesh position within the same radius. The area mask 1 limits sampling to area 0.
    /// The result is kept in changedPos for distance checks.
    /// </summary>
    Vector3 GetPosition()
    {
        randomPosition = UnityEngine.Random.insideUnitSphere * sphereRadius;
        randomPosition += transform.position;
        UnityEngine.AI.NavMeshHit hit;
        UnityEngine.AI.NavMesh.SamplePosition(randomPosition, out hit, sphereRadius, 1);
        changedPos = hit.position;
        return changedPos;
    }
    /// <summary>
    /// True while heading to a point from GetPosition. While it is set, the follower neither
    /// re-targets the player nor fires directly.
    /// </summary>
    bool isChangingPos = false;

    public GameObject testObj;
    void doReload()
    {

    }
    void doAim()
    {

    }
    #endregion
    #region Fire && Hit Detection
    private bool canFire = false;
    public GameObject Muzzle;
    public AudioClip FireSound;
    public AudioClip DeadSound;
    public AudioClip[] hitSounds;
    public AudioSource AudioManager;
    /// <summary>
    /// Seconds between shots.
    /// </summary>
    public float fireRate = 0.2f;
    private float fireTimer = 0.0f;
    private RaycastHit Hit;
    bool OnHit = false;
    private playercontroller damagePlayerRef;
    public float damageTopPlayer = 0.5f;
    public GameObject GunObject;
    public float destroyTime = 5f;
    private float dist;
    float currentFireTime = 0;
    [Header("Change Position while Fire")]
    public float timeToChangePosition = 5f;
    public float sphereRadius = 5f;
    /// <summary>
    /// Remaining path distance at which RunCustom stops and fires.
    /// </summary>
    public float stopingDistanceWhileFiring = 5f;





    /// <summary>
    /// Runs in a fixed order: death check, hit-reaction freeze, firing, then movement. Firing
    /// therefore uses the canFire value left by the previous step's movement choice.
    /// </summary>
    void FixedUpdate()
    {

        if (Dead)
            return;


        // While any Hit_ state plays, the agent is halted and the rest of the step is skipped.
        // Hit_3 counts only once its normalizedTime is above zero.
        if (Anim.GetCurrentAnimatorStateInfo(0).IsName("Hit_1") || Anim.GetCurrentAnimatorStateInfo(0).IsName("Hit_2") || (Anim.GetCurrentAnimatorStateInfo(0).IsName("Hit_3") && Anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0))
        {
            OnHit = true;

            if (Agent.speed != 0)
            {

                Agent.velocity = Vector3.zero;
                Agent.acceleration = 80;

                Agent.speed = 0;
                Agent.isStopped = true;

            }
            return;
        }
        else
        {
            if (OnHit)
                OnHit = false;
        }
        if (canFire && !Dead && !OnHit && PlayerTaregt)
        {
            // Time.deltaTime inside FixedUpdate is the fixed step. With fireRate 0.2 and a 0.02
            // step, a shot happens every 10 steps.
            fireTimer += Time.deltaTime;

            // Aims one unit above the player's pivot.
            Vector3 dir = PlayerTaregt.position - Muzzle.transform.position + Vector3.up;

            if (fireTimer >= fireRate)
            {
                fireTimer = 0;

                if (enemyType == EnemyType.giant)
                {
                    GameObject newBullet = Instantiate(giantFire, Muzzle.transform.position, Muzzle.transform.rotation);
                    newBullet.GetComponent<EffectSettings>().Target = PlayerTaregt.gameObject;

                }
                else
                {
                    // Toggling the object re-runs any OnEnable on it, such as the Muzzle script's
                    // trail reset.
                    Muzzle.SetActive(false);
                    Muzzle.SetActive(true);
                }

                // The shot reaches at most 200 units.
                if (Physics.Raycast(Muzzle.transform.position, dir, out Hit, 200))
                {
                    Debug.DrawRay(Muzzle.transform.position, dir * 200, Color.blue, 5);
                    if (Hit.collider.tag == "Player")
                    {
                        if (damagePlayerRef == null)
                        {
                            damagePlayerRef = Hit.transform.GetComponent<playercontroller>();
                        }
                    }
                    else if (AlertMotions != AlertBehaviour.FOLLOWER)
                    {
                        AlertMotions = AlertBehaviour.FOLLOWER;
                    }
                }

                if (AudioManager)
                    AudioManager.PlayOneShot(FireSound);
            }
        }




        if (BasicBehavior == Movement.WALKER)
        {

            // The stay timer counts only at the waypoint, so it is held at zero on the way there.
            if (Agent.destination == CurrentWaypoints[nextPoint] && Agent.remainingDistance > 0.2f)
                moveTime = 0;
            if (Alerted)
            {

                if (PlayerTaregt == null)
                {
                    // Needs an object tagged "Player" in the scene.
                    PlayerTaregt = GameObject.FindGameObjectWithTag("Player").transform;
                    if (enemyType == EnemyType.giant)
                    {
                        giantFire.GetComponent<EffectSettings>().Target = PlayerTaregt.gameObject;
                    }
                }

                // Chases the player unless repositioning. It fires when within FireDistance with
                // line of sight, and otherwise runs toward the target.
                if (AlertMotions == AlertBehaviour.FOLLOWER)
                {
                    if (PlayerTaregt && !isChangingPos)
                    {
                        Agent.SetDestination(PlayerTaregt.position);
                    }

                    // While a path is pending or has no finite length, remainingDistance is
                    // unreliable. The straight-line distance to the current goal is used instead.
                    if (Agent.pathPending ||
                        Agent.remainingDistance == Mathf.Infinity)
                    {
                        if (isChangingPos)
                        {
                            dist = Vector3.Distance(transform.position, changedPos);
                        }
                        else
                        {
                            dist = Vector3.Distance(transform.position, PlayerTaregt.position);
                        }

                    }
                    else
                    {
                        dist = Agent.remainingDistance;
                    }
                    if (dist < FireDistance)
                    {

                        if (!isChangingPos && CheckFacing())
                        {
                            doFire();
                            var lookPos = PlayerTaregt.position - transform.position;
                            lookPos.y = 0;
                            var rotation = Quaternion.LookRotation(lookPos);
                            // Only yaw is used because the y component was zeroed, so the enemy
                            // turns without tilting.
                            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.smoothDeltaTime * speedOfLook);
                        }
                        else
                        {
                            RunCustom();
                        }

                    }
                    else
                    {
                        doRun();

                    }
                }
                else
                {
                    // Non-follower alerted walker: runs to its destination, then fires or idles
                    // while facing the player. After StayTime it moves to the next waypoint.
                    if (Agent.remainingDistance > 0.2f)
                    {
                        doRun();
                    }
                    else
                    {
                        if (CheckFacing())
                        {
                            doFire();
                        }
                        else
                        {
                            doIdle();
                        }
                        var lookPos = PlayerTaregt.position - transform.position;
                        lookPos.y = 0;
                        var rotation = Quaternion.LookRotation(lookPos);
                        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.smoothDeltaTime * speedOfLook);
                        moveTime += Time.smoothDeltaTime;
                        if (moveTime >= StayTime)
                        {

                            moveTime = 0;
                            StartCoroutine(getNextPoint());

                        }
                    }
                }

            }
            else
            {
                // Unalerted patrol: walks to the waypoint, idles there for StayTime, then asks
                // getNextPoint for the next one.
                if (Agent.remainingDistance > 0.2f)
                {
                    doWalkNormal();
                }
                else
                {

                    doIdle();
                    moveTime += Time.smoothDeltaTime;
                    if (moveTime >= StayTime)
                    {

                        moveTime = 0;
                        StartCoroutine(getNextPoint());

                    }
                }

            }
        }
        else
        {

            // Non-walker enemies act only with FOLLOWER. Any other AlertMotions does nothing here.
            if (AlertMotions == AlertBehaviour.FOLLOWER)
            {
                if (Alerted)
                {
                    // On the step the player is first found, the enemy does nothing else.
                    if (PlayerTaregt == null)
                    {
                        PlayerTaregt = GameObject.FindGameObjectWithTag("Player").transform;
                    }
                    else
                    {
                        if (PlayerTaregt && Agent.destination != PlayerTaregt.position)
                        {
                            Agent.SetDestination(PlayerTaregt.position);
                        }

                        if (Agent.remainingDistance < FireDistance)
                        {
                            if (CheckFacing())
                                doFire();
                            Debug.Log("Do Fire 3");
                            currentFireTime = Time.time;
                            var lookPos = PlayerTaregt.position - transform.position;
                            lookPos.y = 0;
                            var rotation = Quaternion.LookRotation(lookPos);
                            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.smoothDeltaTime * speedOfLook);
                        }
                        else
                        {
                            doRun();
                        }
                    }
                }
                else
                {
                    doIdle();
                }


            }
        }
    }

    #endregion
    #region Die
    /// <summary>
    /// Does nothing unless deadReplacement is set. It spawns the ragdoll, copies the current pose
    /// onto it, and stops its colliders from hitting the player's CharacterController. It then
    /// pushes it, configures its RemoveBody and destroys the living object.
    /// </summary>
    void Die(bool isExplosion)
    {

        if (deadReplacement)
        {
            GameObject replacement = Instantiate(deadReplacement, transform.position, transform.rotation);
            dead = replacement.transform;
            if (dead != null)
            {
                RemoveBodyComponent = dead.GetComponent<RemoveBody>();
            }
            // Must run before forces are applied so the ragdoll starts in the enemy's last pose.
            CopyTransformsRecurse(transform, dead);

            // give this dead NPC clone desired ignore colliders after instantiation
            Collider[] cols = dead.GetComponentsInChildren<Collider>();
            if (PlayerTaregt)
            {
                foreach (var col in cols)
                {
                    Physics.IgnoreCollision(col, PlayerTaregt.GetComponent<CharacterController>(), true);
                }
            }

            if (PlayerTaregt)
            {
                attackerPos2 = PlayerTaregt.transform.position;
            }

            RaycastHit hitRay;
            // The directed push needs a sphere cast from the player's position along attackDir2
            // that hits a rigidbody on raymask, and a non-zero attackDir2.x.
            if (Physics.SphereCast(attackerPos2, 0.2f, attackDir2, out hitRay, 750, raymask) && hitRay.rigidbody && attackDir2.x != 0)
            {
                hitRay.rigidbody.AddForce(attackDir2 * 100, ForceMode.Impulse);
            }
            else
            {
                // if no attack positions, give all ragdoll rigidbodies a shove in their global average direction
                var bodies = dead.GetComponentsInChildren<Rigidbody>();
                foreach (var rb in bodies)
                {
                    if (isExplosion)
                    {
                        // An explosion pushes every ragdoll body away from a point 2.5 units below
                        // the attacker, with a random impulse between 14.5 and 17.5.
                        rb.AddForce((transform.position - (attackerPos2 + Vector3.up * -2.5f)).normalized * UnityEngine.Random.Range(14.5f, 17.5f), ForceMode.Impulse);
                    }
                    else if (rb.transform.name == "mixamorig:Spine")
                    {
                        rb.AddForce((transform.position - attackerPos2).normalized * 150, ForceMode.Impulse);
                    }

                }
            }
            if (RemoveBodyComponent)
            {
                if (removeBody)
                {
                    RemoveBodyComponent.enabled = true;
                    RemoveBodyComponent.bodyStayTime = destroyTime;
                }
                else
                    RemoveBodyComponent.enabled = false;
            }
            // When set, the parent object is destroyed instead of this one.
            if (notParent)
            {
                Destroy(transform.parent.gameObject);
            }
            else
            {
                Destroy(transform.gameObject);
            }
        }
    }
    /// <summary>
    /// Walks the destination hierarchy and copies world position and rotation from source
    /// transforms. Each child is matched to a direct child of src with the same name. Children with
    /// no match, and their subtrees, keep their own pose.
    /// </summary>
    static void CopyTransformsRecurse(Transform src, Transform dst)
    {
        dst.position = src.position;
        dst.rotation = src.rotation;
        foreach (Transform child in dst)
        {
            // Match the transform with the same name
            var curSrc = src.Find(child.name);
            if (curSrc)
                CopyTransformsRecurse(curSrc, child);
        }
    }
    #endregion
}
