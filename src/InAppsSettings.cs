using UnityEngine;
using System.Collections.Generic;
using IxlaVel.Gaming.Engine;
using Prime31;

/// <summary>
/// The remove-ads purchase: observes "PurchaseCoin" and "RestorePurchase", asks the store and keeps its
/// answer in IsPurchasSuccessful; once "removeads.maths" is bought or owned, the ads are off.
/// </summary>
public class InAppsSettings : MonoBehaviour
{
	public static bool IsPurchasSuccessful = true;

	void Awake()
	{
		NotificationCentre.Instance.AddObserver(this, "PurchaseCoin");
		NotificationCentre.Instance.AddObserver(this, "RestorePurchase");
	}

	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
		GoogleIABManager.queryInventorySucceededEvent += InventoryQueried;
	}

	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
		GoogleIABManager.queryInventorySucceededEvent -= InventoryQueried;
	}

	void PurchaseCoin(ButtonEventArgs args)
	{
		Wait();
		GoogleIAB.purchaseProduct(args.Data);
	}

	void RestorePurchase(ButtonEventArgs args)
	{
		Wait();
		GoogleIAB.queryInventory(GS.InAppsID);
	}

	void Wait()
	{
		GS.ProgressIndicator(true);
		GameEngine.CurrentLayer = "Wait";
	}

	void PurchaseSucceeded(string productId)
	{
		Answer(true);
	}

	void PurchaseFailed(string error)
	{
		Answer(false);
	}

	void InventoryQueried(List<string> owned)
	{
		Answer(owned.Contains("removeads.maths"));
	}

	// The alert's "OK" goes through UIManager.alertButtonClicked, which restores the layer.
	void Answer(bool adsRemoved)
	{
		IsPurchasSuccessful = adsRemoved;
		if (adsRemoved)
		{
			GS.PlayerProgress.IsShowAds = false;
			GS.SavePlayerPreferences();
		}
		GS.IsFromRemoveAdsBtn = true;
		EtceteraAndroid.showAlert(GS.APPLICATION_NAME, adsRemoved ? "The ads are removed." : "No purchase was made.", "OK");
	}
}
