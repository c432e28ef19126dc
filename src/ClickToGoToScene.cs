using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;

/// <summary>
/// Either Start or Jump on player 0 loads build index 1; both presses in one frame call LoadScene
/// twice.
/// </summary>
public class ClickToGoToScene : MonoBehaviour {

	private Player Pewinp;

	// Use this for initialization
	void Start () {
		Pewinp = ReInput.players.GetPlayer (0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Pewinp.GetButtonDown ("Start")) {

			SceneManager.LoadScene (1);
		}
		if (Pewinp.GetButtonDown ("Jump")) {

			SceneManager.LoadScene (1);
		}
	}
}
