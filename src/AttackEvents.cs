/*
 * Turns attack calls into spawned hit effects, camera shake and small movement changes for the
 * player character. Most spawn methods follow the same path. They instantiate a template at
 * ReleaseTransform as its child, rotate and scale it, and offset its sound pitch by a random value
 * from Range. They then write knockback and direction (and, for the knife and kick spawns, Damage)
 * into its HitBoxInfo, and end with ResetVariables. Damage, KnockBackType and Dir are shared
 * state, so a setter such as AT_SetDamage must run before the spawn it should affect, and the
 * reset after each spawn limits it to that one spawn. Other members restart effects on prebuilt
 * hitbox objects, push the player's velocity, rescale Attack's timing values and compute final
 * damage in the static GetDamageToDeal.
 */
using System;
using UnityEngine;

public class AttackEvents : MonoBehaviour {
	// Universal
	public GameObject Slash;
	public GameObject Blast;
	public ActionManager Action;
	public PlayerBhysics		Player;
	public Action07_Attack			Attack;
	/// <summary>
	/// Spawn point and parent for most spawned effects; Awake sets it to DefaultTransform, and it
	/// stays on whatever AT_ChangeReleasePos gave it until AT_ResetTransform runs.
	/// </summary>
	private Transform				ReleaseTransform;
	public Transform				DefaultTransform;
	public Transform DefaultKickTransform;
	/// <summary>
	/// AT_CreateSlash sets this to 0 before rotating, so its Inspector value never reaches that
	/// spawn.
	/// </summary>
	public float					SlashAngle;
	public Color FingerColor;
	public Transform				RightLeg;
	public Transform				LeftLeg;
	/// <summary>
	/// Bounds for the random pitch offset added to each spawned sound, e.g. (-0.1, 0.1) turns a
	/// pitch of 1 into anything from 0.9 to 1.1.
	/// </summary>
	public Vector2 Range;
	/// <summary>
	/// Knockback kind copied into HitBoxInfo.KnockBack by the spawns that don't hard-code one; the
	/// literals used elsewhere are 0, 1 and 2.
	/// </summary>
	private int						KnockBackType;

	/// <summary>
	/// Direction handed to spawned hitboxes; DefaultVarNormal, DefaultVarHeavy and the Edgy, Plasma
	/// and Bike spawns build it from the animator's forward with y replaced by 0.5.
	/// </summary>
	private Vector3 Dir;

	bool useDefaults = true;
	/// <summary>
	/// Damage for the next knife or kick spawn; ResetVariables returns it to DefaultNormalDamage
	/// after each one.
	/// </summary>
	float Damage = 10;
	[Header("Default Variables")]
	public float DamageDefault = 10;

	public float DefaultNormalDamage = 10;
	public float DefaultHeavyDamage = 13;

	public float HeavyAttackShake = 0.3f;

	/// <summary>
	/// Extra scale factor for AT_CreateSlash while WaterControl reports underwater.
	/// </summary>
	public float UnderWaterIncreace = 1.3f;

	void Awake() {
		// Sets ReleaseTransform here so spawns work before any event has chosen a release point.
		AT_ResetTransform();
	}

	void Update() {
	}
	public void DefaultVarNormal() {
		Damage = DefaultNormalDamage;
		KnockBackType = 0;
		// Uses the animator's facing rather than this object's, so the hitbox direction follows
		// the visible model.
		Dir = Action.Action00.CharacterAnimator.transform.forward;
		// Replaces the y component without normalizing, e.g. forward (0.6, 0, 0.8) becomes (0.6,
		// 0.5, 0.8), which adds an upward part to the knockback direction.
		Dir.y = 0.5f;
	}
	public void StopDragForABit(int Frames) {
		// Stores the frame count negated, e.g. 5 becomes -5.
		Attack.DragResetTime = -Frames;
	}
	public void DefaultVarHeavy() {
		Damage = DefaultHeavyDamage ;
		KnockBackType = 0;
		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
	}
	public void AT_SetDamage(float damage) {
		// Holds only until the next spawn, because every spawn method ends with ResetVariables.
		Damage = damage;
	}
	public void AT_SetKnockBack(int type) {
		KnockBackType = type;
	}
	public void A_ReadyForInput() {
	}
	public void A_MoveToNextAttack() {
	}
	public void EarlyMove() {
	}

