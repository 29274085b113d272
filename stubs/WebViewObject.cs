// Stand-in for the web-view plug-in (a native renderer): keeps and prints margins, visibility and
// the address loaded, and the first line of each script evaluated. Pages are not fetched and scripts
// not run; the host passes on a tap on the page as a message.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> alMensaje, alCargar;
	public string url { get; private set; }
	public bool visible { get; private set; }

	public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> httpErr, Action<string> ld)
	{
		alMensaje = cb;
		alCargar = ld;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Console.WriteLine("[WebView] margins " + left + " " + top + " " + right + " " + bottom);
	}

	public void SetVisibility(bool v) { visible = v; Console.WriteLine("[WebView] visible " + v); }

	public void LoadURL(string direccion)
	{
		url = direccion;
		Console.WriteLine("[WebView] load " + direccion);
		alCargar?.Invoke(direccion);
	}

	public void EvaluateJS(string js) { Console.WriteLine("[WebView] js " + js.Split('\n')[0]); }

	/// <summary>For the host: a message from the page, as its script's Unity.call would send.</summary>
	public void Mensaje(string msg) { alMensaje?.Invoke(msg); }

	void OnDestroy() { Console.WriteLine("[WebView] closed " + url); }
}
