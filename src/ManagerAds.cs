/*
 * Starts the ad network chosen by the stored ads_type: "1" creates an AdMob banner at the bottom
 * centre, and any other value adds QcChartBoots to the object named "API". The static show methods
 * read ads_type again on every call and take their IDs from PlayerPrefs written by API.SubmitAPI,
 * with placeholder defaults if nothing was saved.
 */
using UnityEngine;

public class ManagerAds : MonoBehaviour
{
	/// <summary>
	/// Used when PlayerPrefs has no admob_banner value yet.
	/// </summary>
	private string BannerDefault = "YOUR_ADMOB_BANNER_ID";
	public static ManagerAds managerAds = null;

	void Awake()
	{
		managerAds = this;
	}

	void Start()
	{
		string ads_type = PlayerPrefs.GetString("ads_type", "1");
		if (ads_type == "1")
		{
			AdMobAndroid.createBanner(PlayerPrefs.GetString("admob_banner", BannerDefault), AdMobAndroidAd.AD_BANNER, AdMobAdPlacement.BOTTOM_CENTER);
		}
		else
		{
			GameObject objectAds = GameObject.Find("API");
			objectAds.AddComponent<QcChartBoots>();
		}
	}

	// Man hinh Interstitial

	public static void ShowAdmobFull()
	{
		string ads_type = PlayerPrefs.GetString("ads_type", "1");

		if (ads_type == "1")
		{
			// When no interstitial is ready, this call only requests one and shows nothing. When
			// one is ready, it is shown and the next is requested at once, so a later call can
			// display it.
			if (!AdMobAndroid.isInterstitalReady())
			{
				AdMobAndroid.requestInterstital(PlayerPrefs.GetString("admob_popup", "YOUR_ADMOB_POPUP_ID"));
			}
			else
			{
				AdMobAndroid.displayInterstital();
				AdMobAndroid.requestInterstital(PlayerPrefs.GetString("admob_popup", "YOUR_ADMOB_POPUP_ID"));
			}
		}
		else
		{
			GameObject objectAds = GameObject.Find("API");
			if (objectAds.GetComponent<QcChartBoots>() != null)
			{
				QcChartBoots.Ins.getCacheInterstitial();
				QcChartBoots.Ins.CBshowInterstitial();
			}
		}
	}

	// Man hinh Reward

	public static void ShowAdmobVideo()
	{
		string ads_type = PlayerPrefs.GetString("ads_type", "1");

		if (ads_type == "1")
		{
			// Same flow as ShowAdmobFull through the same interstitial calls, but with the
			// admob_video ID.
			if (!AdMobAndroid.isInterstitalReady())
			{
				AdMobAndroid.requestInterstital(PlayerPrefs.GetString("admob_video", "YOUR_ADMOB_VIDEO_ID"));
			}
			else
			{
				AdMobAndroid.displayInterstital();
				AdMobAndroid.requestInterstital(PlayerPrefs.GetString("admob_video", "YOUR_ADMOB_VIDEO_ID"));
			}
		}
		else
		{
			GameObject objectAds = GameObject.Find("API");
			if (objectAds.GetComponent<QcChartBoots>() != null)
			{
				QcChartBoots.Ins.getCacheInterstitial();
				QcChartBoots.Ins.CBshowInterstitial();
			}
		}
	}

	// Quang cao chartBoots

	public static void ShowQcChartBoots()
	{
		// Does nothing unless QcChartBoots is attached, which Start does when ads_type is not "1".
		GameObject objectAds = GameObject.Find("API");
		if (objectAds.GetComponent<QcChartBoots>() != null)
		{
			QcChartBoots.Ins.getCacheInterstitial();
			QcChartBoots.Ins.CBshowInterstitial();
		}
	}
}
