/*
 * Builds the level selection screen from saved progress. It seeds a 50-entry star array on first
 * run, maps the tagged buttons to levels by name, unlocks buttons up to nivelTotal with their
 * stored stars, and shows the coin total. cargarNivel saves the chosen level under nivel, which
 * CanvasGameControl reads when GameScene loads; the other handlers load the shop, training or
 * splash scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuLevelsScript : MonoBehaviour {

	public Text monedasTotales;
	private int nivelTotal;
	private GameObject[] buttons;
	private float currentOpacity;
	private Sprite mySprite;
	private int[] arrayOfIntsRecibido;
	public Sprite star_true;
	public Sprite star_false;
	public GameObject MENUIPHONEX;
	public GameObject MenuNormal;

	// Use this for initialization
	void Start () {

		AudioManager.instance.musicaMenu_Play();

		AdsController.instance.ShowInterstitialAds();

		arrayOfIntsRecibido = PlayerPrefsX.GetIntArray ("EstrellasArray");

		// An empty result means no saved array yet; 50 zeros give one entry per level, so
		// CanvasGameControl can index nivel-1.
		if (arrayOfIntsRecibido.Length == 0) {
			int[] arrayAux = new int[50];
			for (int i = 0; i < arrayAux.Length; i++) {
				arrayAux [i] = 0;
			}
			PlayerPrefsX.SetIntArray ("EstrellasArray", arrayAux);
			arrayOfIntsRecibido = PlayerPrefsX.GetIntArray ("EstrellasArray");
		}


		nivelTotal = PlayerPrefs.GetInt("nivelTotal", 1);

		GameObject[] levels = GameObject.FindGameObjectsWithTag("Levels");
		buttons = new GameObject[50];

		// Button i holds level i+1 whatever order FindGameObjectsWithTag returns; levels must hold
		// at least 50 objects, since j runs to 49.
		for(int i =0; i<50; i++){
			for(int j=0; j<50; j++){
				int num = i+1;
				string levelName = "Level (" + num + ")";
				if (levels [j].name == levelName) {
					buttons [i] = levels [j];
				}
			}
		}

		// Levels 1 to nivelTotal are playable; e.g. nivelTotal 3 unlocks indices 0, 1 and 2.
		for (int i = 0; i < nivelTotal; i++) {

			buttons [i].GetComponent<Button> ().interactable = true;
			buttons [i].gameObject.transform.GetChild (1).gameObject.SetActive (true);

			Debug.Log (arrayOfIntsRecibido[i]);
			switch(arrayOfIntsRecibido[i]) {
			case 0:
				break;
			case 1:
				buttons [i].transform.GetChild (1).GetChild (1).gameObject.GetComponent<Image> ().sprite = star_true;
				break;
			case 2:
				buttons [i].transform.GetChild (1).GetChild (1).gameObject.GetComponent<Image> ().sprite = star_true;
				buttons [i].transform.GetChild (1).GetChild (2).gameObject.GetComponent<Image> ().sprite = star_true;
				break;
			case 3:
				buttons [i].transform.GetChild (1).GetChild (1).gameObject.GetComponent<Image> ().sprite = star_true;
				buttons [i].transform.GetChild (1).GetChild (2).gameObject.GetComponent<Image> ().sprite = star_true;
				buttons [i].transform.GetChild (1).GetChild (0).gameObject.GetComponent<Image> ().sprite = star_true;
				break;

			}

		}

		monedasTotales.text = ""+PlayerPrefs.GetInt("monedasTotales", 0);

	}

	public void cargarNivel(){
		string levelName = EventSystem.current.currentSelectedGameObject.name;
		// A name like Level (12) becomes 12, so the selected object must keep that name form.
		levelName = levelName.Replace ("Level (", "");
		levelName = levelName.Replace (")", "");
		int num = int.Parse (levelName);
			// Same rule as the unlock loop: num is playable when num is at most nivelTotal.
			if(nivelTotal > num-1 ){
				PlayerPrefs.SetInt ("nivel", num);
				AudioManager.instance.menuClick_Play();
				SceneManager.LoadScene("GameScene");
			} else{
				AudioManager.instance.shopError_Play();
			}
	}

	public void StorePulsado(){

		AudioManager.instance.menuClick_Play();
		SceneManager.LoadScene("Shop_Ropa");

	}

	public void trainingPulsado(){

		AudioManager.instance.menuClick_Play();
		SceneManager.LoadScene("GameSceneTraining");

	}

	public void homePulsado(){
		AudioManager.instance.menuClick_Play();
		SceneManager.LoadScene("Splash");

	}

}
