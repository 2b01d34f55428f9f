/*
 * Shows a crate button as unlocked or locked, using a per-crate PlayerPrefs flag keyed by
 * crateIndex and read on Start. Unlocked crates are fully opaque and show a purchased label;
 * locked ones are half transparent behind a lock image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrateBtnController : MonoBehaviour {

	public int crateIndex;
	public int cratePrice;
	public int crateDollarPrice;
	public int crateFlagPrice;
	public bool isPurchased;

	public Image lockImage, circle, crate;
	public Text watchVideoText;
	public GameObject purchasedText;

	public int TotalvideosToWatch;
	public int RemVideosToWatch;
	public int VideosWatched;

	void Start(){

		SetCrates ();
			
	}

	/// <summary>
	/// Reads key Crate{crateIndex}Watched, for example Crate3Watched, and a missing key gives 0.
	/// </summary>
	public int GetWatchedVideos(){
		return PlayerPrefs.GetInt ("Crate" + crateIndex + "Watched");
	}

	public void SetCrates(){
		Color c = crate.color; Color l = lockImage.color; Color circ = circle.color;
		// Only a saved value of exactly 1 counts. Either that value or an Inspector-set
		// isPurchased unlocks the crate, and isPurchased is then overwritten to match the branch
		// taken.
		if (PlayerPrefs.GetInt ("Crate" + crateIndex + "Unlocked") == 1 || isPurchased) {
			print ("purchased ha");
			c.a = 1f; l.a = 1f;circ.a = 1f;

			crate.color = c;circle.color = circ;
			lockImage.gameObject.SetActive (false);
			purchasedText.SetActive (true);
			isPurchased = true;
		} else {
			print ("unpurchased ha");
			c.a = .5f; l.a = .5f;circ.a = .5f;

			crate.color = c;circle.color = circ;
			lockImage.gameObject.SetActive (true);
			purchasedText.SetActive (false);
			isPurchased = false;
		}
	}
}
