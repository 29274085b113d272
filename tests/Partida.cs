using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh, with empty PlayerPrefs; Jugar passes on commands as a
/// player types them and returns what the game printed meanwhile.
/// </summary>
public abstract class Partida : IDisposable
{
	protected readonly string datos = Path.Combine(Path.GetTempPath(), "partida-" + Guid.NewGuid());
	readonly TextWriter consola = Console.Out;
	readonly string publi = Escenas.publi;

	protected Partida()
	{
		Iniciar();
	}

	protected string Iniciar()
	{
		return Salida(() => Anfitrion.Iniciar(datos));
	}

	protected string Jugar(params string[] comandos)
	{
		return Salida(() => { foreach (string c in comandos) Anfitrion.Comando(c); });
	}

	string Salida(Action accion)
	{
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { accion(); } finally { Console.SetOut(consola); }
		return w.ToString();
	}

	/// <summary>Serves other ad settings from now on, and starts the program again to read them.</summary>
	protected void Ajustes(string cascadaInter, string cascadaBanner)
	{
		string ruta = Path.Combine(datos, "publi.json");
		File.WriteAllText(ruta, File.ReadAllText(new Uri(publi).LocalPath)
			.Replace("\"cascadaInter\": [0, 1, 2]", "\"cascadaInter\": [" + cascadaInter + "]")
			.Replace("\"cascadaBanner\": [0, 1, 2]", "\"cascadaBanner\": [" + cascadaBanner + "]"));
		Escenas.publi = ruta;
		Iniciar();
	}

	protected static GameObject Obj(string nombre)
	{
		return Anfitrion.Objetos().Last(g => g.name == nombre);
	}

	protected static string Texto(string nombre)
	{
		return Obj(nombre).GetComponent<Text>().text;
	}

	protected static string Sprite(GameObject g)
	{
		return g.GetComponent<Image>().sprite.name;
	}

	protected static int Veces(string salida, string linea)
	{
		return salida.Split('\n').Count(l => l.Contains(linea));
	}

	public void Dispose()
	{
		Escenas.publi = publi;
		CommonADS.ANDROIDBannerID = "ANDROID_BANNER_AD_UNIT_ID";
		CommonADS.ANDROIDFacebookInterstitialID = "ANDROID_FACEBOOK_INTERSTITIAL_PLACEMENT_ID";
		AudioListener.volume = 1;
		Directory.Delete(datos, true);
	}
}
