/*
 * Spawns the obstacle layout for the current level once, when the scene starts. The level number
 * is read from PlayerPrefs and matched against a fixed table of cases. Each matching case either
 * clones a single barrier prefab from a Resources folder or clones the shared "Lonas" prefab and
 * switches individual sub-objects on and off. Levels with no case get no obstacle, and nothing is
 * ever removed or updated after Start.
 */
using UnityEngine;

/// <summary>
/// Has no public fields and no Update, so its only effect is the one-time spawn in Start.
/// </summary>
public class ObstaculosScript : MonoBehaviour {

	/// <summary>
	/// Kept only for the switch in Start and never written again afterwards.
	/// </summary>
	private int nivel_actual;


	// Use this for initialization
	void Start () {

		// When the "nivel" key was never saved, the default of 1 applies, and no case handles 1,
		// so a fresh install spawns no obstacle.
		nivel_actual = PlayerPrefs.GetInt ("nivel", 1);
		// No default branch, so unlisted levels such as 1, 7, 9, 17 or anything above 50 fall
		// through with nothing spawned. Several prefabs serve more than one level. For example,
		// Barrera_Porteria_1_0 is spawned for 6, 20 and 32.
		switch(nivel_actual){
		case 2:
			// Instantiate with only the original uses the prefab's stored position and rotation
			// and gives the clone no parent, so placement comes entirely from the prefab asset.
			Instantiate(Resources.Load("Barrera_1_3",typeof(GameObject)));
			break;
		case 3:
			// Every "Lonas" case follows the same rule. For each chosen index i, child i under the
			// clone's first child is activated and child i under its second child is deactivated.
			// This level uses indices 0 to 3.
			GameObject Obst_3 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			// GetChild throws when an index is out of range. Because cases reach index 7, both of
			// the prefab's first two children need at least eight children of their own.
			Obst_3.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
			Obst_3.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
			Obst_3.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
			Obst_3.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
			Obst_3.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
			// Each index is switched as a pair, and the pairs do not depend on each other, so
			// their order could change without changing the result.
			Obst_3.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
			Obst_3.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
			Obst_3.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
			break;
		case 4:
			Instantiate(Resources.Load("Barrera_Porteria_0_1",typeof(GameObject)));
			break;
		case 5:
			Instantiate(Resources.Load("Barrera_2_2_I",typeof(GameObject)));
			break;
		case 6:
			Instantiate(Resources.Load("Barrera_Porteria_1_0",typeof(GameObject)));
			break;
		case 8:
			Instantiate(Resources.Load("Barrera_Porteria_1_1",typeof(GameObject)));
			break;
		case 10:
			// This level uses indices 0, 3, 4 and 7, so index 7 needs the eighth child described
			// above.
			GameObject Obst_10 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			Obst_10.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
			Obst_10.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
			Obst_10.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
			Obst_10.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
			Obst_10.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
			Obst_10.transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
			Obst_10.transform.GetChild(0).GetChild(7).gameObject.SetActive(true);
			Obst_10.transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
			break;
		case 11:
			Instantiate(Resources.Load("Barrera_2_4",typeof(GameObject)));
			break;
		case 12:
			// This level uses indices 1, 2, 5 and 6.
			GameObject Obst_12 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			Obst_12.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
			Obst_12.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
			Obst_12.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
			Obst_12.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
			Obst_12.transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
			Obst_12.transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
			Obst_12.transform.GetChild(0).GetChild(6).gameObject.SetActive(true);
			Obst_12.transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
			break;
		case 13:
			Instantiate(Resources.Load("Barrera_3_2",typeof(GameObject)));
			break;
		case 14:
			Instantiate(Resources.Load("Barrera_1_1",typeof(GameObject)));
			break;
		case 15:
			// This level uses indices 4 to 7.
			GameObject Obst_15 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			Obst_15.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
			Obst_15.transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
			Obst_15.transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
			Obst_15.transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
			Obst_15.transform.GetChild(0).GetChild(6).gameObject.SetActive(true);
			Obst_15.transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
			Obst_15.transform.GetChild(0).GetChild(7).gameObject.SetActive(true);
			Obst_15.transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
			break;
		case 16:
			Instantiate(Resources.Load("Barrera_1_2",typeof(GameObject)));
			break;
		case 18:
			Instantiate(Resources.Load("Barrera_1_3",typeof(GameObject)));
			break;
		case 20:
			Instantiate(Resources.Load("Barrera_Porteria_1_0",typeof(GameObject)));
			break;
		case 22:
			Instantiate(Resources.Load("Barrera_Porteria_0_1",typeof(GameObject)));
			break;
		case 24:
			// Only index 0 is switched here. All other children keep whatever active state the
			// prefab asset itself stores.
			GameObject Obst_24 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			Obst_24.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
			Obst_24.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
			break;
		case 26:
			Instantiate(Resources.Load("Barrera_2_1",typeof(GameObject)));
			break;
		case 28:
			Instantiate(Resources.Load("Barrera_2_2_C",typeof(GameObject)));
			break;
		case 30:
			// This level switches index 3 alone.
			GameObject Obst_30 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			Obst_30.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
			Obst_30.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
			break;
		case 32:
			Instantiate(Resources.Load("Barrera_Porteria_1_0",typeof(GameObject)));
			break;
		case 34:
			Instantiate(Resources.Load("Barrera_Porteria_1_1",typeof(GameObject)));
			break;
		case 36:
			Instantiate(Resources.Load("Barrera_Porteria_0_1",typeof(GameObject)));
			break;
		case 38:
			// This level switches indices 0 and 7.
			GameObject Obst_38 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			Obst_38.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
			Obst_38.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
			Obst_38.transform.GetChild(0).GetChild(7).gameObject.SetActive(true);
			Obst_38.transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
			break;
		case 40:
			GameObject Obst_40 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			Obst_40.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
			Obst_40.transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
			break;
		case 42:
			Instantiate(Resources.Load("Barrera_2_2_D",typeof(GameObject)));
			break;
		case 43:
			Instantiate(Resources.Load("Barrera_2_2_I",typeof(GameObject)));
			break;
		case 44:
			// The pairs are listed as 4 before 3. That order has no effect, since each pair
			// touches different children.
			GameObject Obst_44 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			Obst_44.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
			Obst_44.transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
			Obst_44.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
			Obst_44.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
			break;
		case 46:
			// Levels 46 to 49 each load a different barrier prefab in consecutive order, unlike
			// the mostly even-numbered spacing earlier in the table.
			Instantiate(Resources.Load("Barrera_4_3",typeof(GameObject)));
			break;
		case 47:
			Instantiate(Resources.Load("Barrera_5_2",typeof(GameObject)));
			break;
		case 48:
			Instantiate(Resources.Load("Barrera_4_4",typeof(GameObject)));
			break;
		case 49:
			Instantiate(Resources.Load("Barrera_5_4",typeof(GameObject)));
			break;
		case 50:
			// This is the last level with an obstacle. Only index 7 is switched.
			GameObject Obst_50 = Instantiate(Resources.Load("Lonas",typeof(GameObject))) as GameObject;
			Obst_50.transform.GetChild(0).GetChild(7).gameObject.SetActive(true);
			Obst_50.transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
			break;
		}

	}


}
