/*
 * Keeps one set of audio sources alive across scene loads and lets other scripts play them through
 * the static instance. The menu and game music methods each stop the other track first, so only
 * one of the two plays at a time, and Start begins with the menu music.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public static AudioManager instance;

	public AudioSource musicaJuego;
	public AudioSource musicaMenu;
	public AudioSource menuClick;
	public AudioSource shopError;
	public AudioSource shopMonedas;
	public AudioSource gameChutar;
	public AudioSource gameFallo;
	public AudioSource gamePalo;
	public AudioSource gameAcierto_Gol;



    void Awake()
    {
		
		if (instance == null)
			instance = this;
		else
		{
			// A later copy removes its own object and skips DontDestroyOnLoad, so the instance set
			// first stays the only one.
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);

    }

    void Start () {

		musicaMenu_Play();

    }

	public void menuClick_Play(){
		
		menuClick.Play();

	}

	public void musicaJuego_Play(){
		
		musicaMenu.Stop();
		musicaJuego.Play();

	}

	public void musicaMenu_Play(){
		
		musicaJuego.Stop();
		musicaMenu.Play();

	}

	public void shopError_Play(){
		
		shopError.Play();

	}

	public void shopMonedas_Play(){
		
		shopMonedas.Play();

	}

	public void gameChutar_Play(){
		
		gameChutar.Play();

	}

	public void gameFallo_Play(){
		
		gameFallo.Play();

	}

	public void gamePalo_Play(){
		
		gamePalo.Play();

	}

	public void gameAcierto_Gol_Play(){
		
		gameAcierto_Gol.Play();

	}




}
