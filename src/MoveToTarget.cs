using UnityEngine;

public class MoveToTarget : MonoBehaviour {

    public Transform target;
    public float speed;
    Rigidbody rb;


	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
     

        // A single impulse along world forward. Because it is scaled by the first frame's
        // deltaTime, its strength depends on frame time. Requires a Rigidbody.
        rb.AddForce(Vector3.forward * speed * Time.deltaTime, ForceMode.Impulse);
	}
	
	// Update is called once per frame
	void Update () {
      
	}
}
