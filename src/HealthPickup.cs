/*
 * When the player touches it, hides this health pickup and plays its sound, then raises the
 * player's hitpoints toward 100 every frame.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour {

    playercontroller fpsPlayer;
    MeshRenderer mesh;
    public GameObject particles;
    public GameObject particle2;

    float destroyTime;

    bool isPicked = false;
    void Start()
    {
        fpsPlayer = FindObjectOfType<playercontroller>();
        mesh = GetComponentInChildren<MeshRenderer>();
        destroyTime = FindObjectOfType<SpawnPickupsController>().spawnHealthRate * 2f;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            isPicked = true;
            GetComponent<AudioSource>().Play();
            // Collider and visuals are switched off instead of destroying the object, because
            // Update must keep running for the refill.
            GetComponent<BoxCollider>().enabled = false;
            mesh.enabled = false;
            particles.SetActive(false);
            particle2.SetActive(false);
        }
    }

    void Update()
    {
        if (isPicked)
        {
            // MoveTowards never overshoots, so the value lands exactly on 100 and the check ends
            // the refill; going from 40 to 100 at 50 per second takes 1.2 s.
            fpsPlayer.hitpoints = Mathf.MoveTowards(fpsPlayer.hitpoints, 100, 50 * Time.deltaTime);
            if (fpsPlayer.hitpoints == 100)
                isPicked = false;
        }
    }
}
