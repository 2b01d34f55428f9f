/*
 * Drives a seven-day daily bonus panel. On Awake it finds a CheckDailyBonuns object, disables all
 * seven reward buttons, labels each one with "x" plus its amount, and shows the marker child on
 * the first Status buttons, where Status comes from CurrentGiftStatus. ActiveRewardImage enables
 * the button at index Status. Each RewardCollected_DayN passes that day's amount to
 * RewardCollected, marks and disables the button, plays the coin effect, and after 1.5 seconds
 * hides this panel and shows MenuParent again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusUiController : MonoBehaviour {

	CheckDailyBonuns refCheckDailyBonus;

	public List<Button> RewardImages;
	public List<int> RewardAmount;

	public GameObject CoinsEffect;
	public AudioClip CoinSound;
	public GameObject MenuParent;
	void Start () {
		
	}
	void Awake()
	{
		refCheckDailyBonus = FindObjectOfType<CheckDailyBonuns> ();
		if (refCheckDailyBonus != null)
		{
			int Status = refCheckDailyBonus.CurrentGiftStatus ();
			// Both RewardImages and RewardAmount must hold at least seven entries, or indexing
			// throws.
			for (int i = 0; i < 7; i++) {
				RewardImages [i].interactable = false;
				// Child 1 of each button holds the amount label; child 0 is the collected marker
				// used below and in the day handlers.
				RewardImages [i].gameObject.transform.GetChild (1).transform.gameObject.GetComponent<Text> ().text = "x" + RewardAmount [i].ToString();
				print ("name is :" + RewardImages [i].gameObject.transform.GetChild (1).transform.gameObject.name);
			
			}
			if (Status != 0)
			{
				// For example, Status 3 shows the marker on indices 0 to 2, the first three days.
				for(int i=0;i<Status;i++)
				RewardImages [i].gameObject.transform.GetChild (0).transform.gameObject.SetActive (true);
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void ClosePress()
	{
		gameObject.SetActive (false);
		MenuParent.SetActive (true);

	}
	public void RewardCollected_Day1()
	{
		refCheckDailyBonus.RewardCollected (RewardAmount[0]);
		RewardImages [0].gameObject.transform.GetChild (0).transform.gameObject.SetActive (true);
		RewardImages [0].interactable = false;
		ShowCoins_Effect_And_Sound(0);
		// The close is delayed by name so the coin effect and sound can play before the panel
		// hides.
		Invoke ("ClosePress", 1.5f);
	}
	public void RewardCollected_Day2()
	{

		refCheckDailyBonus.RewardCollected (RewardAmount[1]);
		RewardImages [1].gameObject.transform.GetChild (0).transform.gameObject.SetActive (true);
		RewardImages [1].interactable = false;
		ShowCoins_Effect_And_Sound(1);
		Invoke ("ClosePress", 1.5f);

	}
	public void RewardCollected_Day3()
	{

		refCheckDailyBonus.RewardCollected (RewardAmount[2]);
		RewardImages [2].gameObject.transform.GetChild (0).transform.gameObject.SetActive (true);
		RewardImages [2].interactable = false;
		ShowCoins_Effect_And_Sound(2);
		Invoke ("ClosePress", 1.5f);

	}
	public void RewardCollected_Day4()
	{

		refCheckDailyBonus.RewardCollected (RewardAmount[3]);
		RewardImages [3].gameObject.transform.GetChild (0).transform.gameObject.SetActive (true);
		RewardImages [3].interactable = false;
		ShowCoins_Effect_And_Sound(3);
		Invoke ("ClosePress", 1.5f);

	}
	public void RewardCollected_Day5()
	{

		refCheckDailyBonus.RewardCollected (RewardAmount[4]);
		RewardImages [4].gameObject.transform.GetChild (0).transform.gameObject.SetActive (true);
		RewardImages	 [4].interactable = false;
		ShowCoins_Effect_And_Sound(4);
		Invoke ("ClosePress", 1.5f);

	}
	public void RewardCollected_Day6()
	{

		refCheckDailyBonus.RewardCollected (RewardAmount[5]);
		RewardImages [5].gameObject.transform.GetChild (0).transform.gameObject.SetActive (true);
		RewardImages [5].interactable = false;
		ShowCoins_Effect_And_Sound(5);
		Invoke ("ClosePress", 1.5f);

	}
	public void RewardCollected_Day7()
	{
		refCheckDailyBonus.RewardCollected (RewardAmount[6]);
		RewardImages [6].gameObject.transform.GetChild (0).transform.gameObject.SetActive (true);
		RewardImages [6].interactable = false;
		ShowCoins_Effect_And_Sound(6);
		Invoke ("ClosePress", 1.5f);

	}
	public void ShowCoins_Effect_And_Sound(int id)
	{
		GameObject Go= Instantiate (CoinsEffect, transform.position,Quaternion.identity);
		// Reparenting keeps the world position, so the next line moves the effect onto the button
		// itself.
		Go.transform.parent = RewardImages [id].transform;
		Go.transform.position = RewardImages [id].transform.position;
		Go.transform.eulerAngles = new Vector3 (-180, 0, 0);
		AudioSource.PlayClipAtPoint (CoinSound, Camera.main.transform.position);
		print ("particle has been shown");
		// The effect object removes itself after 2 seconds; the sound is played at the main
		// camera's position.
		Destroy (Go, 2);
	}
	public void ActiveRewardImage()
	{
		int Status = refCheckDailyBonus.CurrentGiftStatus ();
		// With Status 3 this enables the fourth button, the one right after the marked days;
		// Status must be a valid index into RewardImages.
		RewardImages [Status].interactable = true;

	}
}
