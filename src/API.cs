/*
 * Fetches an XML settings document from the server at most once every few days, saves its values
 * in PlayerPrefs, and then attaches the ad and notification components. Start compares a stored
 * timestamp with the current time to decide whether to fetch. SubmitAPI downloads and parses the
 * document, and both paths end in QuangCao, which adds ManagerAds and PubNotification to this
 * GameObject. Ad network IDs are overwritten only when the served ads_version is higher than any
 * version saved before.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

public class API : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so with several instances the one that woke last is held here.
	/// </summary>
	public static API api = null;

	/// <summary>
	/// SubmitAPI fetches this address with a plain GET request.
	/// </summary>
	public string url = "http://api.gameservice.example/service/game/YOUR_APP_ID";

	//Data App
	private string app_version;
	/// <summary>
	/// Like the other private fields, this holds a parsed value only until SubmitAPI copies it into
	/// PlayerPrefs under a key of the same name.
	/// </summary>
	private string app_url;
	//Data Ads
	private string ads_version;

	private string ads_type;
	private string ads_name;

	//Data Appication Information
	private string store;

	private string appName;
	private string package;
	private string analytics;

	//Data Notification
	private string notify_api;

	private string notify_token;
	private string popup_time;

	//Data Chartboots
	private string chartboost_app_id;

	private string chartboost_signature;

	//Data Admob
	private string admob_banner;

	private string admob_popup;
	private string admob_video;

	//Data UnityAds
	private string unity_ads_app_id;

	private string unity_token;

	//Data App Market
	private string market_app_version;

	private string market_package;
	private string market_is_search;

	void Awake()
	{
		api = this;
	}

	void Start()
	{
		// GetString returns an empty string when the key is missing, so the first branch runs on
		// first launch.
		string dateTimeAfe = PlayerPrefs.GetString("DateTimeAffer");
		if (dateTimeAfe == string.Empty)
		{
			// The timestamp is stored before the download starts, so a failed download still
			// delays the next attempt for the full interval.
			PlayerPrefs.SetString("DateTimeAffer", DateTime.Now.ToString());
			StartCoroutine(SubmitAPI());
		}
		else
		{
			DateTime dateTimeAffer = Convert.ToDateTime(dateTimeAfe);

			DateTime dateTimeCach = DateTime.Now;

			// Days counts whole days only, so a fetch needs at least four full days; after 3 days
			// and 23 hours Days is 3 and no fetch happens.
			if ((dateTimeCach - dateTimeAffer).Days > 3)
			{
				print("cap nhap data");
				PlayerPrefs.SetString("DateTimeAffer", dateTimeCach.ToString());
				StartCoroutine(SubmitAPI());
			}
			else
			{
				// Ads start from the values earlier runs saved, without any network request.
				QuangCao();
			}
		}
	}

	private IEnumerator SubmitAPI()
	{
		WWW www = new WWW(url);
		// The coroutine pauses here until the request finishes or fails.
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			print("Error downloading: " + www.error);
		}
		else
		{
			// A settings answer that does not parse counts as a failed download, so the ads still start.
			try
			{
				XmlDocument _doc = new XmlDocument();

				_doc.LoadXml(www.text);

				// The code expects the root element to be the document's last child, with three
				// sections in a fixed order: app data, application information, and ad networks.
				// They are read by position, not by name.
				XmlNodeList lstDatas = _doc.LastChild.ChildNodes;

				XmlNode dataNode = lstDatas[0]; //Data App

				app_version = dataNode.SelectSingleNode("app_version").InnerText;
				app_url = dataNode.SelectSingleNode("app_url").InnerText;

				//Data Ads

				ads_version = dataNode.SelectSingleNode("ads_version").InnerText;
				ads_type = dataNode.SelectSingleNode("ads_type").InnerText;
				ads_name = dataNode.SelectSingleNode("ads_name").InnerText;

				//Data Appication Information

				dataNode = lstDatas[1]; //Data Appication Information

				store = dataNode.SelectSingleNode("store").InnerText;
				appName = dataNode.SelectSingleNode("name").InnerText;
				package = dataNode.SelectSingleNode("package").InnerText;
				analytics = dataNode.SelectSingleNode("analytics").InnerText;

				//Data Notification

				notify_api = dataNode.SelectSingleNode("notify_api").InnerText;
				notify_token = dataNode.SelectSingleNode("notify_token").InnerText;
				popup_time = dataNode.SelectSingleNode("popup_time").InnerText;

				//Data Ads networks

				dataNode = lstDatas[2];

				// A missing element makes SelectSingleNode return null and the next access throws.
				// Since all parsing happens before the first PlayerPrefs write, the catch below
				// then leaves every stored value unchanged.
				XmlNode dataNoteAdmob = dataNode.SelectSingleNode("admob"); //Data Admob
				XmlNode dataNoteChartBoost = dataNode.SelectSingleNode("chartboost"); //Data Chartboost
				XmlNode dataUnityAds = dataNode.SelectSingleNode("unity_ads"); // Data UnityAds

				//Admob

				admob_banner = dataNoteAdmob.SelectSingleNode("banner").InnerText;
				admob_popup = dataNoteAdmob.SelectSingleNode("popup").InnerText;
				admob_video = dataNoteAdmob.SelectSingleNode("video").InnerText;

				//Chartboost

				chartboost_app_id = dataNoteChartBoost.SelectSingleNode("app_id").InnerText;
				chartboost_signature = dataNoteChartBoost.SelectSingleNode("signature").InnerText;

				//UnityAds

				unity_ads_app_id = dataUnityAds.SelectSingleNode("app_id").InnerText;
				unity_token = dataUnityAds.SelectSingleNode("token").InnerText;

				// Data Save

				PlayerPrefs.SetString("app_version", app_version);
				PlayerPrefs.SetString("app_url", app_url);

				PlayerPrefs.SetString("ads_version", ads_version);
				PlayerPrefs.SetString("ads_type", ads_type);
				PlayerPrefs.SetString("ads_name", ads_name);

				PlayerPrefs.SetString("store", store);
				PlayerPrefs.SetString("appName", appName);
				PlayerPrefs.SetString("analytics", analytics);
				PlayerPrefs.SetString("package", package);

				PlayerPrefs.SetString("notify_api", notify_api);
				PlayerPrefs.SetString("notify_token", notify_token);
				PlayerPrefs.SetString("popup_time", popup_time);

				//Data Ads para Version

				float adsVersion = float.Parse(PlayerPrefs.GetString("ads_version", "1"));

				// ads_MaxVersion is the highest version whose IDs were saved, and it defaults to
				// "0" so the first fetch saves them. For example, with 1.2 stored and 1.5 served,
				// the IDs are saved and the max becomes "1.5"; serving 1.2 again changes nothing.
				float adsMaxVersion = float.Parse(PlayerPrefs.GetString("ads_MaxVersion", "0"));
				if (adsVersion > adsMaxVersion)
				{
					print("thay doi data");
					string version = PlayerPrefs.GetString("ads_version", "1");
					PlayerPrefs.SetString("ads_MaxVersion", version);

					//Data Ads

					PlayerPrefs.SetString("admob_banner", admob_banner);
					PlayerPrefs.SetString("admob_popup", admob_popup);
					PlayerPrefs.SetString("admob_video", admob_video);

					PlayerPrefs.SetString("chartboost_app_id", chartboost_app_id);
					PlayerPrefs.SetString("chartboost_signature", chartboost_signature);

					PlayerPrefs.SetString("unity_ads_app_id", unity_ads_app_id);
					PlayerPrefs.SetString("unity_token", unity_token);
				}
			}
			catch (Exception e)
			{
				print("Error reading data: " + e.Message);
			}
		}
		// This runs on success and on any failure, so ads and notifications always start.
		QuangCao();
	}

	/// <summary>
	/// AddComponent adds a new instance on each call, so calling this twice attaches duplicate
	/// components.
	/// </summary>
	public void QuangCao()
	{
		Ad_Ads();
		// Kiem tra thong bao server
		PubNotification();
	}

	public void PubNotification()
	{
		gameObject.AddComponent<PubNotification>();
	}

	public void Ad_Ads()
	{
		// Quang cao admob
		gameObject.AddComponent<ManagerAds>();
	}

	/// <summary>
	/// When ads_type is "1", AdMob is used: if no interstitial is ready, one is requested and
	/// display is asked for right away. Any other value shows through QcChartBoots, but only if it
	/// is attached.
	/// </summary>
	public void ShowAdmobFull()
	{
		string ads_type = PlayerPrefs.GetString("ads_type", "1");
		if (ads_type == "1")
		{
			if (!AdMobAndroid.isInterstitalReady())
			{
				AdMobAndroid.requestInterstital(PlayerPrefs.GetString("admob_popup"));
				AdMobAndroid.displayInterstital();
			}
			else
			{
				AdMobAndroid.displayInterstital();
			}
		}
		else
		{
			// The lookup is by the name "API", not by this component's own object.
			GameObject objectAds = GameObject.Find("API");
			if (objectAds.GetComponent<QcChartBoots>() != null)
			{
				QcChartBoots.Ins.getCacheInterstitial();
				QcChartBoots.Ins.CBshowInterstitial();
			}
		}
	}
}
