/*
 * Builds and maintains the car selection screen's data for each car: price, unlock status, whether
 * an upgrade is affordable, and four stat ratings, drawn from saved progress and per-car config.
 * Start runs the steps in a fixed order: AutoInit loads the price and upgrade arrays that
 * UpdateInfo, CheckAutoBuy and the purchase checks all index by car id, and only then is the info
 * list built. Purchases go through BuyCar, which branches per car on level progress, coins, or an
 * ad-watch counter kept in PlayerPrefs. Each successful purchase writes progress, saves it, and
 * calls the virtual hooks so a derived view can redraw.
 */
using System.Collections;
using System.Collections.Generic;
using Lorvizo.DebugModule;
using Lorvizo.DebugModule.DebugWindows;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CarSelectModel : MonoBehaviour
{
    /// <summary>
    /// Per-car upgrade levels taken from ProgressManager in AutoInit and indexed by car id.
    /// </summary>
    public ProgressManager.CarUpgrades[] CarUpgrades;
    /// <summary>
    /// One shop config per car id, loaded from the keys "ShopPricesCar0", "ShopPricesCar1" and so
    /// on.
    /// </summary>
    private SerializableClasses.ShopData[] PriceData;
    private int _totalStars;
    private int _totalCups;
    private int _totalCoins;
    public List<CarInfoPanel> CarsInfo = new List<CarInfoPanel>();

    private void Start()
    {
        AutoInit();
        UpdateInfo();
        InitView();
        GameManager.instance.OnStateChange(GameManager.gameState.CarSelect);
        CheckAutoBuy();
        // The flag is true when the cup count already matches the count last animated, so only the
        // looping animator is switched on and the count-up is skipped.
        StartCoroutine(waitAndAnimateCups(TotalCups == ProgressBase<ProgressManager>.instance.levels.animatedCups));
    }

    private IEnumerator waitAndAnimateCups(bool onlyLoop)
    {
        // Counts down with unscaled time, so the one-second wait still ends when Time.timeScale is
        // zero.
        float delay = 1f;
        while (delay > 0f)
        {
            delay -= Time.unscaledDeltaTime;
            yield return null;
        }
        CarSelectView view = FindObjectOfType<CarSelectView>();
        if (view != null && view.cupsAnimator != null)
        {
            view.cupsAnimator.enabled = true;
            if (onlyLoop)
            {
                yield break;
            }
            ActiveAnimation animation = ActiveAnimation.Play(view.cupsAnimator, "predatorCup", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
            animation.onFinished.Add(new EventDelegate(() =>
            {
                view.cupsAnimator.enabled = true;
                // Resumes the count-up from the number currently shown in "have/need" text. If
                // that number does not parse, TryParse sets from to 0, and the count starts there.
                string[] parts = view.CarsViews[1].CupsCostTxt.text.Split('/');
                int from = ProgressBase<ProgressManager>.instance.levels.animatedCups;
                if (parts.Length == 2)
                {
                    int.TryParse(parts[0], out from);
                }
                StartCoroutine(AnimateText(view.CarsViews[1].CupsCostTxt, from, TotalCups, CarsInfo[1].CupsPrice));
                // Stored right away so that the next visit passes onlyLoop true and does not
                // replay the count-up.
                ProgressBase<ProgressManager>.instance.levels.animatedCups = TotalCups;
            }));
        }
    }

    /// <summary>
    /// Counts from from up to and including to, one step every four frames; for example from 3 to 5
    /// with max 10 shows "3/10", "4/10" and "5/10" over twelve frames. If from is already greater
    /// than to, the text is left unchanged.
    /// </summary>
    private IEnumerator AnimateText(Text t, int from, int to, int max)
    {
        while (from <= to)
        {
            t.text = string.Format("{0}/{1}", from, max);
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            from++;
        }
    }

    private void AutoInit()
    {
        SerializableClasses.ShopData[] prices = new SerializableClasses.ShopData[ProgressManager.CarsCount];
        for (int i = 0; i < ProgressManager.CarsCount; i++)
        {
            prices[i] = Config.Load<SerializableClasses.ShopData>("ShopPricesCar" + i);
        }
        // Must run before UpdateInfo and CheckAutoBuy, which index both arrays.
        CarUpgrades = ProgressBase<ProgressManager>.instance.cars;
        PriceData = prices;
    }

    /// <summary>
    /// Rebuilds one CarInfoPanel for each entry of boughtCars. An entry that already exists is
    /// overwritten in place, so repeated calls keep the list at that length rather than growing it.
    /// </summary>
    public void UpdateInfo()
    {
        for (int i = 0; i < ProgressBase<ProgressManager>.instance.game.boughtCars.Length; i++)
        {
            CarInfoPanel info = new CarInfoPanel();
            info.Name = PriceData[i].CarName;
            info.isBuyed = ProgressBase<ProgressManager>.instance.game.boughtCars[i];
            info.isUpgradeAvalible = isUpgradeAvalible(i);
            info.isForRealMoney = PriceData[i].isForRealMoney;
            // Cars flagged as real-money purchases always count as purchasable; all others must
            // pass the coin, star and cup checks.
            info.isPurchaseAvalible = info.isForRealMoney || isPurchaseAvalible(i);
            // Cars 2 and 3 get a fixed text label in place of a price. The other cars keep
            // RealMoneyPrice null.
            if (i == 2)
            {
                info.RealMoneyPrice = "看视频";
            }
            if (i == 3)
            {
                info.RealMoneyPrice = "看视频";
            }
            info.CoinsPrice = PriceData[i].CarPrice;
            info.StarsPrice = PriceData[i].CarStars;
            info.CupsPrice = PriceData[i].CarCups;
            GetCarChar(info, i);
            if (CarsInfo.Count > i)
            {
                CarsInfo[i] = info;
            }
            else
            {
                CarsInfo.Add(info);
            }
        }
    }

    /// <summary>
    /// Fills the four stat ratings of c. A level of 0 means stock values from the start config;
    /// level n reads index n-1 of the upgrade tables. Worked ratings: engine 250 gives 250/100 = 2,
    /// rockets with dmg 30 and number 4 give 120/10 = 12, turbo 150 gives 150-90 = 60, and health
    /// 400 gives 400/20 = 20. All divisions are integer divisions.
    /// </summary>
    public void GetCarChar(CarInfoPanel c, int id)
    {
        SerializableClasses.CarsValues.StartData start = Config.Load<SerializableClasses.CarsValues.StartData>("CarStartValue_" + id.ToString());
        SerializableClasses.CarData settings = Config.Load<SerializableClasses.CarData>("CarSettings" + id.ToString());
        if (CarUpgrades[id].engineActLev > 0)
        {
            c.EngineChar = (int)settings.Engine[CarUpgrades[id].engineActLev - 1] / 100;
        }
        else
        {
            c.EngineChar = (int)start._engine.MaxSpeed / 100;
        }
        if (CarUpgrades[id].activeWeapon > 0)
        {
            c.RocketChar = (int)settings.Rockets[CarUpgrades[id].activeWeapon - 1].dmg * (int)settings.Rockets[CarUpgrades[id].activeWeapon - 1].number / 10;
        }
        else
        {
            c.RocketChar = (int)start._rockets._Rocket.dmg * (int)start._rockets._Rocket.number / 10;
        }
        if (CarUpgrades[id].nitroActLev > 0)
        {
            c.TurboChar = (int)settings.Turbo[CarUpgrades[id].nitroActLev - 1] - 90;
        }
        else
        {
            c.TurboChar = (int)start._turbo.MaxValue - 90;
        }
        if (CarUpgrades[id].armorActLev > 0)
        {
            c.HealthChar = (int)settings.Health[CarUpgrades[id].armorActLev - 1] / 20;
        }
        else
        {
            c.HealthChar = (int)start._health.BaseValue / 20;
        }
    }

    /// <summary>
    /// Recomputed on every get by counting won missions from level index 1 to Length-1 in packs 1
    /// through PacksCount, so a value set through the setter is replaced on the next read.
    /// </summary>
    public int TotalStars
    {
        get
        {
            _totalStars = 0;
            for (int pack = 1; pack <= ProgressManager.PacksCount; pack++)
            {
                for (int level = 1; level < ProgressBase<ProgressManager>.instance.levels.Pack(pack)._level.Length; level++)
                {
                    _totalStars += ProgressBase<ProgressManager>.instance.levels.Pack(pack).Level(level).isMissionWin ? 1 : 0;
                }
            }
            return _totalStars;
        }
        set
        {
            _totalStars = value;
        }
    }

    /// <summary>
    /// Counted the same way as TotalStars, but from first-place finishes.
    /// </summary>
    public int TotalCups
    {
        get
        {
            _totalCups = 0;
            for (int pack = 1; pack <= ProgressManager.PacksCount; pack++)
            {
                for (int level = 1; level < ProgressBase<ProgressManager>.instance.levels.Pack(pack)._level.Length; level++)
                {
                    _totalCups += ProgressBase<ProgressManager>.instance.levels.Pack(pack).Level(level).isFirstPlace ? 1 : 0;
                }
            }
            return _totalCups;
        }
        set
        {
            _totalCups = value;
        }
    }

    public int TotalCoins
    {
        get
        {
            return ProgressBase<ProgressManager>.instance.game.currency;
        }
    }

    /// <summary>
    /// Car 1 is gated only by a win or a first place on pack 2, level 9, and its coin price is
    /// checked at the time of buying. Any other car needs coins, stars and cups all at or above its
    /// config values.
    /// </summary>
    public bool isPurchaseAvalible(int car)
    {
        if (car == 1)
        {
            return ProgressBase<ProgressManager>.instance.levels.Pack(2).Level(9).isFirstPlace || ProgressBase<ProgressManager>.instance.levels.Pack(2).Level(9).isMissionWin;
        }
        return PriceData[car].CarPrice <= TotalCoins && TotalStars >= PriceData[car].CarStars && TotalCups >= PriceData[car].CarCups;
    }

    /// <summary>
    /// Returns true as soon as any single upgrade is affordable. For tiered upgrades the next tier
    /// is at index level+1, and the length check keeps a fully upgraded car from reading past the
    /// end of the price array. Any unbought decal counts, and so does any ram slot whose ramSkiner
    /// entry is -1, when its price is within the player's coins.
    /// </summary>
    public bool isUpgradeAvalible(int car)
    {
        int currency = ProgressBase<ProgressManager>.instance.game.currency;
        if (PriceData[car].Absorbers.Length > CarUpgrades[car].boughtAbsorbers + 1 && PriceData[car].Absorbers[CarUpgrades[car].boughtAbsorbers + 1] <= currency)
        {
            return true;
        }
        if (PriceData[car].Armor.Length > CarUpgrades[car].armorActLev + 1 && PriceData[car].Armor[CarUpgrades[car].armorActLev + 1] <= currency)
        {
            return true;
        }
        for (int i = 0; i < PriceData[car].Decals.Length; i++)
        {
            if (!CarUpgrades[car].boughtDecals[i] && PriceData[car].Decals[i] <= currency)
            {
                return true;
            }
        }
        if (PriceData[car].Engine.Length > CarUpgrades[car].engineActLev + 1 && PriceData[car].Engine[CarUpgrades[car].engineActLev + 1] <= currency)
        {
            return true;
        }
        if (PriceData[car].Nitro.Length > CarUpgrades[car].nitroActLev + 1 && PriceData[car].Nitro[CarUpgrades[car].nitroActLev + 1] <= currency)
        {
            return true;
        }
        if (PriceData[car].Weapons.Length > CarUpgrades[car].boughtWeapons + 1 && PriceData[car].Weapons[CarUpgrades[car].boughtWeapons + 1] <= currency)
        {
            return true;
        }
        if (PriceData[car].Wheels.Length > CarUpgrades[car].boughtWheels + 1 && PriceData[car].Wheels[CarUpgrades[car].boughtWheels + 1] <= currency)
        {
            return true;
        }
        for (int i = 0; i < PriceData[car].Ram1.Length; i++)
        {
            if (CarUpgrades[car].ramSkiner[i] == -1 && PriceData[car].Ram1[i] <= currency)
            {
                return true;
            }
        }
        return false;
    }

    public virtual void InitView()
    {
    }

    /// <summary>
    /// Buys car 1 without a tap once its level condition is met and the player has enough coins.
    /// The purchase is saved right away and logged to analytics.
    /// </summary>
    private void CheckAutoBuy()
    {
        int car = 1;
        if (!ProgressBase<ProgressManager>.instance.game.boughtCars[car] && (ProgressBase<ProgressManager>.instance.levels.Pack(2).Level(9).isMissionWin || ProgressBase<ProgressManager>.instance.levels.Pack(2).Level(9).isFirstPlace))
        {
            if (TotalCoins - PriceData[car].CarPrice >= 0)
            {
                Audio.PlayAsync("shop_purchase");
                ProgressBase<ProgressManager>.instance.game.boughtCars[car] = true;
                ProgressBase<ProgressManager>.instance.game.currency -= PriceData[car].CarPrice;
                ProgressBase<ProgressManager>.instance.Save(ProgressManager.SaveType.Game);
                TempRefresh();
                AnalyticsManager.LogEvent("car2", "unlocked", "predator", -1);
            }
        }
        TempRefresh();
    }

    /// <summary>
    /// In debug builds, cars 1, 2 and 3 open a confirm dialog and skip the normal checks. For cars
    /// 2 and 3 the dialog still calls BuyCarForRealMoney with the current discount flag.
    /// </summary>
    public void BuyCar(int num)
    {
        if (DebugFacade.isDebug)
        {
            if (num == 2 || num == 3)
            {
                if (num == 2)
                {
                    ModalWindow.instance.Show("Debug buy car " + num.ToString(), new ButtonInfo[] { new ButtonInfo("Buy", new UnityAction(() => BuyCarForRealMoney(num, Fortune.DiscountCarsIsAvailable)), -1) });
                }
                if (num == 3)
                {
                    ModalWindow.instance.Show("Debug buy car " + num.ToString(), new ButtonInfo[] { new ButtonInfo("Buy", new UnityAction(() => BuyCarForRealMoney(num, Fortune.DiscountCarsIsAvailable)), -1) });
                }
                return;
            }
        }
        if (DebugFacade.isDebug && num == 1)
        {
            ModalWindow.instance.Show("Debug buy car " + num.ToString(), new ButtonInfo[] { new ButtonInfo("Buy", new UnityAction(() =>
            {
                Audio.PlayAsync("shop_purchase");
                ProgressBase<ProgressManager>.instance.game.boughtCars[1] = true;
                ProgressBase<ProgressManager>.instance.game.activeCar = num;
                ProgressBase<ProgressManager>.instance.Save(ProgressManager.SaveType.Game);
                TempRefresh();
            }), -1) });
            return;
        }
        switch (num)
        {
            case 1:
                // Fails with the cup message when the level condition is not met, and with the
                // coins panel when the player is short of coins.
                if (!ProgressBase<ProgressManager>.instance.levels.Pack(2).Level(9).isMissionWin && !ProgressBase<ProgressManager>.instance.levels.Pack(2).Level(9).isFirstPlace)
                {
                    NoEnoughtCups(PriceData[num].CarCups, TotalCups);
                    return;
                }
                if (TotalCoins - PriceData[num].CarPrice >= 0)
                {
                    Audio.PlayAsync("shop_purchase");
                    ProgressBase<ProgressManager>.instance.game.boughtCars[1] = true;
                    ProgressBase<ProgressManager>.instance.game.activeCar = num;
                    ProgressBase<ProgressManager>.instance.game.currency -= PriceData[num].CarPrice;
                    ProgressBase<ProgressManager>.instance.Save(ProgressManager.SaveType.Game);
                    TempRefresh();
                    AnalyticsManager.LogEvent("car2", "unlocked", "predator", -1);
                    return;
                }
                ShowCoinsPanel();
                return;
            case 2:
            {
                // The first tap seeds the counter with the required number of video views. Each
                // later tap lowers it and requests a video, and the purchase only happens on the
                // tap after the counter reaches zero. For example, a seed of 3 gives toasts
                // reading 2, 1 and 0, and the fourth tap buys the car.
                if (!PlayerPrefs.HasKey("cartimes_1"))
                {
                    PlayerPrefs.SetInt("cartimes_1", YAdsController.cartime_1);
                }
                int timesLeft = PlayerPrefs.GetInt("cartimes_1");
                if (timesLeft > 0)
                {
                    timesLeft--;
                    PlayerPrefs.SetInt("cartimes_1", timesLeft);
                    YAdsController.ShowToast("还需要观看" + timesLeft.ToString() + "次视频解锁");
                    // The counter has already been lowered when the video is requested; no
                    // completion callback is passed.
                    YAdsController.ShowVideo(7, "购买车观看视频", null);
                    return;
                }
                Debug.Log("购买了外星人赛车");
                BuyCarForRealMoney(num, false);
                return;
            }
            case 3:
            {
                if (!PlayerPrefs.HasKey("cartimes_2"))
                {
                    PlayerPrefs.SetInt("cartimes_2", YAdsController.cartime_2);
                }
                int timesLeft = PlayerPrefs.GetInt("cartimes_2");
                if (timesLeft > 0)
                {
                    timesLeft--;
                    PlayerPrefs.SetInt("cartimes_2", timesLeft);
                    YAdsController.ShowToast("还需要观看" + timesLeft.ToString() + "次视频解锁");
                    YAdsController.ShowVideo(7, "购买车观看视频", null);
                    return;
                }
                Debug.Log("购买了龙赛车");
                // Unlike car 2, this purchase is logged with the discount flag set to true.
                BuyCarForRealMoney(num, true);
                return;
            }
            case 4:
            {
                int completed = 0;
                // Counts completed levels in pack 5 from index 0 to Length-3 and reports that
                // count against the full pack length.
                for (int i = 0; i < ProgressBase<ProgressManager>.instance.levels.Pack(5)._level.Length - 2; i++)
                {
                    if (ProgressBase<ProgressManager>.instance.levels.Pack(5).Level(i).isComplete)
                    {
                        completed++;
                    }
                }
                CompleatNemesis(completed, ProgressBase<ProgressManager>.instance.levels.Pack(5)._level.Length);
                return;
            }
            default:
                return;
        }
    }

    /// <summary>
    /// NoEnoughtCups, CompleatNemesis, TempRefresh, ShowCoinsPanel and ShowEarnStarsWindow are
    /// empty virtual hooks that do nothing in this class; a derived class can override them to
    /// update the UI.
    /// </summary>
    public virtual void NoEnoughtCups(int need, int have)
    {
    }

    public virtual void CompleatNemesis(int progress, int max)
    {
    }

    public virtual void TempRefresh()
    {
    }

    public virtual void ShowCoinsPanel()
    {
    }

    public virtual void ShowEarnStarsWindow(int stars)
    {
    }

    /// <summary>
    /// carnum must be from 1 to 4 to index carNames. The analytics event name adds one to the
    /// number, so carnum 2 logs as "car3" and its log line reads "alien".
    /// </summary>
    public void BuyCarForRealMoney(int carnum, bool discount = false)
    {
        Audio.PlayAsync("shop_purchase");
        string[] carNames = new string[] { "predator", "alien", "dragon", "defender" };
        AnalyticsManager.LogEvent("car" + (carnum + 1).ToString(), discount ? "purchased_discount" : "purchased", Utilities.LastAvailableLevelGlobalString(), -1);
        Debug.Log("Purchased " + carNames[carnum - 1] + (discount ? " discount" : string.Empty));
        ProgressBase<ProgressManager>.instance.game.boughtCars[carnum] = true;
        ProgressBase<ProgressManager>.instance.game.activeCar = carnum;
        ProgressBase<ProgressManager>.instance.Save(ProgressManager.SaveType.Game);
        // The review data is read into a local, flagged, and assigned back, which stores the flag
        // whether Review is a struct or a class.
        ProgressManager.Review review = ProgressBase<ProgressManager>.instance.review;
        review.atLeastOnePurchase = true;
        ProgressBase<ProgressManager>.instance.review = review;
        TempRefresh();
        // Called after TempRefresh so that any override updates discounts after the refresh.
        UpdateDiscounts();
    }

    protected virtual void UpdateDiscounts()
    {
    }

    /// <summary>
    /// An owned car becomes both the active car and the real active car, is marked as clicked in
    /// PlayerPrefs, and the shop scene is loaded. A car that is not owned goes through the purchase
    /// flow instead.
    /// </summary>
    public void CarSellected(int num)
    {
        if (ProgressBase<ProgressManager>.instance.game.boughtCars[num])
        {
            ProgressBase<ProgressManager>.instance.game.activeCar = num;
            ProgressBase<ProgressManager>.instance.game.RealActiveCar = num;
            PlayerPrefs.SetInt("CarSelectUnlockedClicked_" + num.ToString(), 1);
            GameManager.instance.LoadLevel("ShopNew 2", false);
        }
        else
        {
            BuyCar(num);
        }
    }

    public void Back()
    {
        GameManager.instance.LoadLevel("Levels", false);
    }

    /// <summary>
    /// Plain per-car display data built by UpdateInfo. The four Char fields hold the integer
    /// ratings computed in GetCarChar.
    /// </summary>
    public class CarInfoPanel
    {
        public bool isBuyed;
        public bool isUpgradeAvalible;
        public bool isPurchaseAvalible;
        public bool isForRealMoney;
        public string RealMoneyPrice;
        public int CoinsPrice;
        public int StarsPrice;
        public int CupsPrice;
        public int EngineChar;
        public int RocketChar;
        public int TurboChar;
        public int HealthChar;
        public string Name = string.Empty;
    }
}
