/*
 * Holds the spawn, effect and motion helpers for an enemy, and each helper takes at most one
 * simple argument. Attacks are copies of Objects entries placed at an anchor: Front, a hand, one
 * of the SpecialPos points or the enemy's own transform. Parented copies follow their anchor,
 * while unparented ones stay in world space. Explosions pick a random prefab and spot, then detach
 * from the enemy. Integrated hitboxes are objects already in place that get restarted or stopped
 * along with their direct children, and camera shake goes through the static
 * HedgeCamera.Shakeforce.
 */
using UnityEngine;

public class EnemyAttacks : MonoBehaviour {

	public GameObject[] Objects;
	public GameObject Warning;
	public Transform Front;
	public Transform HandLeft;
	public Transform HandRight;
	public Transform SpecialPos;
	public Transform SpecialPos2;
	public Transform SpecialPos3;
	HedgeCamera Cam;
	public GameObject[] Explosions;
	/// <summary>
	/// Entries may be null; CreateExplosion and CreateExplosionBig then leave the explosion at
	/// Front.
	/// </summary>
	public Transform[] ExplosionSpots; 
	/// <summary>
	/// x and y are the lower and upper bounds of the random size multiplier applied to each
	/// explosion.
	/// </summary>
	public Vector2 ScaleRandomNess;

	[Header ("IntegratedBoxes")]
	public GameObject[] IntegratedHitBox;
	/// <summary>
	/// Scales every force passed to Shake. The explosion methods write Shakeforce directly and do
	/// not go through it.
	/// </summary>
	public float ShakeForceMultiplier = 1; 
	public float MaxShake = 2;

	void Start() {
		// Needs an object tagged MainCamera that carries a HedgeCamera.
		Cam = GameObject.FindWithTag ("MainCamera").GetComponent<HedgeCamera> ();
	}

	/// <summary>
	/// With multiplier 1 and MaxShake 2, starting from 0, calls of 1.5 and then 1 leave Shakeforce
	/// at 2 rather than 2.5.
	/// </summary>
	public void Shake(float force) {
		// This adds to the shared shake, so calls within one frame stack, up to MaxShake.
		HedgeCamera.Shakeforce = Mathf.Min(HedgeCamera.Shakeforce + force * ShakeForceMultiplier, MaxShake); 
	}

	/// <summary>
	/// The argument is not read. The Warning prefab is spawned as a child of Front, so it moves
	/// with it.
	/// </summary>
	public void CreateWarningFront(int i) {
		GameObject obj = Instantiate(Warning, Front.position, Front.rotation, Front.transform); 
	}

	/// <summary>
	/// Same as CreateWarningFront, but anchored at SpecialPos; the argument is again not read.
	/// </summary>
	public void CreateWarningSpecialPos01(int i) {
		GameObject obj = Instantiate(Warning, SpecialPos.position, SpecialPos.rotation, SpecialPos.transform); 
	}

	/// <summary>
	/// i indexes Objects, and an out-of-range index throws. Parenting to Front keeps the attack
	/// moving with the enemy.
	/// </summary>
	public void CreateAttackAtFront(int i) {
		GameObject obj = Instantiate(Objects[i], Front.position, Front.rotation, Front.transform); 
	}

    /// <summary>
    /// These four spawn Objects[0] at Front and then turn it about its own local axes, since Rotate
    /// defaults to Space.Self. For example, angle 30 here tilts the attack 30 degrees about Front's
    /// X axis.
    /// </summary>
    public void CreateAttackAtFront00(float angle) {
        GameObject obj = Instantiate(Objects[0], Front.position, Front.rotation, Front.transform);
		obj.transform.Rotate (angle, 0, 0);
    }

        public void CreateAttackAtFrontZ(float angle) {
        GameObject obj = Instantiate(Objects[0], Front.position, Front.rotation, Front.transform);
		obj.transform.Rotate (0,0, angle);
    }

        public void CreateAttackAtFrontY(float angle) {
        GameObject obj = Instantiate(Objects[0], Front.position, Front.rotation, Front.transform);
        obj.transform.Rotate(0, angle, 0);        
    }

    /// <summary>
    /// Combines a fixed 90-degree turn about Y with the given angle about Z in one Rotate call.
    /// </summary>
    public void CreateAttackAtFrontZ90(float angle) {
        GameObject obj = Instantiate(Objects[0], Front.position, Front.rotation, Front.transform);
        obj.transform.Rotate(0, 90, angle);
    }

