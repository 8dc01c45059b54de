using System;

/// <summary>
/// The shop window as its model drives it.
/// </summary>
public interface IShopWindowView
{
	void ShowCoinsPanel(int coins);
	void ShowFuelPanel(int fuel, int maxFuel);
	Action onHide { set; }
}
