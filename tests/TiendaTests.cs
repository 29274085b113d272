/*
 * Exercises the clothing shop through taps: prices, owned and equipped marks, buying with coins,
 * previewing and the two tabs, followed by the shared audio objects and the saved volume.
 * Purchases are read back from RopaArray, HairArray and the ropaActual and hairActual indices, and
 * coins from monedasTotales. A restart with Iniciar keeps the same data folder, so bought items
 * survive it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Tests of the shirt and hair shop, and the sounds.</summary>
public class TiendaTests : Partida
{
	static bool Equipado(string boton)
	{
		// Child 1 of a shop button is its equipped mark; child 0 is its price label.
		return Obj(boton).transform.GetChild(1).gameObject.activeSelf;
	}

	static string Camiseta()
	{
		return Obj("CamisetaModelo").GetComponent<Renderer>().material.name;
	}

	[Fact]
	public void ShopShowsPricesOwnedItemsAndBuysAShirt()
	{
		Jugar("tap Play");
		// Each three-star win of level 1 pays 150 coins, so seventeen wins give 2550.
		for (int i = 0; i < 17; i++)
			Jugar("tap Level (1)", "call CanvasGameControl setPointsActual 10", "wait 2", "tap Menu");
		Jugar("tap Store");
		Assert.Equal("2550", Texto("Monedas"));
		Assert.Equal("800", Obj("Camiseta (1)").transform.GetChild(0).GetComponent<Text>().text);
		Assert.Equal("1600", Obj("Camiseta (5)").transform.GetChild(0).GetComponent<Text>().text);
		// Owned items hide their price and are drawn at full alpha; items not owned are drawn at
		// half alpha.
		Assert.False(Obj("Camiseta (0)").transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(1, Obj("Camiseta (0)").GetComponent<Image>().color.a);
		Assert.Equal(0.5f, Obj("Camiseta (1)").GetComponent<Image>().color.a);
		Assert.True(Equipado("Camiseta (0)"));
		Assert.True(Equipado("Pelo (0)"));
		Assert.False(Obj("Comprar").activeSelf);

		// Shirt 2 costs 800: 2550 minus 800 leaves 1750. RopaArray marks index 2 as owned beside
		// shirt 0, and the shirt is equipped at once.
		string salida = Jugar("tap Camiseta (2)", "tap Comprar");
		Assert.Contains("[audio] play shopMonedas", salida);
		Assert.Equal("1750", Texto("Monedas"));
		Assert.Equal(1750, PlayerPrefs.GetInt("monedasTotales", 0));
		Assert.Equal(new[] { 1, 0, 1, 0, 0, 0 }, PlayerPrefsX.GetIntArray("RopaArray"));
		Assert.Equal(2, PlayerPrefs.GetInt("ropaActual", 0));
		Assert.True(Equipado("Camiseta (2)"));
		Assert.False(Equipado("Camiseta (0)"));
		Assert.Equal("Camiseta2", Camiseta());

		// back leaves the shop for the level menu, whose coin count reflects the spend.
		Jugar("back");
		Assert.Equal("MenuNiveles", SceneManager.GetActiveScene().name);
		Assert.Equal("1750", Texto("MonedasTotales"));
		Jugar("tap Level (1)");
		Assert.Equal("Camiseta2", Obj("Jugador").GetComponent<Renderer>().material.name);
		Iniciar();
		Jugar("tap Play", "tap Store");
		Assert.True(Equipado("Camiseta (2)"));
		Assert.False(Obj("Camiseta (2)").transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void TooFewCoinsPlaysTheErrorAndChangesNothing()
	{
		PlayerPrefs.SetInt("monedasTotales", 2550);
		Jugar("tap Play", "tap Store", "tap TabPelos");
		Assert.True(Obj("BarraPelos").activeSelf);
		Assert.False(Obj("BarraCamisetas").activeSelf);
		Assert.Equal("peloOn", Sprite(Obj("TabPelos")));
		// Pelo (1) costs more than 2550, so the purchase plays shopError and leaves coins,
		// HairArray and hairActual unchanged.
		string salida = Jugar("tap Pelo (1)", "tap Comprar");
		Assert.Contains("[audio] play shopError", salida);
		Assert.Equal(2550, PlayerPrefs.GetInt("monedasTotales", 0));
		Assert.Equal(new[] { 1, 0, 0, 0 }, PlayerPrefsX.GetIntArray("HairArray"));
		Assert.Equal(0, PlayerPrefs.GetInt("hairActual", 0));
	}

	[Fact]
	public void BoughtHairIsEquippedAndAnOwnedItemEquipsWithoutBuying()
	{
		PlayerPrefs.SetInt("monedasTotales", 2000);
		// Hair 2 costs 1500 (2000 down to 500) and shows Peinado3, as those model objects are
		// numbered from 1.
		Jugar("tap Play", "tap Store", "tap TabPelos", "tap Pelo (2)", "tap Comprar");
		Assert.Equal(500, PlayerPrefs.GetInt("monedasTotales", 0));
		Assert.Equal(new[] { 1, 0, 1, 0 }, PlayerPrefsX.GetIntArray("HairArray"));
		Assert.Equal(2, PlayerPrefs.GetInt("hairActual", 0));
		Assert.True(Obj("Peinado3").activeSelf);
		// Tapping an owned item equips it with no buy button and no charge.
		Jugar("tap Pelo (0)");
		Assert.False(Obj("Comprar").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("hairActual", 1));
		Assert.True(Equipado("Pelo (0)"));
		Assert.False(Equipado("Pelo (2)"));
		Assert.Equal(500, PlayerPrefs.GetInt("monedasTotales", 0));
	}

	[Fact]
	public void SwitchingTabDropsAnUnboughtPreviewAndResetsTheScroll()
	{
		// Tapping an unowned shirt previews it on the model and shows Comprar. Switching tabs
		// drops that preview, restores shirt 0, resets the scrollbar to 0 and leaves ropaActual at
		// 0.
		Jugar("tap Play", "tap Store", "tap Camiseta (3)");
		Assert.Equal("Camiseta3", Camiseta());
		Assert.True(Obj("Comprar").activeSelf);
		Obj("Scrollbar").GetComponent<Scrollbar>().value = 0.7f;
		Jugar("tap TabPelos");
		Assert.False(Obj("Comprar").activeSelf);
		Jugar("tap TabCamisetas");
		Assert.Equal("Camiseta0", Camiseta());
		Assert.Equal(0, Obj("Scrollbar").GetComponent<Scrollbar>().value);
		Assert.Equal(0, PlayerPrefs.GetInt("ropaActual", 0));
	}

	[Fact]
	public void ASavedVolumeOfZeroMutes()
	{
		PlayerPrefs.SetInt("volume", 0);
		Jugar("tap Play", "tap Store");
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void SoundsComeFromOneAudioManagerAndMusicNeverOverlaps()
	{
		AudioManager audio = AudioManager.instance;
		Assert.Contains("[audio] play menuClick", Jugar("tap Play"));
		Assert.True(audio.musicaMenu.isPlaying && !audio.musicaJuego.isPlaying);
		Jugar("tap Level (1)");
		Assert.True(audio.musicaJuego.isPlaying && !audio.musicaMenu.isPlaying);
		Jugar("tap Pause", "tap Menu", "tap Home");
		// After a return to the title the same AudioManager instance remains, and exactly one
		// object of each shared manager exists, so scene loads add no copies.
		Assert.Same(audio, AudioManager.instance);
		Assert.Single(Anfitrion.Objetos(), g => g.name == "AudioManager");
		Assert.True(audio.musicaMenu.isPlaying && !audio.musicaJuego.isPlaying);
		Assert.Single(Anfitrion.Objetos(), g => g.name == "AdsController");
		Assert.Single(Anfitrion.Objetos(), g => g.name == "GetJSON");
		Assert.Single(Anfitrion.Objetos(), g => g.name == "FaceBookEventsScript");
	}
}
