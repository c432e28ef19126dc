// Does Unity's part for one stage: builds a floor, the player, the camera, the stage managers and one
// enemy as the scene would, then runs the host loop with a scripted run, jump and attack and prints the
// state every half second. The attack animation's event (AttackEvents.AT_CreateSlash) is sent here, as
// Unity's Animator would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

/// <summary>
/// Builds one playable stage in code and drives it frame by frame: Fill and Make supply unset scene
/// references, and Main wires the objects and then runs the frames.
/// </summary>
static class Play
{
	// Gives every unset public engine-type field of c a fresh object, as the scene's references would.
	static void Fill(Component c)
	{
		// Only public instance fields are visited, so private fields and properties keep whatever
		// Awake or Main gives them.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Value-type fields box to non-null values and are never replaced; a reference field
			// is replaced when it is null or holds a destroyed engine object that tests false.
			object v = f.GetValue(c);
			Type t = f.FieldType;
			// A null or empty array gets 14 new elements, named from the field name plus 0 through
			// 13; arrays that Main filled beforehand keep their length.
			if (t.IsArray && (v == null || ((Array)v).Length == 0))
			{
				Array a = Array.CreateInstance(t.GetElementType(), 14);
				for (int i = 0; i < a.Length; i++) a.SetValue(Make(c, t.GetElementType(), f.Name + i), i);
				f.SetValue(c, a);
			}
			else if (v == null || (v is UnityEngine.Object o && !o))
				f.SetValue(c, Make(c, t, f.Name));
		}
	}

	/// <summary>
	/// Returns a default value for type t: true for bool, a curve fixed at 1 over 0 to 1, a default
	/// struct or null for types it skips, and otherwise a new engine object.
	/// </summary>
	static object Make(Component owner, Type t, string name)
	{
		if (t == typeof(bool)) return true;
		if (t == typeof(AnimationCurve)) return AnimationCurve.Constant(0f, 1f, 1f);
		// Types from outside the engine's assembly, which includes game-script types, are skipped
		// here, so those references stay null for Awake or Main to set.
		if (t.Assembly != typeof(GameObject).Assembly || t.IsAbstract || t == typeof(MonoBehaviour)) return t.IsValueType ? Activator.CreateInstance(t) : null;
		if (t == typeof(Material)) return new Material((Shader)null);
		// Engine classes that are neither components nor GameObject are built with a parameterless
		// constructor if they have one, and are null otherwise.
		if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
			return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
		// GameObject, Transform and component types get a new child of owner: the field then
		// receives the object, its transform or the added component.
		var go = new GameObject(name);
		var made = t == typeof(GameObject) || t == typeof(Transform) ? null : go.AddComponent(t);
		// Passing false keeps the child's local position at zero, so the child sits exactly on its
		// owner.
		go.transform.SetParent(owner.transform, false);
		return t == typeof(GameObject) ? go : made ?? go.transform;
	}

	/// <summary>
	/// Builds the floor, camera, stage, player and enemy, keeping each one inactive while it is
	/// wired, then enables them and runs 361 frames.
	/// </summary>
	static void Main()
	{
		var floor = new GameObject("Floor");
		// The floor is 1 thick and centred at y -0.5, so its top is y 0; the 2-tall player box
		// centred at y 1 starts standing on it.
		floor.AddComponent<BoxCollider>().size = new Vector3(500f, 1f, 500f);
		floor.transform.position = new Vector3(0f, -0.5f, 0f);

		var camGo = new GameObject("Camera") { tag = "MainCamera" };
		// The camera stays inactive while its components are added, so HedgeCamera's Awake finds
		// the Camera already in place when the object is enabled.
		camGo.SetActive(false);
		camGo.transform.position = new Vector3(0f, 4f, -12f);
		camGo.AddComponent<Camera>();
		var hedge = camGo.AddComponent<HedgeCamera>();
		camGo.SetActive(true);

		var stage = new GameObject("Stage");
		stage.SetActive(false);
		var score = stage.AddComponent<ScoreManager>();
		var notice = new GameObject("ScoreNotice");
		notice.AddComponent<UnityEngine.UI.Text>();
		score.ScoreAddedObject = Host.AsPrefab(notice);
		// Fill runs after ScoreAddedObject is set, so that reference is kept.
		foreach (var c in new Component[] { stage.AddComponent<TimeControl>(), stage.AddComponent<ItenDropBuffsControl>(), score, stage.AddComponent<StageTimer>() })
			Fill(c);

		var player = new GameObject("Player") { tag = "Player" };
		// The player stays inactive until its fields are wired, so PlayerBhysics' Awake keeps the
		// rigid and MainCamera given here instead of looking them up.
		player.SetActive(false);
		player.transform.position = new Vector3(0f, 1f, 0f);
		var body = player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		var physics = player.AddComponent<PlayerBhysics>();
		var input = player.AddComponent<PlayerBinput>();
		var actions = player.AddComponent<ActionManager>();
		var regular = player.AddComponent<Action00_Regular>();
		player.AddComponent<Action01_Jump>();
		player.AddComponent<HomingAttackControl>();
		var hurt = player.AddComponent<HurtControl>();
		player.AddComponent<Objects_Interaction>();
		var dash = player.AddComponent<Action06_Dash>();
		var attack = player.AddComponent<Action07_Attack>();
		var super = player.AddComponent<Action08_SuperMoves>();
		var stats = player.AddComponent<PlayerHealthAndStats>();
		var skin = new GameObject("Skin");
		skin.transform.SetParent(player.transform, false);
		var anim = skin.AddComponent<Animator>();
		var events = skin.AddComponent<AttackEvents>();
		skin.AddComponent<SetPosition>().Target = player.transform;
		skin.AddComponent<SkinPosition>().Player = physics;

		physics.rigid = body;
		physics.MainCamera = camGo.transform;
		// One Animator, on the skin child, serves both the regular and the attack actions.
		regular.CharacterAnimator = attack.CharacterAnimator = anim;
		regular.sounds = player.AddComponent<SonicSoundsControl>();
		regular.FX = player.AddComponent<SonicEffectsControl>();
		regular.SkiddingStartPoint = 5f;
		regular.SkiddingIntensity = -1f;
		regular.SpeedAttackingThresold = 30f;
		dash.DashDuration = 30; dash.DashPower = 80; dash.DashReleaseTime = 10;
		attack.Player = physics; attack.Actions = actions; attack.Inp = input; attack.EnemyDistance = 2f;
		super.Cam = hedge; super.Actions = actions; super.Hurt = hurt;
		// These arrays are set before Fill, which replaces only empty arrays, so they keep 11 and
		// 7 entries.
		super.Thresholds = Enumerable.Repeat(1000f, 11).ToArray();
		stats.energyOnHit = 5f;
		stats.CharacterMultiplier = Enumerable.Repeat(1f, 7).ToArray();
		stage.GetComponent<ItenDropBuffsControl>().Player = physics;

		// The slash the attack's animation event spawns: a sound with a hit box child.
		var slash = new GameObject("Slash");
		slash.AddComponent<AudioSource>();
		var box = new GameObject("HitBox") { tag = "HitBox" };
		box.transform.SetParent(slash.transform, false);
		box.AddComponent<HitBoxInfo>();
		var trigger = box.AddComponent<BoxCollider>();
		trigger.isTrigger = true; trigger.size = new Vector3(4f, 3f, 4f);
		events.Slash = Host.AsPrefab(slash);
		events.Action = actions; events.Player = physics; events.Attack = attack; events.DefaultTransform = skin.transform;

		// The skin's AttackEvents is appended because GetComponents reads only the player object
		// itself.
		foreach (var c in player.GetComponents<MonoBehaviour>().Append<Component>(events))
			Fill(c);

		var enemy = new GameObject("Enemy") { tag = "Enemy" };
		enemy.SetActive(false);
		// The enemy starts 70 units ahead of the player along z.
		enemy.transform.position = new Vector3(0f, 1f, 70f);
		enemy.AddComponent<Rigidbody>();
		enemy.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2f, 1.5f);
		enemy.AddComponent<Animator>();
		enemy.AddComponent<HomingTargetInfo>();
		var enemyHp = enemy.AddComponent<EnemyHealth>();
		enemyHp.MaxHealth = 30f;
		foreach (var c in new Component[] { enemyHp, enemy.AddComponent<EnemyAttacks>(), enemy.AddComponent<GenericEnemy>() })
			Fill(c);

		// Enabling the objects in this order runs the stage's Awake calls first, then the
		// player's, then the enemy's.
		stage.SetActive(true);
		player.SetActive(true);
		enemy.SetActive(true);

		var pad = Rewired.ReInput.players.GetPlayer(0);
		int attackFrames = 0;
		// The loop covers 361 frames of 1/60 s each, so t runs from 0 to 6 s.
		for (int frame = 0; frame <= 360; frame++)
		{
			float t = frame / 60f;
			// Once the enemy is destroyed, the test is false and the distance reads 0, which keeps
			// the stick released.
			float toEnemy = enemy ? Vector3.Distance(player.transform.position, enemy.transform.position) : 0f;
			// Run forward (away from the camera), jump at 0.83 s (a frame with a physics step: the game reads Jump in FixedUpdate), let go of the stick near the enemy, then attack.
			pad.SetAxis("LeftAnalogY", t < 4f && toEnemy > 22f ? 1f : 0f);
			// Jump is held for frames 50 to 64, which is 15 frames, so a button-down read sees a
			// single press.
			pad.SetButton("Jump", frame >= 50 && frame < 65);
			// AttackLight is pressed on frames 0 to 2 of every 40-frame cycle, but only after 2 s
			// and while the speed is below 8.
			pad.SetButton("AttackLight", physics.SpeedMagnitude < 8f && t > 2f && frame % 40 < 3);
			// The attack animation's event: a slash 6 frames into each attack.
			attackFrames = actions.Action == 7 ? attackFrames + 1 : 0;
			if (attackFrames == 6) events.AT_CreateSlash(1f);
			// The inputs and the slash are set before the step runs.
			Host.Step();
			// The energy format's third section prints 0 for any value that rounds to zero, so
			// -0.02 shows as 0 rather than -0; the invariant culture keeps the decimal point a
			// dot.
			if (frame % 30 == 0)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
					"t={0,4:0.0}s pos=({1,6:0.0},{2,5:0.0},{3,6:0.0}) speed={4,5:0.0} grounded={5,-5} action={6} HP={7} energy={8:0.#;-0.#;0} enemyHP={9} score={10:0}",
					t, player.transform.position.x, player.transform.position.y, player.transform.position.z, physics.SpeedMagnitude, physics.Grounded,
					actions.Action, PlayerHealthAndStats.PlayerHP, PlayerHealthAndStats.Energy, enemy ? enemyHp.HP.ToString("0.#", CultureInfo.InvariantCulture) : "gone", ScoreManager.CurrentScore));
		}
	}
}
