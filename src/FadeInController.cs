/*
 * Fades the attached Image from transparent to opaque each time the object is enabled, then
 * disables this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeInController : MonoBehaviour {

	void OnEnable(){
		StartCoroutine (fadeIn ()); 
	}

	IEnumerator fadeIn(){
		Color col = GetComponent<Image> ().color;
		col.a = 0;
		GetComponent<Image> ().color = col;

		while (col.a != 1) {
			// At 1.5 per second, the fade lasts about two thirds of a second.
			col.a = Mathf.MoveTowards (col.a, 1f, 1.5f * Time.deltaTime);
			GetComponent<Image> ().color = col;
			yield return null;
		}

		enabled = false;
	}
}
