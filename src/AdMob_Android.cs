/*
 * Offers a lazily created shared instance, plus static banner and interstitial calls that need no
 * instance to invoke.
 */
using UnityEngine;

public sealed class AdMob_Android
{
	private static AdMob_Android _instance;

	public AdMob_Android()
	{
	}

	static AdMob_Android()
	{
	}

	/// <summary>
	/// Built on the first get while the field is null; assigning null through the setter makes the
	/// next get create a new one.
	/// </summary>
	public static AdMob_Android instance
	{
		get
		{
			if (AdMob_Android._instance == null)
			{
				AdMob_Android._instance = new AdMob_Android();
			}
			return AdMob_Android._instance;
		}
		set
		{
			AdMob_Android._instance = value;
		}
	}

	public static void Init(string BANNED_ID, string INTERSTITIAL_ID)
	{
	}

	public static void AdMobInit(string BANNERS_AD_UNIT_ID, string INTERSTISIALS_AD_UNIT_ID)
	{
	}

	public static void BannerShow()
	{
	}

	public static void BannerRefresh()
	{
	}

	public static void BannerHide()
	{
	}

	public static void InterstisialLoad()
	{
	}

	public static void InterstisialShow()
	{
	}

	public static bool AdMobInterstisialIsLoaded
	{
		get
		{
			return false;
		}
	}
}
