/*
 * On Player contact, plays this object's sound, hides the HUD and starts
 * weaponselector.selectWeapon with id 34.
 */
using UnityEngine;

public class PlayerFall : MonoBehaviour {

	public weaponselector player;
	public GameObject hud;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
			GetComponent<AudioSource>().Play();
			hud.SetActive(false);
			StartCoroutine(player.selectWeapon(34));
		}
	}
}