	public void ShakeCam(float shake) {
		// Adds to the camera's static shake force instead of replacing it, so shakes fired close
		// together build on each other.
		HedgeCamera.Shakeforce += shake;
	}
	// ATTACKS
	void ResetVariables() {
		// Damage and Dir set in these lines are overwritten by DefaultVarNormal below, so the end
		// state is DefaultNormalDamage, knockback 0 and the animator's forward with y at 0.5.
		KnockBackType = 0;
		Damage = DamageDefault;
		Dir = transform.forward;

		DefaultVarNormal();
	}
	#region Knifed
	public void AT_CreateSlash(float size) {
		// Keeps the scale factor between 1 and 2, e.g. 0.5 becomes 1 and 3 becomes 2.
		size = Mathf.Clamp(size, 1, 2);
		Attack.SkinFX();
		SlashAngle = 0;
		// Parenting to ReleaseTransform makes the slash follow the release point for as long as it
		// exists.
		GameObject a = Instantiate(Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		// The -90 yaw turns the template sideways relative to the release point; the X angle
		// (always 0 here) tilts it.
		a.transform.Rotate(SlashAngle, -90, 0);
		a.transform.localScale *= size;


		// Larger slashes get a lower base pitch; the random offset below is added on top of it.
		if (size > 1.4f) {
			a.GetComponent<AudioSource>().pitch = 0.8f;
		}

		// GetComponentInChildren searches the root object first, so when the root carries the
		// AudioSource this offset adds to the 0.8 set above.
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		if (WaterControl.IsUnderWater) {
			// Stacks on the clamped size, e.g. size 2 with factor 1.3 gives a scale of 2.6.
			a.transform.localScale *= UnderWaterIncreace;
		}
		// These three writes copy the shared state into the hitbox, so any AT_SetDamage or
		// AT_SetKnockBack must come before this call.
		a.GetComponentInChildren<HitBoxInfo>().Damage = Damage;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = KnockBackType;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;

		ResetVariables();
	}

	public void AT_CreateSlashAtAngle(float angle) {
		Attack.SkinFX();
		GameObject a = Instantiate(Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		// Same slash as AT_CreateSlash but tilted by the given X angle and left at template scale,
		// with no underwater growth.
		a.transform.Rotate(angle, -90, 0);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		a.GetComponentInChildren<HitBoxInfo>().Damage = Damage;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = KnockBackType;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;

		ResetVariables();
	}

	public void AT_CreateSlashAtAngleBig(float angle) {
		Attack.SkinFX();
		GameObject a = Instantiate(Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(angle, -90, 0);
		// Sets the root pitch to 0.9 before the random offset below is added.
		a.GetComponent<AudioSource>().pitch = 0.9f;
		a.transform.localScale *= 2;
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		a.GetComponentInChildren<HitBoxInfo>().Damage = Damage;
		// Forces knockback kind 1 whatever AT_SetKnockBack chose.
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 1;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;

		ResetVariables();
	}

	public void AT_CreateSlashAtAngleZ(float angle) {
		Attack.SkinFX();
		GameObject a = Instantiate(Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		// Rolls around Z instead of tilting around X, so the slash plane spins about the forward
		// axis.
		a.transform.Rotate(0, -90, angle);
		a.GetComponent<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		a.GetComponentInChildren<HitBoxInfo>().Damage = Damage;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = KnockBackType;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;

		ResetVariables();
	}

	public void AT_CreateSlash90(float size) {
		size = Mathf.Clamp(size, 1, 2);
		Attack.SkinFX();
		GameObject a = Instantiate(Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(90, -90, 0);
		// Scale runs from 2 to 3 after the clamp, e.g. size 1.5 gives 2.5.
		a.transform.localScale *= size + 1;

		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		a.GetComponentInChildren<HitBoxInfo>().Damage = Damage;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = KnockBackType;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;

		ResetVariables();
	}

	public void AT_CreateSlash90_UP(float size) {
		size = Mathf.Clamp(size, 1, 2);
		Attack.SkinFX();
		GameObject a = Instantiate(Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(90, -90, 0);
		a.transform.localScale *= size + 1;

		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		a.GetComponentInChildren<HitBoxInfo>().Damage = Damage;
		// Same as AT_CreateSlash90 except that knockback kind 2 is forced.
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 2;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;

		ResetVariables();
	}
	#endregion
	#region Edgy
	public void AT_CreateKick(int type) {
		// Only types 0 and 1 spawn anything; any other value spawns nothing but still runs
		// ResetVariables.
		if (type == 0) {
			ShakeCam(HeavyAttackShake);
			Attack.SkinFX();
			GameObject a = Instantiate(Blast, DefaultKickTransform.position, DefaultKickTransform.rotation, DefaultKickTransform);

			a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
			// The kick hits 10 percent harder than Damage, e.g. 10 becomes 11.
			a.GetComponentInChildren<HitBoxInfo>().Damage = Damage * 1.1f;
			a.GetComponentInChildren<HitBoxInfo>().KnockBack = KnockBackType;
			a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		}
		else if(type == 1) {
			// The big kick shakes 1.3 times harder, e.g. 0.3 becomes 0.39, and doubles the blast's
			// size.
			ShakeCam(HeavyAttackShake * 1.3f);
			Attack.SkinFX();
			GameObject a = Instantiate(Blast, DefaultKickTransform.position, DefaultKickTransform.rotation, DefaultKickTransform);
			a.transform.localScale *= 2f;
			a.GetComponentInChildren<AudioSource>().pitch = 0.9f;
			a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
			a.GetComponentInChildren<HitBoxInfo>().Damage = Damage * 1.1f;
			a.GetComponentInChildren<HitBoxInfo>().KnockBack = 1;
			a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		}

		ResetVariables();
	}

	public void AT_CreateKickFlurry(float rand) {
		Attack.SkinFX();
		ShakeCam(HeavyAttackShake * 0.2f);
		GameObject a = Instantiate(Blast, DefaultKickTransform.position, DefaultKickTransform.rotation, DefaultKickTransform);
		// Random.Range here takes floats, so each flurry blast gets a random scale from 1 up to
		// rand, e.g. rand 1.5 can give 1.27.
		a.transform.localScale *= UnityEngine.Random.Range(1, rand);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		a.GetComponentInChildren<HitBoxInfo>().Damage = Damage;
		// Flurry hits always use knockback kind 0, whatever AT_SetKnockBack chose.
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;

		ResetVariables();
	}

	#endregion
	#region Hammer
	[Header("Hammer Variables")]
	public GameObject HammerGroundBlast;
	public GameObject Hammer_Slash;
	public GameObject Hammer_Pull;
	public Transform HammerPoint;

	public float DamageHammer = 10.5f;
	public float DamageHammerHeavy = 12.4f;
	public void HAMMER_CreateSlash(float angle) {
		// Default Values
		DefaultVarHeavy();


		GameObject a = Instantiate(Hammer_Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(angle, -90, 0);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		// Hammer spawns write literal knockback values, so AT_SetKnockBack has no effect on them.
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.01f);

		ResetVariables();
	}

	public void HAMMER_CreateSlashBig(float angle) {
		DefaultVarHeavy();
		GameObject a = Instantiate(Hammer_Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(angle, -90, 0);
		// Grows the slash by 30 percent, lowers the pitch and uses knockback kind 1 with a
		// stronger shake.
		a.transform.localScale *= 1.3f;
		a.GetComponentInChildren<AudioSource>().pitch = 0.8f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 1;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.02f);
		ResetVariables();
	}

	public void HAMMER_CreateSlashUp(float angle) {
		DefaultVarHeavy();
		GameObject a = Instantiate(Hammer_Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(angle, -90, 0);
		a.transform.localScale *= 1.3f;
		a.GetComponentInChildren<AudioSource>().pitch = 0.9f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 2;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.03f);
		ResetVariables();
	}
	public void HAMMER_CreateSlashHeavy(float angle) {
		DefaultVarHeavy();
		GameObject a = Instantiate(Hammer_Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(angle, -90, 0);
		a.transform.localScale *= 1.1f;
		// Scales the random pitch offset to 85 percent, so heavy swings vary less in sound.
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y) * 0.85f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		// Reads HitFX from the root object only, so the template needs it on its top level.
		a.GetComponent<HitFX>().HitLag =  0.04f;
		ShakeCam(0.1f);
		ResetVariables();
	}

	public void HAMMER_CreateSlashBigHeavy(float angle) {
		DefaultVarHeavy();
		GameObject a = Instantiate(Hammer_Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(angle, -90, 0);
		a.transform.localScale *= 1.6f;
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y) * 0.85f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 1;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		a.GetComponent<HitFX>().HitLag = 0.05f;
		ShakeCam(0.1f);
		ResetVariables();
	}

	public void HAMMER_CreateSlashBackwards(float angle) {
		DefaultVarHeavy();
		GameObject a = Instantiate(Hammer_Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		// A yaw of +90 instead of -90 mirrors the slash to face the other way.
		a.transform.Rotate(angle, 90, 0);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.01f);
		ResetVariables();
	}

	public void HAMMER_CreatePull() {
		DefaultVarHeavy();
		GameObject a = Instantiate(Hammer_Pull, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.01f);
		ResetVariables();
	}

	public void HAMMER_CreateSlashDOG() {
		DefaultVarHeavy();
		// Spawns at HammerPoint with no parent, so the ground blast stays where it landed instead
		// of following the player.
		GameObject a = Instantiate(HammerGroundBlast, HammerPoint.position, ReleaseTransform.rotation, null);
		a.transform.localScale *= 1;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 1;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		// Adds the largest shake of any spawn in this class.
		ShakeCam(1f);
		ResetVariables();
	}
	#endregion
	#region EDGY
	[Header("Edgy Variables")]
	public GameObject Edgy_Slash;
	public GameObject Edgy_Knifed;
	public GameObject Edgy_Kick;
	public GameObject Edgy_Thrust;

	public void Edgy_CreateSlash(float angle) {

		GameObject a = Instantiate(Edgy_Slash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		// Edgy effects roll around Z by the given angle, with no base yaw.
		a.transform.Rotate(0, 0, angle);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		// Edgy spawns build Dir themselves instead of calling a DefaultVar method, and they write
		// no Damage to their hitbox.
		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.1f);
		ResetVariables();
	}

	public void Edgy_CreateKnifed(float angle) {

		GameObject a = Instantiate(Edgy_Knifed, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(0, 0, angle);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.1f); 
		ResetVariables();
	}

	public void Edgy_CreateKick(float angle) {

		GameObject a = Instantiate(Edgy_Kick, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(0, 0, angle);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.2f);
		ResetVariables();
	}

	public void Edgy_CreateKickThrust(float angle) {

		GameObject a = Instantiate(Edgy_Thrust, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(0, 0, angle);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.2f); 
		ResetVariables();
	}

	#endregion
	#region PLASMA
	[Header("Plasma Variables")]
	public GameObject PlasmaSlash;
	public GameObject PlasmaBump;
	public GameObject PlasmaDrill;
	public GameObject PlasmaBullet;
	public GameObject PlasmaSpecialSlash;
	public void Plasma_CreateSlash(float angle) {

		GameObject a = Instantiate(PlasmaSlash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		// Plasma slashes turn around Y by the given angle; the Z variant below adds a 90 degree
		// roll to stand the slash upright.
		a.transform.Rotate(0, angle, 0);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.1f); 
		ResetVariables();
	}
	public void Plasma_CreateSlashZ(float angle) {

		GameObject a = Instantiate(PlasmaSlash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(0, angle, 90);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.1f); 
		ResetVariables();
	}
	public void Plasma_CreateSlashSize(float size) {

		GameObject a = Instantiate(PlasmaSlash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);

		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		// Scale is size plus 1, so 0 keeps the template's size and 1 doubles it; size is not
		// clamped here.
		a.transform.localScale *= size + 1;

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.1f); 
		ResetVariables();
	}

	public void Plasma_CreateBulet() {
		GameObject a = Instantiate(PlasmaBullet, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);

		// Detaching right after spawning keeps the world pose taken from ReleaseTransform, so the
		// bullet moves on its own rather than with the player.
		a.transform.parent = null;

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.1f); ResetVariables();
	}

	public void Plasma_CreateSpecial() {
		GameObject a = Instantiate(PlasmaSpecialSlash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);

		a.transform.parent = null;

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.1f); 
		ResetVariables();
	}

	public void PlasmaKnifed(float size) {

		GameObject a = Instantiate(PlasmaBump, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);

		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		a.transform.localScale *= size + 1;

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.1f); 
		ResetVariables();
	}

	public void PlasmaDrilling(float size) {

		GameObject a = Instantiate(PlasmaDrill, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);

		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		a.transform.localScale *= size + 1;

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.2f);  
		ResetVariables();
	}

	public void PlasmaSlashU(float angle) {
		DefaultVarHeavy();
		GameObject a = Instantiate(PlasmaSlash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.transform.Rotate(0, angle, 90);
		a.transform.localScale *= 1.3f;
		a.GetComponentInChildren<AudioSource>().pitch = 0.9f;
		// Damage comes from the hammer setting doubled, e.g. 10.5 gives 21, and not from the
		// shared Damage field.
		a.GetComponentInChildren<HitBoxInfo>().Damage = DamageHammer * 2;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 2;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.6f);
		ResetVariables();
	}

	#endregion
	#region BIKE

	/// <summary>
	/// Upward push applied by Bike_CreateSlashSizeZ.
	/// </summary>
	public float BikeUpForce = 10f;
	/// <summary>
	/// Speed cap for A_AddSpeedForwardIngoreBigBox_Limited.
	/// </summary>
	public float AcellLimit = 120f;
	[Header("Bike Variables")]
	public GameObject BikeSlash;

	public void Bike_CreateSlashSize(float size) {


		GameObject a = Instantiate(BikeSlash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);

		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);

		a.transform.localScale *= size + 1;

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		ShakeCam(0.1f);  ResetVariables();
	}

