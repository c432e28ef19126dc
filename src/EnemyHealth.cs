/*
 * Tracks an enemy's health and runs its death once HP is zero or below. Live enemies join the
 * static EnemyCount and EnemyList in Start and leave them in OnDestroy. On death, Update adds
 * score once and then takes one of three paths. It plays a Dead animation, or spawns one explosion
 * with a drop and destroys the object, or spawns a burst of explosions over MultipleExploDuration
 * before doing the same. A CutsceneOnWin enemy also slows time and, after one second, starts the
 * win cutscene.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyHealth : MonoBehaviour {

    

	public static int EnemyCount = 0; 
	public static List<GameObject> EnemyList = new List<GameObject>();
	public float HP{ get; set; } 
	public float MaxHealth = 100;  
	public GameObject Explosion;
	public float Armor = 10; 
	public EnemySpawnerEternal SpawnReference { get; set; } 
	bool addedscore;
	public float ScoreOnKill = 100; 
	public CombatZoneControl CombatReference { get; set; } 
	bool DoneZone;
	bool DeadAnimDone;
	public Animator Anim;
	public float ExplosionScaleOnNonAnim = .3f; 
	public bool IgnoreFX;
	public bool IgnoreDeathAnim;
	public bool IgnoreScore;

	[Header("NewStuff")]
	public Transform ExplosionPos;
	public bool MultipleExplosions;
	public float MultipleExploDuration = .4f;
	public float MultipleFrequency = .1f;
	public float RandomExploPos = .4f;
	public int ListIndex { get; set; } 
	float explosionTimer = 10;
	float explodingTime;
	public float AddMultiplierOnKill = .25f; 
	public bool CutsceneOnWin;
	float WaitCounter;

	[Header("Polish")]
	public float ShakeDistanceToPlayerThreshold = 200;  

    public bool DestroyOnIfFar;
    public float DistanceToDestroy = 1000;
	public float EnemyScoreMultiplier = 5; 
    // Use this for initialization
    private void Awake()
    {        
        // Set here as well, so scripts that read HP before Start see full health.
        HP = MaxHealth;
    }

	bool startdone; 
	void Start () {
		if (!startdone) {
			HP = MaxHealth; 
			// Counted in Start but uncounted in OnDestroy, which can also run for objects whose
			// Start never ran. EnemyCount can therefore drop below zero, which Update clamps.
			EnemyCount++;
			EnemyList.Add (this.gameObject); 
			startdone = true; 
		}
	}

	void OnDestroy()
    {
		EnemyCount--; 
		EnemyList.Remove (this.gameObject); 
    }

	void OnEnable() {
		// Resetting the wait lets the cutscene timing begin again after the object is re-enabled.
		WaitCounter = 0; 
	}
	

    public static bool CheckDistanceToPlayer(Vector3 pos, float distance) {
        // True only when strictly closer than distance; at 200 units with distance 200 it returns
        // false.
        if (Vector3.Distance(pos, PlayerBhysics.GetPlayerTranform().position) < distance) {
            return true; 
        }
        return false;
    }

	// Update is called once per frame
	void Update () {
		if (EnemyCount < 0) {
			EnemyCount = 0; 
		}

        if (DestroyOnIfFar) {
            // Destroys the enemy once it is at least DistanceToDestroy from the player.
            if (!CheckDistanceToPlayer(transform.position, DistanceToDestroy)) {
                Destroy(gameObject); 
            }
        }

		if (HP <= 0) {

			if (CutsceneOnWin) {				

				// During the first 0.2 seconds of the wait, the boss cutscene's shine sound starts
				// if it is not already playing.
				if (WaitCounter <= .2f) {
					CutsceneBossFightControl BoossScript = CutsceneBossFightControl.GetCutsceneBossFightControl().GetComponent<CutsceneBossFightControl> (); 
					if (BoossScript != null && BoossScript.ShineOnHitAudio != null) {
						if (!BoossScript.ShineOnHitAudio.isPlaying) {
							BoossScript.ShineOnHitAudio.Play ();
						
						}
					}
				}
				// Uses unscaled time so slow motion does not stretch the wait, and advances only
				// while time is not near frozen.
				if (Time.timeScale > .01f) {
					WaitCounter+= Time.unscaledDeltaTime; 
				} 
				if (Time.timeScale > .01f) { 
					TimeControl.SlowDown (1.5f, .1f); 
					HedgeCamera.Shakeforce = 0.05f;
				}
				// After one second of wait, time and shake are reset and the static flag hands
				// over to the win cutscene.
				if (WaitCounter >= 1) {
					Time.timeScale = 1;
					HedgeCamera.Shakeforce = 0; 
					CutsceneBossFightControl.StartCutsceneWin = true; 
				}            
			}
            		if (!addedscore && !IgnoreScore) {
				// With the defaults, 100 points times 5 gives 500 for the kill.
				ScoreManager.AddStageScore (ScoreOnKill*EnemyScoreMultiplier, "Enemy Down!"); 
				ScoreManager.AddMultiplier (AddMultiplierOnKill); 
				addedscore = true; 
			}

			if (CombatReference != null && !DoneZone) {
					DoneZone = true; 
			}
				if (!IgnoreDeathAnim) {
					if (Anim) {
					// Started once; the object stays while Dead plays, so later frames leave it be.
					if (DeadAnimDone) return;
					DeadAnimDone = true;

					if (SpawnReference != null) {
						SpawnReference.ResartSpawner (); 
					}

						// Zeroing every layer but the base one lets the Dead state on layer 0 show
						// without other layers overriding it.
						for (int i = 0; i < Anim.layerCount; i++) {
							if (i != 0) {
								Anim.SetLayerWeight (i, 0); 
							}
						}
						Anim.SetBool ("Dead", true);
						Anim.SetTrigger ("Dead");
					} else {
								if (SpawnReference != null) {
						SpawnReference.ResartSpawner (); 
					}
					

						if (!IgnoreScore && !MultipleExplosions) {
							// Drops here only when score counts and only in the single-explosion
							// path; the multiple path drops at its end.
							Instantiate (ItenDropBuffsControl.GetDropIten (), transform.position, Quaternion.identity); 
						}

						if (!MultipleExplosions) {
							// Spawned as a child, so ExplosionScaleOnNonAnim scales it in the
							// enemy's local space, then detached so it outlives the Destroy below.
							GameObject obj = Instantiate (Explosion, transform.position, transform.rotation, transform);
							HedgeCamera.Shakeforce += .4f; 
							obj.transform.localScale *= ExplosionScaleOnNonAnim; 
							obj.transform.parent = null; 

							PlayerHealthAndStats.AddEnergy (PlayerHealthAndStats.EnergyOnKill); 


							Destroy (gameObject); 
						} else {

						// explodingTime is only 0 on the first death frame, so hit lag can happen at most
						// once. Adding 0.01 keeps it from repeating.
						if (explodingTime == 0 && CheckDistanceToPlayer (transform.position, ShakeDistanceToPlayerThreshold)) {
							TimeControl.HitLag (.4f);
							explodingTime = explodingTime + .01f; 
						} 

						explosionTimer = explosionTimer + Time.deltaTime; 
						explodingTime = explodingTime + Time.deltaTime; 
						// explosionTimer starts at 10, so the first explosion comes immediately. With a
						// frequency of 0.1 and a duration of 0.4, about four or five explosions
						// follow.
						if (explosionTimer > MultipleFrequency) { 
							explosionTimer = 0; 
							// ExplosionPos must be set when MultipleExplosions is on.
							GameObject obj = Instantiate (Explosion, ExplosionPos.position, transform.rotation, transform);
						
							if (CheckDistanceToPlayer (transform.position, ShakeDistanceToPlayerThreshold)) {
								HedgeCamera.Shakeforce += .4f; 
							} 
							obj.transform.localScale *= ExplosionScaleOnNonAnim * Random.Range (.9f, 1.1f); 
							// Each axis gets its own offset within plus or minus RandomExploPos,
							// so with 0.4 an explosion can land up to 0.4 units off on each axis.
							obj.transform.position += new Vector3 (Random.Range (-RandomExploPos, RandomExploPos), Random.Range (-RandomExploPos, RandomExploPos), Random.Range (-RandomExploPos, RandomExploPos)); 
							obj.transform.parent = null; 
							if (GetComponent<GenericEnemy> () != null) {
								GetComponent<GenericEnemy> ().enabled = false;
								GetComponent<Animator> ().StopPlayback (); 
							}
						}


						// With MultipleExploDuration 0.4, the drop, the energy and Destroy come
						// after about 0.4 seconds of exploding, counting the 0.01 head start from
						// hit lag.
						if (explodingTime > MultipleExploDuration) {
							Instantiate (ItenDropBuffsControl.GetDropIten (), transform.position, Quaternion.identity); 


							PlayerHealthAndStats.AddEnergy (PlayerHealthAndStats.EnergyOnKill); 
							Destroy (gameObject); 
						} 
					}


				}



			} else {
				if (!CutsceneOnWin) {

					// With IgnoreDeathAnim the object is not removed here, and turning this
					// component off ends further Update work once score is added. A CutsceneOnWin
					// enemy keeps running so its wait can finish.
					this.enabled = false;

				}
			}
		}
	}



	
}
