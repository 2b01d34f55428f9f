/*
 * Singleton MonoBehaviour that runs Google Mobile Ads (one banner, ten interstitials and a
 * rewarded video), Firebase Analytics, OpenIAB billing for the Google store, and DialogBox popups.
 * Start sets up ads and billing, then Firebase, then a coroutine that looks up the country code
 * and may ask for consent. Game screens call the On* methods; each one returns early when the
 * RemoveAds pref is "true", otherwise checks or reloads its interstitial and shows it. The shown
 * ad is then recorded in adServed so the shared close handler can reload it. Consent, permission,
 * rating and purchase flags live in PlayerPrefs as the strings "true" and "false".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using GoogleMobileAdsMediationTestSuite.Api;

using OnePF;
using UnityEngine.UI;

/// <summary>
/// Banner visibility contract; AdsManager forwards both calls to its AdMob BannerView.
/// </summary>
public interface AdsPlacement
{

	void ShowBanner ();
	void HideBanner ();
}
public class AdsManager : MonoBehaviour,AdsPlacement
{

	/// <summary>
	/// Set by the first instance to run Awake; later copies destroy their GameObject, so callers
	/// reach the one object kept across scene loads.
	/// </summary>
	public static AdsManager Instance;


	/// <summary>
	/// Raised with true and the store SKU when a purchase succeeds, and with false and the SKU
	/// last asked of PurchaseProduct when it fails.
	/// </summary>
	public delegate void OnInappItemPurchase (bool _result, string _productID);

	public static string consentValue = "false";

	/// <summary>
	/// Raised only from the reward handler, always with Completed, carrying the type and amount
	/// last passed to ShowRewardedVideo.
	/// </summary>
	public delegate void OnRewardedVideo (RewardVideoResults _result, RewardType _rewardType, int _valueOfReward);

	/// <summary>
	/// These hold the reward parameters between ShowRewardedVideo and the asynchronous reward
	/// callback that reports them.
	/// </summary>
	private RewardVideoResults _rewardVideoResults;
	private RewardType _rewardType;
	private int _rewardValue;

	/// <summary>
	/// When true, the banner, every interstitial and the rewarded video are created with fixed
	/// built-in unit ids instead of the ids set below.
	/// </summary>
	[Space (10)]
	public bool TestMode;

	/// <summary>
	/// When true, every AdRequest built here adds one fixed test-device id.
	/// </summary>
	[Space (10)]
	public bool TestDevice;

	/// <summary>
	/// When true, Awake wipes all PlayerPrefs, clearing the consent, RemoveAds, rating and
	/// permission flags on every launch.
	/// </summary>
	[Space (10)]
	public bool isPlayerPrefsDelete;

	[Space (20)]
	public GameObject CanvasObj;
	/// <summary>
	/// Two-letter code filled in by CheckConsent. It stays null when the reply lacks the key, and a
	/// null code matches none of the codes in StartConsent.
	/// </summary>
	private string countryCode;
	public string getCountryCodeAPI = "http://ip-api.com/json/";

	public DialogBox DialogBox;

	public GameObject Loading;

	protected bool firebaseInitialized = false;

	[Header ("Google Mobile Ads Ids")]
	[Space (10)]
	[Tooltip ("Please enter the Google Mobile Ads Ids here and include your appIds in meta data of AndroidManifest.xml")]
	public string admobAppId;

	public string admobBannerId;

	[Space (10)]
	public string onLoadingInterstitialId;

	public string onHomeInterstitialId;

	public string onNextInterstitialId;

	public string onReplayInterstitialId;

	public string onPauseInterstitialId;

	public string onGameFailInterstitialId;

	public string onGameCompleteInterstitialId;

	public string onMoreGamesInterstitialId;

	public string onExitInterstitialId;

	public string onSettingsInterstitialId;
	[Space (10)]
	public string admobRewardBasedVideoAdId;

	private BannerView bannerView;
	 /// <summary>
	 /// Internal rather than private so AdsTestManager can pass this field by ref to
	 /// ShowAdmobInterstetials.
	 /// </summary>
	 internal InterstitialAd onLoadingInterstitial;

	private InterstitialAd onHomeInterstitial;

	private InterstitialAd onNextInterstitial;

	private InterstitialAd onReplayInterstitial;

	private InterstitialAd onPauseInterstitial;

	private InterstitialAd onGameFailInterstitial;

	private InterstitialAd onGameCompleteInterstitial;

	private InterstitialAd onMoreGamesInterstitial;

	private InterstitialAd onExitInterstitial;

	private InterstitialAd onSettingsInterstitial;

	/// <summary>
	/// The interstitial most recently passed to ShowAdmobInterstetials. The one close handler
	/// shared by every interstitial reloads this ad.
	/// </summary>
	private InterstitialAd adServed;
	private RewardBasedVideoAd rewardBasedVideo;

	private AdRequest bannerRequest;
	/// <summary>
	/// Overwritten by each RequestInterstitial call, so after startup all ten interstitials reload
	/// with the last request built.
	/// </summary>
	private AdRequest interstitialRequest;
	private AdRequest rewardedRequest;

	private string adsManagerVersion = "2.1";

	/// <summary>
	/// Set only by billingSupportedEvent; PurchaseProduct and GetLocalizedPrice do nothing with the
	/// store until it is true.
	/// </summary>
	bool _isInitialized;

	/// <summary>
	/// Last non-null inventory from a successful query; GetLocalizedPrice reads prices from this
	/// cache.
	/// </summary>
	private Inventory _inventory;

	[Space (10)]
	public string base64Key;
	/// <summary>
	/// Each entry is mapped to itself for the Google store in InitializeAds, before OpenIAB.init.
	/// </summary>
	public string[] skus;
	internal string mediatedBanner;
	internal string mediatedInterstitial;
	internal string mediatedrewardedVideo;

	/// <summary>
	/// Written on every PurchaseProduct call, even when no purchase starts, and reported by
	/// purchaseFailedEvent.
	/// </summary>
	string currentPurchasingSku;

	public SaveData saveData;


	public void SetCanvas (GameObject _parent)
	{
		CanvasObj = _parent;
	}

	public GameObject GetCanvas ()
	{
		return CanvasObj;
	}

	 /// <summary>
	 /// The Loading prefab does the scene load. It is then parented under the canvas with
	 /// worldPositionStays false, so it keeps its local layout. CanvasObj must be set first.
	 /// </summary>
	 public void LoadScene (string sceneName) {
		GameObject loading = Instantiate (Loading);
		loading.GetComponent<Loading> ().LoadScene(sceneName);
		loading.transform.SetParent (GetCanvas().transform, false);
	}

	 public void LoadScene (int sceneIndex) {
		GameObject loading = Instantiate (Loading);
		loading.GetComponent<Loading> ().LoadScene(sceneIndex);
		loading.transform.SetParent (GetCanvas().transform, false);
	}

	public void ShowBanner ()
	{
		ShowAdmobBanner ();
	}

	public void HideBanner ()
	{
		HideAdmobBanner ();
	}

	public event OnRewardedVideo OnRewardedVideoCallBack;
	public event OnInappItemPurchase OnItemPurchased;

	/// <summary>
	/// The PlayerPrefs wipe runs after either branch, so a duplicate that is being destroyed also
	/// clears prefs when the flag is set.
	/// </summary>
	void Awake ()
	{
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (this);
		} else {
			Destroy (gameObject);
		}
		if (isPlayerPrefsDelete) {
			PlayerPrefs.DeleteAll();
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{
	}

	public void ShowMediationTestSuite() {
		MediationTestSuite.Show(admobAppId);
	}
	/// <summary>
	/// Ad and billing setup start first. The consent check runs as a coroutine, so Start returns
	/// before the country lookup finishes.
	/// </summary>
	void Start ()
	{
		InitializeAds ();

		InitializeFirebase ();

		StartCoroutine (CheckConsent ());

		MediationTestSuite.OnMediationTestSuiteDismissed += HandleMediationTestSuiteDismissed;
	}


	public void HandleMediationTestSuiteDismissed(object sender, EventArgs args)
	{
		print("HandleMediationTestSuiteDismissed event received " + args);
	}

	/// <summary>
	/// SKU mapping has to come before OpenIAB.init so the store recognises the SKUs.
	/// </summary>
	internal void InitializeAds ()
	{

		InitializeAdmob ();

		foreach (string sku in skus) {
			OpenIAB.mapSku (sku, OpenIAB_Android.STORE_GOOGLE, sku);
		}


		InitializeOpenIab ();

	}

	/// <summary>
	/// Subscriptions exist only while this component is enabled; billing events raised while it is
	/// disabled reach none of these handlers.
	/// </summary>
	void OnEnable ()
	{
		// Listen to all billing-related events
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;    
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void OnDisable ()
	{
		// Remove all event handlers
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;    
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	/// <summary>
	/// Yields until the WWW request finishes, then calls StartConsent on every path, including an
	/// empty reply.
	/// </summary>
	IEnumerator CheckConsent ()
	{
		WWW www = new WWW (getCountryCodeAPI);

		yield return www;

		if (string.IsNullOrEmpty (www.text) != true || www.text.Length != 0) {

			string output = www.text;

			// The JSON is split on the key name and the second piece is sliced. From
			// ..."countryCode":"DE",... the piece starts with ":"DE", so Substring(3, 2) gives
			// "DE". An empty reply, or one without the key, leaves countryCode unset, and
			// StartConsent then matches no country.
			string[] values = output.Split (new string[] { "countryCode" }, StringSplitOptions.RemoveEmptyEntries);
			if (values.Length > 1)
				countryCode = values [1].Substring (3, 2);

		}
		StartConsent ();
	}

	/// <summary>
	/// Stores the choice as "true" or "false", and sets PermissionGranted to "true" whichever way
	/// the user answered.
	/// </summary>
	internal void IPPermissionResult (bool permission)
	{
		if (permission == true) {
			PlayerPrefs.SetString ("IPPermission", "true");

		} else {
			PlayerPrefs.SetString ("IPPermission", "false");
		}
		PlayerPrefs.SetString ("PermissionGranted", "true");
	}

	/// <summary>
	/// Shows the age popup only when the code is one of those listed and ConsentReceived is still
	/// "false" or missing. SetConsent writes "true", so the question is asked once per install.
	/// </summary>
	void StartConsent ()
	{
		//EU Country Codes: https://developers.google.com/admob/android/eu-consent#supported_countries


		if (countryCode == "BE" ||
		    countryCode == "GR" ||
		    countryCode == "LT" ||
		    countryCode == "PT" ||
		    countryCode == "BG" ||
		    countryCode == "ES" ||
		    countryCode == "LU" ||
		    countryCode == "RO" ||
		    countryCode == "CZ" ||
		    countryCode == "FR" ||
		    countryCode == "HU" ||
		    countryCode == "SI" ||
		    countryCode == "DK" ||
		    countryCode == "HR" ||
		    countryCode == "MT" ||
		    countryCode == "SK" ||
		    countryCode == "DE" ||
		    countryCode == "IT" ||
		    countryCode == "NL" ||
		    countryCode == "FI" ||
		    countryCode == "EE" ||
		    countryCode == "CY" ||
		    countryCode == "AT" ||
		    countryCode == "SE" ||
		    countryCode == "IE" ||
		    countryCode == "LV" ||
		    countryCode == "PL" ||
		    countryCode == "GB" ||
		    countryCode == "CH" ||
		    countryCode == "NO" ||
		    countryCode == "IS" ||
		    countryCode == "LI") {

			if (PlayerPrefs.GetString ("ConsentReceived", "false") == "false") {
				AskConsent ();
				Debug.Log ("asking consent");
			}

		}
	}

	/// <summary>
	/// Records which ad the shared close handler should reload next.
	/// </summary>
	private void SetCurrentInterstitial (ref InterstitialAd interstitial)
	{
		adServed = interstitial;
	}

	/// <summary>
	/// The app id is passed to MobileAds.Initialize before StartRequesting creates any ad objects.
	/// </summary>
	private void InitializeAdmob ()
	{
		string adUnit = admobAppId;
		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize (adUnit);
		StartCoroutine (StartRequesting ());
	}

	/// <summary>
	/// Requests are spaced 0.2 s apart: eleven waits, so the settings interstitial is requested
	/// about 2.2 s after start. An On* call made before its slot finds a null field, and
	/// HasInterstitial returns false.
	/// </summary>
	IEnumerator StartRequesting ()
	{
		RequestBanner ();
		yield return new WaitForSeconds (0.2f);

		RequestRewardedVideo ();
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onLoadingInterstitial, onLoadingInterstitialId);
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onHomeInterstitial, onHomeInterstitialId);
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onNextInterstitial, onNextInterstitialId);
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onReplayInterstitial, onReplayInterstitialId);
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onPauseInterstitial, onPauseInterstitialId);
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onGameFailInterstitial, onGameFailInterstitialId);
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onGameCompleteInterstitial, onGameCompleteInterstitialId);
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onMoreGamesInterstitial, onMoreGamesInterstitialId);
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onExitInterstitial, onExitInterstitialId);
		yield return new WaitForSeconds (0.2f);

		RequestInterstitial (ref onSettingsInterstitial, onSettingsInterstitialId);
	}

	/// <summary>
	/// Each call creates a new bottom SmartBanner, chooses the configured or TestMode unit id and
	/// the optional test device, then loads it.
	/// </summary>
	private void RequestBanner ()
	{
		string adUnitId = admobBannerId;

		// Create a smart banner at the bottom of the screen.
		if (TestMode == false) {
			bannerView = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		} else {
			bannerView = new BannerView ("ca-app-pub-3940256099942544/6300978111", AdSize.SmartBanner, AdPosition.Bottom);

		}

		// Create an empty ad request.
		if (TestDevice == true) {
			bannerRequest = new AdRequest.Builder ().AddTestDevice ("2D8C3E796A91F3923DC35020C736D259").Build ();
		} else {
			bannerRequest = new AdRequest.Builder ().Build ();
		}

		// Load the banner with the request.
		bannerView.LoadAd (bannerRequest);
	}

	/// <summary>
	/// The ref parameter lets a new InterstitialAd land in the caller's own field. Both handlers
	/// are attached to every new object.
	/// </summary>
	private void RequestInterstitial (ref InterstitialAd interstitialAd, string interstialAdId)
	{
		if (TestMode == false) {
			interstitialAd = new InterstitialAd (interstialAdId);
		} else {
			interstitialAd = new InterstitialAd ("ca-app-pub-3940256099942544/1033173712");

		}
		interstitialAd.OnAdClosed += Interstitial_OnAdClosed;
		interstitialAd.OnAdLoaded += Interstitial_OnAdLoaded;
		// Create an empty ad request.
		if (TestDevice == true) {
			interstitialRequest = new AdRequest.Builder ().AddTestDevice ("2D8C3E796A91F3923DC35020C736D259").Build ();
		} else {
			interstitialRequest = new AdRequest.Builder ().Build ();
		}

		interstitialAd.LoadAd (interstitialRequest);
	}

	void Interstitial_OnAdLoaded (object sender, EventArgs e)
	{
		Debug.Log ("___Interstitial___OnAdLoaded");
	}

	/// <summary>
	/// Reloading right after close gives adServed a fresh ad for its next show. This uses the
	/// shared interstitialRequest, not the one the ad was first built with.
	/// </summary>
	void Interstitial_OnAdClosed (object sender, EventArgs e)
	{
		Debug.Log ("___Interstitial___OnAdClosed");
		if (interstitialRequest != null) {
			adServed.LoadAd (interstitialRequest);
		}
	}

	/// <summary>
	/// The request is kept in rewardedRequest so HasRewardedVideo can reuse it for reloads of the
	/// singleton RewardBasedVideoAd.
	/// </summary>
	private void RequestRewardedVideo ()
	{
		string adUnitId = admobRewardBasedVideoAdId;

		// Create an empty ad request.
		if (TestDevice == true) {
			rewardedRequest = new AdRequest.Builder ().AddTestDevice ("2D8C3E796A91F3923DC35020C736D259").Build ();
		} else {
			rewardedRequest = new AdRequest.Builder ().Build ();
		}

		// Get singleton reward based video ad reference.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Load the rewarded video ad with the request.
		if (TestMode == false) {
			rewardBasedVideo.LoadAd (rewardedRequest, adUnitId);
		} else {
			rewardBasedVideo.LoadAd (rewardedRequest, "ca-app-pub-3940256099942544/5224354917");

		}
	}

	private void ShowAdmobBanner ()
	{
		if (bannerView != null) {
			bannerView.Show ();
		}
	}

	private void HideAdmobBanner ()
	{
		if (bannerView != null) {
			bannerView.Hide ();
		}
	}

	/// <summary>
	/// Returns false for a null ad. For an unloaded one it starts a reload and checks IsLoaded
	/// again. Loading finishes later through the SDK, so this call normally returns false and a
	/// later call can succeed.
	/// </summary>
	bool HasInterstitial (ref InterstitialAd interstitial)
	{

		if (interstitial == null) {
			return false;
		}
		Debug.Log ("___Interstitial___HasInterstitial");
		if (!interstitial.IsLoaded ()) {
			Debug.Log ("___Interstitial___NotLoaded_Requesting");
			if (interstitialRequest != null) {
				interstitial.LoadAd (interstitialRequest);
			}

		}
		return interstitial.IsLoaded ();
	}

	/// <summary>
	/// Shows only a loaded ad but records the ad as adServed in both cases.
	/// </summary>
	public void ShowAdmobInterstetials (ref InterstitialAd interstitial)
	{
		if (interstitial == null) {
			return;
		}

		Debug.Log ("___Interstitial___ShowAdmobInterstetials");
		if (interstitial.IsLoaded ()) {

			interstitial.Show ();
		}

		SetCurrentInterstitial (ref interstitial);
	}

	/// <summary>
	/// Same check-then-reload pattern as HasInterstitial. The unit id is chosen from TestMode at
	/// call time.
	/// </summary>
	public bool HasRewardedVideo ()
	{
		if (rewardBasedVideo == null) {
			return false;
		}
		if (!rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.LoadAd (rewardedRequest, TestMode ? "ca-app-pub-3940256099942544/5224354917" : admobRewardBasedVideoAdId);
		}
		return rewardBasedVideo.IsLoaded ();
	}

	/// <summary>
	/// Stores the reward parameters and subscribes just before Show, once: a handler left by a view
	/// closed before its reward is removed first. The handler unsubscribes itself, so each rewarded
	/// view fires the callback at most once. Nothing is raised if the video was not loaded.
	/// </summary>
	public void ShowRewardedVideo (RewardType rewardType, int rewardAmount)
	{
		if (rewardBasedVideo == null) {
			return;
		}
		if (rewardBasedVideo.IsLoaded ()) {


			_rewardType = rewardType;
			_rewardValue = rewardAmount;
			rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
			rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
			rewardBasedVideo.Show ();
		}
	}

	void RewardBasedVideo_OnAdRewarded (object sender, Reward e)
	{
		rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
		_rewardVideoResults = RewardVideoResults.Completed;
		if (OnRewardedVideoCallBack != null) {
			OnRewardedVideoCallBack.Invoke (_rewardVideoResults, _rewardType, _rewardValue);
		}
	}

	#region FIREBASE_ANALYTICS

	/// <summary>
	/// Enables collection, sets a 10 s minimum session and a 30 min timeout, then logs the login
	/// event once at startup.
	/// </summary>
	void InitializeFirebase ()
	{
		Debug.Log ("Enabling data collection.");
		Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled (true);

		// Set default session duration values.
		Firebase.Analytics.FirebaseAnalytics.SetUserProperty (
			Firebase.Analytics.FirebaseAnalytics.UserPropertySignUpMethod,
			"Google");
		Firebase.Analytics.FirebaseAnalytics.SetMinimumSessionDuration (new TimeSpan (0, 0, 10));
		Firebase.Analytics.FirebaseAnalytics.SetSessionTimeoutDuration (new TimeSpan (0, 30, 0));

		firebaseInitialized = true;
		Firebase.Analytics.FirebaseAnalytics.LogEvent (
			Firebase.Analytics.FirebaseAnalytics.EventLogin);
	}

	public void SetEvent (string EventName)
	{
		Firebase.Analytics.FirebaseAnalytics.LogEvent (EventName);
	}

	/// <summary>
	/// Maps to Firebase LogEvent(name, parameterName, value): ScreenName becomes the event name and
	/// EventName the parameter name.
	/// </summary>
	public void SetEventWithParam (string ScreenName, string EventName, int value)
	{
		Firebase.Analytics.FirebaseAnalytics.LogEvent (ScreenName, EventName, value);
	}

	#endregion

	#region OPENIAB

	/// <summary>
	/// The same key is used for all three store entries, but only the Google store is preferred and
	/// available. Inventory is not checked at init; discovery waits up to 10 s and inventory checks
	/// up to 20 s.
	/// </summary>
	void InitializeOpenIab ()
	{

		var key1 = base64Key;
		var key2 = base64Key;
		var key3 = base64Key;

		var options = new Options ();

		options.checkInventoryTimeoutMs = 20000;
		options.discoveryTimeoutMs = 10000;
		options.checkInventory = false;
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.prefferedStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE };
		options.availableStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE };
		options.storeKeys = new Dictionary<string, string> {
			{ OpenIAB_Android.STORE_GOOGLE, key1 },
			{ OpenIAB_Android.STORE_YANDEX, key2 },
			{ OpenIAB_Android.STORE_SLIDEME, key3 }
		};

		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		OpenIAB.init (options);

	}

	/// <summary>
	/// Before billing is supported, no purchase starts and neither purchase event fires, but the
	/// SKU is still remembered. An empty developer payload is passed.
	/// </summary>
	public void PurchaseProduct (string sku)
	{
		if (_isInitialized) {
			OpenIAB.purchaseProduct (sku, "");

		}
		currentPurchasingSku = sku;
	}

	/// <summary>
	/// The query is asynchronous, so the price comes from an inventory cached by an earlier query.
	/// A call whose SKU that inventory doesn't hold, or any call before billing is supported,
	/// returns the "-- --" placeholder.
	/// </summary>
	public string GetLocalizedPrice (string sku)
	{
		if (_isInitialized) {
			// Each call starts a fresh query. Its result replaces _inventory and is used by the
			// next call, not this one.
			OpenIAB.queryInventory (new string[] { sku });
			if (_inventory != null && _inventory.GetSkuDetails (sku) != null) {
				return _inventory.GetSkuDetails (sku).Price;
			} else {

				return "-- --";
			}
		} else {
			return "-- --";
		}
	}

	void billingSupportedEvent ()
	{
		_isInitialized = true;
		Debug.Log ("billingSupportedEvent");
	}

	void billingNotSupportedEvent (string error)
	{
		Debug.Log ("billingNotSupportedEvent: " + error);
	}

	/// <summary>
	/// A null inventory keeps the previous cache.
	/// </summary>
	void queryInventorySucceededEvent (Inventory inventory)
	{
		Debug.Log ("queryInventorySucceededEvent: " + inventory);

		if (inventory != null) {
			_inventory = inventory;
		} else {
			Debug.Log ("Query not Succeeded");
		}
	}

	void queryInventoryFailedEvent (string error)
	{
		Debug.Log ("queryInventoryFailedEvent: " + error);
	}

	/// <summary>
	/// A SKU equal to Globals.removeAds sets the RemoveAds pref. After that, every On* method and
	/// ShowRemoveAdsPopUp return early.
	/// </summary>
	void purchaseSucceededEvent (Purchase purchase)
	{
		Debug.Log ("purchaseSucceededEvent: " + purchase);

		if (purchase.Sku == Globals.removeAds) {
			PlayerPrefs.SetString ("RemoveAds", "true");
		}
		if (OnItemPurchased != null) {
			OnItemPurchased.Invoke (true, purchase.Sku);
		}
	}

	/// <summary>
	/// The failure carries no SKU, so the one last passed to PurchaseProduct is reported.
	/// </summary>
	void purchaseFailedEvent (int errorCode, string errorMessage)
	{
		Debug.Log ("purchaseFailedEvent: " + errorMessage);

		if (OnItemPurchased != null) {
			OnItemPurchased.Invoke (false, currentPurchasingSku);
		}
	}

	void consumePurchaseSucceededEvent (Purchase purchase)
	{
		Debug.Log ("consumePurchaseSucceededEvent: " + purchase);
	}

	void consumePurchaseFailedEvent (string error)
	{
		Debug.Log ("consumePurchaseFailedEvent: " + error);
	}

	#endregion


	#region POP_UPS 

	/// <summary>
	/// GetString returns an empty string for a missing key, so the popup shows until RateUsClicked
	/// holds "true".
	/// </summary>
	public void ShowRateUsPopUp ()
	{
		if (PlayerPrefs.GetString ("RateUsClicked").Equals ("true")) {
			Debug.Log ("User has rated this app, No need to show this pop up any more");
			return;
		}
		// Instantiated at the origin, then parented with worldPositionStays false so the canvas
		// layout applies.
		DialogBox dialog = Instantiate (DialogBox, Vector3.zero, Quaternion.identity);
		dialog.SetPopUpDetails ("RateUsPopUp", "Will you Rate Us?", "Yes", "No", "You might have liked our game, tap on YES and give us a review.");

		dialog.transform.SetParent (CanvasObj.transform, false);

	}

	public void ShowRemoveAdsPopUp ()
	{

		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			Debug.Log ("Remove Ads has been purchased, No need to show this pop up any more");
			return;
		}
		DialogBox dialog = Instantiate (DialogBox, Vector3.zero, Quaternion.identity);

		dialog.SetPopUpDetails ("RemoveAdsPopUp", "Want to remove ads?", "Yes", "No", "Tap on YES and purchase REMOVE_ADS bundle to make your game free from ads.");
		dialog.transform.SetParent (CanvasObj.transform, false);

	}

	/// <summary>
	/// The overload is chosen from the empty strings. For example, ("A","H","OK") has an empty
	/// instruction and takes the second branch, which drops the negative text.
	/// ("A","H","OK","","Tip") takes the first branch. Any other mix uses the full call.
	/// </summary>
	public void ShowPopUp (string popUpName, string heading, string positiveButtonText, string negativeButtonText = "", string instruction = "", Sprite image = null)
	{
		DialogBox dialog = Instantiate (DialogBox, Vector3.zero, Quaternion.identity);
		if (negativeButtonText == string.Empty && instruction != string.Empty) {
			dialog.SetPopUpDetails (popUpName, heading, positiveButtonText, instruction, image);
		} else if (instruction == string.Empty) {
			dialog.SetPopUpDetails (popUpName, heading, positiveButtonText, image);
		} else {
			dialog.SetPopUpDetails (popUpName, heading, positiveButtonText, negativeButtonText, instruction, image);
		}

		dialog.transform.SetParent (CanvasObj.transform, false);

	}
	/// <summary>
	/// Only a stored "true" skips the popup; a stored "false" shows it again on the next call.
	/// </summary>
	public void ShowIPPermissionPopUp ()
	{

		if (PlayerPrefs.GetString ("IPPermission").Equals ("true")) {
			Debug.Log ("IPPermission has been set, No need to show this pop up any more");
			return;
		}
		DialogBox dialog = Instantiate (DialogBox, Vector3.zero, Quaternion.identity);
		dialog.SetPopUpDetails ("IPPermission", "User Permissions..!", "Yes", "No", "We are collecting your ip address for analytics purpose, Do you want us to allow this?");

		dialog.transform.SetParent (CanvasObj.transform, false);

	}

	public void AskConsent ()
	{
		ShowAgePopUp ();

	}

	public void ShowConsentPopup ()
	{

	}



	/// <summary>
	/// Consent here is an age question. The DialogBox named "AgePopUp" carries it.
	/// </summary>
	void ShowAgePopUp ()
	{
		DialogBox dialog = Instantiate (DialogBox, Vector3.zero, Quaternion.identity);
		dialog.SetPopUpDetails ("AgePopUp", "Age Verification", "Yes", "No", "Are you under 16?");

		dialog.transform.SetParent (CanvasObj.transform, false);

	}


	/// <summary>
	/// bool.ToString stores "True" or "False" with a capital letter. ConsentReceived "true" stops
	/// StartConsent from asking again.
	/// </summary>
	public void SetConsent (bool _consent)
	{
		PlayerPrefs.SetString ("UserConsent", _consent.ToString ());
		PlayerPrefs.SetString ("ConsentReceived", "true");
		Debug.Log ("Consent Received");
	}

	#endregion

	#region FUNCTIONS

	/// <summary>
	/// All ten On* methods share this shape and differ only in which interstitial field they pass.
	/// </summary>
	public void OnLoading ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onLoadingInterstitial)) {
			ShowAdmobInterstetials (ref onLoadingInterstitial);

		}
	}

	public void OnHomeButton ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onHomeInterstitial)) {
			ShowAdmobInterstetials (ref onHomeInterstitial);

		}
	}

	public void OnNextButton ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onNextInterstitial)) {
			ShowAdmobInterstetials (ref onNextInterstitial);

		}
	}

	public void OnReplayButton ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onReplayInterstitial)) {
			ShowAdmobInterstetials (ref onReplayInterstitial);

		}
	}

	public void OnGamePause ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onPauseInterstitial)) {
			ShowAdmobInterstetials (ref onPauseInterstitial);

		}
	}

	public void OnGameFail ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onGameFailInterstitial)) {
			ShowAdmobInterstetials (ref onGameFailInterstitial);

		}
	}

	public void OnGameComplete ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onGameCompleteInterstitial)) {
			ShowAdmobInterstetials (ref onGameCompleteInterstitial);

		}
	}

	public void OnMoreGames ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onMoreGamesInterstitial)) {
			ShowAdmobInterstetials (ref onMoreGamesInterstitial);

		}
	}

	public void OnExitScreen ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onExitInterstitial)) {
			ShowAdmobInterstetials (ref onExitInterstitial);

		}
	}

	/// <summary>
	/// Last of the screen hooks; it uses the last interstitial requested by StartRequesting.
	/// </summary>
	public void OnSettingsScreen ()
	{
		if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			return;
		}

		if (HasInterstitial (ref onSettingsInterstitial)) {
			ShowAdmobInterstetials (ref onSettingsInterstitial);
		}
	}

	#endregion




	#region STORAGE PERMISSION

	/// <summary>
	/// Only logs the result; it returns early when the storage permission is missing.
	/// </summary>
	public void BeforeShowingAd ()
	{
		if (CheckPermissions () == false) {
			Debug.LogWarning ("Missing permission to browse device gallery, please grant the permission first");
			return;
		}

		Debug.Log ("Permission Granted...");

	}

	const string STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";

	/// <summary>
	/// Every platform other than Android reports the permission as granted.
	/// </summary>
	bool CheckPermissions ()
	{
		if (Application.platform != RuntimePlatform.Android)
			return true;

		return AndroidPermissionsManager.IsPermissionGranted (STORAGE_PERMISSION);
	}



	#endregion


	#region Send IPAdress
	/// <summary>
	/// Kinds of data that ShowPermissionPopUp takes as its argument.
	/// </summary>
	public enum SensitiveInfo
	{
		storagePermission,
		IPAddress
	}

	public void ShowPermissionPopUp (SensitiveInfo sensitiveInfo)
	{
	}

	#endregion
}
