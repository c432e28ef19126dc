/*
 * Each frame, a press of player 0's JesterDash button toggles the world map's extras menu.
 */
using UnityEngine;
using Rewired;

public class BackToWorldMap : MonoBehaviour {

	public WorldMapControl world;
	Player Rewinp;
	void Start () {
		Rewinp = ReInput.players.GetPlayer(0);
	}
	
	void Update () {
		if(Rewinp.GetButtonDown("JesterDash"))
		{
			world.ToggleExtrasMenu();
		}
	}
}
