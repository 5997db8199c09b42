// Stand-in for the Heyzap ads SDK, an ad service that can't be had here: Fetch readies one ad,
// Show uses it up, and each ad shown or hidden is printed.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		/// <summary>
		/// A new session holds no fetched ad yet.
		/// </summary>
		public static void Start(string publisherId, int options)
		{
			HZVideoAd.fetched = false;
			HZInterstitialAd.fetched = false;
			Debug.Log("Heyzap started for " + publisherId);
		}
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_TOP = "top";
		public string Position;
	}

	public static class HZBannerAd
	{
		public static void ShowWithOptions(HZBannerShowOptions showOptions)
		{
			Debug.Log("banner shown at " + showOptions.Position);
		}

		public static void Hide()
		{
			Debug.Log("banner hidden");
		}
	}

	public static class HZVideoAd
	{
		internal static bool fetched;
		public static void Fetch() { fetched = true; }
		public static bool IsAvailable() { return fetched; }
		public static void Show() { fetched = false; Debug.Log("video shown"); }
	}

	public static class HZInterstitialAd
	{
		internal static bool fetched;
		public static void Fetch() { fetched = true; }
		public static bool IsAvailable() { return fetched; }
		public static void Show() { fetched = false; Debug.Log("interstitial shown"); }
	}
}
