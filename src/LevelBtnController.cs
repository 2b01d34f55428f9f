/*
 * Disables the button unless key Mission{m}Level{n} equals 1, and its click handler stores the
 * mission in Globals.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBtnController : MonoBehaviour {

	public int levelNumber;
	public int missionNumber;

	void OnEnable(){

		if (PlayerPrefs.GetInt ("Mission" + missionNumber + "Level" + levelNumber) != 1) {
			gameObject.GetComponent<Button> ().interactable = false;
		}
	}

	public void SetMission(){
		Globals.currentMission = missionNumber;
	}

}
