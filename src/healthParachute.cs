/*
 * A health crate dropped by parachute. Landing on Ground enables the parachute's Tween_Scale and
 * turns on particles. Each call to CollectHealth after the first does nothing; the first sets the
 * player's hitpoints to 100, hides the crate, plays its sound and shows the refill text for 3 s.
 */
using UnityEngine;

public class healthParachute : MonoBehaviour {


    public GameObject parachute;
    public GameObject particles;
    public GameObject collectParticles;

    public bool isCollected = false;

    playercontroller fpsPlayer;
    void Start()
    {
        fpsPlayer = FindObjectOfType<playercontroller>();
    }
    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "Ground")
        {
            parachute.GetComponent<Tween_Scale>().enabled = true;
            particles.SetActive(true);
        }
    }

    public void CollectHealth()
    {
        // The flag makes repeated calls do nothing, so the refill and the sound happen once per
        // crate.
        if (!isCollected)
        {
            isCollected = true;
            parachute.SetActive(false);
            collectParticles.SetActive(true);
            // The object is hidden instead of destroyed, so its audio plays and the Invoke below
            // still runs.
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<MeshRenderer>().enabled = false;
            GetComponent<AudioSource>().Play();
            fpsPlayer.hitpoints = 100;
            FindObjectOfType<UIController>().healthRefilledText.SetActive(true);
            Invoke("HideText", 3f);
        }
    }

    void HideText()
    {
        FindObjectOfType<UIController>().healthRefilledText.SetActive(false);
    }
}