	public void Bike_CreateSlashSizeZ(float size) {
		GameObject a = Instantiate(BikeSlash, ReleaseTransform.position, ReleaseTransform.rotation, ReleaseTransform.transform);
		a.GetComponentInChildren<AudioSource>().pitch += UnityEngine.Random.Range(Range.x, Range.y);
		a.transform.Rotate(0, 0, 90);
		a.transform.localScale *= size + 1;

		Dir = Action.Action00.CharacterAnimator.transform.forward;
		Dir.y = 0.5f;
		a.GetComponentInChildren<HitBoxInfo>().KnockBack = 0;
		a.GetComponentInChildren<HitBoxInfo>().Direction = Dir;
		// Pushes the player upward even in the air, since the ground check is bypassed.
		A_AddSpeedUpwardsIgnoreGround(BikeUpForce);
		ShakeCam(0.1f); ResetVariables();
	}
	#endregion

	#region Armor
	[Header("Armor Variables")]
	public GameObject[] IntegratedHitBox;
	public void B_IntegratedHitBoxFire(int box) {
		// Walks only the direct children of the chosen group; deeper descendants are not fired. An
		// index outside IntegratedHitBox throws.
		for (int a = 0; a < IntegratedHitBox[box].transform.childCount; a++) {
			if (IntegratedHitBox[box].transform.GetChild(a).GetComponent<ParticleSystem>()) {
				// Stop before Play restarts a system that is still running, so repeated fires
				// replay from the beginning.
				IntegratedHitBox[box].transform.GetChild(a).GetComponent<ParticleSystem>().Stop();
				IntegratedHitBox[box].transform.GetChild(a).GetComponent<ParticleSystem>().Play();
			}
			if (IntegratedHitBox[box].transform.GetChild(a).GetComponent<AudioSource>()) {
				IntegratedHitBox[box].transform.GetChild(a).GetComponent<AudioSource>().Play();
			}
			if (IntegratedHitBox[box].transform.GetChild(a).GetComponent<IntegradedHitBoxControl>()) {

				IntegratedHitBox[box].transform.GetChild(a).GetComponent<IntegradedHitBoxControl>().StartBox();
			}
			if (IntegratedHitBox[box].transform.GetChild(a).GetComponent<EnergyColor>()) {
				IntegratedHitBox[box].transform.GetChild(a).GetComponent<EnergyColor>().Do();
			}
		}
	}

