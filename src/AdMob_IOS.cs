/*
 * Groups static banner and interstitial calls for iOS; device IDs and the interstitial ID arrive
 * as arguments, with no stored state.
 */
using System.Runtime.CompilerServices;

public sealed class AdMob_IOS
{
	public AdMob_IOS()
	{
	}

	public static void InitForTest(string[] deviceIDs)
	{
	}

	public static void BannerShow()
	{
	}

	public static void BannerHide()
	{
	}

	public static void InterstisialLoad(string interstitialID)
	{
	}

	public static void InterstisialShow()
	{
	}
}
