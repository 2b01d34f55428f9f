/*
 * Inspector button handlers that forward to AdsManager.Instance to test banners, interstitials,
 * rewarded video, purchases, prices and popups. Each handler needs the AdsManager singleton to be
 * set up first.
 */
using UnityEngine;

using UnityEngine.UI;

public class AdsTestManager : MonoBehaviour
{
	public void ShowBanner(){
		AdsManager.Instance.ShowBanner();
	}
	public void ShowAdmobInterstitial(){
		// Passes the shared field by ref, so the ad is recorded as adServed. This skips the
		// RemoveAds check and the reload done by the On* hooks.
		AdsManager.Instance.ShowAdmobInterstetials (ref AdsManager.Instance.onLoadingInterstitial);
	}
	public void ShowAdmobRewardBasedVideo(){
		// Fixed test reward of 100 Cash. It reaches listeners only if a rewarded video is already
		// loaded.
		AdsManager.Instance.ShowRewardedVideo (RewardType.Cash, 100);
	}
	public void EveryLoadingScreen(){
		AdsManager.Instance.OnLoading();
	}

	public void GamePausePanel(){
		AdsManager.Instance.OnGamePause();
	}

	public void GameFailPanel(){
		AdsManager.Instance.OnGameFail();
	}

	public void GameCompletePanel(){
		AdsManager.Instance.OnGameComplete();
	}

	public void MoreGameExitPanel(){
		AdsManager.Instance.OnMoreGames();
	}

	public void ExitGamePanel(){
		AdsManager.Instance.OnExitScreen();
	}

	public void ReplayButton(){
		AdsManager.Instance.OnReplayButton();
	}

	public void HomeButton(){
		AdsManager.Instance.OnHomeButton();
	}

	public void SettingsGamePanel(){
		AdsManager.Instance.OnSettingsScreen();
	}


	public void PurchaseProduct(string InAppID){
		// Each call adds one more subscription, so after three calls every later purchase result
		// is logged three times.
		AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
		AdsManager.Instance.PurchaseProduct(InAppID);
	}

	void Instance_OnItemPurchased (bool _result, string _productID)
	{
		Debug.Log ("Purchaed " + _productID);
	}

	public void GetLocalizedPrice(string InAppID){
		// Logs either the cached price or the "-- --" placeholder.
		Debug.Log (AdsManager.Instance.GetLocalizedPrice (InAppID));
	}


	public void ShowRateUsPopUp(){
		AdsManager.Instance.ShowRateUsPopUp();
	}

	public void ShowRemoveAdsPopUp(){
		AdsManager.Instance.ShowRemoveAdsPopUp();
	}


	public void ShowRateUsDialog ()
	{
		AdsManager.Instance.ShowRateUsPopUp ();
	}

	public void ShowRemoveAdsDialog ()
	{
		AdsManager.Instance.ShowRemoveAdsPopUp ();
	}



	public void PlayAdcolonyAd ()
	{
	}
}
