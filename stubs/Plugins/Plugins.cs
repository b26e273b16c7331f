// Stand-ins for the game's smaller third-party plug-ins (global namespace, as the plug-ins are):
// EasyTouch's ETCButton (a touch control), the AdMob Android plug-in and the QcChartBoots
// Chartboost wrapper (an ad service: plain stand-ins that print each event and keep their state
// readable), and PubNotification (push notifications: a plain component).
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>EasyTouch Controls button: a host's touch invokes onDown, then onUp.</summary>
public class ETCButton : MonoBehaviour
{
	[Serializable] public class OnDownHandler : UnityEvent { }
	[Serializable] public class OnUPHandler : UnityEvent { }

	public OnDownHandler onDown = new OnDownHandler();
	public OnUPHandler onUp = new OnUPHandler();
	public Sprite normalSprite;
	public Sprite pressedSprite;
}

public enum AdMobAndroidAd
{
	AD_BANNER,
	IAB_MRECT,
	IAB_BANNER,
	IAB_LEADERBOARD,
	SMART_BANNER,
}

public enum AdMobAdPlacement
{
	TOP_LEFT,
	TOP_CENTER,
	TOP_RIGHT,
	CENTER,
	BOTTOM_LEFT,
	BOTTOM_CENTER,
	BOTTOM_RIGHT,
}

/// <summary>The AdMob Android plug-in (prime31 style, misspellings kept).</summary>
public static class AdMobAndroid
{
	public static bool BannerCreated { get; private set; }
	public static bool BannerVisible { get; private set; }
	public static string BannerAdUnitId { get; private set; }
	public static bool InterstitialReady { get; private set; }
	/// <summary>The ad unit id of the last interstitial request, or null.</summary>
	public static string LastInterstitialAdUnitId { get; private set; }
	public static int RequestCount { get; private set; }
	public static int DisplayCount { get; private set; }

	static AdMobAndroid()
	{
		Engine.Resetting += () =>
		{
			BannerCreated = false;
			BannerVisible = false;
			BannerAdUnitId = null;
			InterstitialReady = false;
			LastInterstitialAdUnitId = null;
			RequestCount = 0;
			DisplayCount = 0;
		};
	}

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		BannerCreated = true;
		BannerVisible = true;
		BannerAdUnitId = adUnitId;
		Debug.Log("AdMob: banner created " + adUnitId);
	}

	public static void hideBanner(bool shouldHide)
	{
		if (!BannerCreated)
			return;
		BannerVisible = !shouldHide;
		Debug.Log(shouldHide ? "AdMob: banner hidden" : "AdMob: banner shown");
	}

	public static void requestInterstital(string adUnitId)
	{
		LastInterstitialAdUnitId = adUnitId;
		RequestCount++;
		InterstitialReady = true;
		Debug.Log("AdMob: interstitial requested " + adUnitId);
	}

	public static bool isInterstitalReady()
	{
		return InterstitialReady;
	}

	public static void displayInterstital()
	{
		if (!InterstitialReady)
		{
			Debug.Log("AdMob: no interstitial ready");
			return;
		}
		InterstitialReady = false;
		DisplayCount++;
		Debug.Log("AdMob: interstitial displayed");
	}
}

/// <summary>The game's Chartboost wrapper.</summary>
public class QcChartBoots : MonoBehaviour
{
	public static QcChartBoots Ins;

	/// <summary>True while an interstitial is cached and not yet shown.</summary>
	public bool InterstitialCached { get; private set; }
	public int ShowCount { get; private set; }

	static QcChartBoots()
	{
		Engine.Resetting += () => Ins = null;
	}

	void Awake()
	{
		Ins = this;
	}

	public void getCacheInterstitial()
	{
		InterstitialCached = true;
		Debug.Log("Chartboost: interstitial cached");
	}

	public void CBshowInterstitial()
	{
		if (!InterstitialCached)
		{
			Debug.Log("Chartboost: no interstitial ready");
			return;
		}
		InterstitialCached = false;
		ShowCount++;
		Debug.Log("Chartboost: interstitial shown");
	}
}

/// <summary>Push notifications: a plain component; nothing calls its members.</summary>
public class PubNotification : MonoBehaviour
{
}