	public void B_IntegratedHitBoxFireObject(GameObject box) {
		// Same firing sequence as B_IntegratedHitBoxFire, for a group passed in directly.
		for (int a = 0; a < box.transform.childCount; a++) {
			if (box.transform.GetChild(a).GetComponent<ParticleSystem>()) {
				box.transform.GetChild(a).GetComponent<ParticleSystem>().Stop();
				box.transform.GetChild(a).GetComponent<ParticleSystem>().Play();
			}
			if (box.transform.GetChild(a).GetComponent<AudioSource>()) {
				box.transform.GetChild(a).GetComponent<AudioSource>().Play();
			}
			if (box.transform.GetChild(a).GetComponent<IntegradedHitBoxControl>()) {

				box.transform.GetChild(a).GetComponent<IntegradedHitBoxControl>().StartBox();
			}
			if (box.transform.GetChild(a).GetComponent<EnergyColor>()) {
				box.transform.GetChild(a).GetComponent<EnergyColor>().Do();
			}
		}
	}
	public void B_IntegratedHitBoxStopObjectMultiple(GameObject[] box) {
		for (int i = 0; i < box.Length; i++) {
			// Null entries and groups whose own active flag is off are skipped, and their children
			// are left untouched.
			if (box[i] != null) {
				for (int a = 0; a < box[i].transform.childCount; a++) {
					if (box[i].activeSelf) {
						if (box[i].transform.GetChild(a).GetComponent<ParticleSystem>()) {
							// Stopping skips EnergyColor, so only particles, sound and the hitbox
							// control are halted.
							box[i].transform.GetChild(a).GetComponent<ParticleSystem>().Stop();
						}
						if (box[i].transform.GetChild(a).GetComponent<AudioSource>()) {
							box[i].transform.GetChild(a).GetComponent<AudioSource>().Stop();
						}
						if (box[i].transform.GetChild(a).GetComponent<IntegradedHitBoxControl>()) {

							box[i].transform.GetChild(a).GetComponent<IntegradedHitBoxControl>().StopBox();
						}
					}
				}
			}
		}
	}
	#endregion
	public static float GetDamageToDeal(float dmg, int id) {
		float FinalDamage = 0;

		// player damage
		if (id == 1) {
			FinalDamage = dmg * ItenDropBuffsControl.AttackAmmGlobal * Dificulty.AttackMultiplier;

			// Levels other than L01 and L02 add no level multiplier.
			if (PlayerHealthAndStats.Level == AttackLevel.L01) {
				FinalDamage *= PlayerHealthAndStats.AttackMultiplier01;
			} else if (PlayerHealthAndStats.Level == AttackLevel.L02) {
				FinalDamage *= PlayerHealthAndStats.AttackMultiplier02;
			}
		} else {
			// Ids other than 0 and 1 pass dmg through unchanged.
			FinalDamage = dmg;
		}

		// No damage if the dmg id == 0
		if (id == 0) {
			// Checked after the branch above, so id 0 always yields zero.
			FinalDamage = 0;
		}

		return FinalDamage;
	}

