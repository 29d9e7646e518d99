// Stands in for the analytics, ads, more-games, achievements and device plugins (FlurryAndroid,
// MoPubAndroid, NADSBanner, OpenFeint, ZaldeTec). Each prints and records what it was asked.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static string apiKey;

	public static void onStartSession(string key)
	{
		Debug.Log("Flurry: session started");
		apiKey = key;
	}

	public static void logEvent(string eventName)
	{
		Debug.Log("Flurry: " + eventName);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		logEvent(eventName);
	}

	// Test side: forgets everything recorded.
	public static void Reset()
	{
		apiKey = null;
	}
}

public static class MoPubAndroid
{
	public enum BannerState
	{
		None,
		Shown,
		Hidden,
		Destroyed
	}

	public static BannerState banner = BannerState.None;
	public static List<string> interstitialRequests = new List<string>();
	public static int interstitialShows;

	// Screen pixels per density-independent pixel.
	public static float getScreenDensity()
	{
		return Screen.dpi / 160f;
	}

	public static void createBanner(string adUnitId, int x, int y)
	{
		Debug.Log("MoPub: banner created at " + x + "," + y);
		banner = BannerState.Shown;
	}

	public static void hideBanner(bool shouldHide)
	{
		BannerState state = shouldHide ? BannerState.Hidden : BannerState.Shown;
		if ((banner == BannerState.Shown || banner == BannerState.Hidden) && banner != state)
		{
			Debug.Log("MoPub: banner " + state);
			banner = state;
		}
	}

	public static void destroyBanner()
	{
		Debug.Log("MoPub: banner destroyed");
		if (banner != BannerState.None)
			banner = BannerState.Destroyed;
	}

	public static void requestInterstitalAd(string adUnitId)
	{
		Debug.Log("MoPub: interstitial requested");
		interstitialRequests.Add(adUnitId);
	}

	public static void showInterstitalAd()
	{
		Debug.Log("MoPub: interstitial shown");
		interstitialShows++;
	}

	// Test side: no banner, nothing recorded.
	public static void Reset()
	{
		banner = BannerState.None;
		interstitialRequests.Clear();
		interstitialShows = 0;
	}
}

public static class NADSBanner
{
	public static int moreGamesRequests;

	public static void LaunchMoreGames()
	{
		Debug.Log("NADS: more games");
		moreGamesRequests++;
	}

	// Test side: forgets the requests.
	public static void Reset()
	{
		moreGamesRequests = 0;
	}
}

/// <summary>
/// OpenFeint achievements. Nobody is logged in.
/// </summary>
public class OpenFeintFacade
{
	public static string gameName;
	public static List<int> unlockedAchievements = new List<int>();
	public static int achievementsLaunched;

	public void Init(string name, string productKey, string productSecret, string appId, int flags)
	{
		Debug.Log("OpenFeint: init " + name);
		gameName = name;
	}

	public void UnlockAchievement(int achievementId)
	{
		Debug.Log("OpenFeint: unlock achievement " + achievementId);
		unlockedAchievements.Add(achievementId);
	}

	public bool isUserLoggedIn()
	{
		return false;
	}

	public void LaunchAchievements()
	{
		Debug.Log("OpenFeint: launch achievements");
		achievementsLaunched++;
	}

	// Test side: forgets everything recorded.
	public static void Reset()
	{
		gameName = null;
		unlockedAchievements.Clear();
		achievementsLaunched = 0;
	}
}

// The OpenFeint namespaces that scripts import; nothing in them is used.
namespace com.openfeint.api
{
	public static class OpenFeintApi
	{
	}
}

namespace com.openfeint.api.resource
{
	public static class OpenFeintResource
	{
	}
}

public static class ZaldeTec
{
	// A screen of 6.5 inches or more across.
	public static bool IsTablet()
	{
		float w = Screen.width;
		float h = Screen.height;
		return System.Math.Sqrt(w * w + h * h) / Screen.dpi >= 6.5;
	}
}

// Test side: resets every service stand-in (records and event subscribers).
public static class PluginStandIns
{
	public static void ResetAll()
	{
		IABAndroidManager.Reset();
		EtceteraAndroidManager.Reset();
		FlurryAndroid.Reset();
		MoPubAndroid.Reset();
		NADSBanner.Reset();
		OpenFeintFacade.Reset();
	}
}
