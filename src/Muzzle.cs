/*
 * Drives a bullet-trail object that is detached from the muzzle in Awake. Each enable moves the
 * trail back to the muzzle and aims it at the scene's fpsMain when one is set. Update then pushes
 * it along the muzzle's forward by speed every frame.
 */
using UnityEngine;

public class Muzzle : MonoBehaviour {
	public GameObject bulletTrail;
	public float speed;
	private bool travel;
	private Vector3 forward;

	void Awake() {
		bulletTrail.transform.SetParent(null);
	}

	void OnEnable() {
		travel = false;
		bulletTrail.transform.position = transform.position;
        if(GameController.Instance.fpsMain)
            bulletTrail.transform.LookAt(GameController.Instance.fpsMain);
		travel = true;
	}

	void Update() {
		if(bulletTrail && travel){
            bulletTrail.transform.position += transform.forward * speed ;
		}
	}

	void OnDestroy() {
		Destroy(bulletTrail);
	}
}
