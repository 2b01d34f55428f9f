/*
 * Each time the object is enabled, plays any attached sound and resets the text to opaque at
 * height 170. It then drifts the text toward 250 while it fades, and deactivates the object once
 * it passes 240.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HUDTextEffectController : MonoBehaviour {

	private Text text;
	private Color col;
	private AudioSource sound;

	private void Awake(){
		text = GetComponent<Text>();
		sound = GetComponent<AudioSource> ();
	}

	private void OnEnable () {

		if (sound != null) {
			sound.Play ();
		}
		
		StopCoroutine (moveToTop ());
		col = text.color;
		col.a = 1;
		text.color = col;
		transform.localPosition = new Vector3 (0, 170, 0);

		StartCoroutine (moveToTop ());
	}

	private IEnumerator moveToTop()
	{
		float alpha = 1;
		// Lerp slows as it nears 250 and never quite reaches it, so the loop stops at 240.
		while (transform.localPosition.y < 240) {

			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, 250, 0), 1.6f * Time.deltaTime);
			alpha = Mathf.MoveTowards (alpha, 0, 1.3f * Time.deltaTime);
			col.a = alpha;
			text.color = col;
			yield return null;
		}
		gameObject.SetActive (false);
	}
}
