/*
 * Runs the in-level score bar and the end-of-level panel, and saves the level's result to
 * PlayerPrefs. Awake loads the current level, coin total and per-level star array.
 * SetPuntosEstrellas labels the bar, and setPointsActual lights bar stars as points arrive.
 * GameOver_Canvas turns the final points into 0 to 3 stars, keeps the best star count, and
 * advances and unlocks the saved level. The same 4/7/10 thresholds drive setPointsActual and
 * getNumStars, so the bar and the final result agree.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasGameControl : MonoBehaviour {

	public static CanvasGameControl cgc;

	private int nivel_actual;
	private int bolas_restantes;
	private int bolas_totales;
	private float puntos_actuales;
	private float puntos_totales;

	public GameObject PanelFinJuego;
	public GameObject BarraPuntuacion;
	public Sprite estrellaOn;

	private int[] arrayOfIntsRecibido;
	private int monedasTotales;
	private bool mostrado;

	void Awake(){
		cgc = this;
		// Set by MenuLevelsScript.cargarNivel, or advanced by GameOver_Canvas, before GameScene
		// loads; level 1 maps to star index 0.
		nivel_actual = PlayerPrefs.GetInt("nivel", 1);
		monedasTotales = PlayerPrefs.GetInt("monedasTotales", 0);

		// Its length is whatever was saved. MenuLevelsScript seeds 50 zeros when it finds none.
		arrayOfIntsRecibido = PlayerPrefsX.GetIntArray ("EstrellasArray");
		for (int i = 0; i < arrayOfIntsRecibido.Length; i++) {
			Debug.Log ("arrayOfInts: " + arrayOfIntsRecibido[i]);
		}

	}

	// Use this for initialization
	void Start () {
		
		AdsController.instance.ShowInterstitialAds();

		PanelFinJuego.transform.GetChild(0).GetChild(3).gameObject.GetComponent<Text>().text = "LEVEL "+nivel_actual;
		PanelFinJuego.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = ""+monedasTotales;

		AudioManager.instance.musicaJuego_Play();

	}
	
	public void nextLevelPulsado(){

		SceneManager.LoadScene("GameScene");
		AudioManager.instance.menuClick_Play();

	}

	public void GameOver_Canvas(){

		// Only the first call in this scene does anything, so repeated game-over triggers cannot
		// award coins or write progress twice.
		if(!mostrado){

			AdsController.instance.ShowInterstitialAds();
			mostrado = true;
			int estrellasObtenidas = getNumStars();

			switch(estrellasObtenidas) {
				case 0:
					PanelFinJuego.transform.GetChild(0).GetChild(6).gameObject.SetActive(false);
					AudioManager.instance.gameFallo_Play();
				string fb_event_lost = "Nivel NO Superado " + nivel_actual;
				FaceBookEventsScript.instance.NivelFinalizado(fb_event_lost, 1);
					break;
				case 1:
					StartCoroutine("ShowStar1");
				string fb_event_1 = "Nivel Superado " + nivel_actual;
				FaceBookEventsScript.instance.NivelFinalizado(fb_event_1, 1);
					// Only raises the stored record: replaying a 3-star level and getting 1 star
					// leaves 3.
					if(arrayOfIntsRecibido[nivel_actual-1] < 1){
						Debug.Log ("arrayOfIntsRecord: " + arrayOfIntsRecibido[nivel_actual-1]);
						arrayOfIntsRecibido[nivel_actual-1] = 1;
					}
					break;
				case 2:
					StartCoroutine("ShowStar1");
					StartCoroutine("ShowStar2");
				string fb_event_2 = "Nivel Superado " + nivel_actual;
				FaceBookEventsScript.instance.NivelFinalizado(fb_event_2, 2);
					if(arrayOfIntsRecibido[nivel_actual-1] <2){
						Debug.Log ("arrayOfIntsRecord: " + arrayOfIntsRecibido[nivel_actual-1]);
						arrayOfIntsRecibido[nivel_actual-1] = 2;
					}
					break;
				case 3:
					// The three coroutines start together but wait 0.5, 1 and 1.5 seconds, so the
					// stars light one after another, each adding 50 coins, 150 in all.
					StartCoroutine("ShowStar1");
					StartCoroutine("ShowStar2");
					StartCoroutine("ShowStar3");
				string fb_event_3 = "Nivel Superado " + nivel_actual;
				FaceBookEventsScript.instance.NivelFinalizado(fb_event_3, 3);
					if(arrayOfIntsRecibido[nivel_actual-1] <3){
						Debug.Log ("arrayOfIntsRecord: " + arrayOfIntsRecibido[nivel_actual-1]);
						arrayOfIntsRecibido[nivel_actual-1] = 3;
					}
					break;
				}

			PanelFinJuego.SetActive(true);

			// A failed level (0 stars) and level 50 keep the same number, so nextLevelPulsado
			// reloads it; e.g. level 7 with 2 stars saves 8.
			int nivelSiguiente = nivel_actual;
			if(nivel_actual<50 && estrellasObtenidas >0){
				nivelSiguiente++;
			}
			PlayerPrefs.SetInt ("nivel", nivelSiguiente);
			PlayerPrefsX.SetIntArray ("EstrellasArray", arrayOfIntsRecibido);
			// nivelTotal is the highest unlocked level and only grows; MenuLevelsScript enables
			// buttons 1 to nivelTotal from it.
			if( PlayerPrefs.GetInt("nivelTotal", 1)<nivelSiguiente){
			PlayerPrefs.SetInt ("nivelTotal", nivelSiguiente);
			}
		}
	}

	private void add50Coins(){
		AudioManager.instance.shopMonedas_Play();
		PanelFinJuego.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = "+50";
		PanelFinJuego.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<Animator>().speed = 2;
		PanelFinJuego.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<Animator>().Play("AnimatedPoints");
		// Coins are saved here as each star coroutine fires, not in GameOver_Canvas; the
		// coroutines stop if this object is destroyed first, e.g. on leaving the scene early.
		monedasTotales = monedasTotales + 50;
		PlayerPrefs.SetInt("monedasTotales", monedasTotales);
		PanelFinJuego.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = ""+monedasTotales;
	}

	IEnumerator ShowStar1(){
		
		yield return new WaitForSeconds (0.5f);
		PanelFinJuego.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Image>().sprite = estrellaOn;
		add50Coins();
	}

	IEnumerator ShowStar2(){
		
		yield return new WaitForSeconds (1f);
		PanelFinJuego.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Image>().sprite = estrellaOn;
		add50Coins();
	}

	IEnumerator ShowStar3(){
		
		yield return new WaitForSeconds (1.5f);
		// The third star is child 0, the same order MenuLevelsScript uses on level buttons (1, 2,
		// then 0).
		PanelFinJuego.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Image>().sprite = estrellaOn;
		add50Coins();
	}

	public void setBallsActual(int balls){

		bolas_restantes = balls;
	}

	public bool setPointsActual(float points){

		// Logs the previous value, since the assignment comes after.
		Debug.Log (puntos_actuales);

		puntos_actuales = points;
		// Every branch returns true; they differ only in how many bar stars they light: below 4
		// none, 4 to under 7 one, 7 to under 10 two, 10 or more three.
		if(puntos_actuales<4){
			return true;
		}else if(puntos_actuales<7){
			
			BarraPuntuacion.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Image>().sprite = estrellaOn;
			return true;
		}else if(puntos_actuales<10){
			BarraPuntuacion.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Image>().sprite = estrellaOn;
			BarraPuntuacion.transform.GetChild(3).GetChild(0).gameObject.GetComponent<Image>().sprite = estrellaOn;
			return true;
		}else{
			BarraPuntuacion.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Image>().sprite = estrellaOn;
			BarraPuntuacion.transform.GetChild(3).GetChild(0).gameObject.GetComponent<Image>().sprite = estrellaOn;
			BarraPuntuacion.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Image>().sprite = estrellaOn;
			// Reaching three stars ends the round early only in the scene named GameScene, not in
			// other scenes such as GameSceneTraining.
			if(SceneManager.GetActiveScene().name == "GameScene"){
			BallTarget.share.TheEnd();
			}
			return true;
		}

	}

	public void SetPuntosEstrellas(float totalPoints){

		// The bar labels show 4/10, 7/10 and 10/10 of totalPoints, matching the thresholds; e.g.
		// totalPoints 20 gives 2 per star and labels 8, 14 and 20.
		puntos_totales = totalPoints;

		//El numero de estrellas que suman un 100%
		float estrellasSuman100 = 10;

		//El numero de puntos que vale una estrella
		float puntosPorEstrella = puntos_totales/estrellasSuman100;

		//Los numeros que saldran en los puntos
		float line1 = Mathf.Round(puntosPorEstrella*4);
		float line2 = Mathf.Round(puntosPorEstrella*7);
		float line3 = Mathf.Round(puntosPorEstrella*10);


		//El texto que saldrá
		BarraPuntuacion.transform.GetChild(2).GetComponent<Text>().text = ""+line1;
		BarraPuntuacion.transform.GetChild(3).GetComponent<Text>().text = ""+line2;
		BarraPuntuacion.transform.GetChild(4).GetComponent<Text>().text = ""+line3;

	}

	/// <summary>
	/// Uses the same thresholds as setPointsActual, applied to the last points passed to it; e.g.
	/// 6.5 gives 1 star.
	/// </summary>
	private int getNumStars(){

		if(puntos_actuales<4){
			return 0;
		}else if(puntos_actuales<7){
			return 1;
		}else if(puntos_actuales<10){
			return 2;
		}else{
			return 3;
		}

	}
}
