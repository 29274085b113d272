using UnityEngine;

/// <summary>
/// The goal target of the game scene; TheEnd ends the round.
/// </summary>
public class BallTarget : MonoBehaviour {

	public static BallTarget share;

	void Awake(){
		share = this;
	}

	public void TheEnd(){
		CanvasGameControl.cgc.GameOver_Canvas();
	}

}
