/*
 * A flag that removes itself after destroyTime; a Player touch plays its sound, asks the UI to
 * update the flag text and destroys it 0.6 s later.
 */
using UnityEngine;

public class FlagCollecter : MonoBehaviour {


    public float destroyTime;
    public AudioClip sound;
    void Start()
    {
        Destroy(gameObject, destroyTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().PlayOneShot(sound);
            UIController.Instance.UpdateFlagText();
            Destroy(gameObject, 0.6f);
        }
    }
}
