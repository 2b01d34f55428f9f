/*
 * When something enters the trigger, hits a Player-tagged playercontroller or the Basic_AI above a
 * Body-tagged collider with this object's damage, then destroys this object.
 */
using UnityEngine;

public class DamagePlayer : MonoBehaviour {


    public float damage;
    [HideInInspector]
    public string enemyName;

    void OnTriggerEnter(Collider col)
    {
      
        if (col.transform.tag == "Player")
        {
            
            col.transform.GetComponent<playercontroller>().Damage(damage, enemyName);
            Destroy(gameObject);
        }

        if (col.transform.tag == "Body")
        {  
            Debug.LogError("cccccccccccccccccccccccc");
            col.transform.GetComponentInParent<Basic_AI>().TakeDamage(damage, false);
            Destroy(gameObject);
        }
    }
}
