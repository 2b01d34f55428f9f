/*
 * Holds jump settings for an off-mesh link. At Start it replaces destinationPoint with the link's
 * end transform when one is set.
 */
using UnityEngine;

public class OffMeshInfo : MonoBehaviour {

    public Transform destinationPoint;
    public float jumpSpeed;
    public float jumpHeight;
    public float jumpDistance;


    private Transform endPoint;

	// Use this for initialization
	void Start () {

        endPoint = GetComponent<UnityEngine.AI.OffMeshLink>().endTransform;
        if (endPoint != null)
        {
            destinationPoint = endPoint;
           
        }
    }
}
