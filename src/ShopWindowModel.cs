using System;

/// <summary>
/// The shop window's logic: which panel it shows, and the game state handed back when it closes.
/// </summary>
public class ShopWindowModel
{
	private IShopWindowView view;

	public ShopWindowModel(IShopWindowView view)
	{
		this.view = view;
	}

	public void ShowCoins()
	{
		view.ShowCoinsPanel(ProgressManager.instance.game.currency);
	}

	public void ShowFuel()
	{
		view.ShowFuelPanel(GameEnergyLogic.instance.fuel, GameEnergyLogic.MaxFuel);
	}

	/// <summary>
	/// Opens the coins panel, or the fuel panel when showCoins is false; closing the window hands
	/// the game state to onClose.
	/// </summary>
	public void ShowMainPanel(bool showCoins, ProgressManager.Game game, Action<ProgressManager.Game> onClose)
	{
		view.onHide = () => onClose(game);
		if (showCoins)
		{
			ShowCoins();
		}
		else
		{
			ShowFuel();
		}
	}
}
