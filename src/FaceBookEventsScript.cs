using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Sends the game's analytics events to Facebook. Kept across scenes; Facebook is initialised once.
/// </summary>
public class FaceBookEventsScript : MonoBehaviour {

	public static FaceBookEventsScript instance;

	void Awake(){

		if (instance == null)
			instance = this;
		else
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
		FB.Init();

	}

	public void Publi(string nombre, float valor){
		FB.LogAppEvent(nombre, valor);
	}

	public void NivelFinalizado(string nombre, float valor){
		FB.LogAppEvent(nombre, valor);
	}

}
