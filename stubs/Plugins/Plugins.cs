// Stand-ins for the game's smaller third-party plug-ins (global namespace, as the plug-ins are):
// EasyTouch's ETCButton (a touch control), the AdMob Android plug-in and the QcChartBoots
// Chartboost wrapper (an ad service: plain stand-ins that print each event), and PubNotification
// (push notifications: a plain component).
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

public enum AdMobAndroidAd { AD_BANNER }

public enum AdMobAdPlacement { BOTTOM_CENTER }

/// <summary>The AdMob Android plug-in (prime31 style, misspellings kept).</summary>
public static class AdMobAndroid
{
	static bool bannerCreated, interstitialReady;

	static AdMobAndroid()
	{
		Engine.Resetting += () => bannerCreated = interstitialReady = false;
	}

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		bannerCreated = true;
		Debug.Log("AdMob: banner created " + adUnitId);
	}

	public static void hideBanner(bool shouldHide)
	{
		if (!bannerCreated)
			return;
		Debug.Log(shouldHide ? "AdMob: banner hidden" : "AdMob: banner shown");
	}

	public static void requestInterstital(string adUnitId)
	{
		interstitialReady = true;
		Debug.Log("AdMob: interstitial requested " + adUnitId);
	}

	public static bool isInterstitalReady()
	{
		return interstitialReady;
	}

	public static void displayInterstital()
	{
		if (!interstitialReady)
		{
			Debug.Log("AdMob: no interstitial ready");
			return;
		}
		interstitialReady = false;
		Debug.Log("AdMob: interstitial displayed");
	}
}

/// <summary>The game's Chartboost wrapper.</summary>
public class QcChartBoots : MonoBehaviour
{
	public static QcChartBoots Ins;

	// True while an interstitial is cached and not yet shown.
	bool interstitialCached;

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
		interstitialCached = true;
		Debug.Log("Chartboost: interstitial cached");
	}

	public void CBshowInterstitial()
	{
		if (!interstitialCached)
		{
			Debug.Log("Chartboost: no interstitial ready");
			return;
		}
		interstitialCached = false;
		Debug.Log("Chartboost: interstitial shown");
	}
}

/// <summary>Push notifications: a plain component; nothing calls its members.</summary>
public class PubNotification : MonoBehaviour
{
}
