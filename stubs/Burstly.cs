// Stand-in for the Burstly ad SDK: it prints each view it is asked to show and records it; no ads.
using System.Collections.Generic;

public enum BurstlyZoneId
{
	INTERSTITIAL,
	INTERSTITIAL_BUTTON_EVENT,
	INTERSTITIAL_IN_PAUSE,
	INTERSTITIAL_IN_LOAD,
	BurstlyMainMenuBanner,
	BurstlyMainMenuBannerNoAnimation,
	BurstlyLevelSelectionBanner,
	BurstlyGameBeginIntersticial,
}

public static class BurstlySDK
{
	public static float timeBeforeDisplayAD;
	public static List<BurstlyZoneId> shownViews = new List<BurstlyZoneId>();

	public static void ShowView(BurstlyZoneId zone)
	{
		System.Console.WriteLine("ad: " + zone);
		shownViews.Add(zone);
	}
}
