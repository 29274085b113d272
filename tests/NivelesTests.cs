/*
 * Drives the whole game through Partida's command host, from the title camera tilt through the
 * level menu, a round's score bar and end panel, to obstacles and the player's clothes. Results
 * are checked as scene names, sprites, texts and PlayerPrefs. Each test starts with empty
 * PlayerPrefs, so any earlier progress it needs is written to PlayerPrefs or PlayerPrefsX before
 * the first command. Lookups go through Obj, which takes the last object with a name, so after a
 * scene change they reach the newly loaded copy.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Tests of the title, the level menu, choosing, playing and ending a level, obstacles, the player.</summary>
public class NivelesTests : Partida
{
	/// <summary>
	/// Reads the loaded scene's name, so a navigation step can be checked without looking for any
	/// object in that scene.
	/// </summary>
	string Escena()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>Ends level 1 with the given points, and lets the stars come in.</summary>
	string Terminar(int puntos)
	{
		// The end panel is called right after the score is set. Stars arrive at half-second steps,
		// so the two-second wait lets even a three-star end finish before anything is read.
		return Jugar("tap Play", "tap Level (1)", "call CanvasGameControl setPointsActual " + puntos,
			"call CanvasGameControl GameOver_Canvas", "wait 2");
	}

	[Fact]
	public void TitleTiltTurnsTheCameraUpToTheClamp()
	{
		// A full tilt held for one second already reaches 35 degrees. Tilting the other way for
		// two seconds stops at -35 rather than going past it, so both limits are checked.
		Jugar("tilt 1", "wait 1");
		Assert.Equal(35, Obj("Main Camera").transform.eulerAngles.y);
		Jugar("tilt -1", "wait 2");
		Assert.Equal(-35, Obj("Main Camera").transform.eulerAngles.y);
		Assert.True(AudioManager.instance.musicaMenu.isPlaying);
	}

	[Fact]
	public void MenuFirstRunSeedsStarsUnlocksLevelOneAndShowsCoins()
	{
		// On a first menu visit with empty PlayerPrefs, the fifty-entry star array must be created
		// as all zeros. Only level 1 is open, with its star holder (child 1) shown.
		string salida = Jugar("tap Play");
		Assert.Equal("MenuNiveles", Escena());
		Assert.Equal(new int[50], PlayerPrefsX.GetIntArray("EstrellasArray"));
		Assert.True(Obj("Level (1)").GetComponent<Button>().interactable);
		Assert.True(Obj("Level (1)").transform.GetChild(1).gameObject.activeSelf);
		Assert.False(Obj("Level (2)").GetComponent<Button>().interactable);
		Assert.False(Obj("Level (2)").transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal("0", Texto("MonedasTotales"));
		Assert.True(AudioManager.instance.musicaMenu.isPlaying);
		// Only the prefix of the interstitial-shown analytics event is matched, so whatever name
		// follows the dash is accepted.
		Assert.Contains("[Facebook] event inter_mostrado-", salida);
	}

	[Fact]
	public void MenuLightsBestStarsInChildOrderUpToNivelTotal()
	{
		PlayerPrefs.SetInt("nivelTotal", 3);
		// Best stars 3, 1 and 2 for levels 1 to 3, padded to fifty entries with zeros; nivelTotal
		// 3 opens exactly those three levels.
		PlayerPrefsX.SetIntArray("EstrellasArray", new int[] { 3, 1, 2 }.Concat(new int[47]).ToArray());
		Jugar("tap Play");
		Transform uno = Obj("Level (1)").transform.GetChild(1), dos = Obj("Level (2)").transform.GetChild(1), tres = Obj("Level (3)").transform.GetChild(1);
		// Stars are not filled from child 0: one star lights only child 1, two stars light
		// children 1 and 2, and three light all.
		Assert.Equal(new[] { "star_true", "star_true", "star_true" }, Enumerable.Range(0, 3).Select(i => Sprite(uno.GetChild(i).gameObject)));
		Assert.Equal(new[] { "star_false", "star_true", "star_false" }, Enumerable.Range(0, 3).Select(i => Sprite(dos.GetChild(i).gameObject)));
		Assert.Equal(new[] { "star_false", "star_true", "star_true" }, Enumerable.Range(0, 3).Select(i => Sprite(tres.GetChild(i).gameObject)));
		Assert.True(Obj("Level (3)").GetComponent<Button>().interactable);
		Assert.False(Obj("Level (4)").GetComponent<Button>().interactable);
	}

	[Fact]
	public void ChoosingAnUnlockedLevelSavesItAndOpensTheGame()
	{
		// Level 2 is locked on a first run, so tapping it must leave the menu scene in place; only
		// level 1 opens GameScene and stores 1 under "nivel".
		Jugar("tap Play", "tap Level (2)");
		Assert.Equal("MenuNiveles", Escena());
		Jugar("tap Level (1)");
		Assert.Equal("GameScene", Escena());
		Assert.Equal(1, PlayerPrefs.GetInt("nivel", 0));
		Jugar("tap Pause", "tap Menu", "tap Training");
		Assert.Equal("GameSceneTraining", Escena());
		Jugar("tap Pause", "tap Menu", "tap Store");
		Assert.Equal("Shop_Ropa", Escena());
		Jugar("tap Volver", "tap Home");
		Assert.Equal("Splash", Escena());
	}

	[Fact]
	public void PlayingShowsLevelCoinsLabelsAndBarStars()
	{
		PlayerPrefs.SetInt("monedasTotales", 300);
		// SetPuntosEstrellas 25 sets the bar's top mark; the three line labels then read 10, 18
		// and 25.
		Jugar("tap Play", "tap Level (1)", "call CanvasGameControl SetPuntosEstrellas 25");
		Assert.Equal("LEVEL 1", Texto("Level"));
		Assert.Equal("300", Texto("Monedas"));
		Assert.Equal(new[] { "10", "18", "25" }, new[] { Texto("Linea1"), Texto("Linea2"), Texto("Linea3") });
		Assert.True(AudioManager.instance.musicaJuego.isPlaying);
		GameObject barra = Obj("BarraPuntuacion");
		// Children 2 to 4 of BarraPuntuacion are the bar's three stars, and each keeps its image
		// on its first child.
		string[] Estrellas() => Enumerable.Range(2, 3).Select(i => Sprite(barra.transform.GetChild(i).GetChild(0).gameObject)).ToArray();
		// Traced thresholds: 3.9 lights no star, 4 lights the first, 7 the second and 10 the
		// third. Only the third star ends the round by showing PanelFinJuego.
		Jugar("call CanvasGameControl setPointsActual 3.9");
		Assert.Equal(new[] { "estrellaOff", "estrellaOff", "estrellaOff" }, Estrellas());
		Jugar("call CanvasGameControl setPointsActual 4");
		Assert.Equal(new[] { "estrellaOn", "estrellaOff", "estrellaOff" }, Estrellas());
		Jugar("call CanvasGameControl setPointsActual 7");
		Assert.Equal(new[] { "estrellaOn", "estrellaOn", "estrellaOff" }, Estrellas());
		Assert.False(Obj("PanelFinJuego").activeSelf);
		Jugar("call CanvasGameControl setPointsActual 10");
		Assert.Equal(new[] { "estrellaOn", "estrellaOn", "estrellaOn" }, Estrellas());
		Assert.True(Obj("PanelFinJuego").activeSelf);
	}

	[Fact]
	public void TenPointsInTrainingDoesNotEndTheRound()
	{
		// The same ten points that end a level leave a training round running.
		Jugar("tap Play", "tap Training", "call CanvasGameControl setPointsActual 10");
		Assert.False(Obj("PanelFinJuego").activeSelf);
	}

	[Fact]
	public void LevelEndLightsStarsPaysCoinsAndAdvances()
	{
		// Seven points pass the thresholds 4 and 7 but not 10, so the level ends with two stars.
		// At 50 coins a star that pays 100 coins, with one coin sound per star, and a best of 2
		// for level 1 opens level 2.
		string salida = Terminar(7);
		Assert.Equal("estrellaOn", Sprite(Obj("Star1")));
		Assert.Equal("estrellaOn", Sprite(Obj("Star2")));
		Assert.Equal("estrellaOff", Sprite(Obj("Star3")));
		Assert.Equal("100", Texto("Monedas"));
		Assert.Equal(100, PlayerPrefs.GetInt("monedasTotales", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("nivel", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("nivelTotal", 0));
		Assert.Equal(2, PlayerPrefsX.GetIntArray("EstrellasArray")[0]);
		Assert.Equal(2, Veces(salida, "[audio] play shopMonedas"));
		Assert.Contains("[Facebook] event Nivel Superado 1 = 2", salida);
		Jugar("tap Next");
		Assert.Equal("LEVEL 2", Texto("Level"));
		Jugar("tap Pause", "tap Menu");
		Assert.True(Obj("Level (2)").GetComponent<Button>().interactable);
		// The menu now shows two stars for level 1, lighting children 1 and 2 of its star holder,
		// so child 2 is star_true.
		Assert.Equal("star_true", Sprite(Obj("Level (1)").transform.GetChild(1).GetChild(2).gameObject));
		Jugar("tap Level (2)", "call CanvasGameControl setPointsActual 10");
		Assert.True(Obj("PanelFinJuego").activeSelf);
	}

	[Fact]
	public void StarsComeAtHalfSecondStepsAndTheEndRunsOncePerScene()
	{
		// After 0.6 seconds only the first star is in and 50 coins are already saved, so coins are
		// paid as each star appears.
		Jugar("tap Play", "tap Level (1)", "call CanvasGameControl setPointsActual 10", "call CanvasGameControl GameOver_Canvas", "wait 0.6");
		Assert.Equal("estrellaOn", Sprite(Obj("Star1")));
		Assert.Equal("estrellaOff", Sprite(Obj("Star2")));
		Assert.Equal(50, PlayerPrefs.GetInt("monedasTotales", 0));
		// Calling the end again in the same scene does not start it over: the other two stars
		// still arrive and the total stops at 150.
		Jugar("call CanvasGameControl GameOver_Canvas", "wait 2");
		Assert.Equal("estrellaOn", Sprite(Obj("Star3")));
		Assert.Equal(150, PlayerPrefs.GetInt("monedasTotales", 0));
	}

	[Fact]
	public void NoStarsPlaysTheMissHidesNextAndKeepsTheLevel()
	{
		// Three points fall short of the first star's threshold of 4.
		string salida = Terminar(3);
		Assert.Contains("[audio] play gameFallo", salida);
		Assert.Contains("[Facebook] event Nivel NO Superado 1 = 1", salida);
		Assert.False(Obj("Next").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("nivel", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("nivelTotal", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("monedasTotales", 0));
	}

	[Fact]
	public void BestStarsOnlyRiseAndNivelTotalOnlyGrows()
	{
		// nivelTotal 5 is above what winning level 1 unlocks, so it must not be lowered.
		PlayerPrefs.SetInt("nivelTotal", 5);
		Terminar(10);
		Jugar("tap Menu");
		// The second run earns one star. The saved best stays 3, while coins are paid for both
		// runs: 150 plus 50 is 200.
		Terminar(4);
		Assert.Equal(3, PlayerPrefsX.GetIntArray("EstrellasArray")[0]);
		Assert.Equal(2, PlayerPrefs.GetInt("nivel", 0));
		Assert.Equal(5, PlayerPrefs.GetInt("nivelTotal", 0));
		Assert.Equal(200, PlayerPrefs.GetInt("monedasTotales", 0));
	}

	[Fact]
	public void TheLastLevelStaysAtFifty()
	{
		PlayerPrefs.SetInt("nivelTotal", 50);
		// Level 50 is the last of fifty, so winning it keeps nivel and nivelTotal at 50, and its
		// best stars land at index 49.
		Jugar("tap Play", "tap Level (50)", "call CanvasGameControl setPointsActual 10", "wait 2");
		Assert.Equal(50, PlayerPrefs.GetInt("nivel", 0));
		Assert.Equal(50, PlayerPrefs.GetInt("nivelTotal", 0));
		Assert.Equal(3, PlayerPrefsX.GetIntArray("EstrellasArray")[49]);
	}

	[Fact]
	public void PauseTogglesAndRestartReplaysTheSameLevel()
	{
		Jugar("tap Play", "tap Level (1)", "tap Pause");
		Assert.True(Obj("PanelPausa").activeSelf);
		Jugar("tap Pause");
		Assert.False(Obj("PanelPausa").activeSelf);
		// Restart after the round has ended reopens level 1: the label, the hidden end panel and
		// nivel are all checked.
		Jugar("call CanvasGameControl setPointsActual 10", "wait 2", "tap Restart");
		Assert.Equal("LEVEL 1", Texto("Level"));
		Assert.False(Obj("PanelFinJuego").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("nivel", 0));
		Jugar("tap Pause", "tap Menu");
		Assert.Equal("MenuNiveles", Escena());
	}

	[Fact]
	public void ObstaclesFollowTheLevel()
	{
		PlayerPrefs.SetInt("nivelTotal", 3);
		Jugar("tap Play", "tap Level (1)");
		// Level 1 spawns no obstacles, so no object with a clone name exists.
		Assert.DoesNotContain(Anfitrion.Objetos(), g => g.name.EndsWith("(Clone)"));
		Jugar("tap Pause", "tap Menu", "tap Level (2)");
		Assert.NotNull(Obj("Barrera_1_3(Clone)"));
		Jugar("tap Pause", "tap Menu", "tap Level (3)");
		Transform lonas = Obj("Lonas(Clone)").transform;
		// In level 3, the Lonas clone shows the first four of its first group's eight children and
		// the last four of its second group's.
		Assert.Equal(new[] { true, true, true, true, false, false, false, false }, Enumerable.Range(0, 8).Select(i => lonas.GetChild(0).GetChild(i).gameObject.activeSelf));
		Assert.Equal(new[] { false, false, false, false, true, true, true, true }, Enumerable.Range(0, 8).Select(i => lonas.GetChild(1).GetChild(i).gameObject.activeSelf));
	}

	[Fact]
	public void ThePlayerWearsTheEquippedShirtAndHair()
	{
		// ropaActual and hairActual are indices. The shirt material carries index 2 as is, while
		// hair index 1 shows Pelo2, since those objects are numbered from 1.
		PlayerPrefs.SetInt("ropaActual", 2);
		PlayerPrefs.SetInt("hairActual", 1);
		Jugar("tap Play", "tap Level (1)");
		Assert.Equal("Camiseta2", Obj("Jugador").GetComponent<Renderer>().material.name);
		Assert.Equal(new[] { false, true, false, false }, Enumerable.Range(1, 4).Select(i => Obj("Pelo" + i).activeSelf));
	}
}