    public void CreateAttackAtHandLeft(int i) {
		GameObject obj = Instantiate(Objects[i], HandLeft.position, HandLeft.rotation, HandLeft.transform); 
	}
	
	public void CreateAttackAtHandRight(int i) {
		GameObject obj = Instantiate(Objects[i], HandRight.position, HandRight.rotation, HandRight.transform); 
	}

	/// <summary>
	/// Unparented variants leave the attack in world space, so it stays where it spawned when the
	/// hand moves on.
	/// </summary>
	public void CreateAttackAtHandLeftUnparented(int i) {
		GameObject obj = Instantiate(Objects[i], HandLeft.position, HandLeft.rotation); 
	}

        public void CreateAttackAtPosUnparented(int i) {
		GameObject obj = Instantiate(Objects[i], transform.position, transform.rotation); 
	}

	public void CreateAttackAtHandRightUnparented(int i) {
		GameObject obj = Instantiate(Objects[i], HandRight.position, HandRight.rotation); 
	}

	/// <summary>
	/// Position comes from the hand but rotation from the enemy root, so the attack faces the
	/// enemy's forward rather than the hand's.
	/// </summary>
	public void CreateAttackAtPosLeftUnparentedForward(int i) {
		GameObject obj = Instantiate(Objects[i], HandLeft.position, transform.rotation); 
	}

	public void CreateAttackAtHandRightUnparentedForward(int i) {
		GameObject obj = Instantiate(Objects[i], HandRight.position, transform.rotation); 
	}


	/// <summary>
	/// Combines the prefab's stored rotation with the enemy's, so a prefab built tilted keeps that
	/// tilt relative to the enemy's facing.
	/// </summary>
	public void CreateAttackAtPosUnparentedKeepRot(int i) {
		GameObject obj = Instantiate(Objects[i], transform.position, Objects[i].transform.rotation * transform.rotation); 
	}

	public void CreateAttackAtSpecialPosParented(int i) {
		GameObject obj = Instantiate(Objects[i], SpecialPos.position, SpecialPos.rotation, SpecialPos.transform); 
	}

        public void CreateAttackAtSpecialPos2Parented(int i) {
		GameObject obj = Instantiate(Objects[i], SpecialPos2.position, SpecialPos2.rotation, SpecialPos2.transform); 
	}

	public void CreateAttackAtSpecialPos3Parented(int i) {
    	GameObject obj = Instantiate(Objects[i], SpecialPos3.position, SpecialPos3.rotation, SpecialPos3.transform);
	}

	public void CreateAttackAtSpecialPos3UnParented(int i) {
		 GameObject obj = Instantiate(Objects[i], SpecialPos3.position, SpecialPos3.rotation, null);
	}

	public void CreateExplosion() {
		// Adds 0.3 to the shared shake without the MaxShake cap that Shake applies.
		HedgeCamera.Shakeforce += .3f; 
		// Random.Range with two ints excludes the upper bound, so expl is 0 to Length-1 and
		// RoundToInt leaves it unchanged. Explosions and ExplosionSpots must each hold at least
		// one entry.
		int expl = Mathf.RoundToInt (Random.Range (0, Explosions.Length));
		int expl2 = Mathf.RoundToInt (Random.Range (0, ExplosionSpots.Length));
		// Spawning under Front first means the scale multiplier acts in Front's local space. A
		// range of (0.8, 1.2) gives 0.8 to 1.2 times the prefab's scale.
		GameObject obj = Instantiate(Explosions[expl], Front.position, Front.rotation, Front.transform); 
		obj.transform.localScale *= Random.Range (ScaleRandomNess.x, ScaleRandomNess.y); 

		if (ExplosionSpots [expl2] != null) {
			obj.transform.position = ExplosionSpots [expl2].position; 
		}

			// Clearing the parent keeps the world pose, so the explosion stays where it was placed
			// while the enemy moves on.
			obj.transform.parent = null; 
	}