	public float HealFraction = 0.25f;
	[Header("Special")]
	public GameObject HealObject;
	public void Heal() {
		// Adds a fixed share of max HP, e.g. 0.25 of 200 gives 50.
		PlayerHealthAndStats.PlayerHP += PlayerHealthAndStats.PlayerMaxHp * HealFraction;
		// Replays HealObject's child effects through the same path as the armor hitboxes.
		B_IntegratedHitBoxFireObject(HealObject);
		TimeControl.SlowDown(0.6f, 0.2f);
	}

	// ACTION EVENT VOIDS
	public void AT_ResetTransform() {
		// Restores the spawn point after an AT_ChangeReleasePos.
		ReleaseTransform = DefaultTransform;
	}

	public void AT_ChangeReleasePos(Transform t) {
		ReleaseTransform = t;
	}
	public void A_AddSpeedForward(float Speed) {
		// Skips the forward push while Objects_Interaction reports the player on a big box.
		if (!Objects_Interaction.OnBigBox) {
			Player.AddVelocity(Attack.CharacterAnimator.transform.forward * Speed);
		}
	}
	public void A_AddSpeedForwardIngoreBigBox(float Speed) {
		Player.AddVelocity(Attack.CharacterAnimator.transform.forward * Speed);
	}
	public void A_AddSpeedForwardIngoreBigBox_Limited(float Speed) {
		// Checks speed only before pushing, so a single push can carry speed past AcellLimit.
		if (Player.SpeedMagnitude < AcellLimit) {
			Player.AddVelocity(Attack.CharacterAnimator.transform.forward * Speed);
		} 
	}
	public void A_AddSpeedUpwards(float Speed) {
		// Adds upward speed only on the ground; A_AddSpeedUpwardsIgnoreGround drops this check.
		if (Player.Grounded) {
			Player.AddVelocity(Attack.CharacterAnimator.transform.up * Speed);
		}
	}
	public void A_AddSpeedUpwardsIgnoreGround(float Speed) {
		Player.AddVelocity(Attack.CharacterAnimator.transform.up * Speed);
	}
	public void ToggleMovement(int a) {
		// 0 frees movement; any other value, negative ones included, stops it.
		if (a == 0) {
			Action.Action07.StopMovement = false;
		} else {
			Action.Action07.StopMovement = true;
		}
	}
	public void A_NullSpeedIfAir() {
		if (!Player.Grounded) {
			// Clears only vertical velocity in the air, so horizontal momentum is kept.
			Vector3 temVel = Player.rigid.velocity;
			temVel.y = 0;
			Player.rigid.velocity = temVel;
		}
	}

