/*
 * Trigger on a child of an enemy that alerts any other enemy entering it, but only once its own
 * enemy is alerted.
 */
using UnityEngine;

public class Detector : MonoBehaviour {

    public Basic_AI enemy;

    void Awake()
    {
        enemy = GetComponentInParent<Basic_AI>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (enemy.isAlerted == true)
        {
            if (col.gameObject.tag == "Enemy")
            {
                col.GetComponent<Basic_AI>().SetEnemyAlertStatus(true);
            }            
        }
    }
}
