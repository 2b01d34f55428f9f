using UnityEngine;

public class EnemyTarget : MonoBehaviour {
    public GameObject[] targets;

    public float minDistance = 5000f;
    public Transform nearTarget;

    /// <summary>
    /// Returns the nearest object tagged PlayerTarget other than itself. Anything beyond 5000 is
    /// ignored. nearTarget is never cleared, so with no candidates it returns the earlier result or
    /// null.
    /// </summary>
    public Transform  SetEnemyTarget()
    {
        targets = GameObject.FindGameObjectsWithTag("PlayerTarget");//all player targets in the scene
        minDistance = 5000f;//set the minimum distance so that we are able to decrease it

        for (int i = 0; i < targets.Length; i++)//loop through the array
        {
            Debug.Log("name : " + targets[i].name);
            if (targets[i] != this.gameObject)
            {
                Debug.Log("aasdasdasdasdasdasdasdasd");
                float dist = Vector3.Distance(this.transform.position, targets[i].transform.position);//calculate distance
                if (dist < minDistance)//choose smallest distance and store it
                {

                    minDistance = dist;
                    nearTarget = targets[i].transform;
                }
           
            }
        }
        return nearTarget;
    }
}
