/*
 * Each frame, writes the player's position into the material vector property named by Propriety.
 */
using UnityEngine;

public class BarrierPlayerPos : MonoBehaviour
{
	
	public Material Barrier;
	public string Propriety;
	public Transform Player;

	void Update()
	{
		Barrier.SetVector(Propriety, PlayerBhysics.GetPlayerTranform().position);
	}
}
