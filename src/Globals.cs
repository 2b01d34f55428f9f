/*
 * Holds static state shared between scripts: the current level and mission, the reload and rate-us
 * flags, and string identifiers for ad removal, cash packs and weapons.
 */
using UnityEngine;

public class Globals : MonoBehaviour {

	/// <summary>
	/// Static fields belong to the type, so their values outlive any instance and scene change.
	/// </summary>
	public static int currentLevelNumber = 1;
	public static int currentMission = 1;

	public static bool isReloading;
	public static bool isShowRateUs;
	public static bool addCash = false;

	public static string removeAds = "remove_ads";
	public static string cashpack4 = "cp_4";
	public static string cashpack5 = "cp_5";
	public static string cashpack6 = "cp_6";

	public static string revolver = "revolver";
	public static string pulser = "pulser";
	public static string shotgun = "shotgun";
	public static string m64c = "m64c";
	public static string thumper = "thumper";
	public static string pdr = "pdr";
	public static string sniper = "sniper";

	public static bool isGunsSet = false;
	public static int selectedWeapon;

}
