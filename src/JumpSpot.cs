/*
 * When the player enters this jump pad, plays a random sound and hands the pad's height, interval
 * and x/z force to the playercontroller, turning off its input and setting onJumper.
 */
using UnityEngine;

public class JumpSpot : MonoBehaviour { 
    public playercontroller FpsPlayer;
    public float gravity;
    public float jumpHeight ;
    public float jumpInterval ;
    public float zForce;
    public float xForce ;
    public AudioClip[] jumpSounds;
    AudioSource audio;
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

	void OnTriggerEnter (Collider other) 
	{
		if(other.gameObject.tag=="Player")
		{
            // The integer Random.Range excludes its upper bound, so any index is valid, but the
            // array needs at least one clip.
            audio.PlayOneShot(jumpSounds[Random.Range(0, jumpSounds.Length)]);
            FpsPlayer.respondstoInput = false;
			FpsPlayer.jumpinterval =jumpInterval ;		
			FpsPlayer.jumpHeight =jumpHeight ;
			FpsPlayer.jumperXPos=xForce;
			FpsPlayer.jumperZPos=zForce;
			FpsPlayer.onJumper = true;
		}
	}
}