	public void CreateExplosionBig() {
		// Sets the shake to exactly 1 instead of adding to it, and doubles the random scale, so
		// (0.8, 1.2) gives 1.6 to 2.4.
		HedgeCamera.Shakeforce = 1;
		int expl = Mathf.RoundToInt (Random.Range (0, Explosions.Length));
		int expl2 = Mathf.RoundToInt (Random.Range (0, ExplosionSpots.Length));
		GameObject obj = Instantiate(Explosions[expl], Front.position, Front.rotation, Front.transform); 
		obj.transform.localScale *= Random.Range (ScaleRandomNess.x, ScaleRandomNess.y) *2; 

		if (ExplosionSpots [expl2] != null) {
			obj.transform.position = ExplosionSpots [expl2].position; 
		}

			obj.transform.parent = null; 
	}

	public void CreateExplosionAtTransform(Transform pos) {
		HedgeCamera.Shakeforce += .3f; 
		int expl = Mathf.RoundToInt (Random.Range (0, Explosions.Length));
		int expl2 = Mathf.RoundToInt (Random.Range (0, ExplosionSpots.Length));
		// Here every ExplosionSpots entry must be set, because the chosen one is read without a
		// null check. The final position comes from that spot, and only the rotation comes from
		// pos.
		GameObject obj = Instantiate(Explosions[expl], pos.position, pos.rotation); 
		obj.transform.localScale *= Random.Range (ScaleRandomNess.x, ScaleRandomNess.y); 

		obj.transform.position = ExplosionSpots[expl2].position; 
		obj.transform.parent = null; 
	}

	public void Kill() {
		// Destroys the whole enemy GameObject along with any child objects, including attacks
		// parented under anchors inside it.
		Destroy (gameObject); 
	}
    public void EndBossFight()
    {
        // Logs StageTimer.StageTime and raises the static BossFightBehaviour.EndStage flag for
        // whatever reads it.
        Debug.Log(" ^ _ ^ Complete Timer BOSS : "+StageTimer.StageTime);
        BossFightBehaviour.EndStage = true;
    }

	public void ActivateObject(int i) {
		// Acts on Objects[i] itself rather than spawning a copy.
		Objects [i].SetActive (true); 
	}


	/// <summary>
	/// Stop before Play restarts a particle system from the start even if it is still playing. The
	/// root and each direct child get the same treatment; grandchildren are not visited.
	/// </summary>
	public void Enemy_IntegratedHitBoxFire(int box) {

		if (IntegratedHitBox [box].GetComponent<ParticleSystem> ()) {
			IntegratedHitBox [box].GetComponent<ParticleSystem> ().Stop ();
			IntegratedHitBox [box].GetComponent<ParticleSystem> ().Play ();
		}
		if (IntegratedHitBox [box].GetComponent<AudioSource> ()) {
			IntegratedHitBox [box].GetComponent<AudioSource> ().Play ();
		}
		if (IntegratedHitBox [box].GetComponent<IntegradedHitBoxControl> ()) {
			IntegratedHitBox [box].GetComponent<IntegradedHitBoxControl> ().StartBox ();
		}

		for (int i = 0; i < IntegratedHitBox [box].transform.childCount; i++) {
			if (IntegratedHitBox [box].transform.GetChild (i).GetComponent<ParticleSystem> ()) {
				IntegratedHitBox [box].transform.GetChild (i).GetComponent<ParticleSystem> ().Stop ();
				IntegratedHitBox [box].transform.GetChild (i).GetComponent<ParticleSystem> ().Play ();
			}
			if (IntegratedHitBox [box].transform.GetChild (i).GetComponent<AudioSource> ()) {
				IntegratedHitBox [box].transform.GetChild (i).GetComponent<AudioSource> ().Play ();
			}
			if (IntegratedHitBox [box].transform.GetChild (i).GetComponent<IntegradedHitBoxControl> ()) {
				IntegratedHitBox [box].transform.GetChild (i).GetComponent<IntegradedHitBoxControl> ().StartBox ();
			}
		}
	}

