/*
 * Tests the enemy scripts by building small scenes from new GameObjects, advancing them with
 * Host.Step, Steps or Host.Run, and asserting on health, armour, Action values, animator
 * parameters, spawned clones and static globals. The constructor resets the static state that
 * every test shares before each test runs. Player, Cam, Enemy, Ground and Prefab assemble the
 * scene pieces. Strike and LooseStrike play the part of player attacks. Zone and KillAll drive the
 * combat-zone waves. Most step counts in the asserts rely on the 0.02 s frame time the constructor
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so the constructor below runs
    /// before every single test rather than once for the class.
    /// </summary>
    public class EnemyTests : HostTest
    {
        public EnemyTests()
        {
            // With 0.02 s per step, Steps(50) covers one second of game time. Two tests replace
            // this value: the fleet cannon test uses 0.03 and the projectile test uses 0.1.
            Host.FrameTime = 0.02f;
            // Chained assignment gives all three statics the value 1. These fields outlive a test,
            // so any change a test makes would otherwise carry over into the next one.
            ItenDropBuffsControl.AttackAmmGlobal = Dificulty.AttackMultiplier = Dificulty.EnergyGainMultiplier = 1;
            ItenDropBuffsControl.ItenDropIndex = 0;
            // The list holds a single entry named "Drop". A kill therefore leaves a "Drop(Clone)",
            // which the first health test finds by that name.
            ItenDropBuffsControl.GlobalDropList = new[] { Prefab("Drop") };
            PlayerHealthAndStats.Level = AttackLevel.L00;
            PlayerHealthAndStats.PlayerHP = 100;
            PlayerHealthAndStats.AttackLevelNumber = 1;
            // Score, multiplier and charge all start at zero. The 500 score and 0.125 charge
            // asserted after a kill, and the 1000 and 10000 bonuses, are therefore read against a
            // clean start.
            ScoreManager.CurrentScore = ScoreManager.Multiplier = ScoreManager.Charge = 0;
            ScoreManager.MultiplierGainTweat = 0.5f;
            // Shake starts at zero. Every Shakeforce value asserted later therefore comes only
            // from what that test itself did.
            HedgeCamera.Shakeforce = HedgeCamera.EnemiesAround = 0;
            HurtControl.RestartCheckpoint = false;
            // The enemy count and enemy list are static. Clearing them lets a test assert exact
            // counts, such as 1 after a single enemy registers.
            EnemyHealth.EnemyCount = 0;
            EnemyHealth.EnemyList.Clear();
            // Nulled so that no transform from an earlier test's scene remains in the static
            // field.
            PlayerBhysics.PlayerTransform = null;
        }

        // The player as the enemies find it (tagged "Player", PlayerBhysics.PlayerTransform), standing still, and the
        // main camera.
        static Transform Player(Vector3 at, bool cam = true)
        {
            // Pass cam as false when the test needs its own handle on the camera; the fleet cannon
            // test then calls Cam() itself and keeps the returned component.
            if (cam) Cam();
            return Make<PlayerBhysics>("Player", b =>
            {
                b.gameObject.tag = "Player";
                // The Rigidbody gives the player a physics body.
                b.gameObject.AddComponent<Rigidbody>();
                b.transform.position = at;
                // A disabled MonoBehaviour gets no Update from Unity. The position set above
                // therefore changes only when a test moves the transform by hand, as the runner
                // and blocker tests do.
                b.enabled = false;
            }).transform;
        }

        /// <summary>
        /// Tagging the object "MainCamera" is what Unity's Camera.main looks for. The HedgeCamera
        /// component is returned so a test can disable it or move it.
        /// </summary>
        static HedgeCamera Cam()
        {
            return Make<HedgeCamera>("Camera", c => { c.gameObject.tag = "MainCamera"; c.gameObject.AddComponent<Camera>(); });
        }

        // An enemy as its prefab is built: Rigidbody, EnemyBhysics (or not), EnemyHealth, Animator, a collider, its script.
        static T Enemy<T>(Vector3 at, Action<T> wire = null, bool bhysics = true) where T : MonoBehaviour
        {
            // Parts are added in a fixed order, and the wire callback runs last. A test can
            // therefore override any part, such as EnemyHealth.MaxHealth or Rigidbody.isKinematic,
            // after the defaults are set.
            return Make<T>("Enemy", m =>
            {
                m.transform.position = at;
                // Gravity is turned off on the Rigidbody. When bhysics is true, gravity comes
                // instead from the EnemyBhysics Gravity of -80 on y, set on the next line.
                m.gameObject.AddComponent<Rigidbody>().useGravity = false;
                if (bhysics) { var b = m.gameObject.AddComponent<EnemyBhysics>(); b.GroundDrag = 1.1f; b.Gravity = new Vector3(0, -80, 0); }
                m.gameObject.AddComponent<EnemyHealth>().Explosion = Prefab("EnemyBoom");
                var anim = m.gameObject.AddComponent<Animator>();
                // Reflection fills the Anim, Health and DestroyDistance fields only on scripts
                // that declare them as public fields. GetField returns null for the others, and
                // the ?. then skips the SetValue.
                m.GetType().GetField("Anim")?.SetValue(m, anim);
                m.GetType().GetField("Health")?.SetValue(m, m.GetComponent<EnemyHealth>());
                m.GetType().GetField("DestroyDistance")?.SetValue(m, 1000f);
                // The BoxCollider keeps its default size, so a Strike placed at the enemy's
                // position overlaps it.
                m.gameObject.AddComponent<BoxCollider>();
                wire?.Invoke(m);
            });
        }

        static GameObject Ground()
        {
            var g = new GameObject("Ground");
            // The box is 1000 units wide and 1 unit tall. Centred at y -1, its top face sits at y
            // -0.5, half a unit below enemies placed at y 0.
            g.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
            g.transform.position = new Vector3(0, -1f, 0);
            return g;
        }

        /// <summary>
        /// Instantiated copies of these prefabs are named by Unity with a "(Clone)" suffix. Count
        /// and GameObject.Find look them up under that name.
        /// </summary>
        static GameObject Prefab(string name) { return Host.AsPrefab(new GameObject(name)); }

        /// <summary>
        /// Matches exact names only. By default FindObjectsOfType skips inactive objects, so
        /// deactivated clones are not counted.
        /// </summary>
        static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

        /// <summary>
        /// Reads an int property named Action on an enemy held only as a MonoBehaviour. GetProperty
        /// returns null for a type that has no such property, and the GetValue call then throws.
        /// </summary>
        static int ActionOf(MonoBehaviour m) { return (int)m.GetType().GetProperty("Action").GetValue(m); }

        // A player attack: a trigger tagged "HitBox" with its HitBoxInfo, under a parent as the player's attacks are.
        // It touches for one step and is gone.
        static void Strike(Vector3 at, float damage, int knock = 0, float power = 0, bool parry = false, bool step = true, bool forced = false)
        {
            // The root carries the attack's position. The tagged box with its HitBoxInfo is
            // created as a child of this root.
            var root = new GameObject("Attack");
            root.transform.position = at;
            Make<HitBoxInfo>("Box", x =>
            {
                x.gameObject.tag = "HitBox";
                // Copies every attack parameter onto the HitBoxInfo: damage, knockback kind and
                // power, parry break, and forced knockback.
                x.Damage = damage; x.KnockBack = knock; x.KnockBackPower = power; x.isParryBreak = parry; x.ForcedKnockback = forced;
                x.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            }, root);
            // Stepping once and then deactivating the root limits the touch to a single step. With
            // step set to false the box stays active, so the next Strike's step covers both boxes
            // in that same step.
            if (step) { Host.Step(); root.SetActive(false); }
        }

        /// <summary>
        /// Advances n fixed-size steps, each one Host.FrameTime long.
        /// </summary>
        static void Steps(int n) { for (int i = 0; i < n; i++) Host.Step(); }

        // ---- Job 1: health, death, score, the enemy bar ----

        [Fact]
        public void EnemyHealth_KilledEnemyPaysScoreDropsExplodesAndIsDestroyed_BarShowsHPOverMax()
        {
            // Put at (3,0,0), so the drop and the explosion asserted after the kill can be checked
            // against that position.
            var e = Make<EnemyHealth>("Enemy", h => { h.Explosion = Prefab("Boom"); h.transform.position = new Vector3(3, 0, 0); h.gameObject.AddComponent<Animator>(); });
            var ui = new GameObject("EnemyBarUI");
            // The bar gets its own Slider and Animator. SecondSlider lives on the parent UI
            // object, whose activeSelf is checked at the end of the test.
            var bar = Make<EnemyBar>("Bar", b => { b.gameObject.AddComponent<Slider>(); b.gameObject.AddComponent<Animator>(); b.SecondSlider = ui.AddComponent<Slider>(); }, ui);
            // The first step is what registers the enemy: EnemyCount goes from 0 to 1.
            Host.Step();
            Assert.Equal(1, EnemyHealth.EnemyCount);
            // Binds the bar to this enemy, so later HP changes show up on the bar's Animator.
            EnemyBar.EnemyHealthSet(e);
            var anim = e.GetComponent<Animator>();
            anim.DeclareState("Idle");
            anim.AddStateBehaviour("Hurt", ScriptableObject.CreateInstance<DealDamageOnStart>());
            // Entering the Hurt state runs DealDamageOnStart at once. HP is already 90 right after
            // Play, with no step in between.
            anim.Play("Hurt");
            Assert.Equal(90, e.HP);
            // 50 out of a 100 maximum gives the 0.5 "Ammount" that the bar's animator shows after
            // one step.
            e.HP = 50;
            Host.Step();
            Assert.Equal(0.5f, bar.GetComponent<Animator>().GetFloat("Ammount"));

            e.HP = 0;
            // Death is handled on this one step. The score and charge, the camera shake, the drop
            // at (3,0,0), the unparented explosion at scale 0.3 and the destruction all appear
            // together.
            Host.Step();
            Assert.Equal((500f, 0.125f), (ScoreManager.CurrentScore, ScoreManager.Charge));
            Assert.Equal(0.4f, HedgeCamera.Shakeforce, 4);
            Assert.Equal(new Vector3(3, 0, 0), GameObject.Find("Drop(Clone)").transform.position);
            var boom = GameObject.Find("Boom(Clone)").transform;
            Assert.Null(boom.parent);
            Assert.Equal(0.3f, boom.localScale.x, 4);
            // Unity's bool conversion on an Object returns false once that object has been
            // destroyed.
            Assert.False(e);
            Assert.Equal(0, EnemyHealth.EnemyCount);
            Host.Step();
            // The bar's UI object goes inactive one step after the enemy is gone.
            Assert.False(ui.activeSelf);
        }

        [Fact]
        public void EnemyHealth_WithAnimatorPlaysDead_IgnoreScorePaysNothing_SpawnerRespawnsOnce()
        {
            var prefab = new GameObject("Grunt");
            var h = prefab.AddComponent<EnemyHealth>();
            // A second layer, "Shake", is declared so the test can give it weight 1 and then check
            // that the death sequence sets it back to 0.
            h.Anim = prefab.AddComponent<Animator>();
            h.Anim.DeclareLayers("Base", "Shake");
            h.IgnoreScore = true;
            // Once it is a prefab, the grunt itself never runs. Only the spawner's copies show up
            // in FindObjectOfType.
            Host.AsPrefab(prefab);
            Make<EnemySpawnerEternal>("Spawner", s => { s.Enemy = prefab; s.RespawnTime = 1; s.transform.position = new Vector3(0, 0, 9); });
            // The first step spawns the first copy at the spawner's position, (0,0,9).
            Host.Step();
            var first = Object.FindObjectOfType<EnemyHealth>();
            Assert.Equal(new Vector3(0, 0, 9), first.transform.position);
            first.Anim.SetLayerWeight(1, 1);
            first.HP = 0;
            // Half a second after HP reaches 0, Dead is set but the object still exists.
            // IgnoreScore keeps the score at 0.
            Host.Run(0.5f);
            Assert.True(first.Anim.GetBool("Dead") && first);
            Assert.Equal((0f, 0f, 1), (first.Anim.GetLayerWeight(1), ScoreManager.CurrentScore, Object.FindObjectsOfType<EnemyHealth>().Length));
            // A total of 1.1 s has now passed, beyond RespawnTime 1, and a second EnemyHealth
            // exists.
            Host.Run(0.6f);
            Assert.Equal(2, Object.FindObjectsOfType<EnemyHealth>().Length);
            // Three more seconds add nothing: both the object count and EnemyCount stay at 2.
            Host.Run(3f);
            Assert.Equal((2, 2), (Object.FindObjectsOfType<EnemyHealth>().Length, EnemyHealth.EnemyCount));
        }

        // ---- Job 2: attack events and integrated hit boxes ----

        [Fact]
        public void EnemyAttacks_FireIntegratedBoxForItsWindow_EffectsAndBigExplosion()
        {
            Cam();
            var col = new GameObject("BoxCol").AddComponent<BoxCollider>();
            // KnockBackType 2 is the value expected to be copied onto the HitBoxInfo when the box
            // fires. The ParticleSystem lets the test count plays.
            var box = Make<IntegradedHitBoxControl>("IHB", b => { b.Colliders = new Collider[] { col }; b.KnockBackType = 2; b.gameObject.AddComponent<HitBoxInfo>(); b.gameObject.AddComponent<ParticleSystem>(); });
            var front = new GameObject("Front").transform;
            front.position = new Vector3(0, 1, 2);
            var attacks = Make<EnemyAttacks>("Boss", a =>
            {
                a.IntegratedHitBox = new[] { box.gameObject };
                // A single null spot together with ScaleRandomNess (1,1) means the big explosion
                // lands on Front's position (0,1,2) at a fixed scale of 2.
                a.Front = front; a.Explosions = new[] { Prefab("Blast") }; a.ExplosionSpots = new Transform[] { null }; a.ScaleRandomNess = new Vector2(1, 1);
            });
            Host.Step();
            // One step is enough for the box's collider to go off before any attack fires.
            Assert.False(col.enabled);
            // Firing index 0 turns the collider on at once. It also sets shake to 0.1, copies
            // KnockBack 2 and plays the particles once.
            attacks.Enemy_IntegratedHitBoxFire(0);
            Assert.True(col.enabled);
            Assert.Equal(0.1f, HedgeCamera.Shakeforce, 4);
            Assert.Equal(2, box.GetComponent<HitBoxInfo>().KnockBack);
            Assert.Equal(1, box.GetComponent<ParticleSystem>().PlayCount);
            // The collider stays on for two more steps and is off by the third.
            Steps(2);
            Assert.True(col.enabled);
            Host.Step();
            Assert.False(col.enabled);

            // The big explosion sets Shakeforce to 1 and spawns "Blast(Clone)" at Front with a
            // scale of 2.
            attacks.CreateExplosionBig();
            Assert.Equal(1f, HedgeCamera.Shakeforce);
            var blast = GameObject.Find("Blast(Clone)").transform;
            Assert.Equal((new Vector3(0, 1, 2), 2f), (blast.position, blast.localScale.x));

            var fx = Make<EnemyEffects>("Fx", f => { f.ParticleEffects = new[] { f.gameObject.AddComponent<ParticleSystem>() }; f.SFX = new[] { f.gameObject.AddComponent<AudioSource>() }; });
            fx.PlayParticleAndSound(0);
            fx.PlaySFX(0);
            // Particle plays once and SFX twice: PlayParticleAndSound plays both the particle and
            // the sound at index 0, and PlaySFX plays that sound again.
            Assert.Equal((1, 2), (fx.ParticleEffects[0].PlayCount, fx.SFX[0].PlayCount));
            // Kill removes the enemy within one step.
            attacks.Kill();
            Host.Step();
            Assert.False(attacks);
        }

        [Fact]
        public void EnemyAttacks_ShakeIsScaledByTheMultiplierAndCappedAtMaxShake()
        {
            var attacks = Make<EnemyAttacks>("Boss", a => a.ShakeForceMultiplier = 0.5f);
            // Shake(1) at a multiplier of 0.5 reads 0.5. Shake(4) at the same multiplier reads 2.
            attacks.Shake(1);
            Assert.Equal(0.5f, HedgeCamera.Shakeforce, 4);
            attacks.Shake(4);
            Assert.Equal(2f, HedgeCamera.Shakeforce, 4);
        }

        [Fact]
        public void IntegratedBox_FlickersEveryFlickerSpeedStepsUntilDisableAt()
        {
            var col = new GameObject("BoxCol").AddComponent<BoxCollider>();
            // FlickerSpeed 3 and DisableAt 12 give the on/off pattern asserted below over twelve
            // steps.
            var box = Make<IntegradedHitBoxControl>("IHB", b => { b.Colliders = new Collider[] { col }; b.Flicker = true; b.FlickerSpeed = 3; b.DisableAt = 12; });
            Host.Step();
            box.StartBox();
            var seen = new bool[12];
            for (int i = 0; i < 12; i++) { Host.Step(); seen[i] = col.enabled; }
            // After StartBox the collider is on for steps 1–2, off for 3–5, on for 6–8, and off
            // for 9–12.
            Assert.Equal(new[] { true, true, false, false, false, true, true, true, false, false, false, false }, seen);
        }

        // ---- Job 3: GenericEnemy ----

        [Fact]
        public void GenericEnemy_AttacksAfterIdleTime_ArmourTakesHitsThenItIsLaunched()
        {
            Player(new Vector3(0, 0, 5));
            Ground();
            var g = Enemy<GenericEnemy>(Vector3.zero, bhysics: false);
            var hp = g.GetComponent<EnemyHealth>();
            var anim = g.GetComponent<Animator>();
            // With the enemy idle, Action is still 0 after 70 steps. At 0.02 s per step, the
            // switch to 1 comes on step 71, just past 1.4 s.
            Steps(70);
            Assert.Equal(0, g.Action);
            Host.Step();
            Assert.Equal(1, g.Action);
            Host.Step();
            // One step after the attack starts, one of the two attack bools is set; either one is
            // accepted.
            Assert.True(anim.GetBool("at0") || anim.GetBool("at1"));

            // Each 20-damage strike with knock 1 and power 4 takes 4 armour from a start of 10
            // (giving 6, 2, then -2) and 20 HP. Action stays 1 throughout.
            foreach (var left in new[] { (80f, 6f), (60f, 2f), (40f, -2f) })
            {
                Strike(g.transform.position, 20, 1, 4);
                Assert.Equal((left, 1), ((hp.HP, hp.Armor), g.Action));
            }
            // The fourth strike lands with armour already below zero. HP drops to 20 and Action
            // becomes 3.
            Strike(g.transform.position, 20, 1, 4);
            Assert.Equal((20f, 3), (hp.HP, g.Action));
            Host.Step();
            var v = g.GetComponent<Rigidbody>().velocity;
            // The launch moves the enemy up and away from the player: +30 on y and -30 on z,
            // opposite the player at +z.
            Assert.Equal(30, v.y, 3);
            Assert.Equal(-30, v.z, 3);
            Assert.True(anim.GetBool("DamageFly"));
        }

        [Fact]
        public void GenericEnemy_FifteenArmourlessStunsGiveArmourBack_OneHitPerStep()
        {
            Player(new Vector3(0, 0, 5));
            Ground();
            // MaxHealth 1000 makes HP start at 1000. That keeps it far above zero through the
            // strikes and lets the final sum be read exactly.
            var g = Enemy<GenericEnemy>(Vector3.zero, h => h.GetComponent<EnemyHealth>().MaxHealth = 1000, false);
            var hp = g.GetComponent<EnemyHealth>();
            hp.Armor = 0;
            Host.Step();
            // Fourteen armourless 1-damage strikes, each one followed by its own step, leave
            // armour at 0.
            for (int i = 0; i < 14; i++) { Strike(g.transform.position, 1); Host.Step(); }
            Assert.Equal(0, hp.Armor);
            Strike(g.transform.position, 1);
            Host.Step();
            // The fifteenth strike restores armour to 15 and sets Action to 2. By now HP has lost
            // 15 in total.
            Assert.Equal((15f, 2), (hp.Armor, g.Action));

            // Two 10-damage strikes fall on the same step. HP ends at 1000 - 15 - 10, so only one
            // hit counts per step.
            Strike(g.transform.position, 10, step: false);
            Strike(g.transform.position, 10);
            Assert.Equal(1000 - 15 - 10, hp.HP);
        }

        [Fact]
        public void GenericEnemy_ParryEndRestoresArmour_IdleOnlyLaunchHoldsPastFirstStep_StaticObjectTakesEveryHit()
        {
            Player(new Vector3(0, 0, 5));
            Ground();
            var g = Enemy<GenericEnemy>(Vector3.zero, e => e.HitLaunchResetOnlyIfIdle = true, false);
            var hp = g.GetComponent<EnemyHealth>();
            // A "Grounded" state is declared on the animator before the parry mode starts.
            g.GetComponent<Animator>().DeclareState("Grounded");
            Host.Step();
            g.StartParryMode();
            Host.Step();
            // One step after StartParryMode, armour reads 10.
            Assert.Equal(10, hp.Armor);
            hp.Armor = 0;
            // With armour zeroed, a knock-1 strike launches the enemy (Action 3) and holds it
            // there past the first step, with HitLaunchResetOnlyIfIdle set.
            Strike(g.transform.position, 10, 1);
            Host.Step();
            Assert.Equal(3, g.Action);

            var s = Enemy<GenericEnemy>(new Vector3(50, 0, 0), e => e.StaticObject = true, false);
            var shp = s.GetComponent<EnemyHealth>();
            Host.Step();
            // Each Strike takes its own step. The two 10-damage hits leave the StaticObject enemy
            // at 80, so neither hit is skipped.
            Strike(s.transform.position, 10);
            Strike(s.transform.position, 10);
            Assert.Equal(80, shp.HP);
        }

        [Fact]
        public void GenericEnemy_SquareCastsSetGrounded_FacesPlayerWithFixedRotationOffset()
        {
            Player(new Vector3(0, 0, 5));
            Ground();
            var g = Enemy<GenericEnemy>(Vector3.zero, e =>
            {
                e.SquareCasts = true; e.CastDistance = 0.5f; e.SetGroundedAnimatorParameter = true;
                // IdleTimeBeforeNextAttack 1000 keeps the enemy from attacking during the 60
                // steps. RotationOffset (0,30,0) is added to its facing.
                e.IdleTimeBeforeNextAttack = 1000; e.RotationOffset = new Vector3(0, 30, 0);
            }, false);
            Steps(60);
            Assert.True(g.GetComponent<Animator>().GetBool("Grounded"));
            // The player is straight ahead on +z, which is yaw 0. Adding the 30 degree offset
            // gives the yaw of about 30 checked here.
            Assert.InRange(g.transform.eulerAngles.y, 29.5f, 30.5f);
        }

        // ---- Job 4: the EnemyBhysics melee family ----

        [Fact]
        public void MeleeFamily_PikerStrafesAndAttacks_WheelerClosesIn_ArmourThenParryStun()
        {
            Player(new Vector3(0, 0, 4));
            Ground();
            // The piker stands 4 units from the player.
            var piker = Enemy<PikerStateMachine>(Vector3.zero, p => p.EndActionRange = new Vector2(20, 20));
            // The wheeler starts 60 units back so the test can check that it moves toward the
            // player.
            var wheeler = Enemy<BlasterWheeler_StateMachine>(new Vector3(0, 0, -60), b => b.EndActionRange = new Vector2(30, 30));
            var health = piker.GetComponent<EnemyHealth>();
            // After 20 near steps the piker's Action is still 0 while the animator's Action
            // integer reads 1. Its attack starts on step 21.
            Steps(20);
            Assert.Equal((0, 1), (piker.Action, piker.Anim.GetInteger("Action")));
            Host.Step();
            Assert.True(piker.Action == 1 && piker.Anim.GetBool("DoAttack"));
            // The attack lasts 61 steps: after 60 more steps Action is still 1, and on the next
            // step it is 0.
            Steps(60);
            var a = piker.Action;
            Host.Step();
            Assert.Equal((1, 0), (a, piker.Action));
            // By this point the wheeler has closed in past z -55, is grounded, and has a
            // GroundSpeed above 1.
            Assert.True(wheeler.transform.position.z > -55 && wheeler.Anim.GetBool("Grounded") && wheeler.Anim.GetFloat("GroundSpeed") > 1);

            // A power-4 hit takes 4 of 10 armour and 10 HP, with no stun.
            Strike(piker.transform.position, 10, 0, 4);
            Assert.Equal((90f, 6f, 0), (health.HP, health.Armor, piker.Action));
            // A parry-break hit zeroes the armour and stuns the piker (Action -1). The stun lasts
            // 61 steps, the same length as the attack.
            Strike(piker.transform.position, 10, 0, 4, parry: true);
            Assert.Equal((80f, 0f, -1), (health.HP, health.Armor, piker.Action));
            Steps(60);
            a = piker.Action;
            Host.Step();
            Assert.Equal((-1, 0), (a, piker.Action));

            bool attacked = false;
            // Action is sampled on every one of 300 steps; a single positive value anywhere counts
            // as an attack.
            for (int i = 0; i < 300; i++) { Host.Step(); attacked |= wheeler.Action > 0; }
            Assert.True(attacked);
        }

        [Fact]
        public void MeleeFamily_LaunchedWheelerRatexAndTrilderGetUpWhenTheAnimatorEntersGetUp()
        {
            // The player is 60 units away so that none of the three enemies starts an attack
            // during the test.
            Player(new Vector3(0, 0, 60));
            Ground();
            var enemies = new MonoBehaviour[]
            {
                Enemy<BlasterWheeler_StateMachine>(new Vector3(-20, 0, 0), b => b.EndActionRange = new Vector2(900, 900)),
                Enemy<Ratex_StateMachine>(new Vector3(0, 0, 0), r => r.EndActionRange = new Vector2(900, 900)),
                Enemy<Trilder_StateMachine>(new Vector3(20, 0, 0), t => { t.EndActionRange = new Vector2(900, 900); t.ShieldHealth = 0; Shield(t); }),
            };
            Steps(3);
            Assert.False(((Trilder_StateMachine)enemies[2]).ShieldUp);
            // Time.timeScale is engine-wide state. It is set back to 1 so the launch below runs at
            // normal speed, whatever the steps above did to it.
            Time.timeScale = 1;
            foreach (var e in enemies)
            {
                // With armour zeroed, a knock-1 parry strike launches each enemy (Action -2).
                e.GetComponent<EnemyHealth>().Armor = 0;
                Strike(e.transform.position, 10, 1, parry: true);
                Assert.Equal(-2, ActionOf(e));
            }
            // After 40 steps each enemy is above y 10 and still launched. After 100 more, still at
            // -2: nothing ends the launch until the animator reaches GetUp.
            Steps(40);
            Assert.All(enemies, e => Assert.True(e.transform.position.y > 10 && ActionOf(e) == -2));
            Steps(100);
            Assert.All(enemies, e => Assert.Equal(-2, ActionOf(e)));
            // The animator enters the get-up state, whose StateCheck behaviour brings the enemy back to 0.
            foreach (var e in enemies) { var a = e.GetComponent<Animator>(); a.DeclareState("HurtFly"); a.AddStateBehaviour("GetUp", ScriptableObject.CreateInstance<StateCheck>()); a.Play("GetUp"); }
            // Two steps after entering GetUp, each Action lands somewhere in the normal range 0–5.
            Steps(2);
            Assert.All(enemies, e => Assert.InRange(ActionOf(e), 0, 5));
        }

        static void Shield(Trilder_StateMachine t)
        {
            // Builds each shield part the Trilder is given: the shield object, a mesh with one
            // material and a "Spot" child, a gradient, a break particle with audio, and the hit
            // and parry effect prefabs.
            t.Shield = new GameObject("Shield");
            t.ShieldMesh = new GameObject("ShieldMesh").AddComponent<MeshRenderer>();
            t.ShieldMesh.materials = new[] { new Material((Shader)null) };
            new GameObject("Spot").transform.SetParent(t.ShieldMesh.transform);
            t.ShieldHealthGradient = new Gradient();
            t.ShieldDestroyParticle = new GameObject("Break").AddComponent<ParticleSystem>();
            t.ShieldDestroyParticle.gameObject.AddComponent<AudioSource>();
            t.HitFX = Prefab("HitFx");
            t.ParryFx = Prefab("ParryFx");
        }

        [Fact]
        public void Trilder_ShieldTakesHitsAndBlocks_ElevenBlocksCounter_ParryBreaksItForScore()
        {
            Player(new Vector3(0, 0, 40));
            Ground();
            var t = Enemy<Trilder_StateMachine>(Vector3.zero, x => { x.EndActionRange = new Vector2(900, 900); Shield(x); });
            var hp = t.GetComponent<EnemyHealth>();
            Host.Step();
            // A 30-damage hit goes to the shield: 220 is left while HP stays at 100, and Action
            // becomes 4, a block.
            Strike(t.transform.position, 30);
            Assert.Equal((220f, 100f, 4), (t.ShieldHealth, hp.HP, t.Action));
            Host.Step();
            Assert.True(t.Anim.GetBool("BLOCK"));
            // Ten more 1-damage hits, each on its own step, bring the total to eleven blocked
            // hits, and Action turns to 5.
            for (int i = 0; i < 10; i++) { Strike(t.transform.position, 1); Host.Step(); }
            Assert.Equal(5, t.Action);
            Host.Step();
            Assert.True(t.Anim.GetBool("COUNTER"));

            // A parry-break hit drops the shield, adds 1000 score and plays the break particle
            // once, all within the same step.
            Strike(t.transform.position, 1, parry: true);
            Assert.Equal((false, 1000f, 1), (t.ShieldUp, ScoreManager.CurrentScore, t.ShieldDestroyParticle.PlayCount));
            // Time scale is put back to 1 after the break, so the following step runs at normal
            // time.
            Time.timeScale = 1;
            Host.Step();
            Assert.False(t.Shield.activeSelf);
            // With the shield down, a 10-damage hit reaches HP: 100 becomes 90.
            Strike(t.transform.position, 10);
            Assert.Equal(90, hp.HP);
        }

        [Fact]
        public void Blocker_GroundPoundsAfterTwentyOneNearSteps_StaysArmouredThrough()
        {
            Player(new Vector3(0, 0, 4));
            Ground();
            var b = Enemy<BlockerStateMachine>(Vector3.zero);
            var hp = b.GetComponent<EnemyHealth>();
            // After 20 near steps the Action is 0 and the animator's Action integer reads 1. On
            // step 21 the ground pound starts (Action 2), and DoAttack follows one step later.
            Steps(20);
            Assert.Equal((0, 1), (b.Action, b.Anim.GetInteger("Action")));
            Host.Step();
            Assert.Equal(2, b.Action);
            Host.Step();
            Assert.True(b.Anim.GetBool("DoAttack"));
            // Armour is zeroed mid-pound, and the next step sets it back to 10.
            hp.Armor = 0;
            Host.Step();
            Assert.Equal(10, hp.Armor);
            // A power-4 hit during the pound leaves 6 armour and keeps Action at 2.
            Strike(b.transform.position, 10, 0, 4);
            Assert.Equal((2, 6f), (b.Action, hp.Armor));
        }

        [Fact]
        public void RW_AttacksTwiceThenRetreatsAfterNumbOfAttacks()
        {
            var player = Player(new Vector3(0, 0, 5));
            Ground();
            // AttackTime 10, two attacks, and a retreat distance of 12.
            var rw = Enemy<RW_StateMachine>(Vector3.zero, r => { r.AttackTime = 10; r.NumbOfAttacks = 2; r.DistanceItelfAmm = 12; });
            Steps(10);
            // The first attack bool is set by step 10. The second is set 30 steps later, while
            // Action is 1.
            Assert.Equal((true, false), (rw.Anim.GetBool("DoAttack01"), rw.Anim.GetBool("DoAttack02")));
            Steps(30);
            Assert.Equal((true, 1), (rw.Anim.GetBool("DoAttack02"), rw.Action));
            var before = Vector3.Distance(rw.transform.position, player.position);
            // After 201 more steps the enemy has moved at least 5 units farther from the player
            // but stays within 13, and Action is back to 0.
            Steps(201);
            Assert.InRange(Vector3.Distance(rw.transform.position, player.position), before + 5, rw.DistanceItelfAmm + 1);
            Assert.Equal(0, rw.Action);
        }

        [Fact]
        public void Ratex_ArmourPinnedAt909_OnlyAParryBreakKnocksIt()
        {
            Player(new Vector3(0, 0, 40));
            Ground();
            var r = Enemy<Ratex_StateMachine>(Vector3.zero, x => x.EndActionRange = new Vector2(900, 900));
            var hp = r.GetComponent<EnemyHealth>();
            Host.Step();
            // One step pins the armour at 909.
            Assert.Equal(909, hp.Armor);
            // Power 500 with knock 1 still leaves armour at 909. HP takes the 10 damage, but
            // Action stays in the normal range.
            Strike(r.transform.position, 10, 1, 500);
            Assert.Equal((90f, 909f), (hp.HP, hp.Armor));
            Assert.InRange(r.Action, 0, 5);
            // Only the parry-break hit stuns the Ratex (Action -1).
            Strike(r.transform.position, 10, 0, 0, parry: true);
            Assert.Equal(-1, r.Action);
        }

        [Fact]
        public void ForcedKnockback_LaunchesRatexPinnedAt909()
        {
            Player(new Vector3(0, 0, 60));
            Ground();
            var r = Enemy<Ratex_StateMachine>(Vector3.zero, x => x.EndActionRange = new Vector2(900, 900));
            Host.Step();
            Assert.Equal(909f, r.GetComponent<EnemyHealth>().Armor);
            // ForcedKnockback launches the enemy (Action -2) even at 909 armour.
            Strike(r.transform.position, 10, forced: true);
            Assert.Equal(-2, r.Action);
        }

        [Fact]
        public void Ryno_TakesNoKnockback_ParryStunsWithParryed()
        {
            Player(new Vector3(0, 0, 40));
            Ground();
            var r = Enemy<Ryno_StateMachine>(Vector3.zero, x => x.StunAudio = x.gameObject.AddComponent<AudioSource>());
            var hp = r.GetComponent<EnemyHealth>();
            hp.Armor = 0;
            Host.Step();
            // Even with armour zeroed, a knock-2 hit only takes HP. Action stays 0.
            Strike(r.transform.position, 10, 2, 4);
            Assert.Equal((90f, 0), (hp.HP, r.Action));
            // A parry break sets "Parryed" and plays the stun audio once, yet Action stays 0.
            Strike(r.transform.position, 10, 0, 4, parry: true);
            Assert.True(r.Anim.GetBool("Parryed"));
            Assert.Equal((1, 0), (r.StunAudio.PlayCount, r.Action));
        }

        [Fact]
        public void Samu_RunsItsActionListInTurn_CountersStartAtMinusOne()
        {
            Player(new Vector3(0, 0, 4));
            Ground();
            // Empty Meshes lets FlatColorShine run on an enemy with no skinned meshes.
            var s = Enemy<Samu_StateMachine>(Vector3.zero, x => { x.ActionList = new[] { 1, 2 }; x.DoAttackRange = new Vector2(5, 5); x.gameObject.AddComponent<FlatColorShine>().Meshes = new SkinnedMeshRenderer[0]; });
            var seen = new List<int>();
            for (int i = 0; i < 700; i++)
            {
                int before = s.Action;
                Host.Step();
                // Only steps where Action changes to a positive value are looked at. Each such
                // value is the action just started.
                if (s.Action == before || s.Action <= 0) continue;
                seen.Add(s.Action);
                // The trigger is cleared by hand so the test can see when it gets set. It is off
                // one step after the change and on at the second step.
                s.Anim.ResetTrigger("DoAttack0" + s.Action);
                Host.Step();
                Assert.False(s.Anim.GetBool("DoAttack0" + s.Action));
                Host.Step();
                Assert.True(s.Anim.GetBool("DoAttack0" + s.Action));
            }
            // At least four attacks were started across the 700 steps, and both listed actions
            // appeared among them.
            Assert.True(seen.Count >= 4 && seen.Contains(1) && seen.Contains(2));
            // The 10-damage hit is taken (HP 90), and FlatColorShine is left enabled.
            Strike(s.transform.position, 10);
            Assert.Equal(90, s.GetComponent<EnemyHealth>().HP);
            Assert.True(s.GetComponent<FlatColorShine>().enabled);
        }

        [Fact]
        public void Copter_HoversOverGround_AttacksFor121Steps()
        {
            Player(new Vector3(0, 0, 4));
            Ground();
            // The copter starts at y 2, 2.5 above the ground's top. GroundDistance is 3 and
            // GoUpSpeed is 2.
            var c = Enemy<CopterStateMachine>(new Vector3(0, 2, 0), x => { x.EndActionRange = new Vector2(10, 10); x.GroundDistance = 3; x.GoUpSpeed = 2; });
            // The attack is under way by step 11, is still going 120 steps later, and ends on the
            // next step. Meanwhile height stays between 1 and 5.
            Steps(11);
            var a = c.Action;
            Steps(120);
            Assert.Equal((1, 1), (a, c.Action));
            Host.Step();
            Assert.Equal(0, c.Action);
            Assert.InRange(c.transform.position.y, 1, 5);
        }

        // A player hitbox with no parent: its HitBoxInfo on itself, or (onChild) only on a child; or (onParent) under a
        // root parent that holds its HitBoxInfo.
        static void LooseStrike(Vector3 at, bool onChild, bool onParent = false)
        {
            var box = new GameObject("Loose") { tag = "HitBox" };
            box.transform.position = at;
            box.AddComponent<BoxCollider>().isTrigger = true;
            // worldPositionStays true keeps the box at the given position even though its new
            // parent sits at the origin.
            if (onParent) box.transform.SetParent(new GameObject("Info", typeof(HitBoxInfo)).transform, true);
            else (onChild ? new GameObject("Info") : box).AddComponent<HitBoxInfo>().transform.SetParent(onChild ? box.transform : null, false);
            // The box is active for exactly one step, the same as in Strike.
            Host.Step();
            box.SetActive(false);
        }

        [Fact]
        public void LooseHitBoxes_NoMissingAncestorIsRead_ChildSearchAndParentInfoHit()
        {
            // The player is 200 units away so none of the enemies moves or attacks while being
            // struck.
            Player(new Vector3(0, 0, 200));
            Ground();
            foreach (var e in new MonoBehaviour[]
            {
                Enemy<BlasterWheeler_StateMachine>(new Vector3(-40, 0, 0), b => b.EndActionRange = new Vector2(900, 900)),
                Enemy<CopterStateMachine>(new Vector3(-20, 0, 0), c => c.EndActionRange = new Vector2(900, 900)),
                Enemy<Ratex_StateMachine>(Vector3.zero, r => r.EndActionRange = new Vector2(900, 900)),
                Enemy<Trilder_StateMachine>(new Vector3(20, 0, 0), t => { t.EndActionRange = new Vector2(900, 900); Shield(t); }),
            }) LooseStrike(e.transform.position, false);
            var hps = new[] { Enemy<GunBettleControl>(new Vector3(0, 0, -20), null, false), Enemy<RatexSimpleMachine>(new Vector3(20, 0, -20), null, false), (MonoBehaviour)Enemy<RW_StateMachine>(new Vector3(40, 0, -20)),
                Enemy<BasicStaticEnemy>(new Vector3(60, 0, -20), null, false), Enemy<BlasterStateMachine>(new Vector3(80, 0, -20), b => { b.Muzzle = b.transform; b.Projectile = Prefab("Bolt"); }, false),
                Enemy<CopterSimpleMachine>(new Vector3(100, 0, -20), c => { c.Blast = Prefab("Volley"); c.BlastPos = c.transform; }, false) }
                .Select(e => e.GetComponent<EnemyHealth>()).ToArray();
            Host.Step();
            foreach (var hp in hps) LooseStrike(hp.transform.position, true);
            Assert.All(hps, hp => Assert.True(hp.HP < 100));

            // Hit info on the hitbox's direct parent.
            var fresh = new MonoBehaviour[] { Enemy<GunBettleControl>(new Vector3(0, 0, -60), null, false), Enemy<RatexSimpleMachine>(new Vector3(20, 0, -60), null, false), Enemy<RW_StateMachine>(new Vector3(40, 0, -60)), Enemy<EnemySimpleLookAt>(new Vector3(60, 0, -60), null, false),
                Enemy<CopterSimpleMachine>(new Vector3(80, 0, -60), c => { c.Blast = Prefab("Volley"); c.BlastPos = c.transform; }, false) };
            Host.Step();
            foreach (var e in fresh) LooseStrike(e.transform.position, false, true);
            // A destroyed enemy also passes this assert: a one-hit enemy may be gone after the
            // strike.
            Assert.All(fresh, e => Assert.True(!e || e.GetComponent<EnemyHealth>().HP < 100));

            // HitEn under a hitbox whose only ancestor, the root, holds no HitBoxInfo.
            Make<HitEn>("Head", h => { h.Health = h.gameObject.AddComponent<EnemyHealth>(); h.gameObject.AddComponent<BoxCollider>(); h.gameObject.AddComponent<Rigidbody>().isKinematic = true; h.transform.position = new Vector3(0, 0, 40); });
            var arm = new GameObject("Arm");
            arm.transform.position = new Vector3(0, 0, 40);
            // The hand is tagged HitBox, but neither it nor its root carries a HitBoxInfo.
            Make<BoxCollider>("Hand", c => { c.isTrigger = true; c.gameObject.tag = "HitBox"; }, arm);
            Host.Step();
            // No error is logged when a touching hitbox has no HitBoxInfo anywhere in its
            // hierarchy.
            Assert.Empty(Host.Errors);
        }

        // ---- Job 5: Rigidbody grunts ----

        [Fact]
        public void PoliBot_ClosesInThenFlamesEveryElevenSteps_BackToChaseAt501_OneHitKills()
        {
            Player(new Vector3(0, 0, 10));
            // An empty Colliders array: only the flame's particle plays are counted.
            var flame = Make<IntegradedHitBoxControl>("Flame", f => { f.Colliders = new Collider[0]; f.gameObject.AddComponent<ParticleSystem>(); });
            var poli = Enemy<PoliBot_State>(Vector3.zero, p => { p.GetComponent<Rigidbody>().isKinematic = true; p.gameObject.AddComponent<EnemyAttacks>().IntegratedHitBox = new[] { flame.gameObject }; }, false);
            // The PoliBot has Action 1 by step 4 and sets "Attack" two steps later.
            Steps(4);
            Assert.Equal(1, poli.Action);
            Steps(2);
            Assert.True(poli.Anim.GetBool("Attack"));
            // After 500 more steps it is back to chase (Action 0), and the flame has played 42
            // times.
            Steps(500);
            Assert.Equal((0, 42), (poli.Action, flame.GetComponent<ParticleSystem>().PlayCount));
            // A 1-damage strike destroys it one step later.
            Strike(poli.transform.position, 1);
            Host.Step();
            Assert.False(poli);
        }

        [Fact]
        public void RunnerAway_FiresFromAfarThenFleesSidewaysWithScare()
        {
            var player = Player(new Vector3(0, 0, 30));
            var r = Enemy<RunnerAway_States>(Vector3.zero, x =>
            {
                x.GetComponent<Rigidbody>().isKinematic = true;
                x.PrepParti = new GameObject("Prep").AddComponent<ParticleSystem>();
                x.PrepParti.gameObject.AddComponent<AudioSource>();
                // The shot spawns at the enemy's own transform, which is used as ReleasePos.
                x.FireObject = Prefab("Shot"); x.ReleasePos = x.transform;
            }, false);
            // At 30 units, "Fire" is set by step 6. No shot exists after step 34, and one appears
            // on step 35.
            Steps(6);
            Assert.True(r.Anim.GetBool("Fire"));
            Steps(28);
            Assert.Equal(0, Count("Shot(Clone)"));
            Host.Step();
            Assert.Equal(1, Count("Shot(Clone)"));
            // Moving the player to 10 units away triggers the flee: two steps later Action is 2,
            // "Scare" is set, and horizontal speed is exactly 10.
            player.position = new Vector3(0, 0, 10);
            Steps(2);
            Assert.True(r.Action == 2 && r.Anim.GetBool("Scare"));
            var v = r.GetComponent<Rigidbody>().velocity;
            Assert.Equal(10, new Vector3(v.x, 0, v.z).magnitude, 3);
        }

        [Fact]
        public void PhyCat_HitThroughArmourIsPushedBackAndHurt()
        {
            Player(new Vector3(0, 0, 10));
            // With AllowAttack false the cat never attacks, so it only reacts to the hit.
            var cat = Enemy<PhyCat_States>(Vector3.zero, c => c.AllowAttack = false, false);
            Host.Step();
            Strike(cat.transform.position, 15);
            // A 15-damage hit gets through: 85 HP and Action 3. One step later "DMG" is set and
            // the cat moves faster than 4.
            Assert.Equal((85f, 3), (cat.GetComponent<EnemyHealth>().HP, cat.Action));
            Host.Step();
            Assert.True(cat.Anim.GetBool("DMG"));
            Assert.True(cat.GetComponent<Rigidbody>().velocity.magnitude > 4);
        }

        [Fact]
        public void GorEnemy_HitsHurtIt_AParryBreakStunsIt()
        {
            Player(new Vector3(0, 0, 40));
            // RayMask 1 covers layer 0 only, the layer every new GameObject starts on. The rays
            // start from the enemy's own transform.
            var gor = Enemy<GorEnemy_States>(Vector3.zero, g => { g.RayPos = g.transform; g.RayMask = 1; g.GetComponent<Rigidbody>().isKinematic = true; }, false);
            Ground().transform.position = new Vector3(0, -5, 0); // 4.5 below: within the 5-unit ground ray, past the 4-unit wall ray
            Host.Step();
            Assert.True(gor.Anim.GetBool("Ground"));
            Strike(gor.transform.position, 10);
            // A plain hit takes 10 HP. Two steps after a parry break, Action is 2 and "Parryed" is
            // set.
            Assert.Equal(90, gor.Health.HP);
            Strike(gor.transform.position, 10, parry: true);
            Steps(2);
            Assert.True(gor.Action == 2 && gor.Anim.GetBool("Parryed"));
        }

        // ---- Stuns, launches, forced attacks, parries, hit box chains, death animation, cube bomb ----

        [Fact]
        public void Blocker_FifteenGroundStunsGiveArmourBack_EachLaunchCountsItsOwnTicks()
        {
            Player(new Vector3(0, 0, 60));
            Ground();
            // MaxHealth 1000 keeps the blocker alive across all 24 strikes. The kinematic body
            // holds it on the ground.
            var b = Enemy<BlockerStateMachine>(Vector3.zero, x => { x.GetComponent<EnemyHealth>().MaxHealth = 1000; x.GetComponent<Rigidbody>().isKinematic = true; });
            var hp = b.GetComponent<EnemyHealth>();
            hp.Armor = 0;
            Host.Step();
            // Fifteen 1-damage stuns restore armour to 15 and leave it stunned (Action -1).
            for (int i = 0; i < 15; i++) { Strike(b.transform.position, 1); Host.Step(); }
            Assert.Equal((15f, -1), (hp.Armor, b.Action));
            // Held on the ground, each launch ends after 16 grounded ticks, well inside its own 120-tick cap.
            for (int i = 0; i < 9; i++)
            {
                // Armour is zeroed before each knock-1 strike so every one of the nine strikes
                // launches it. Nine rounds of 21 steps add up to 189 steps, more than a single
                // 120-tick cap.
                hp.Armor = 0;
                Strike(b.transform.position, 1, 1);
                Host.Step();
                Assert.Equal(-2, b.Action);
                Steps(20);
            }
        }

        [Fact]
        public void Piker_ForcedChangeAlwaysAttacksAndEnds_AttacksDrawBothTypes()
        {
            // A fixed seed makes the eight forced attacks draw the same AttackNumber sequence on
            // every run.
            UnityEngine.Random.InitState(7);
            Player(new Vector3(0, 0, 60));
            Ground();
            var p = Enemy<PikerStateMachine>(Vector3.zero, x => x.EndActionRange = new Vector2(900, 900));
            var types = new HashSet<int>();
            for (int i = 0; i < 8; i++)
            {
                // Each forced change starts an attack. The attack is over 62 steps later, with
                // Action back to 0.
                p.ChangeActionForced();
                Host.Step();
                types.Add(p.Anim.GetInteger("AttackNumber"));
                Steps(61);
                Assert.Equal(0, p.Action);
            }
            // Both attack types, 0 and 1, appear among the eight draws.
            Assert.Equal(new HashSet<int> { 0, 1 }, types);
        }

        [Fact]
        public void Samu_NonEXAttack3Triggers_ThenChainsIntoTheNextListedAction()
        {
            Player(new Vector3(0, 0, 4));
            Ground();
            var s = Enemy<Samu_StateMachine>(Vector3.zero, x => { x.ActionList = new[] { 3, 1 }; x.DoAttackRange = new Vector2(5, 5); });
            // The loop runs until Action reaches 3, but never more than 400 steps.
            for (int i = 0; i < 400 && s.Action != 3; i++) Host.Step();
            Steps(2);
            // Two steps into action 3, "DoAttack03" is set. After 201 more steps the Samu moves on
            // to action 1, the next entry in the list.
            Assert.True(s.Action == 3 && s.Anim.GetBool("DoAttack03"));
            Steps(201);
            Assert.Equal(1, s.Action);
        }

        [Fact]
        public void PhyCat_ParryBreakPlaysParryThenDestroysIt()
        {
            Player(new Vector3(0, 0, 10));
            var cat = Enemy<PhyCat_States>(Vector3.zero, c => c.AllowAttack = false, false);
            Host.Step();
            // A parry-break hit sets "Parry" one step later and destroys the cat on the step after
            // that.
            Strike(cat.transform.position, 1, parry: true);
            Host.Step();
            Assert.True(cat.Anim.GetBool("Parry"));
            Host.Step();
            Assert.False(cat);
        }

        // A parentless hit box throws in no enemy; a box under Root/Mid finds HitBoxInfo on the root's other child (Ryno,
        // Samu) or on its own child (the simple look-at enemy).
        [Fact]
        public void HitBoxes_ParentlessThrowsNowhere_DeeperAncestorsAndChildrenAreSearched()
        {
            Player(new Vector3(0, 0, 300));
            Ground();
            var ryno = Enemy<Ryno_StateMachine>(new Vector3(-20, 0, 0));
            var samu = Enemy<Samu_StateMachine>(new Vector3(20, 0, 0), x => x.ActionList = new[] { 1 });
            var look = Enemy<EnemySimpleLookAt>(new Vector3(0, 0, -20), null, false);
            // Places a tagged trigger box at the enemy's position, under the given parent or with
            // no parent.
            GameObject Box(MonoBehaviour e, GameObject parent)
            {
                var c = Make<BoxCollider>("Box", x => { x.gameObject.tag = "HitBox"; x.isTrigger = true; }, parent);
                c.transform.position = e.transform.position;
                return c.gameObject;
            }
            GameObject Rooted(MonoBehaviour e, bool infoOnBox)
            {
                var root = new GameObject("Root");
                var mid = new GameObject("Mid");
                mid.transform.SetParent(root.transform);
                // With infoOnBox, the HitBoxInfo is a child of the box under Mid. Otherwise it is
                // a child of Root, beside Mid, and the box goes under Mid on the next line.
                Make<HitBoxInfo>("Info", h => h.Damage = 10, infoOnBox ? Box(e, mid) : root);
                if (!infoOnBox) Box(e, mid);
                return root;
            }
            Host.Step();
            // Two parentless boxes and one rooted box whose info sits on its own child.
            var hits = new[] { Box(ryno, null), Box(samu, null), Rooted(look, true) };
            Host.Step();
            // The parentless boxes log no errors. The rooted box, with info on its child, destroys
            // the simple look-at enemy.
            Assert.Empty(Host.Errors);
            Assert.False(look);
            foreach (var h in hits) h.SetActive(false);
            // Here the info sits on Root's other child. Ryno and Samu each take its 10 damage,
            // going to 90.
            Rooted(ryno, false);
            Rooted(samu, false);
            Host.Step();
            Assert.Equal((90f, 90f), (ryno.GetComponent<EnemyHealth>().HP, samu.GetComponent<EnemyHealth>().HP));
        }

        [Fact]
        public void EnemyHealth_DeadIsFiredOnceWhileTheDeathAnimationPlays()
        {
            // "Dead" is declared as a trigger so ResetTrigger can clear it the way a transition
            // would.
            var e = Make<EnemyHealth>("Enemy", h => { h.Anim = h.gameObject.AddComponent<Animator>(); h.Anim.DeclareParameter("Dead", AnimatorControllerParameterType.Trigger); });
            Host.Step();
            e.HP = 0;
            Host.Step();
            Assert.True(e.Anim.GetBool("Dead"));
            e.Anim.ResetTrigger("Dead"); // taken by the transition into the death state
            // For three steps after the reset, the enemy is still alive and "Dead" is not set
            // again.
            Steps(3);
            Assert.True(e && !e.Anim.GetBool("Dead"));
        }

        [Fact]
        public void CubeBomb_TouchingTwoCollidersExplodesOnce()
        {
            var cube = Make<CubeBomb>("Cube", c => { c.rigid = c.gameObject.AddComponent<Rigidbody>(); c.rigid.isKinematic = true; c.collid = c.gameObject.AddComponent<BoxCollider>(); c.ExplosionObject = Prefab("Kaboom"); });
            // Two grounds at the same spot overlap the cube at the origin, so it touches two
            // colliders on the same step.
            Ground().transform.position = Vector3.zero;
            Ground().transform.position = Vector3.zero;
            Steps(2);
            // Two steps: the cube is gone and exactly one "Kaboom(Clone)" exists.
            Assert.Equal((false, 1), ((bool)cube, Count("Kaboom(Clone)")));
        }

        // ---- Job 6: turrets, shooters, one-hit enemies ----

        [Fact]
        public void Turrets_BlasterAimsThenFires_OneHitKillsShootersAndStaticEnemies()
        {
            Player(new Vector3(0, 0, 50));
            var blaster = Enemy<BlasterStateMachine>(Vector3.zero, b => { b.Muzzle = b.transform; b.Projectile = Prefab("Bolt"); }, false);
            var gun = Enemy<GunBettleControl>(new Vector3(-20, 0, 0), null, false);
            var others = new MonoBehaviour[] { Enemy<BasicStaticEnemy>(new Vector3(20, 0, 0), null, false), Enemy<EnemySimpleLookAt>(new Vector3(0, 0, -20), null, false) };
            // Through step 31 the blaster's animator State is 0, and on step 32 it turns to 1.
            Steps(31);
            var was = blaster.Anim.GetInteger("State");
            Host.Step();
            Assert.Equal((0, 1), (was, blaster.Anim.GetInteger("State")));
            blaster.FireProjectile();
            Assert.Equal(1, Count("Bolt(Clone)"));
            // The gun is at (-20,0,0) and the player at (0,0,50), so the direction to the player
            // is (20,0,50). The gun must face within 80 degrees of it.
            Assert.True(Vector3.Angle(gun.transform.forward, new Vector3(20, 0, 50)) < 80);
            // One 1-damage strike drops each of these four enemies to 0 HP or below.
            foreach (var e in others.Append(blaster).Append(gun))
            {
                var hp = e.GetComponent<EnemyHealth>();
                Strike(e.transform.position, 1);
                Assert.True(hp.HP <= 0);
            }
        }

        [Fact]
        public void FleetCannon_WarnsThenFiresEveryElevenFrames_OffBeyondAHundredUnitsOfTheCamera()
        {
            Player(new Vector3(0, 0, 10), false);
            var cam = Cam();
            // 0.03 s per step in this test.
            Host.FrameTime = 0.03f;
            var fc = Make<FleetCannon>("Cannon", f => { f.Immovable = true; f.CannonFirePos = f.transform; f.Bullet = Prefab("Shell"); f.WarningSpark = Prefab("Spark"); });
            var seen = new List<(int, int)>();
            for (int i = 0; i < 18; i++) { Host.Step(); seen.Add((Count("Spark(Clone)"), Count("Shell(Clone)"))); }
            // seen[i] holds the counts after step i+1. The first spark is there by step 4 and the
            // first shell by step 7; the second spark is there by step 17 and the second shell by
            // step 18.
            Assert.Equal(((0, 0), (1, 0), (1, 0), (1, 1), (2, 1), (2, 2)), (seen[2], seen[3], seen[5], seen[6], seen[16], seen[17]));
            cam.enabled = false;
            // At z 101 the camera is just over a hundred units from the cannon at the origin, and
            // one second later the cannon is disabled.
            cam.transform.position = new Vector3(0, 0, 101);
            Host.Run(1f);
            Assert.False(fc.enabled);
        }

        [Fact]
        public void Blocker_WakesWithinActivateDistance_ClosesWithinDistance()
        {
            var player = Player(new Vector3(0, 0, 15));
            // The Blocker starts at the origin, with the player 15 units away.
            var b = Make<Blocker>("Blocker", x => x.gameObject.AddComponent<Animator>());
            // At 15 units the Blocker is enabled but not closed. At 10 units it closes within one
            // step. At 25 units it is disabled within half a second.
            Host.Run(0.5f);
            Assert.True(b.enabled);
            Assert.False(b.GetComponent<Animator>().GetBool("Close"));
            player.position = new Vector3(0, 0, 10);
            Host.Step();
            Assert.True(b.GetComponent<Animator>().GetBool("Close"));
            player.position = new Vector3(0, 0, 25);
            Host.Run(0.5f);
            Assert.False(b.enabled);
        }

        [Fact]
        public void CopterSimple_FiresFourVolleysThenIdles()
        {
            Player(new Vector3(0, 0, 30));
            Make<CopterSimpleMachine>("Copter", x => { x.gameObject.AddComponent<Rigidbody>(); x.Anim = x.gameObject.AddComponent<Animator>(); x.Blast = Prefab("Volley"); x.BlastPos = x.transform; x.FaceDirection = Vector3.back; });
            // Sixty seconds of run time produce exactly four volleys.
            Host.Run(60f);
            Assert.Equal(4, Count("Volley(Clone)"));
        }

        // ---- Job 7: projectiles and bombs ----

        [Fact]
        public void Projectiles_BombsArmThenExplode_LazerEnds_MoverClosesIn()
        {
            // 0.1 s per step, for both the host frame and Unity's fixed step.
            Host.FrameTime = Time.fixedDeltaTime = 0.1f;
            Player(new Vector3(10, 0, 0), false);
            // The cube starts 50 units up with its collider off, so it cannot touch anything until
            // the collider is switched on.
            var cube = Make<CubeBomb>("Cube", c => { c.rigid = c.gameObject.AddComponent<Rigidbody>(); c.collid = c.gameObject.AddComponent<BoxCollider>(); c.collid.enabled = false; c.ExplosionObject = Prefab("Kaboom"); c.transform.position = new Vector3(0, 50, 0); });
            var timed = Make<ExplodeIntoBomb>("Timed", e => { e.ExplodeTime = 5; e.Explosion = Prefab("Pop"); });
            var mover = Make<MoveToPlayer>("Mover");
            // Particles starts empty. The later check on Particles[0] shows the component fills
            // it, here from the Beam child.
            var lazer = Make<LazerEffectControl>("Lazer", l => { l.Lenght = 2; l.Shake = 0.2f; l.Particles = new List<ParticleSystem>(); l.gameObject.AddComponent<Animator>(); new GameObject("Beam").AddComponent<ParticleSystem>().transform.SetParent(l.transform); });
            var end = lazer.GetComponent<Animator>();
            Host.Step();
            // After one 0.1 s step, the mover at the origin is at x 1, having moved toward the
            // player at x 10.
            Assert.Equal(1, mover.transform.position.x, 3);
            // The timed bomb still exists after step 5. On step 6 it is gone and one "Pop(Clone)"
            // exists.
            Steps(4);
            Assert.True(timed);
            Host.Step();
            Assert.Equal((false, 1), ((bool)timed, Count("Pop(Clone)")));
            // By step 19 the laser has set shake to 0.2 but not "End". The cube's collider is
            // still off at step 20.
            Steps(13);
            Assert.Equal((0.2f, false), (HedgeCamera.Shakeforce, end.GetBool("End")));
            Host.Step();
            Assert.False(cube.collid.enabled);
            // On step 21 the cube's collider is on, "End" is set and the beam particle has
            // stopped. Ten steps later the laser is destroyed.
            Host.Step();
            Assert.True(cube.collid.enabled && end.GetBool("End") && !lazer.Particles[0].isPlaying);
            Steps(10);
            Assert.False(lazer);

            cube.rigid.isKinematic = true;
            // Putting a ground collider on the cube makes it explode: it is still there after one
            // step, gone after the second, with one "Kaboom(Clone)".
            Ground().transform.position = cube.transform.position;
            Host.Step();
            Assert.True(cube);
            Host.Step();
            Assert.False(cube);
            Assert.Equal(1, Count("Kaboom(Clone)"));
        }

        [Fact]
        public void BombRelease_DropsBombsAndFiresItsBox_BombIgnoresTriggerTag_FloatBallWaitsTwoSteps()
        {
            var box = Make<IntegradedHitBoxControl>("ReleaseBox", b => b.Colliders = new Collider[0]);
            var cube = Make<CubeBomb>("Bomb", c => c.rigid = c.gameObject.AddComponent<Rigidbody>()).gameObject;
            var release = Make<BombRelease>("Release", r => { r.Bomb = Host.AsPrefab(cube); r.BombReleaseIHB = box.gameObject; r.BombPos = r.transform; });
            Host.Step();
            // Three bombs are spawned, and shake is set to 0.1.
            release.CreateBombs(3);
            Assert.Equal(3, Count("Bomb(Clone)"));
            Assert.Equal(0.1f, HedgeCamera.Shakeforce, 4);

            var bomb = Make<BombControl>("Mine", b => { b.Explosion = Prefab("Bang"); b.gameObject.AddComponent<BoxCollider>().isTrigger = true; b.gameObject.AddComponent<Rigidbody>().isKinematic = true; });
            // A touching collider tagged "Trigger" does not set the mine off.
            var marker = new GameObject("Marker") { tag = "Trigger" };
            marker.AddComponent<BoxCollider>();
            Host.Step();
            Assert.True(bomb.gameObject.activeSelf);
            marker.SetActive(false);
            // An untagged collider at the same spot sets it off within one step: the mine goes
            // inactive and one "Bang(Clone)" exists.
            new GameObject("Wall").AddComponent<BoxCollider>();
            Host.Step();
            Assert.False(bomb.gameObject.activeSelf);
            Assert.Equal(1, Count("Bang(Clone)"));

            var at = new Vector3(0, 30, 0);
            var ball = Make<FloatExploBallControl>("Ball", b => { b.Anim = b.gameObject.AddComponent<Animator>(); b.gameObject.AddComponent<Rigidbody>().useGravity = false; b.gameObject.AddComponent<BoxCollider>(); b.transform.position = at; });
            var wall = new GameObject("Wall2").AddComponent<BoxCollider>();
            wall.transform.position = at;
            // The wall already touches the ball during its first two steps, yet "Start" stays off.
            Steps(2);
            Assert.False(ball.Anim.GetBool("Start"));
            wall.gameObject.SetActive(false);
            Host.Step();
            // A new touch after those first two steps sets "Start".
            new GameObject("Wall3").AddComponent<BoxCollider>().transform.position = at;
            Host.Step();
            Assert.True(ball.Anim.GetBool("Start"));
        }

        [Fact]
        public void Homing_GhostBallChasesAndBurstsOnThePlayer_FlyTowardsLaunchesAtThePlayer()
        {
            // The BoxCollider gives the ghost's trigger something on the player to touch.
            Player(new Vector3(0, 0, 20)).gameObject.AddComponent<BoxCollider>();
            var ghost = Make<GhostBallControl>("Ghost", g => { g.MoveSpeed = 20; g.RotationSpeed = 50; g.DestroyParticle = Prefab("Poof"); g.gameObject.AddComponent<AudioSource>(); g.gameObject.AddComponent<BoxCollider>().isTrigger = true; });
            var go = new GameObject("Trail");
            // The trail starts inactive under the fly object, 30 units behind the player.
            var fly = Make<FlyTowardsParticleControl>("Fly", f => { f.gameObject.AddComponent<Rigidbody>().useGravity = false; f.GoObject = go; go.transform.SetParent(f.transform); go.SetActive(false); f.transform.position = new Vector3(0, 0, -10); f.Speed = 5; });
            Host.Run(0.5f);
            // After half a second the ghost is past z 5 and the fly object is still at rest.
            Assert.True(ghost.transform.position.z > 5 && fly.GetComponent<Rigidbody>().velocity == Vector3.zero);
            Host.Run(0.6f);
            // By 1.1 s the fly object moves at Speed 5 straight toward the player on +z, and its
            // trail is active and unparented.
            Assert.Equal(new Vector3(0, 0, 5), fly.GetComponent<Rigidbody>().velocity);
            Assert.True(go.activeSelf && go.transform.parent == null);
            Host.Run(1f);
            // The ghost bursts on the player within another second, leaving one "Poof(Clone)". The
            // fly object is gone two seconds after that.
            Assert.Equal((false, 1), ((bool)ghost, Count("Poof(Clone)")));
            Host.Run(2f);
            Assert.False(fly);
        }

        // ---- Job 8: combat zone waves ----

        static CombatZoneControl Zone(params int[] waves)
        {
            var foe = new GameObject("Foe");
            foe.AddComponent<EnemyHealth>().Explosion = Prefab("FoeBoom");
            Host.AsPrefab(foe);
            // Wave i holds waves[i] copies of the foe prefab. Indexes past the end give an empty
            // wave, so Zone(2) fills only the first of the four.
            GameObject[] Wave(int i) { return Enumerable.Repeat(foe, i < waves.Length ? waves[i] : 0).ToArray(); }
            return Make<CombatZoneControl>("Zone", z =>
            {
                z.gameObject.AddComponent<Animator>();
                z.Enemies00 = Wave(0); z.Enemies01 = Wave(1); z.Enemies02 = Wave(2); z.Enemies03 = Wave(3);
                z.SpawnEffect = Prefab("SpawnFx");
                // Two spawn points, one for each foe in a two-foe wave.
                z.SpawnTransforms = new[] { new GameObject("S0").transform, new GameObject("S1").transform };
                z.GoalRingToDeactivate = new GameObject("Goal");
            });
        }

        /// <summary>
        /// Zeroing HP kills every EnemyHealth that FindObjectsOfType returns, across all waves.
        /// </summary>
        static void KillAll() { foreach (var e in Object.FindObjectsOfType<EnemyHealth>()) e.HP = 0; }

        [Fact]
        public void CombatZone_SpawnsAtStep15_ClearedZonePaysItsScore_DoneBlocksARestart()
        {
            var zone = Zone(2);
            Host.Step();
            // Before StartSpawner, the zone is disabled and its goal ring is inactive.
            Assert.False(zone.enabled || zone.GoalRingToDeactivate.activeSelf);
            zone.StartSpawner();
            Assert.True(zone.GetComponent<Animator>().GetBool("Next"));
            // After StartSpawner sets "Next", no enemy exists for 14 steps. On step 15, two foes
            // and two spawn effects appear.
            Steps(14);
            Assert.Empty(Object.FindObjectsOfType<EnemyHealth>());
            Host.Step();
            var spawned = Object.FindObjectsOfType<EnemyHealth>();
            Assert.Equal((2, 2), (spawned.Length, Count("SpawnFx(Clone)")));
            // Spawned foes pay no score of their own and point back to their zone.
            Assert.All(spawned, e => Assert.True(e.IgnoreScore && e.CombatReference == zone));
            Steps(5);
            KillAll();
            // Two steps after the last kill, the score is 10000 from zero, time scale is 0.1, the
            // goal ring is active and the zone is disabled.
            Steps(2);
            Assert.Equal(10000, ScoreManager.CurrentScore);
            Assert.Equal(0.1f, Time.timeScale, 4);
            Assert.True(zone.GoalRingToDeactivate.activeSelf && !zone.enabled);
            // A cleared zone stays disabled when StartSpawner is called again.
            zone.StartSpawner();
            Assert.False(zone.enabled);
        }

        [Fact]
        public void CombatZone_PlayerDeathClearsTheWaveAndLetsItStartAgain_ThreeWavesEnd()
        {
            var zone = Zone(2, 1, 1);
            Host.Step();
            zone.StartSpawner();
            Steps(16);
            // Two steps after the player's HP reaches 0, the zone is disabled and its enemies are
            // gone. Restoring HP lets StartSpawner run the zone again.
            PlayerHealthAndStats.PlayerHP = 0;
            Steps(2);
            Assert.False(zone.enabled || Object.FindObjectOfType<EnemyHealth>());
            PlayerHealthAndStats.PlayerHP = 100;
            zone.StartSpawner();
            Assert.True(zone.enabled);
            // Each round of 20 steps covers the 15-step spawn. The three waves of 2, 1 and 1 are
            // killed in turn, and the zone ends disabled with 10000 score.
            for (int wave = 0; wave < 3; wave++) { Steps(20); KillAll(); }
            Steps(2);
            Assert.Equal(10000, ScoreManager.CurrentScore);
            Assert.False(zone.enabled);
        }
    }
}
