// Stands in for the Etcetera native dialog plugin (EtceteraAndroid, EtceteraAndroidManager, EtceteraBinding).
// An alert is recorded as the open alert; the player's answer comes back through
// EtceteraAndroidManager.alertButtonClickedEvent with the title of the pressed button.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public class Alert
	{
		public string title;
	}

	// What the game asked, for tests and the host to read: the alert on screen (null when none),
	// every alert shown, and the review prompts (titles) and e-mails (addresses) asked for.
	public static Alert openAlert;
	public static List<Alert> alerts = new List<Alert>();
	public static List<string> reviewRequests = new List<string>();
	public static List<string> emailRequests = new List<string>();

	public static void showAlert(string title, string message, string positiveButton)
	{
		Open(title, message, new string[] { positiveButton });
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Open(title, message, new string[] { positiveButton, negativeButton });
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, string storeUrl)
	{
		Debug.Log("EtceteraAndroid.askForReview: " + title);
		reviewRequests.Add(title);
	}

	public static void showEmailComposer(string toAddress, string subject, string body, bool isHTML)
	{
		Debug.Log("EtceteraAndroid.showEmailComposer: " + toAddress + " \"" + subject + "\"");
		emailRequests.Add(toAddress);
	}

	internal static void Open(string title, string message, string[] buttons)
	{
		Debug.Log("Alert \"" + title + "\": " + message + " [" + string.Join(" | ", buttons) + "]");
		openAlert = new Alert { title = title };
		alerts.Add(openAlert);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	// Host side: the player presses the open alert's button with this title; the alert closes.
	public static void PressAlertButton(string buttonTitle)
	{
		Debug.Log("Alert button pressed: " + buttonTitle);
		EtceteraAndroid.openAlert = null;
		if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(buttonTitle);
	}

	// Test side: drops the subscribers and everything recorded.
	public static void Reset()
	{
		alertButtonClickedEvent = null;
		EtceteraAndroid.openAlert = null;
		EtceteraAndroid.alerts.Clear();
		EtceteraAndroid.reviewRequests.Clear();
		EtceteraAndroid.emailRequests.Clear();
	}
}

public static class EtceteraBinding
{
	// Recorded as the open alert, like EtceteraAndroid's.
	public static void showAlertWithTitleMessageAndButton(string title, string message, string buttonTitle)
	{
		EtceteraAndroid.Open(title, message, new string[] { buttonTitle });
	}
}
