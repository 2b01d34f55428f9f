/*
 * Fetches an XML document from url at startup, reads a game icon address and a store link from its
 * Game nodes, and downloads the icon into iconTexture. It then sets dataLoaded and shows the
 * menu's latestGameBtn objects. The first instance is kept across scene loads as Instance, but
 * every instance starts a download in Awake.
 */
using System.Xml;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ReadXMLData : MonoBehaviour
{
	public static ReadXMLData Instance;

	public string url;

	private XmlDocument xmlDocLocal;
	XmlNodeList game;
	private string gameIcon;
	public string playStoreLink;
	public Texture2D iconTexture;

	private float seconds = 0;

	WWW www;
	public bool dataLoaded = false; 

	void Awake()
	{
		if (!Instance)
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
		StartCoroutine (ReadData ());
	}

	IEnumerator ReadData()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			print ("Internet not available");
			yield break;
		}
		www = new WWW (url);
		yield return www;

		// The retry delay grows by 15 s each time: waits of 15, 30, 45 and 60 s, after which
		// seconds is 75 and the loop stops.
		seconds += 15f;
		while (!string.IsNullOrEmpty(www.error))
		{
			yield return new WaitForSeconds (seconds);
			www = new WWW (url);
			yield return www;
			seconds += 15f;
			if (seconds > 60f)
				break; 
		}

		if (string.IsNullOrEmpty(www.error))
		{
			print ("Loaded XML Data");
		}
		else
		{
			print ("Unable to Load XML Data");
			yield break;
		}
		xmlDocLocal = new XmlDocument ();
		// With no resolver, external entities and DTDs referenced by the downloaded XML are not
		// fetched.
		xmlDocLocal.XmlResolver = null;
		xmlDocLocal.LoadXml (www.text);
		game = xmlDocLocal.SelectNodes ("Game");
		// If there are several Game nodes, the last one's values win.
		foreach (XmlNode item in game)
		{
			gameIcon = item.SelectSingleNode ("GameIcon").InnerText;
			playStoreLink = item.SelectSingleNode ("PlayStoreLink").InnerText;
		}
		WWW iconURL = new WWW (gameIcon);
		// A 1x1 placeholder keeps iconTexture non-null when the icon download fails.
		iconTexture = new Texture2D (1, 1);

		// This polls once per frame until the download finishes.
		while (!iconURL.isDone)
		{
			yield return null;
		}

		if (!string.IsNullOrEmpty(iconURL.error))
		{
			Debug.Log ("Icon Download failed");
		}
		else
		{
			Debug.Log ("Icon Download succes");
			iconTexture = new Texture2D (1, 1);
			iconTexture.LoadImage (iconURL.bytes);
			iconTexture.Apply ();
		}

		dataLoaded = true; 

		MenuController menuController = FindObjectOfType<MenuController> ();
		if (menuController)
			foreach (var item in menuController.latestGameBtn)
			{
				item.SetActive (true);
			}

	
	}
}
