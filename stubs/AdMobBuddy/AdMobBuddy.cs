// Stand-in for the AdMobBuddy library: no ads here; a rewarded video reports success at once, interstitials do nothing.
using System;
using Android.App;

namespace AdMobBuddy
{
	/// <summary>Shows ads and reports rewarded videos.</summary>
	public interface IAdManager
	{
		event EventHandler<RewardedVideoEventArgs> OnVideoReward;

		void DisplayRewardedVideoAd();

		void DisplayInterstitialAd();
	}

	/// <summary>The result of a rewarded video.</summary>
	public class RewardedVideoEventArgs : EventArgs
	{
		public bool Success { get; }

		public RewardedVideoEventArgs(bool success)
		{
			Success = success;
		}
	}
}

namespace AdMobBuddy.Android
{
	/// <summary>The ad manager for an activity: holds its ids and counts the ads it was asked to show.</summary>
	public class AdMobAdapter : IAdManager
	{
		public event EventHandler<RewardedVideoEventArgs> OnVideoReward;

		/// <summary>How many rewarded videos were shown.</summary>
		public int RewardedVideosShown { get; private set; }

		/// <summary>How many interstitial ads were shown.</summary>
		public int InterstitialsShown { get; private set; }

		private readonly Activity _activity;
		private readonly string[] _ids;
		private readonly bool _flag;

		public AdMobAdapter(Activity activity, string appId, string adUnitId1, string adUnitId2, string adUnitId3, bool flag)
		{
			_activity = activity;
			_ids = new[] { appId, adUnitId1, adUnitId2, adUnitId3 };
			_flag = flag;
		}

		/// <summary>The video "plays" at once and reports success through OnVideoReward.</summary>
		public void DisplayRewardedVideoAd()
		{
			RewardedVideosShown++;
			OnVideoReward?.Invoke(this, new RewardedVideoEventArgs(true));
		}

		public void DisplayInterstitialAd()
		{
			InterstitialsShown++;
		}
	}
}
