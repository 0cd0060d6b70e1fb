// Stand-in for the AdMob plug-in (GoogleMobileAds.Api). It is not that plug-in: only private methods
// that nothing calls use it, so it exists only for the scripts to build and does nothing.
namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build(){ return new AdRequest(); }
		}
	}
	public class Reward {
		public double Amount;
	}
	public class RewardBasedVideoAd {
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		public void LoadAd(AdRequest request, string adUnitId){ }
	}
	public class AdSize {
		public static AdSize Banner { get; } = new AdSize();
	}
	public enum AdPosition { Top }
	public class BannerView {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position){ }
		public void LoadAd(AdRequest request){ }
	}
}
