/*
 * Sets the Animator's Away flag while the world map index is at or past CloudsThreshold, and
 * clears it otherwise.
 */
using UnityEngine;

public class CloudsOverlay : MonoBehaviour {

	public WorldMapControl world;
	private Animator anim;

	public int CloudsThreshold = 5;

	void Start () 
	{
		anim = GetComponent<Animator>();
	}

	void Update()
	{

		if (world.Index >= CloudsThreshold) {
			anim.SetBool ("Away", true);
		} else {
			anim.SetBool ("Away", false);
		}
	}
}
