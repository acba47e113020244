// Stands in for Prime31's Etcetera plug-in (Android alerts, review prompt): logs calls; the manager's raise methods act as the native side.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string button)
	{
		// The Etcetera plug-in shows a native Android dialog and reports the pressed button
		// through alertButtonClickedEvent. Here the alert is only logged, and that event fires
		// only when alertButtonClicked is called.
		Debug.Log("[Etcetera] alert: " + title + ": " + message + " [" + button + "]");
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("[Etcetera] alert: " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("[Etcetera] ask for review: " + title + ": " + message);
	}
}

namespace Prime31
{
	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;
		public static event Action askForReviewRemindMeLaterEvent;
		public static event Action askForReviewDontAskAgainEvent;
		public static event Action askForReviewWillOpenMarketEvent;

		public static void alertButtonClicked(string button)
		{
			alertButtonClickedEvent?.Invoke(button);
		}

		public static void askForReviewRemindMeLater()
		{
			askForReviewRemindMeLaterEvent?.Invoke();
		}

		public static void askForReviewDontAskAgain()
		{
			askForReviewDontAskAgainEvent?.Invoke();
		}

		public static void askForReviewWillOpenMarket()
		{
			askForReviewWillOpenMarketEvent?.Invoke();
		}
	}
}
