// Stand-in for Facebook Audience Network (AudienceNetwork, AudienceNetwork.Utility): a load with a
// placement id succeeds on the next frame, one with an empty id fails; each action prints one line.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public enum AdSize { BANNER_HEIGHT_50 }

	public class AdView : IDisposable
	{
		string id;
		bool cerrado;
		public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
		public Action<string> AdViewDidFailWithError;

		public AdView(string placementId, AdSize size) { id = placementId; }
		public void Register(GameObject gameObject) { }

		public void LoadAd()
		{
			Console.WriteLine("[Facebook] banner load " + id);
			Motor.Luego(() =>
			{
				if (cerrado) return;
				if (id == "") AdViewDidFailWithError?.Invoke("no fill"); else AdViewDidLoad?.Invoke();
			});
		}

		public bool Show(double y) { Console.WriteLine("[Facebook] banner show " + id + " at " + y); return true; }
		public void Dispose() { Console.WriteLine("[Facebook] banner dispose " + id); cerrado = true; }
	}

	public class InterstitialAd
	{
		string id;
		public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
		public Action<string> InterstitialAdDidFailWithError;

		public InterstitialAd(string placementId) { id = placementId; }
		public void Register(GameObject gameObject) { }

		public void LoadAd()
		{
			Console.WriteLine("[Facebook] interstitial load " + id);
			Motor.Luego(() =>
			{
				if (id == "") InterstitialAdDidFailWithError?.Invoke("no fill"); else InterstitialAdDidLoad?.Invoke();
			});
		}

		public bool Show() { Console.WriteLine("[Facebook] interstitial show " + id); return true; }
	}
}

namespace AudienceNetwork.Utility
{
	public static class AdUtility
	{
		public static double height() { return Screen.height; }
	}
}
