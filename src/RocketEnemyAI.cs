/*
 * An enemy that fires on a loop and can be killed. Fire waits 3 s the first time and fireRate
 * afterwards, shoots through the child WeaponLauncher, then starts Reload, which switches the
 * animator to reloading after 0.5 s and restarts Fire. TakeDamage lowers health; at 0 or below,
 * EnemyDeath reports the kill to the LevelHandler, removes the off-screen indicator and can
 * replace the enemy with a ragdoll.
 */
using System.Collections;
using UnityEngine;
using Greyman;

public class RocketEnemyAI : MonoBehaviour
{
    public float health;
    public float fireRate;

    bool isDead = false;

    Animator anim;
    WeaponLauncher weaponLauncher;
    bool isFirstFire = false;
    public GameObject deadParticles;
    public Transform eyePoint;
    public GameObject deadReplacement;
    Transform deadBody;
    void Awake()
    {
        anim = GetComponent<Animator>();
        weaponLauncher = GetComponentInChildren<WeaponLauncher>();
        // Needs an object tagged PlayerTarget in the scene at Awake; the ragdoll push aims away
        // from it.
        playerTarget = GameObject.FindGameObjectWithTag("PlayerTarget").transform;
    }
    void Start()
    {
        if (OffScreenIndicator.Instance)
        {
            OffScreenIndicator.Instance.AddIndicator(transform, 0);
        }
        StartCoroutine(Fire());
    }
    IEnumerator Reload()
    {
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("isFire", false);
        anim.SetBool("isReload", true);
        StopCoroutine(Fire());
        // Fire and Reload start each other, so after the first shot at 3 s the enemy fires every
        // fireRate + 0.5 s; with fireRate 2 that is every 2.5 s.
        StartCoroutine(Fire());
    }
    IEnumerator Fire()
    {
        if (!isFirstFire)
            yield return new WaitForSeconds(3f);
        else
            yield return new WaitForSeconds(fireRate);

        isFirstFire = true;
        anim.SetBool("isReload", false);
        anim.SetBool("isFire", true);
        weaponLauncher.Shoot();
        StopCoroutine(Reload());
        StartCoroutine(Reload());
    }

    public Transform playerTarget;
    public float destroyTime;
    public void TakeDamage(float damage)
    {
        // Stops a dead enemy from reporting a second kill to the LevelHandler.
        if (isDead)
            return;

        health -= damage;
        if (health <= 0)
        {
            EnemyDeath();
        }
    }
    private void EnemyDeath()
    {
        LevelHandler level = FindObjectOfType<LevelHandler>();
        level.UpdateEnemyKillCount();
        isDead = true;
        GetComponent<CapsuleCollider>().enabled = false;
        Instantiate(deadParticles, eyePoint.position, Quaternion.identity);
        if (OffScreenIndicator.Instance)
        {
            OffScreenIndicator.Instance.RemoveIndicator(transform);
        }
        if (deadReplacement)
        {
            GameObject ragdoll = Instantiate(deadReplacement, transform.position, transform.rotation);
            deadBody = ragdoll.transform;

            Rigidbody[] bodies = deadBody.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                if (body.transform.name == "mixamorig:Spine")
                {
                    // Only the body named mixamorig:Spine gets an impulse of 10 in the direction
                    // away from the player target.
                    body.AddForce((transform.position - playerTarget.position).normalized * 10f, ForceMode.Impulse);
                }
            }
            // Deactivating the object also stops its Fire and Reload coroutines; the ragdoll is
            // destroyed after destroyTime.
            gameObject.SetActive(false);
            Destroy(ragdoll, destroyTime);
        }

    }
}
