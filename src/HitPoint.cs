/*
 * Serves as an enemy's detector and hit box. It finds the EnemyAI in its parents and alerts it
 * when the player enters its trigger. It spreads an existing alert to unalerted NPCs it touches
 * and forwards weapon damage to EnemyAI.getDamage.
 */
using UnityEngine;

public class HitPoint : MonoBehaviour {
    public EnemyAI _Parent;
    private bool canDetectPlayer = false;
    private bool canAllowAlert = false;
    private bool canAlertOthers = false;
    public bool isBombDie = false;
	public float Damage = 25;
    void OnEnable()
    {
        _Parent = GetComponentInParent<EnemyAI>();
    }

    void OnTriggerEnter(Collider Coll)
    {
        if (!canAllowAlert)
        {
            canAlertOthers = true;
        }
        if (canDetectPlayer  && Coll.tag == "Player")
        {
            _Parent.CanAlert(true);
        }
        else if (_Parent.statusAlert() && canAlertOthers && (Coll.tag == "NPC" && !Coll.gameObject.GetComponent<HitPoint>()._Parent.statusAlert()))
        {
            Coll.gameObject.GetComponent<HitPoint>()._Parent.CanAlert( true);
        }

    }

    public void doDetect(float radius, bool value, bool alertOthers)
    {
        canDetectPlayer = value;
        canAllowAlert = alertOthers;

        GetComponent<SphereCollider>().radius = radius;
        // The trigger is enabled only when player detection is on.
        GetComponent<SphereCollider>().enabled = value;
    }

    public void alertOthers(bool value)
    {
        canAlertOthers = value;
    }
	public void ApplyDamage (bool isGrenade)
    {
		_Parent.getDamage (Damage,transform,isGrenade);
    }

    public void ApplyDamage(float _weaponDamage, bool isGrenade)
    {
        // When set, all damage through this overload is ignored.
        if (isBombDie)
            return;

        // A head hit from anything but a grenade uses this component's fixed Damage instead of the
        // weapon value.
        if (gameObject.tag == "Head" && !isGrenade)
        {
            _Parent.getDamage(Damage, transform, isGrenade);
        }
        else
        {
            _Parent.getDamage(_weaponDamage, transform, isGrenade);
        }
        
    }
}
