/*
 * Builds every scene of the game from code. Registrar hands Motor one constructor per scene name,
 * with both game scenes sharing Juego, and stores the barrier objects and the Lonas tree as
 * Resources prefabs. When Motor loads a scene it runs that constructor with Awake held back.
 * Fields filled after AddComponent are therefore already set when each script wakes. The
 * constructors create objects through Obj and its helpers, add the game's scripts, fill their
 * public fields and wire buttons to script methods. The names, child order, tags and active states
 * set here are what those scripts and the host's commands find.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Unity's part of the game: each scene's objects, with the inspector values, children, tags and
/// button handlers that the scripts look up, and the Resources prefabs. Art is blank placeholders.
/// </summary>
public static class Escenas
{
	/// <summary>GetJSON's inspector value: where the ad settings are served.</summary>
	public static string publi = "file://" + Path.Combine(AppContext.BaseDirectory, "publi.json");

	/// <summary>
	/// Each name becomes an empty prefab that Resources.Load returns only under exactly this name.
	/// </summary>
	static readonly string[] barreras = { "Barrera_1_1", "Barrera_1_2", "Barrera_1_3", "Barrera_2_1", "Barrera_2_2_C",
		"Barrera_2_2_D", "Barrera_2_2_I", "Barrera_2_4", "Barrera_3_2", "Barrera_4_3", "Barrera_4_4", "Barrera_5_2",
		"Barrera_5_4", "Barrera_Porteria_0_1", "Barrera_Porteria_1_0", "Barrera_Porteria_1_1" };

	public static void Registrar()
	{
		Motor.Escena("Splash", Splash);
		Motor.Escena("MenuNiveles", MenuNiveles);
		Motor.Escena("GameScene", Juego);
		Motor.Escena("GameSceneTraining", Juego);
		Motor.Escena("Shop_Ropa", Tienda);
		// Registering takes each object out of the scene's roots, so no frame, scene load or host
		// command reaches the prefab itself; only copies made by Instantiate enter a scene.
		foreach (string b in barreras) Resources.Registrar(Obj(b));
		// Two rows of eight panels: those of row 0 start hidden, those of row 1 shown.
		GameObject lonas = Obj("Lonas");
		for (int fila = 0; fila < 2; fila++)
		{
			GameObject f = Obj("Fila" + fila, lonas);
			for (int i = 0; i < 8; i++) Obj("Lona" + i, f, fila == 1);
		}
		Resources.Registrar(lonas);
	}

	/// <summary>
	/// Every object here comes from this helper. The GameObject constructor makes it a root of the
	/// scene, and setting a parent takes it out of the roots again. Passing false hides it and its
	/// whole subtree from activeInHierarchy, so Motor calls none of its scripts and the host cannot
	/// tap it until something activates it.
	/// </summary>
	static GameObject Obj(string nombre, GameObject padre = null, bool activo = true)
	{
		GameObject g = new GameObject(nombre);
		if (padre != null) g.transform.parent = padre.transform;
		g.SetActive(activo);
		return g;
	}

	/// <summary>
	/// Returns the Text rather than the object, so callers can store it in a script field or hang
	/// children under its gameObject.
	/// </summary>
	static Text Texto(string nombre, GameObject padre)
	{
		return Obj(nombre, padre).AddComponent<Text>();
	}

	static void Imagen(string nombre, GameObject padre, Sprite sprite)
	{
		Obj(nombre, padre).AddComponent<Image>().sprite = sprite;
	}

	/// <summary>
	/// This listener is the button's only handler; the host's tap command finds the Button by
	/// object name and invokes onClick.
	/// </summary>
	static Button Boton(string nombre, GameObject padre, UnityAction alPulsar)
	{
		GameObject g = Obj(nombre, padre);
		g.AddComponent<Image>();
		Button b = g.AddComponent<Button>();
		b.onClick.AddListener(alPulsar);
		return b;
	}

	/// <summary>
	/// Each call makes a new array of six materials, Camiseta0 to Camiseta5, so the game's player
	/// and the shop's model never share one; index i matches the shop's shirt button i.
	/// </summary>
	static Material[] Camisetas()
	{
		Material[] m = new Material[6];
		for (int i = 0; i < m.Length; i++) m[i] = new Material("Camiseta" + i);
		return m;
	}

	static void Splash()
	{
		AudioManager audio = Obj("AudioManager").AddComponent<AudioManager>();
		// Reflection gives every public AudioSource field of AudioManager its own child object
		// named after the field, so a new field of that type is filled with no change here.
		foreach (var campo in typeof(AudioManager).GetFields())
			if (campo.FieldType == typeof(AudioSource)) campo.SetValue(audio, Obj(campo.Name, audio.gameObject).AddComponent<AudioSource>());
		AdsController ads = Obj("AdsController").AddComponent<AdsController>();
		ads.XButtonTexture = new Texture("XButton");
		ads.myGUI = new GUISkin();
		Obj("GetJSON").AddComponent<GetJSON>().url = publi;
		Obj("FaceBookEventsScript").AddComponent<FaceBookEventsScript>();
		Obj("Main Camera").AddComponent<SplashRotationCamera>();
		GameObject canvas = Obj("Canvas");
		// Play is wired to volver of a GameScript created in this scene only as that handler's
		// owner.
		Boton("Play", canvas, Obj("GameScript").AddComponent<GameScript>().volver);
		Boton("MoreApps", canvas, Obj("NuestraPubli").AddComponent<NuestraPubliBotonController>().appDelDia);
	}

	static void MenuNiveles()
	{
		MenuLevelsScript menu = Obj("MenuLevelsScript").AddComponent<MenuLevelsScript>();
		menu.star_true = new Sprite("star_true");
		menu.star_false = new Sprite("star_false");
		GameObject canvas = Obj("Canvas");
		menu.monedasTotales = Texto("MonedasTotales", canvas);
		// Makes fifty buttons, Level (1) to Level (50), all starting not interactable. Their
		// Levels tag makes FindGameObjectsWithTag return them in creation order, 1 to 50, while
		// the canvas is active.
		for (int n = 1; n <= 50; n++)
		{
			Button b = Boton("Level (" + n + ")", canvas, menu.cargarNivel);
			b.interactable = false;
			b.gameObject.tag = "Levels";
			Obj("Lock", b.gameObject);
			GameObject estrellas = Obj("Stars", b.gameObject, false);
			// The order Star3, Star1, Star2 gives child index 0 to Star3, 1 to Star1 and 2 to
			// Star2, the same in the level buttons and the end panel.
			foreach (string e in new[] { "Star3", "Star1", "Star2" }) Imagen(e, estrellas, menu.star_false);
		}
		Boton("Store", canvas, menu.StorePulsado);
		Boton("Training", canvas, menu.trainingPulsado);
		Boton("Home", canvas, menu.homePulsado);
	}

	/// <summary>GameScene and GameSceneTraining.</summary>
	static void Juego()
	{
		// One sprite serves as the unlit star of both the end panel and the score bar;
		// CanvasGameControl only gets the lit one.
		Sprite estrellaOff = new Sprite("estrellaOff");
		GameScript juego = Obj("GameScript").AddComponent<GameScript>();
		GameObject canvas = Obj("Canvas");
		Boton("Pause", canvas, juego.PausaPulsado);
		// The pause panel starts hidden, so its Restart and Menu cannot be tapped until it is
		// shown.
		juego.panelPausa = Obj("PanelPausa", canvas, false);
		Boton("Restart", juego.panelPausa, juego.restart);
		Boton("Menu", juego.panelPausa, juego.volver);

		CanvasGameControl control = Obj("CanvasGameControl").AddComponent<CanvasGameControl>();
		control.estrellaOn = new Sprite("estrellaOn");
		// The end panel also starts hidden, and it holds a second Restart and Menu. Whichever
		// panel is active decides which button a tap by name reaches.
		control.PanelFinJuego = Obj("PanelFinJuego", canvas, false);
		GameObject panel = Obj("Panel", control.PanelFinJuego);
		foreach (string e in new[] { "Star3", "Star1", "Star2" }) Imagen(e, panel, estrellaOff);
		Texto("Level", panel);
		Boton("Restart", panel, juego.restart);
		Boton("Menu", panel, juego.volver);
		Boton("Next", panel, control.nextLevelPulsado);
		Text monedas = Texto("Monedas", Obj("Coins", control.PanelFinJuego));
		Texto("+50", monedas.gameObject).gameObject.AddComponent<Animator>();
		control.BarraPuntuacion = Obj("BarraPuntuacion", canvas);
		Obj("Barra", control.BarraPuntuacion);
		Texto("Puntos", control.BarraPuntuacion);
		// Makes three score lines, Linea1 to Linea3. Each is a Text with one Estrella image child.
		for (int i = 1; i <= 3; i++) Imagen("Estrella", Texto("Linea" + i, control.BarraPuntuacion).gameObject, estrellaOff);

		Obj("Obstaculos").AddComponent<ObstaculosScript>();
		GameObject jugador = Obj("Jugador");
		jugador.AddComponent<Renderer>();
		jugador.AddComponent<JugadorMaterialScript>().ropaMaterial = Camisetas();
		// Makes four hair objects, Pelo1 to Pelo4, all hidden until a script activates one.
		for (int i = 1; i <= 4; i++) Obj("Pelo" + i, jugador, false);
		Obj("BallTarget").AddComponent<BallTarget>();
	}

	static void Tienda()
	{
		ShopController tienda = Obj("ShopController").AddComponent<ShopController>();
		GameObject canvas = Obj("Canvas");
		tienda.barraCamisetas = Obj("BarraCamisetas", canvas);
		// The hair bar starts hidden while the shirt bar shows, so only shirt items can be tapped
		// at first.
		tienda.barraPelos = Obj("BarraPelos", canvas, false);
		tienda.sb = Obj("Scrollbar", tienda.barraCamisetas).AddComponent<Scrollbar>();
		GameObject modelo = Obj("Modelo");
		tienda.Camiseta = Obj("CamisetaModelo", modelo);
		tienda.Camiseta.AddComponent<Renderer>();
		tienda.pelo1 = Obj("Peinado1", modelo, false);
		tienda.pelo2 = Obj("Peinado2", modelo, false);
		tienda.pelo3 = Obj("Peinado3", modelo, false);
		tienda.pelo4 = Obj("Peinado4", modelo, false);
		tienda.ropaMaterials = Camisetas();
		tienda.buttonsRopa = new Button[6];
		tienda.preciosRopa = new Text[6];
		for (int i = 0; i < 6; i++)
		{
			// The for loop's variable is shared by all iterations, so without this copy every
			// lambda would see its final value 6. With it, the button Camiseta (2) calls
			// camisetaPulsado(2).
			int n = i;
			// The out argument writes each price Text straight into its slot of preciosRopa, the
			// same index as its button.
			tienda.buttonsRopa[i] = Articulo("Camiseta (" + i + ")", tienda.barraCamisetas, () => tienda.camisetaPulsado(n), out tienda.preciosRopa[i]);
		}
		tienda.buttonsOfHair = new Button[4];
		tienda.preciosPelo = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			int n = i;
			tienda.buttonsOfHair[i] = Articulo("Pelo (" + i + ")", tienda.barraPelos, () => tienda.peloPulsado(n), out tienda.preciosPelo[i]);
		}
		tienda.peloOff = new Sprite("peloOff");
		tienda.peloOn = new Sprite("peloOn");
		tienda.camisetaOff = new Sprite("camisetaOff");
		tienda.camisetaOn = new Sprite("camisetaOn");
		tienda.botRopa = Boton("TabCamisetas", canvas, tienda.botonCamisteasPulsado);
		tienda.bothair = Boton("TabPelos", canvas, tienda.botonPelosPulsado);
		tienda.monedasTotalesText = Texto("Monedas", canvas);
		tienda.comprar = Boton("Comprar", canvas, tienda.comprarPulsado).gameObject;
		Boton("Volver", canvas, tienda.volver);
	}

	/// <summary>A shop item: its price as child 0, its equipped marker as child 1, half alpha until owned.</summary>
	static Button Articulo(string nombre, GameObject barra, UnityAction alPulsar, out Text precio)
	{
		Button b = Boton(nombre, barra, alPulsar);
		b.image.color = new Color(1, 1, 1, 0.5f);
		precio = Texto("Precio", b.gameObject);
		Obj("Equipado", b.gameObject, false);
		return b;
	}
}
