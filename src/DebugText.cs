/*
 * Each frame writes player input, normalized velocity direction and input lerping values into a
 * TextMesh as a multi-line readout.
 */
using UnityEngine;

public class DebugText : MonoBehaviour {

	public HedgeCamera cam;
	public TextMesh text;
	public PlayerBinput Inp;
	public PlayerBhysics Player;
	public ActionManager Action;
	// Update is called once per frame
	void Update () {
		text.text = "INP(MOVE): " + Player.MoveInput + "\n" +
		"INP(LOCAL): " + Player.LocalInput + "\n" +
		"BIMP: Utopia Input: " + Inp .UtopiaInput + "\n" +
		"SPEED VAL" + Player.rigid.velocity.normalized + "\n"+
		"UTOPIA LERPING:"+Inp.UtopiaLerpingSpeed;
	}
}
