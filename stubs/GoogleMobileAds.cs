// Stand-in for the AdMob SDK (GoogleMobileAds.Api): a load with an ad unit id succeeds on the next
// frame, one with an empty id fails; each action prints one line.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class BannerView
	{
		string id;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize size, AdPosition position) { id = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("[AdMob] banner load " + id);
			// Any non-empty id loads on the next frame here; the real SDK can still fail, for
			// instance with no ad to fill.
			UnityEngine.Motor.Luego(() => (id == "" ? OnAdFailedToLoad : OnAdLoaded)?.Invoke(this, EventArgs.Empty));
		}

		public void Show() { Console.WriteLine("[AdMob] banner show " + id); }
		public void Hide() { Console.WriteLine("[AdMob] banner hide " + id); }
		public void Destroy() { Console.WriteLine("[AdMob] banner destroy " + id); }
	}

	public class InterstitialAd
	{
		string id;
		bool cargado;

		public InterstitialAd(string adUnitId) { id = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("[AdMob] interstitial load " + id);
			// Same for interstitials.
			UnityEngine.Motor.Luego(() => cargado = id != "");
		}

		public bool IsLoaded() { return cargado; }
		public void Show() { Console.WriteLine("[AdMob] interstitial show " + id); }
		public void Destroy() { Console.WriteLine("[AdMob] interstitial destroy " + id); cargado = false; }
	}
}
