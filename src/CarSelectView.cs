using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The CarSelect scene's view: shows CarSelectModel's panels and opens its windows.
/// </summary>
public class CarSelectView : CarSelectModel
{
	[System.Serializable]
	public class CarView
	{
		public Text NameTxt;
		public Text PriceTxt;
		public Text CupsCostTxt;
		public Text EngineTxt;
		public Text RocketTxt;
		public Text TurboTxt;
		public Text HealthTxt;
		public GameObject Bought;
	}

	[System.Serializable]
	public class Locked
	{
		public GameObject Window;
		public Text ProgressTxt;
	}

	public Animation cupsAnimator;
	public List<CarView> CarsViews = new List<CarView>();
	public Locked LockedWindow = new Locked();
	public Text CoinsTxt;
	public Text StarsTxt;

	private ShopWindowModel shopWindowModel;

	/// <summary>Start has just built the panels' data.</summary>
	public override void InitView()
	{
		ShowCars();
	}

	/// <summary>After a purchase the panels' data is built again.</summary>
	public override void TempRefresh()
	{
		UpdateInfo();
		ShowCars();
	}

	/// <summary>
	/// Each car's panel shows its name, its price (coins, or what real-money cars ask for), its
	/// cups as "have/need", its four figures, and whether it is owned.
	/// </summary>
	private void ShowCars()
	{
		CoinsTxt.text = TotalCoins.ToString();
		StarsTxt.text = TotalStars.ToString();
		for (int i = 0; i < CarsViews.Count && i < CarsInfo.Count; i++)
		{
			CarInfoPanel info = CarsInfo[i];
			CarView car = CarsViews[i];
			car.NameTxt.text = info.Name;
			car.PriceTxt.text = info.isForRealMoney ? info.RealMoneyPrice : info.CoinsPrice.ToString();
			car.CupsCostTxt.text = string.Format("{0}/{1}", ProgressBase<ProgressManager>.instance.levels.animatedCups, info.CupsPrice);
			car.EngineTxt.text = info.EngineChar.ToString();
			car.RocketTxt.text = info.RocketChar.ToString();
			car.TurboTxt.text = info.TurboChar.ToString();
			car.HealthTxt.text = info.HealthChar.ToString();
			car.Bought.SetActive(info.isBuyed);
		}
	}

	public override void NoEnoughtCups(int need, int have)
	{
		ShowLocked(have, need);
	}

	/// <summary>Car 4 is given once the tournament is won; until then its progress shows.</summary>
	public override void CompleatNemesis(int progress, int max)
	{
		if (PlayerPrefs.HasKey("TournamentWon"))
		{
			BuyCarForRealMoney(4);
			return;
		}
		ShowLocked(progress, max);
	}

	private void ShowLocked(int have, int need)
	{
		LockedWindow.ProgressTxt.text = string.Format("{0}/{1}", have, need);
		LockedWindow.Window.SetActive(true);
	}

	public override void ShowCoinsPanel()
	{
		StartCoroutine(ShowShopCoins());
	}

	/// <summary>
	/// The shop window comes from its own scene, loaded once next to this one.
	/// </summary>
	private IEnumerator ShowShopCoins()
	{
		if (shopWindowModel == null)
		{
			Application.LoadLevelAdditive("ShopCanvasWindow");
			yield return 0;
			shopWindowModel = new ShopWindowModel((IShopWindowView)FindObjectOfType<ShopWindowView>().GetComponent(typeof(IShopWindowView)));
		}
		shopWindowModel.ShowCoins();
	}
}