	/// <summary>
	/// Walks the direct children only, stopping their particles and audio and calling StopBox.
	/// Components on IntegratedHitBox[box] itself are left as they are.
	/// </summary>
	public void Enemy_IntegratedHitBoxStop(int box) {

		for (int i = 0; i < IntegratedHitBox [box].transform.childCount; i++) {
			if (IntegratedHitBox [box].transform.GetChild (i).GetComponent<ParticleSystem> ()) {
				IntegratedHitBox [box].transform.GetChild (i).GetComponent<ParticleSystem> ().Stop ();
			}
			if (IntegratedHitBox [box].transform.GetChild (i).GetComponent<AudioSource> ()) {
				AudioSource aud = IntegratedHitBox [box].transform.GetChild (i).GetComponent<AudioSource> ();
				IntegratedHitBox [box].transform.GetChild (i).GetComponent<AudioSource> ().Stop ();
			}
			if (IntegratedHitBox [box].transform.GetChild (i).GetComponent<IntegradedHitBoxControl> ()) {
				IntegratedHitBox [box].transform.GetChild (i).GetComponent<IntegradedHitBoxControl> ().StopBox ();
			}
		}
	}

	/// <summary>
	/// Same sequence as Enemy_IntegratedHitBoxFire, but for a given object, so boxes outside
	/// IntegratedHitBox can be fired too.
	/// </summary>
	public void Enemy_IntegratedHitBoxFireObject(GameObject box) {

		if (box.GetComponent<ParticleSystem> ()) {
			box.GetComponent<ParticleSystem> ().Stop ();
			box.GetComponent<ParticleSystem> ().Play ();
		}
		if (box.GetComponent<AudioSource> ()) {
			box.GetComponent<AudioSource> ().Play ();
		}
		if (box.GetComponent<IntegradedHitBoxControl> ()) {
			box.GetComponent<IntegradedHitBoxControl> ().StartBox ();
		}

		for (int i = 0; i < box.transform.childCount; i++) {
			if (box.transform.GetChild (i).GetComponent<ParticleSystem> ()) {
				box.transform.GetChild (i).GetComponent<ParticleSystem> ().Stop ();
				box.transform.GetChild (i).GetComponent<ParticleSystem> ().Play ();
			}
			if (box.transform.GetChild (i).GetComponent<AudioSource> ()) {
				box.transform.GetChild (i).GetComponent<AudioSource> ().Play ();
			}
			if (box.transform.GetChild (i).GetComponent<IntegradedHitBoxControl> ()) {
				box.transform.GetChild (i).GetComponent<IntegradedHitBoxControl> ().StartBox ();
			}
		}
	}


	/// <summary>
	/// Static copy of the same sequence, callable without an EnemyAttacks instance.
	/// </summary>
	public static void IHB_GlobalCall(GameObject box) {

		if (box.GetComponent<ParticleSystem> ()) {
			box.GetComponent<ParticleSystem> ().Stop ();
			box.GetComponent<ParticleSystem> ().Play ();
		}
		if (box.GetComponent<AudioSource> ()) {
			box.GetComponent<AudioSource> ().Play ();
		}
		if (box.GetComponent<IntegradedHitBoxControl> ()) {
			box.GetComponent<IntegradedHitBoxControl> ().StartBox ();
		}

		for (int i = 0; i < box.transform.childCount; i++) {
			if (box.transform.GetChild (i).GetComponent<ParticleSystem> ()) {
				box.transform.GetChild (i).GetComponent<ParticleSystem> ().Stop ();
				box.transform.GetChild (i).GetComponent<ParticleSystem> ().Play ();
			}
			if (box.transform.GetChild (i).GetComponent<AudioSource> ()) {
				box.transform.GetChild (i).GetComponent<AudioSource> ().Play ();
			}
			if (box.transform.GetChild (i).GetComponent<IntegradedHitBoxControl> ()) {
				box.transform.GetChild (i).GetComponent<IntegradedHitBoxControl> ().StartBox ();
			}
		}
	}

	/// <summary>
	/// ForceMode.VelocityChange ignores mass and adds speed straight to the velocity along the
	/// enemy's local forward. A Rigidbody must be on this object, and the right and up variants
	/// work the same way.
	/// </summary>
	public void AddSpeedForward(float speed) {
		GetComponent<Rigidbody> ().AddForce (transform.forward * speed, ForceMode.VelocityChange); 
	}

	public void AddSpeedRight(float speed) {
		GetComponent<Rigidbody> ().AddForce (transform.right * speed, ForceMode.VelocityChange); 
	}

	public void AddSpeedUp(float speed) {
		GetComponent<Rigidbody> ().AddForce (transform.up * speed, ForceMode.VelocityChange); 
	}

	public void SlowDown(float amm) {
		// Forwards amm to TimeControl.SlowDown with a fixed second argument of 0.05.
		TimeControl.SlowDown (amm, .05f); 
	}
}
