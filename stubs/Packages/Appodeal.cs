// Stand-in for the Appodeal ad SDK (not the SDK itself): every ad is loaded at once, shown and
// hidden ads are only counted, and a rewarded video finishes at once and calls its listener back.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int INTERSTITIAL = 3, BANNER = 4, BANNER_BOTTOM = 8, REWARDED_VIDEO = 128;

		/// <summary>What was shown, for the host to read.</summary>
		public static int interstitialsShown, rewardedVideosShown;
		public static bool bannerShown;
		static IRewardedVideoAdListener rewardedListener;

		public static void initialize (string appKey, int adTypes) { }

		public static void setRewardedVideoCallbacks (IRewardedVideoAdListener listener) => rewardedListener = listener;

		public static bool show (int adTypes)
		{
			if (adTypes == INTERSTITIAL) interstitialsShown++;
			else if (adTypes == BANNER_BOTTOM) bannerShown = true;
			else if (adTypes == REWARDED_VIDEO) {
				rewardedVideosShown++;
				rewardedListener?.onRewardedVideoFinished (1, "reward");
			}
			return true;
		}

		public static void hide (int adTypes) => bannerShown = false;
	}
}

namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoFinished (double amount, string name);
	}
}
