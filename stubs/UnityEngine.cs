// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement): only the members
// that the game's scripts call, plus Motor, through which the host (example/) builds scenes, runs
// frames and passes on taps. Not Unity: no rendering, physics or sound, only their bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: scenes, frames, time and the player's input.</summary>
	public static class Motor
	{
		public const float Paso = 0.02f;
		internal static float tiempo;
		public static Vector3? toque;
		public static HashSet<KeyCode> teclas = new HashSet<KeyCode>();
		internal static List<GameObject> escena = new List<GameObject>(), persistentes = new List<GameObject>();
		static Dictionary<string, Action> constructores = new Dictionary<string, Action>();
		static List<Action> luego = new List<Action>();
		static List<Rutina> rutinas = new List<Rutina>();
		static string pendiente;
		static bool cargando;
		internal static Scene activa;

		class Rutina { public MonoBehaviour dueno; public IEnumerator it; public float hasta; public string metodo; public float cada = -1; }

		/// <summary>Forgets every object, scene, routine and event, and keeps PlayerPrefs in the folder.</summary>
		public static void Iniciar(string datos)
		{
			escena.Clear(); persistentes.Clear(); constructores.Clear(); luego.Clear(); rutinas.Clear();
			pendiente = null; tiempo = 0; toque = null; teclas.Clear(); activa = new Scene();
			SceneManager.Reiniciar();
			Application.persistentDataPath = datos;
			Directory.CreateDirectory(datos);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.Cargar();
			Resources.prefabs.Clear();
		}

		public static void Escena(string nombre, Action constructor) { constructores[nombre] = constructor; }

		internal static void Cargar(string nombre) { pendiente = nombre; }

		/// <summary>The kept objects (DontDestroyOnLoad), then the active scene's, as root objects.</summary>
		public static List<GameObject> Raices() { return persistentes.Concat(escena).ToList(); }

		/// <summary>Runs at the start of the next frame (an SDK's answer arrives later, as on a device).</summary>
		internal static void Luego(Action a) { luego.Add(a); }

		static IEnumerable<MonoBehaviour> Scripts()
		{
			return Raices().SelectMany(g => g.Arbol()).Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
		}

		internal static void Llamar(Object o, string metodo)
		{
			MethodInfo m = o.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m == null || o.destruido) return;
			try { m.Invoke(o, null); }
			catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException); }
		}

		internal static void Despertar(MonoBehaviour c)
		{
			if (cargando || c.despierto || !c.gameObject.activeInHierarchy) return;
			c.despierto = true;
			Llamar(c, "Awake");
		}

		static void Arrancar()
		{
			foreach (var c in Scripts()) Despertar(c);
			foreach (var c in Scripts().Where(c => !c.iniciado)) { c.iniciado = true; Llamar(c, "Start"); }
		}

		/// <summary>
		/// Runs a single FixedUpdate per frame and advances time by a fixed 0.02 seconds. Unlike
		/// Unity, it has no LateUpdate.
		/// </summary>
		public static void Frame()
		{
			var ahora = luego; luego = new List<Action>();
			foreach (var a in ahora)
				try { a(); }
				catch (Exception e) { Console.WriteLine("Exception: " + e); }
			Arrancar();
			foreach (var c in Scripts()) Llamar(c, "FixedUpdate");
			foreach (var c in Scripts()) Llamar(c, "Update");
			tiempo += Paso;
			foreach (var r in rutinas.ToList())
			{
				if (r.dueno.destruido) { rutinas.Remove(r); continue; }
				if (r.hasta > tiempo + 0.0001f || r.it?.Current is WWW w && !w.isDone) continue;
				if (r.metodo != null)
				{
					Llamar(r.dueno, r.metodo);
					if (r.cada < 0) rutinas.Remove(r); else r.hasta += r.cada;
				}
				else Seguir(r);
			}
			GUI.dibujado.Clear();
			foreach (var c in Scripts()) Llamar(c, "OnGUI");
			toque = null;
			if (pendiente != null) CargarAhora();
		}

		public static void Esperar(float segundos)
		{
			for (int i = 0; i < Math.Round(segundos / Paso); i++) Frame();
		}

		static void CargarAhora()
		{
			string nombre = pendiente;
			pendiente = null;
			Scene anterior = activa;
			foreach (var g in escena.ToList()) Object.Destroy(g);
			activa = new Scene { name = nombre };
			cargando = true;
			try { constructores[nombre](); } finally { cargando = false; }
			foreach (var c in Scripts()) Despertar(c);
			SceneManager.Cambiada(anterior, activa);
			Arrancar();
		}

		internal static Coroutine Empezar(MonoBehaviour dueno, IEnumerator it)
		{
			var r = new Rutina { dueno = dueno, it = it };
			if (Seguir(r)) rutinas.Add(r);
			return new Coroutine();
		}

		internal static void Repetir(MonoBehaviour dueno, string metodo, float espera, float cada)
		{
			rutinas.Add(new Rutina { dueno = dueno, metodo = metodo, hasta = tiempo + espera, cada = cada });
		}

		internal static void Cancelar(MonoBehaviour dueno, string metodo)
		{
			rutinas.RemoveAll(r => r.dueno == dueno && r.metodo == metodo);
		}

		static bool Seguir(Rutina r)
		{
			bool sigue;
			try { sigue = r.it.MoveNext(); }
			catch (Exception e) { Console.WriteLine("Exception: " + e); sigue = false; }
			if (!sigue) { rutinas.Remove(r); return false; }
			r.hasta = r.it.Current is WaitForSeconds s ? tiempo + s.segundos : tiempo;
			return true;
		}
	}

	public class Object
	{
		internal bool destruido;
		public string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool na = a is null || a.destruido, nb = b is null || b.destruido;
			return na || nb ? na && nb : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives only the name, unlike Unity, which adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>
		/// Destroys at once, unlike Unity, which delays actual destruction until after the current
		/// Update loop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is null || o.destruido) return;
			if (o is GameObject g)
			{
				g.transform.parent = null;
				Motor.escena.Remove(g);
				Motor.persistentes.Remove(g);
				foreach (var h in g.Arbol().ToList())
				{
					foreach (var c in h.componentes.ToList()) Destroy(c);
					h.destruido = true;
				}
			}
			else if (o is Component c)
			{
				Motor.Llamar(c, "OnDestroy");
				c.destruido = true;
				c.gameObject.componentes.Remove(c);
			}
			else o.destruido = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o is Component c ? c.gameObject : (GameObject)o;
			if (g.destruido || Motor.persistentes.Contains(g)) return;
			Motor.escena.Remove(g);
			Motor.persistentes.Add(g);
		}

		/// <summary>
		/// Copies only name, tag, active state and children, never components. Unity's Instantiate
		/// clones the components too.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject copia = ((GameObject)original).Copiar(null);
			copia.name = original.name + "(Clone)";
			return copia;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> componentes = new List<Component>();
		bool activo = true;
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this, name = name };
			componentes.Add(transform);
			Motor.escena.Add(this);
		}

		public bool activeSelf { get { return activo; } }
		public bool activeInHierarchy { get { return activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag. Unity also calls OnEnable or OnDisable and, on first activation,
		/// Awake; here Awake waits for the next Frame.
		/// </summary>
		public void SetActive(bool valor) { activo = valor; }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this, name = name };
			componentes.Add(c);
			if (c is MonoBehaviour m) Motor.Despertar(m);
			return c;
		}

		public T GetComponent<T>() where T : class { return componentes.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : class { return componentes.OfType<T>().ToArray(); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Motor.Raices().SelectMany(g => g.Arbol())
				.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		internal IEnumerable<GameObject> Arbol()
		{
			yield return this;
			foreach (var h in transform.hijos.ToList())
				foreach (var g in h.gameObject.Arbol()) yield return g;
		}

		internal GameObject Copiar(Transform padre)
		{
			var g = new GameObject(name) { tag = tag, activo = activo };
			if (padre != null) g.transform.parent = padre;
			foreach (var h in transform.hijos) h.gameObject.Copiar(g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		internal List<Transform> hijos = new List<Transform>();
		Transform padre;
		public Vector3 eulerAngles { get; set; }
		public int childCount { get { return hijos.Count; } }
		public Transform GetChild(int i) { return hijos[i]; }

		public Transform parent
		{
			get { return padre; }
			set
			{
				if (padre != null) padre.hijos.Remove(this); else Motor.escena.Remove(gameObject);
				padre = value;
				if (padre != null) padre.hijos.Add(this);
			}
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool despierto, iniciado;

		public Coroutine StartCoroutine(IEnumerator rutina) { return Motor.Empezar(this, rutina); }

		public Coroutine StartCoroutine(string metodo)
		{
			MethodInfo m = GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void InvokeRepeating(string metodo, float espera, float cada) { Motor.Repetir(this, metodo, espera, cada); }
		public void CancelInvoke(string metodo) { Motor.Cancelar(this, metodo); }
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float segundos;
		public WaitForSeconds(float segundos) { this.segundos = segundos; }
	}

	/// <summary>Reads a file address at once, and an http one in the background.</summary>
	public class WWW
	{
		static HttpClient cliente = new HttpClient();
		Task tarea;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		public bool isDone { get { return tarea == null || tarea.IsCompleted; } }

		public WWW(string url)
		{
			if (url.StartsWith("http"))
				tarea = Task.Run(async () =>
				{
					try { bytes = await cliente.GetByteArrayAsync(url); }
					catch (Exception e) { error = e.Message; }
				});
			else
				try { bytes = File.ReadAllBytes(url.Contains("://") ? new Uri(url).LocalPath : url); }
				catch (Exception e) { error = e.Message; }
		}

		public void Dispose() { bytes = null; }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
		}
	}

	/// <summary>Saved to PlayerPrefs.json in Application.persistentDataPath at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> valores;

		internal static void Cargar()
		{
			string ruta = Ruta();
			valores = File.Exists(ruta) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(ruta))
				: new Dictionary<string, JsonElement>();
		}

		static string Ruta() { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }

		/// <summary>
		/// Writes the file on every set, unlike Unity, which by default writes preferences to disk
		/// on quit or on PlayerPrefs.Save.
		/// </summary>
		static void Poner(string clave, object valor)
		{
			valores[clave] = JsonSerializer.SerializeToElement(valor);
			File.WriteAllText(Ruta(), JsonSerializer.Serialize(valores, new JsonSerializerOptions { WriteIndented = true }));
		}

		public static void SetInt(string clave, int valor) { Poner(clave, valor); }
		public static void SetString(string clave, string valor) { Poner(clave, valor); }

		public static int GetInt(string clave, int porDefecto)
		{
			return valores.TryGetValue(clave, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : porDefecto;
		}

		public static string GetString(string clave, string porDefecto = "")
		{
			return valores.TryGetValue(clave, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : porDefecto;
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>For the host: takes the object out of the scene and keeps it as a prefab.</summary>
		public static void Registrar(GameObject prefab)
		{
			Motor.escena.Remove(prefab);
			prefabs[prefab.name] = prefab;
		}

		/// <summary>
		/// The type argument is ignored: any registered object of that name is returned.
		/// </summary>
		public static Object Load(string ruta, Type tipo)
		{
			return prefabs.TryGetValue(ruta, out var p) ? p : null;
		}
	}

	public static class Debug
	{
		public static void Log(object mensaje) { Console.WriteLine(mensaje); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability { get; set; }
		public static string persistentDataPath { get; internal set; }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
	}

	public enum ScreenOrientation { Portrait, Landscape }

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static ScreenOrientation orientation { get; set; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static Vector3 acceleration { get; set; }
		public static bool GetKey(KeyCode tecla) { return Motor.teclas.Contains(tecla); }
	}

	public static class GUI
	{
		/// <summary>What the last frame's OnGUI drew, for the host to show.</summary>
		public static List<string> dibujado = new List<string>();
		public static GUISkin skin { get; set; }
		public static void Box(Rect r, string texto) { dibujado.Add("box " + r); }

		public static bool Button(Rect r, Texture imagen)
		{
			dibujado.Add("button " + imagen + " " + r);
			return Motor.toque is Vector3 t && t.x >= r.x && t.x < r.x + r.width && t.y >= r.y && t.y < r.y + r.height;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Console.WriteLine("[audio] play " + name); }
		public void Stop() { isPlaying = false; Console.WriteLine("[audio] stop " + name); }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1;
		public void Play(string estado) { Console.WriteLine("[animator] " + name + " " + estado + " x" + speed); }
	}

	public class Renderer : Component
	{
		public Material material { get; set; }
	}

	/// <summary>Art: blank placeholders that carry only a name.</summary>
	public class Material : Object { public Material(string name) { this.name = name; } }
	public class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public class Texture : Object { public Texture(string name) { this.name = name; } }
	public class GUISkin : Object { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string texto) { } }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector3Int
	{
		public int x, y, z;
		public Vector3Int(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public static class Mathf
	{
		public static float Round(float f) { return (float)Math.Round(f); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		public static event Events.UnityAction<Scene, Scene> activeSceneChanged;
		internal static void Reiniciar() { activeSceneChanged = null; }
		internal static void Cambiada(Scene anterior, Scene nueva) { activeSceneChanged?.Invoke(anterior, nueva); }
		public static Scene GetActiveScene() { return Motor.activa; }
		public static void LoadScene(string nombre) { Motor.Cargar(nombre); }
		public static void LoadScene(string nombre, LoadSceneMode modo) { Motor.Cargar(nombre); }
	}
}
