/*
 * Checks the ad layer through its printed output: settings read from publi.json, interstitial and
 * banner loading in cascade order, web ads in a WebViewObject, the more-apps button, and analytics
 * events. Ajustes rewrites the two cascade lists and restarts the program. Each cascade entry is
 * an index into the network names: 0 Admob, 1 Facebook, 2 Nuestra. Output is matched by substring
 * or counted by line with Veces, so any matching line from an excluded network fails the check.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Tests of the ad settings, interstitials, banners, web ads, more apps, analytics.</summary>
public class PubliTests : Partida
{
	[Fact]
	public void AdSettingsAreFetchedFromTheConfiguredAddress()
	{
		// The two cascades get different lists, so each is shown to be read on its own and in
		// order; the short wait lets the fetched settings arrive.
		Ajustes("2, 0, 1", "1, 0, 2");
		Jugar("wait 0.1");
		Assert.Equal(3, GetJSON.instance.getNumRedes());
		Assert.Equal(new[] { "Admob", "Facebook", "Nuestra" }, GetJSON.instance.getRedesNombres());
		Assert.Equal(new[] { 2, 0, 1 }, GetJSON.instance.getCascadaInter());
		Assert.Equal(new[] { 1, 0, 2 }, GetJSON.instance.getCascadaBanner());
		Assert.Equal("inter.html", GetJSON.instance.getInterstitial());
		Assert.Equal("https://example.com/publi/banner.html", GetJSON.instance.getBanner());
	}

	[Fact]
	public void InterstitialsPreloadShowTheFirstReadyAndWaitTheInterval()
	{
		// No interstitial loads in the first 1.9 seconds. By 2.1 seconds AdMob, first in the
		// default cascade, has loaded, and Facebook is never asked.
		Assert.DoesNotContain("interstitial load", Jugar("wait 1.9"));
		string salida = Jugar("wait 0.2");
		Assert.Contains("[AdMob] interstitial load ANDROID_INTERSTITIAL_AD_UNIT_ID", salida);
		Assert.DoesNotContain("[Facebook] interstitial load", salida);
		salida = Jugar("tap Play");
		Assert.Contains("[AdMob] interstitial show", salida);
		Assert.Contains("[AdMob] interstitial load", salida);
		// This chance comes too soon after the last show, so nothing is shown.
		Assert.DoesNotContain("interstitial show", Jugar("tap Level (1)"));
		// Storing the last-show time as a DateTime binary one second older than tiempoEntreInters
		// marks the interval as passed, so the next menu visit shows again.
		PlayerPrefs.SetString("timespan", DateTime.Now.AddSeconds(-CommonADS.tiempoEntreInters - 1).ToBinary().ToString());
		Assert.Contains("[AdMob] interstitial show", Jugar("tap Pause", "tap Menu"));
	}

	[Fact]
	public void TheCascadeOrderChoosesTheNetwork()
	{
		// Cascade 1, 0, 2 puts Facebook first, so only Facebook loads and shows, and the web
		// interstitial at index 2 never opens.
		Ajustes("1, 0, 2", "0, 1, 2");
		string salida = Jugar("wait 3");
		Assert.Contains("[Facebook] interstitial load", salida);
		Assert.DoesNotContain("[AdMob] interstitial load", salida);
		salida = Jugar("tap Play");
		Assert.Contains("[Facebook] interstitial show", salida);
		Assert.Contains("[Facebook] interstitial load", salida);
		Assert.DoesNotContain("[WebView]", salida);
	}

	[Fact]
	public void AFailingFacebookInterstitialLoadsAdMob()
	{
		// An empty placement ID makes the Facebook load fail, which hands the load to AdMob, the
		// next entry.
		CommonADS.ANDROIDFacebookInterstitialID = "";
		Ajustes("1, 0, 2", "0, 1, 2");
		Assert.Contains("[AdMob] interstitial load", Jugar("wait 3"));
		Assert.Contains("[AdMob] interstitial show", Jugar("tap Play"));
	}

	[Fact]
	public void NoAdsOfflineOrWhenAdsAreRemoved()
	{
		// With the network off, nothing is loaded or shown. With publicidad set to 1 and the
		// program restarted, ads stay off even online, while Facebook analytics events may still
		// print.
		Jugar("net off", "wait 3");
		string salida = Jugar("tap Play", "tap Level (1)", "wait 0.5");
		Assert.DoesNotContain("show", salida);
		Assert.DoesNotContain("banner", salida);
		Assert.DoesNotContain("[WebView]", salida);
		PlayerPrefs.SetInt("publicidad", 1);
		Iniciar();
		salida = Jugar("wait 3", "tap Play", "tap Level (1)", "wait 0.5");
		Assert.DoesNotContain("[AdMob]", salida);
		Assert.DoesNotContain("[Facebook] interstitial", salida);
		Assert.DoesNotContain("[Facebook] banner", salida);
		Assert.DoesNotContain("[WebView]", salida);
	}

	[Fact]
	public void BannersComeWithEachSceneAndAreHiddenWhereThereAreNone()
	{
		Jugar("wait 3");
		Assert.Contains("[AdMob] banner load ANDROID_BANNER_AD_UNIT_ID", Jugar("tap Play"));
		Assert.Contains("[AdMob] banner show", Jugar("wait 0.1"));
		string salida = Jugar("tap Store", "wait 1");
		Assert.DoesNotContain("banner show", salida);
		// The shop has no banner, so during one second there the banner is hidden repeatedly. A
		// range of 10 to 12 keeps frame timing from breaking the count.
		Assert.InRange(Veces(salida, "[AdMob] banner hide"), 10, 12);
		salida = Jugar("tap Volver", "wait 1");
		// Back in the menu, the banner is shown exactly once and hidden once.
		Assert.Equal(1, Veces(salida, "[AdMob] banner show"));
		Assert.Equal(1, Veces(salida, "[AdMob] banner hide"));
	}

	[Fact]
	public void ALaterAdsControllerDoesNotAskForBannersTwice()
	{
		Jugar("wait 3", "tap Play", "wait 0.1", "tap Home");
		string salida = Jugar("tap Play", "wait 0.1");
		// The second visit reuses the banner that is already loaded: one show and no new load.
		Assert.Equal(1, Veces(salida, "[AdMob] banner show"));
		Assert.DoesNotContain("[AdMob] banner load", salida);
	}

	[Fact]
	public void AFailedBannerMovesToTheNextNetwork()
	{
		// An empty AdMob banner ID makes the first network fail, so the Facebook banner is loaded
		// and placed at 1870.
		CommonADS.ANDROIDBannerID = "";
		Iniciar();
		string salida = Jugar("wait 3", "tap Play", "wait 0.1");
		Assert.Contains("[Facebook] banner load ANDROID_FACEBOOK_BANNER_PLACEMENT_ID", salida);
		Assert.Contains("[Facebook] banner show ANDROID_FACEBOOK_BANNER_PLACEMENT_ID at 1870", salida);
		// The AdMob ID stays empty across this restart, so with cascade 0, 2, 1 the web banner
		// comes next and Facebook is never tried.
		Ajustes("0, 1, 2", "0, 2, 1");
		salida = Jugar("wait 3", "tap Play", "wait 0.1");
		Assert.Contains("[WebView] load https://example.com/publi/banner.html", salida);
		Assert.DoesNotContain("[Facebook] banner", salida);
	}

	[Fact]
	public void HideOnViewChangedHidesUntilTheViewComesBack()
	{
		Jugar("wait 3", "tap Play", "wait 0.1");
		string salida = Jugar("call AdsController HideOnViewChanged true", "wait 0.5");
		// While a view change keeps it hidden, the banner is hidden 5 to 7 times in half a second;
		// turning that off shows it once.
		Assert.InRange(Veces(salida, "[AdMob] banner hide"), 5, 7);
		salida = Jugar("call AdsController HideOnViewChanged false", "wait 0.5");
		Assert.Equal(1, Veces(salida, "[AdMob] banner show"));
		Assert.Equal(1, Veces(salida, "[AdMob] banner hide"));
	}

	[Fact]
	public void TheWebBannerOpensWhenTheCascadeNamesNuestra()
	{
		Ajustes("0, 1, 2", "2, 0, 1");
		string salida = Jugar("wait 3", "tap Play");
		// The web banner's margins leave 102 on each side and start 1783 from the top.
		Assert.Contains("[WebView] margins 102 1783 102 0", salida);
		Assert.Contains("[WebView] load https://example.com/publi/banner.html", salida);
		Assert.DoesNotContain("[AdMob] banner", salida);
	}

	[Fact]
	public void TheWebInterstitialReportsOneClickAndClosesFromItsBar()
	{
		Ajustes("2, 0, 1", "0, 1, 2");
		string salida = Jugar("wait 3", "tap Play");
		// The web interstitial leaves a 120-high bar at the top; its page and its two assets are
		// written into the data folder and loaded from there.
		Assert.Contains("[WebView] margins 0 120 0 0", salida);
		Assert.Contains("[WebView] load file://" + Path.Combine(datos, "inter.html"), salida);
		Assert.Contains("[Facebook] event inter_mostrado-inter_html = 1", salida);
		Assert.All(new[] { "inter.html", "inter.js", "inter.jpg" }, f => Assert.True(File.Exists(Path.Combine(datos, f))));
		// Two page messages must count only one click and add the body listener only once. A tap
		// at x 500 in the bar leaves the ad open, while one at x 1000 closes it and destroys the
		// WebViewObject.
		salida = Jugar("page", "page", "tap 500 60");
		Assert.Equal(1, Veces(salida, "[Facebook] event click_inter-inter_html = 1"));
		Assert.Equal(1, Veces(salida, "[WebView] js document.body.addEventListener"));
		Assert.DoesNotContain("[WebView] closed", salida);
		Assert.Contains("[WebView] closed", Jugar("tap 1000 60"));
		Assert.DoesNotContain(Anfitrion.Objetos(), g => g.GetComponent<WebViewObject>() != null);
		Assert.Contains("click_inter-inter_html", Jugar("call AdsController LaunchNuestroInter", "page"));
		// After a level is opened, GUI.dibujado is empty, and AdsController can still launch the
		// web interstitial again.
		Jugar("tap Level (1)", "wait 0.1");
		Assert.Empty(GUI.dibujado);
		Assert.Contains("click_inter-inter_html", Jugar("call AdsController LaunchNuestroInter", "page"));
	}

	[Fact]
	public void MoreAppsReportsTheClickAndOpensTheWebInterstitial()
	{
		// The wait lets the settings arrive before the button is tapped.
		string salida = Jugar("wait 0.1", "tap MoreApps");
		Assert.Contains("[Facebook] event click_moreapps = 1", salida);
		Assert.Contains("[WebView] load file://" + Path.Combine(datos, "inter.html"), salida);
		Assert.Contains("[WebView] closed", Jugar("wait 1", "tap 1000 60"));
	}

	[Fact]
	public void EveryEventReachesFacebookInitialisedOnce()
	{
		// Iniciar restarts the program inside the test. Across that restart and a full round,
		// Facebook prints init once, and a win with ten points reports 3 stars.
		string salida = Iniciar() + Jugar("wait 0.1", "tap MoreApps", "tap 1000 60", "tap Play", "tap Level (1)",
			"call CanvasGameControl setPointsActual 10", "tap Menu", "tap Home");
		Assert.Equal(1, Veces(salida, "[Facebook] init"));
		Assert.Contains("[Facebook] event click_moreapps = 1", salida);
		Assert.Contains("[Facebook] event inter_mostrado-inter_html = 1", salida);
		Assert.Contains("[Facebook] event Nivel Superado 1 = 3", salida);
	}
}
