// Stands in for the Android in-app billing plugin (IABAndroid, IABAndroidManager, IABAndroidEventListener).
// It answers unpaid: the billing check answers "supported" on a later frame, as the store would;
// a purchase request is recorded and never succeeds.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
	// What the game asked, for tests and the host to read.
	public static string publicKey;
	public static List<string> purchaseRequests = new List<string>();

	// A check waiting for IABAndroidManager to answer.
	internal static bool checkPending;

	public static void init(string key)
	{
		Debug.Log("IABAndroid.init");
		publicKey = key;
	}

	public static void startCheckBillingAvailableRequest()
	{
		Debug.Log("IABAndroid.startCheckBillingAvailableRequest");
		checkPending = true;
	}

	// Recorded only: no purchase ever goes through.
	public static void purchaseProduct(string productId)
	{
		Debug.Log("IABAndroid.purchaseProduct: " + productId);
		purchaseRequests.Add(productId);
	}

	public static void restoreTransactions()
	{
		Debug.Log("IABAndroid.restoreTransactions");
	}
}

/// <summary>
/// Delivers the store's answers as events.
/// </summary>
public class IABAndroidManager : MonoBehaviour
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<bool> billingSupportedEvent;

	internal static bool answerNextFrame;

	// A check seen on one frame is answered "supported" on the next.
	void Update()
	{
		if (answerNextFrame)
		{
			answerNextFrame = false;
			Debug.Log("IABAndroidManager: billing supported");
			if (billingSupportedEvent != null)
				billingSupportedEvent(true);
		}
		else if (IABAndroid.checkPending)
		{
			IABAndroid.checkPending = false;
			answerNextFrame = true;
		}
	}

	// Test side only (the stand-in never calls it): the store reports a successful purchase.
	public static void RaisePurchaseSucceeded(string message)
	{
		Debug.Log("IABAndroidManager: purchase succeeded " + message);
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(message);
	}

	// Test side: drops the subscribers, the pending answer and what IABAndroid recorded.
	public static void Reset()
	{
		purchaseSucceededEvent = null;
		billingSupportedEvent = null;
		answerNextFrame = false;
		IABAndroid.publicKey = null;
		IABAndroid.purchaseRequests.Clear();
		IABAndroid.checkPending = false;
	}
}

/// <summary>
/// Logs the store's events in the plugin; nothing to do here.
/// </summary>
public class IABAndroidEventListener : MonoBehaviour
{
}
