/*
 * Each time it is enabled, lowers the Image's alpha to zero at 1.5 per second, about 0.67 s from
 * opaque, then disables itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeOutController : MonoBehaviour {

	void OnEnable(){
		StartCoroutine (fadeOut ());
	}

	IEnumerator fadeOut(){
		Color col = GetComponent<Image> ().color;

		while (col.a != 0) {
			col.a = Mathf.MoveTowards (col.a, 0f, 1.5f * Time.deltaTime);
			GetComponent<Image> ().color = col;
			yield return null;
		}

		enabled = false;
	}
}
