/*
 * Dresses the player model from saved shop choices: ropaActual picks the renderer material by
 * index, and hairActual activates the matching child from 0 to 3; other hair values activate none.
 */
using UnityEngine;

public class JugadorMaterialScript : MonoBehaviour {

	public Material[] ropaMaterial;

	void Start () {

		int pelo = PlayerPrefs.GetInt("hairActual", 0);
		int traje = PlayerPrefs.GetInt("ropaActual", 0);

		GetComponent<Renderer>().material = ropaMaterial[traje];

		switch(pelo) {
		case 0:
			gameObject.transform.GetChild (0).gameObject.SetActive (true);
			break;
		case 1:
			gameObject.transform.GetChild (1).gameObject.SetActive (true);
			break;
		case 2:
			gameObject.transform.GetChild (2).gameObject.SetActive (true);
			break;
		case 3:
			gameObject.transform.GetChild (3).gameObject.SetActive (true);
			break;
		}
	}

}