	public void ResetDragSpeed() {
		Attack.speedDragLerp = 1;
	}
	public void A_Return() {
		// Resets the animator's Action parameter to 0 together with the action change, so the
		// animation and the action manager agree.
		Action.Action00.CharacterAnimator.SetInteger("Action", 0);
		Action.ChangeAction(0);
	}
	public void RightFingerFX(float Intensity) {
		// Scales the shared finger color, so an intensity of 0 gives black and 2 doubles each
		// channel.
		RightFingerLight.RightFingerColor = FingerColor * Intensity;
	}
	public void LeftFingerFX(float Intensity) {
		LeftFingerShine.LeftFingerColor = FingerColor * Intensity;
	}
	//Not Built On Stone Attack Special Moves
	public void NAS_SetNumberMultiplier(float multiplier) {
		Attack.UseDefaults = false;
		// Works from the D_ defaults, not the current values, so repeated calls don't compound;
		// Mathf.RoundToInt sends halves to the even neighbour, e.g. 10 times 1.25 gives 12.5,
		// which becomes 12.
		Attack.BufferStartTime = Mathf.RoundToInt(Attack.D_BufferStartTimeDefault * multiplier);

		Attack.NextAttackTime = Mathf.RoundToInt(Attack.D_NextAttackTimeDefault * multiplier);

		Attack.EndAttackTime = Mathf.RoundToInt(Attack.D_EndAttackTimeDefault * multiplier);
	}

	public void NAS_SetNumberAdd(int a) {
		Attack.UseDefaults = false;

		// Shifts the current values, so calls add up, e.g. two calls with 3 add 6 to each time.
		Attack.BufferStartTime = Attack.BufferStartTime + a;
		Attack.NextAttackTime = Attack.NextAttackTime + a;
		Attack.EndAttackTime = Attack.EndAttackTime + a;
	}

	public void NAS_SetBufferInt(int a) {
		Attack.UseDefaults = false;

		// Moves only the buffer start; the next-attack and end times stay where they are.
		Attack.BufferStartTime = Attack.BufferStartTime + a;
	}
}
