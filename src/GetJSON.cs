using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Ad settings: the network names, the interstitial and banner cascades (indexes into the names)
/// and the web-ad pages. Fetched once at start from url and kept across scenes.
/// </summary>
public class GetJSON : MonoBehaviour {

	public static GetJSON instance;

	public string url;

	private Publi publi;

	[Serializable]
	public class Publi {
		public string[] redesNombres;
		public int[] cascadaInter;
		public int[] cascadaBanner;
		public string interstitial;
		public string banner;
	}

	void Awake(){

		if (instance == null)
			instance = this;
		else
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

	}

	void Start () {

		StartCoroutine(Descargar());

	}

	IEnumerator Descargar(){

		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
			publi = JsonUtility.FromJson<Publi>(www.text);
		} else {
			Debug.Log("GetJSON: " + www.error);
		}

	}

	public int getNumRedes(){
		return publi.redesNombres.Length;
	}

	public string[] getRedesNombres(){
		return publi.redesNombres;
	}

	public int[] getCascadaInter(){
		return publi.cascadaInter;
	}

	public int[] getCascadaBanner(){
		return publi.cascadaBanner;
	}

	public string getInterstitial(){
		return publi.interstitial;
	}

	public string getBanner(){
		return publi.banner;
	}

}
