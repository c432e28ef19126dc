/*
 * Runs an arena of up to four enemy waves. The component starts disabled; StartSpawner enables it
 * at state 1. FixedUpdate then spawns each wave 15 physics steps into its phase and advances once
 * every spawned enemy is gone. An empty next wave, or clearing wave four, calls End, which awards
 * score and sets done. Player death or a checkpoint restart calls Fail, which removes the spawned
 * enemies and returns to state 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatZoneControl : MonoBehaviour {

	[Header("Objects")]
	private Animator anim;

	public GameObject[] Enemies00;
	public GameObject[] Enemies01;
	public GameObject[] Enemies02;
	public GameObject[] Enemies03;
	public GameObject SpawnEffect;
	public GameObject GoalRingToDeactivate;
	public bool isBoss;
	private bool done;

	/// <summary>
	/// 0 is idle; 1 to 4 is the wave being fought.
	/// </summary>
	private int state = 0;
	private int counter = 0;

	[Header("Spawn")]
	public Transform[] SpawnTransforms;
	private List<GameObject> enList = new List<GameObject>();
	public float ScoreToGiveNormal = 10000f;
	public float ScoreToGiveBoss = 50000f;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();

		if (GoalRingToDeactivate) 
		{
			GoalRingToDeactivate.SetActive (false);
		}
		enabled = false;
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if (state == 1) 
		{
			
			counter++;

			// Spawning on step 15 and testing only after it stops the clear check from passing on
			// the empty list before the wave exists.
			if (counter == 15) {
				SpawnEnemies (Enemies00, SpawnTransforms);
			}

			if (!CheckIfSectionOver (Enemies00) && counter > 15) 
			{
				state++;
				counter = 0;

				if (Enemies01.Length == 0) 
				{
					End ();
				}
			}
		}

		// Fase2
		else if (state == 2)
		{
			counter++;

			if (counter == 15) {
				SpawnEnemies (Enemies01, SpawnTransforms);
			}

			if (!CheckIfSectionOver (Enemies01) && counter > 15) 
			{
				state++;
				counter = 0;

				if (Enemies02.Length == 0) 
				{
					End ();
				}
			}
		}
		// Fase 3
		else if (state == 3)
		{
			counter++;

			if (counter == 15) {
				SpawnEnemies (Enemies02, SpawnTransforms);
			}

			if (!CheckIfSectionOver (Enemies02) && counter > 15) 
			{
				state++;
				counter = 0;
				if (Enemies03.Length == 0) 
				{
					End ();
				}
			}

			if (!CheckIfSectionOver (Enemies02) && counter > 15) 
			{
				state++;
				counter = 0;
				if (Enemies03.Length == 0) 
				{
					End ();
				}
			}
		}
		// Fase 4
		else if (state == 4)
		{
			counter++;

			if (counter == 15) {
				SpawnEnemies (Enemies03, SpawnTransforms);
			}

			if (!CheckIfSectionOver (Enemies03) && counter > 15) 
			{
				End ();
			}
		}

		if (PlayerHealthAndStats.PlayerHP <= 0 || HurtControl.RestartCheckpoint) 
		{
			Fail ();
		}
	}

	void Fail()
	{
		state = 0;
		counter = 0;
		anim.Play ("SpinSlow");
		enabled = false;

		// Entries for enemies already destroyed compare equal to null through Unity's overloaded
		// equality and are skipped.
		for (int i = 0; i < enList.Count; i++) 
		{
			if (enList [i] != null) 
			{
				Destroy (enList [i].gameObject);
			}
		}
	}

	void End()
	{
		if (GoalRingToDeactivate) 
		{
			GoalRingToDeactivate.SetActive (true);
		}
		if (isBoss) 
		{
			ScoreManager.AddStageScore (ScoreToGiveBoss, "Boss Clear!!!");
			TimeControl.SlowDown (1, 0.5f);
		} 
		else 
		{
			ScoreManager.AddStageScore (ScoreToGiveNormal, "Zone Clear!");
			TimeControl.SlowDown (1, 0.1f);
		}
		anim.SetTrigger ("Next");
		done = true;
		enabled = false;
	}

	private bool CheckIfSectionOver(GameObject[] e)
	{
		// Returns true while any enemy from the latest spawn still exists, so callers advance when
		// it returns false.
		bool done = false;

		for (int i = 0; i < enList.Count; i++) 
		{
			if (enList [i] != null) {
				done = true;
			}
		}
		return done;
	}

	public void StartSpawner() 
	{
		// done blocks a restart after End; Fail leaves done false, so the zone can be started
		// again.
		if (state == 0 && !done) 
		{
			state = 1;
			enabled = true;
			if (!isBoss) {
				anim.SetTrigger ("Next");
			} 
			else 
			{
				anim.SetTrigger ("NextBoss");
			}
		}
	}

	private void SpawnEnemies(GameObject[] e, Transform[] s)
	{
		// Only the current wave is tracked, and SpawnTransforms needs an entry for each enemy in
		// the wave, indexed the same way.
		enList.Clear ();

		for (int i = 0; i < e.Length; i++) 
		{
			// Do effect :D
			GameObject pfx = Instantiate ( SpawnEffect, s[i].position, s[i].rotation);
			// Spawn Enemy
			GameObject g = Instantiate ( e[i], s[i].position, s[i].rotation);
			// The spawn point's rotation is replaced so each enemy faces along the zone's forward
			// axis.
			g.transform.rotation = Quaternion.LookRotation (transform.forward, Vector3.up);
			g.GetComponent<EnemyHealth> ().CombatReference = this;
			g.GetComponent<EnemyHealth> ().IgnoreScore = true;

			// Add to lisy
			enList.Add (g);
		}

	}
}
