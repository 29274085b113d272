/*
 * Handles the in-game buttons: back to the level menu, restart the current level and toggle the
 * pause panel, each with a click sound.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameScript : MonoBehaviour {

	public GameObject panelPausa;
	private int nivel_actual;
	public AudioSource click;

	void Start () {
		
		nivel_actual = PlayerPrefs.GetInt("nivel", 1);

	}

	public void volver(){
		
		AudioManager.instance.menuClick_Play();
		SceneManager.LoadScene("MenuNiveles");

	}

	public void restart(){
		Debug.Log ("Restart pulsado: "+nivel_actual);
		// nivel_actual was read in Start, before GameOver_Canvas may advance the saved level, so
		// this restores it and the reload replays the same level.
		PlayerPrefs.SetInt ("nivel", nivel_actual);
		AudioManager.instance.menuClick_Play();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);

	}

	public void PausaPulsado(){
		
		AudioManager.instance.menuClick_Play();
		if(panelPausa.activeSelf){
			panelPausa.SetActive(false);
		}else{
			panelPausa.SetActive(true);
		}
	}
}
