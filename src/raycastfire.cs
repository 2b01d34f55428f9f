using UnityEngine;

public class raycastfire : MonoBehaviour
{
    public bool autoFire;
    public float damage;
    public float fireRate;
    public float range;

    float nextFireTime;

    void Update()
    {
        if (autoFire && Time.time >= nextFireTime && Shoot())
        {
            nextFireTime = Time.time + fireRate;
        }
    }

    /// <summary>
    /// The fire button. Fires once, unless this component is disabled.
    /// </summary>
    public void Fire()
    {
        if (enabled)
        {
            Shoot();
        }
    }

    /// <summary>
    /// Fires along forward and damages what the ray meets. Returns whether it met an enemy.
    /// </summary>
    bool Shoot()
    {
        RaycastHit hit;
        if (!Physics.Raycast(transform.position, transform.forward, out hit, range))
        {
            return false;
        }

        Collider col = hit.collider;
        HitPoint hitPoint = col.GetComponent<HitPoint>();
        Basic_AI basicAI = col.GetComponentInParent<Basic_AI>();
        RocketEnemyAI rocketEnemy = col.GetComponentInParent<RocketEnemyAI>();

        if (hitPoint)
        {
            hitPoint.ApplyDamage(damage, false);
        }
        if (basicAI)
        {
            bool isHeadshot = col.tag == "Head";
            basicAI.TakeDamage(damage, isHeadshot);
            if (isHeadshot)
            {
                UIController.Instance.ShowHeadShotEffect();
            }
        }
        if (rocketEnemy)
        {
            rocketEnemy.TakeDamage(damage);
        }
        return hitPoint || basicAI || rocketEnemy;
    }
}
