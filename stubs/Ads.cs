// Stand-ins for two ad services, which are not rebuilt: the maker's ad manager (GalroRa) and the
// mobile-ads SDK's rewarded video (GoogleMobileAds.Api). No ad network is reached: ad actions are
// written to the log, and a rewarded video, loaded unless a test says otherwise, pays its reward
// as soon as it is shown.
using GoogleMobileAds.Api;
using UnityEngine;

namespace GalroRa
{
	public class GalroRaAdsManager
	{
		public static readonly GalroRaAdsManager Instance = new GalroRaAdsManager();
		public bool videoLoaded = true;

		public void Action(string name) => Debug.Log("Ad action " + name);
		public bool RewardBasedVideoIsLoaded() => videoLoaded;
		public void RewardBasedVideoShow() => RewardBasedVideoAd.Instance.Show();
		public void ClearAdRewardedEvent() => RewardBasedVideoAd.Instance.ClearRewarded();
	}
}

namespace GoogleMobileAds.Api
{
	public class Reward : System.EventArgs { }

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		public event System.EventHandler<Reward> OnAdRewarded;

		public void Show() => OnAdRewarded?.Invoke(this, new Reward());
		internal void ClearRewarded() => OnAdRewarded = null;
	}
}
