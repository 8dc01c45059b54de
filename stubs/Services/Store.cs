// Stand-in for the app store's billing (not rebuilt). Prices are unknown and every purchase comes
// back unpaid. It compiles with the game.
using System;
using UnityEngine;

public class InAppManager
{
	private static InAppManager _instance;

	public static event Action<string, string, string> OnPurchaseSkuOrderDate;
	public static event Action<string, string, string> OnRestoreSkuOrderDate;
	public static event Action<string, string> OnPurchaseError;

	/// <summary>The store's answer to a purchase: paid or not. This stand-in answers unpaid.</summary>
	public Func<InAppSettings.Purchases, bool> store = purchase => false;

	public static InAppManager instance
	{
		get { return _instance ?? (_instance = new InAppManager()); }
	}

	/// <summary>The store's price, or null while the store has given none.</summary>
	public string GetPrice(InAppSettings.Purchases purchase)
	{
		return null;
	}

	public void Purchase(InAppSettings.Purchases purchase, Action onPurchased)
	{
		string sku = InAppSettings.instance.GetSKU(purchase);
		if (!store(purchase))
		{
			if (OnPurchaseError != null) OnPurchaseError("unpaid", sku);
			return;
		}
		if (OnPurchaseSkuOrderDate != null) OnPurchaseSkuOrderDate(sku, Guid.NewGuid().ToString(), DateTime.UtcNow.ToString("o"));
		onPurchased();
	}
}
