/*
 * Runs the game as a console program. Main starts it with a PlayerPrefs folder and then feeds each
 * line read from input to Comando until input ends. Iniciar clears the scripts' static instances,
 * resets Motor, registers the scenes and loads Splash within one frame. Most commands (taps, page
 * click, tilt, network state, script call) change input or state and then run exactly one frame.
 * wait and back run their own frames, and show prints the scene tree, the last OnGUI drawing and
 * the saved PlayerPrefs without advancing time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: starts the game at Splash and turns each command line into the player's input and
/// the frames that follow it.
/// </summary>
public static class Anfitrion
{
	/// <summary>A fresh start of the program, with the saved PlayerPrefs of that folder.</summary>
	public static void Iniciar(string datos)
	{
		// These statics would still point at objects of the previous run. GetJSON and
		// FaceBookEventsScript, for one, destroy a new copy in Awake when instance is already set,
		// so without this reset the new scene would lose them.
		AudioManager.instance = null;
		AdsController.instance = null;
		GetJSON.instance = null;
		FaceBookEventsScript.instance = null;
		CanvasGameControl.cgc = null;
		BallTarget.share = null;
		Motor.Iniciar(datos);
		Escenas.Registrar();
		// LoadScene only records the name. The Frame below loads Splash at its end and runs Awake
		// and Start of its scripts.
		SceneManager.LoadScene("Splash");
		Motor.Frame();
	}

	public static void Comando(string linea)
	{
		// Splitting on single spaces leaves empty items for repeated spaces, and an empty line
		// gives p[0] empty, which the default case ignores silently.
		string[] p = linea.Trim().Split(' ');
		switch (p[0])
		{
			case "tap":
				// "tap 540 960" sets a screen point that GUI.Button checks during the next frame.
				// Any other form takes everything after "tap " as a button name, so names with
				// spaces such as "Level (3)" work whole.
				if (p.Length == 3 && float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
					&& float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
					Motor.toque = new Vector3(x, y, 0);
				else
					Pulsar(linea.Trim().Substring(4));
				break;
			case "page":
				// Only the last active WebViewObject in tree order gets the message.
				Proteger(() => Todos().Select(g => g.GetComponent<WebViewObject>()).LastOrDefault(w => w != null)?.Mensaje("clicked"));
				break;
			case "wait":
				// Returns without the final Frame because Esperar runs the frames itself: wait 1
				// runs 1 / 0.02 = 50 frames.
				Motor.Esperar(Numero(p[1]));
				return;
			case "tilt":
				Input.acceleration = new Vector3(Numero(p[1]), 0, 0);
				break;
			case "back":
				// Escape is held for exactly one frame, so Input.GetKey sees it only during that
				// frame's Update and OnGUI.
				Motor.teclas.Add(KeyCode.Escape);
				Motor.Frame();
				Motor.teclas.Clear();
				return;
			case "net":
				// Any word other than "off" makes the network reachable.
				Application.internetReachability = p[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "call":
				Llamar(p[1], p[2], p.Length > 3 ? p[3] : null);
				break;
			case "show":
				Mostrar();
				return;
			default:
				if (p[0] != "") Console.WriteLine("unknown command: " + linea);
				return;
		}
		// Motor clears the tap point at the end of this frame, so a point tap counts for one frame
		// only.
		Motor.Frame();
	}

	static float Numero(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Depth first, each parent before its children and children in index order.
	/// </summary>
	static IEnumerable<GameObject> Arbol(GameObject g)
	{
		yield return g;
		for (int i = 0; i < g.transform.childCount; i++)
			foreach (GameObject h in Arbol(g.transform.GetChild(i).gameObject)) yield return h;
	}

	/// <summary>Every object, active or not, kept ones first.</summary>
	public static List<GameObject> Objetos()
	{
		return Motor.Raices().SelectMany(Arbol).ToList();
	}

	static List<GameObject> Todos()
	{
		return Objetos().Where(g => g.activeInHierarchy).ToList();
	}

	/// <summary>A finger on a UI button: nothing happens when it is not interactable.</summary>
	static void Pulsar(string nombre)
	{
		// When several active objects share the name, the first in tree order wins.
		Button b = Todos().Where(g => g.name == nombre).Select(g => g.GetComponent<Button>()).FirstOrDefault(c => c != null);
		if (b == null) { Console.WriteLine("no button " + nombre); return; }
		if (!b.interactable) { Console.WriteLine(nombre + " is not interactable"); return; }
		// Sets the selected object as a real click would, before onClick runs.
		EventSystem.current.currentSelectedGameObject = b.gameObject;
		Proteger(b.onClick.Invoke);
	}

	/// <summary>A public call of a script, as the kick scripts that this part of the game lacks make.</summary>
	static void Llamar(string tipo, string metodo, string arg)
	{
		// Takes the first script on an active object whose type name matches. The optional
		// argument is converted to the type of the method's first parameter, so "call BallTarget
		// TheEnd" passes no argument.
		MonoBehaviour script = Todos().SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == tipo);
		if (script == null) { Console.WriteLine("no " + tipo + " in this scene"); return; }
		MethodInfo m = script.GetType().GetMethod(metodo);
		Proteger(() => m.Invoke(script, arg == null ? null
			: new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) }));
	}

	static void Proteger(Action accion)
	{
		try { accion(); }
		catch (Exception e) { Console.WriteLine("Exception: " + (e.InnerException ?? e)); }
	}

	static void Mostrar()
	{
		Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
		foreach (GameObject g in Motor.Raices()) Volcar(g, "  ");
		foreach (string d in GUI.dibujado) Console.WriteLine("  OnGUI " + d);
		string prefs = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		Console.WriteLine("PlayerPrefs " + (File.Exists(prefs) ? File.ReadAllText(prefs) : "{}"));
	}

	static void Volcar(GameObject g, string sangria)
	{
		string linea = sangria + g.name;
		if (!g.activeSelf) linea += " (inactive)";
		if (g.GetComponent<Text>() is Text t) linea += " text=\"" + t.text + "\"";
		// An Image is shown only with a sprite or partial alpha, for example the shop items at
		// alpha 0.5.
		if (g.GetComponent<Image>() is Image i && (i.sprite != null || i.color.a < 1)) linea += " sprite=" + i.sprite + " alpha=" + i.color.a;
		if (g.GetComponent<Button>() is Button b && !b.interactable) linea += " (not interactable)";
		if (g.GetComponent<Renderer>() is Renderer r) linea += " material=" + r.material;
		if (g.GetComponent<AudioSource>() is AudioSource a && a.isPlaying) linea += " (playing)";
		if (g.GetComponent<WebViewObject>() is WebViewObject w) linea += " url=" + w.url + " visible=" + w.visible;
		if (g.GetComponent<Scrollbar>() is Scrollbar s) linea += " value=" + s.value;
		// Rotation is printed only when x or y is non-zero.
		if (g.transform.eulerAngles.y != 0 || g.transform.eulerAngles.x != 0) linea += " rotation=" + g.transform.eulerAngles;
		Console.WriteLine(linea);
		for (int k = 0; k < g.transform.childCount; k++) Volcar(g.transform.GetChild(k).gameObject, sangria + "  ");
	}
}

public static class Program
{
	/// <summary>Optional argument: the folder that keeps the saved PlayerPrefs.</summary>
	public static void Main(string[] args)
	{
		// With no argument, PlayerPrefs are kept under FreeKick in the user's local application
		// data folder.
		Anfitrion.Iniciar(args.Length > 0 ? args[0]
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FreeKick"));
		string linea;
		while ((linea = Console.ReadLine()) != null) Anfitrion.Comando(linea);
	}
}
