/*
 * Shows one of two panels inside the main panel, with its figure as text. Hiding runs the onHide
 * callback once and then drops it, so a later hide does not run it again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ShopCanvasWindow scene's window, with its coins and fuel panels.
/// </summary>
public class ShopWindowView : MonoBehaviour, IShopWindowView
{
	public GameObject MainPanel;
	public GameObject CoinsPanel;
	public GameObject FuelPanel;
	public Text CoinsTxt;
	public Text FuelTxt;

	public Action onHide { private get; set; }

	public void ShowCoinsPanel(int coins)
	{
		CoinsTxt.text = coins.ToString();
		ShowPanel(CoinsPanel);
	}

	public void ShowFuelPanel(int fuel, int maxFuel)
	{
		// Fuel reads as "fuel/max": 3 and 5 give 3/5.
		FuelTxt.text = string.Format("{0}/{1}", fuel, maxFuel);
		ShowPanel(FuelPanel);
	}

	private void ShowPanel(GameObject panel)
	{
		CoinsPanel.SetActive(panel == CoinsPanel);
		FuelPanel.SetActive(panel == FuelPanel);
		MainPanel.SetActive(true);
	}

	public void HideMainPanel()
	{
		MainPanel.SetActive(false);
		if (onHide != null)
		{
			onHide();
			onHide = null;
		}
	}
}
