using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>A stage as the scenes wire it: a floor, the main camera with HedgeCamera, TimeControl and the player.</summary>
    public abstract class PlayerScene : HostTest
    {
        protected GameObject Floor, P;
        protected PlayerBhysics Ph; protected PlayerBinput Inp; protected ActionManager Am; protected Animator Anim;
        protected Action00_Regular A0; protected Action01_Jump A1; protected Action06_Dash A6; protected Action07_Attack A7;
        protected Action08_SuperMoves A8; protected HurtControl Hurt; protected PlayerHealthAndStats Stats; protected HedgeCamera Cam;
        protected static Rewired.Player Pad => Rewired.ReInput.players.GetPlayer(0);

        protected PlayerScene()
        {
            Host.FrameTime = 0.02f;
            CharcterAnimatorChange.Character = 0; SaveSlot.Slot = 0; Tour.InTour = false; WaterControl.IsUnderWater = false;
            Dificulty.Level = DificultyLevel.Normal; Dificulty.AttackMultiplier = Dificulty.EnergyGainMultiplier = 1f;
            ItenDropBuffsControl.AttackAmmGlobal = 1f; HomingAttackControl.TargetObject = null;
        }

        protected static GameObject Go(string name, GameObject parent = null, Vector3 at = default)
        {
            var g = new GameObject(name);
            if (parent) g.transform.SetParent(parent.transform, false);
            g.transform.localPosition = at;
            return g;
        }

        protected static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false, string tag = null)
        {
            var b = g.AddComponent<BoxCollider>();
            b.size = size; b.isTrigger = trigger;
            if (tag != null) g.tag = tag;
            return b;
        }

        static readonly Type[] Parts = { typeof(Image), typeof(Text), typeof(Slider), typeof(Animator), typeof(MeshRenderer), typeof(SkinnedMeshRenderer) };

        /// <summary>Wires each unset effect field (particles, sources, objects, points, UI, arrays of 11) with a child as a prefab would hold it.</summary>
        protected static void Fill(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null || f.FieldType == typeof(bool[])))
            {
                var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (f.FieldType.IsArray)
                {
                    if (Part(t, c.gameObject, f.Name) == null) continue;
                    var a = Array.CreateInstance(t, 11);
                    for (int i = 0; i < 11; i++) a.SetValue(Part(t, c.gameObject, f.Name + i), i);
                    f.SetValue(c, a);
                }
                else if (Part(t, c.gameObject, f.Name) is object v) f.SetValue(c, v);
            }
        }

        static object Part(Type t, GameObject parent, string name)
        {
            if (t == typeof(float) || t == typeof(bool)) return Convert.ChangeType(1, t);
            if (t == typeof(AnimationCurve)) return AnimationCurve.Constant(0, 1, 1);
            if (t == typeof(Material)) return new Material((Shader)null);
            if (t == typeof(Gradient)) return new Gradient();
            if (t == typeof(Sprite) || t == typeof(Avatar) || t == typeof(AudioClip)) return Activator.CreateInstance(t, true);
            if (t != typeof(GameObject) && t != typeof(Transform) && t != typeof(RectTransform) && t != typeof(ParticleSystem) && t != typeof(AudioSource) && !Parts.Contains(t)) return null;
            var g = Go(name, parent);
            g.AddComponent<AudioSource>();
            var ps = g.AddComponent<ParticleSystem>();
            if (t == typeof(RectTransform)) return g.AddComponent<Image>().rectTransform;
            return t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : t == typeof(ParticleSystem) ? ps : (object)(g.GetComponent(t) ?? g.AddComponent(t));
        }

        /// <summary>The floor, camera, time control and the player at <paramref name="at"/>; extra wiring runs before the player wakes.</summary>
        protected void Build(Vector3 at, Vector3 velocity = default, Action extra = null)
        {
            Floor = Go("Floor", null, new Vector3(0, -0.5f, 0));
            Box(Floor, new Vector3(4000, 1, 4000));
            var cam = Go("Camera", null, at + new Vector3(0, 4, -12));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            Cam = cam.AddComponent<HedgeCamera>();
            Go("Time").AddComponent<TimeControl>();
            P = Go("Player", null, at);
            P.SetActive(false);
            P.tag = "Player";
            P.AddComponent<Rigidbody>().velocity = velocity;
            Box(P, new Vector3(1, 2, 1));
            Anim = Go("Skin", P).AddComponent<Animator>();
            Ph = P.AddComponent<PlayerBhysics>();
            Inp = P.AddComponent<PlayerBinput>();
            P.AddComponent<Objects_Interaction>();
            P.AddComponent<HomingAttackControl>();
            Am = P.AddComponent<ActionManager>();
            A0 = P.AddComponent<Action00_Regular>();
            A0.CharacterAnimator = Anim; A0.SkiddingStartPoint = 5; A0.SkiddingIntensity = -1; A0.SpeedAttackingThresold = 20;
            A0.sounds = P.AddComponent<SonicSoundsControl>();
            A0.FX = P.AddComponent<SonicEffectsControl>();
            A1 = P.AddComponent<Action01_Jump>();
            A6 = P.AddComponent<Action06_Dash>();
            A6.DashDuration = 30; A6.DashPower = 80; A6.DashReleaseTime = 10; A6.ArmorDashDurationMultiplier = 1.5f; A6.ArmorDashPowerMultiplier = 1;
            A7 = P.AddComponent<Action07_Attack>();
            A7.Player = Ph; A7.Actions = Am; A7.CharacterAnimator = Anim; A7.Inp = Inp;
            A8 = P.AddComponent<Action08_SuperMoves>();
            A8.Actions = Am; A8.Cam = Cam;
            A8.Hurt = Hurt = P.AddComponent<HurtControl>();
            Stats = P.AddComponent<PlayerHealthAndStats>();
            Stats.energyOnHit = 5; Stats.energyOnKill = 10; Stats.energyOnPerfect = 20; Stats.energyOnNormal = 10; Stats.energyLossOnHit = 5;
            foreach (Component c in new Component[] { A0, A0.sounds, A0.FX, A6, A7, A8, Stats }) Fill(c);
            extra?.Invoke();
            P.SetActive(true);
        }
    }

    public class PlayerJobTests : PlayerScene
    {
        [Fact]
        public void GroundAction_RunsJumpsDoubleJumpsSkidsAndDashes()
        {
            Build(new Vector3(0, 1, 0));
            Pad.SetAxis("LeftAnalogY", 1);
            Host.Run(1.5f);
            Assert.True(Ph.Grounded);
            Assert.Equal(60f, Ph.rigid.velocity.magnitude, 3);
            Assert.Equal(60f, Ph.rigid.velocity.z, 3);
            Pad.SetButton("Jump", true);
            Host.Step();
            Assert.Equal(1, Am.Action);
            Assert.True(A1.enabled && !A0.enabled);
            Assert.Equal(30f, Ph.rigid.velocity.y, 3);
            Host.Run(0.2f);
            Pad.SetButton("Jump", false);
            Host.Step();
            Pad.SetButton("Jump", true);
            Host.Step();
            Assert.False(A1.DoubleJumpAvailable);
            Assert.Equal(28f, Ph.rigid.velocity.y, 3);
            Pad.SetButton("Jump", false);
            Host.Run(2f);
            Assert.Equal(0, Am.Action);
            Assert.True(Ph.Grounded && A0.enabled);

            Pad.SetAxis("LeftAnalogY", -1);
            Host.Run(0.2f);
            Assert.Equal(1, A0.sounds.Skidding.PlayCount);
            Assert.True(Anim.GetBool("Skid"));
            Assert.InRange(Ph.rigid.velocity.z, 40f, 52f);

            Pad.SetAxis("Dash", 1);
            Host.Step();
            Assert.Equal(6, Am.Action);
            Assert.Equal(0.24f, HedgeCamera.Shakeforce, 3);
            Assert.True(A6.DashParticle.isPlaying && A6.DashSource.isPlaying);
            Host.Run(0.58f);
            Assert.Equal(6, Am.Action);
            Assert.InRange(Ph.rigid.velocity.magnitude, 78f, 80.001f);
            Assert.True(Ph.rigid.velocity.z < -75f);
            Host.Step();
            Assert.Equal(0, Am.Action);
            Assert.Empty(Host.Errors);
        }

        [Theory]
        [InlineData(0.1f, 30f, 0f)]
        [InlineData(0.3f, 28f, 10f)]
        public void LedgeJump_WithinFallOffLewayIsAFullJump_LaterTheAirJump(float fallFor, float upSpeed, float counter)
        {
            Build(new Vector3(0, 1, 0));
            Host.Run(0.1f);
            Floor.SetActive(false);
            Host.Run(fallFor);
            Assert.Equal(0, Am.Action);
            Pad.SetButton("Jump", true);
            Host.Step();
            Assert.Equal(1, Am.Action);
            Assert.Equal(upSpeed, Ph.rigid.velocity.y, 3);
            Assert.Equal(counter, A1.Counter, 3);
        }

        [Fact]
        public void Dash_OnePerPull_EndsAtDurationOrOnEarlyReleaseAfterReleaseTime()
        {
            Build(new Vector3(0, 1, 0));
            Host.Run(0.1f);
            Pad.SetAxis("Dash", 1);
            Host.Step();
            Assert.Equal(6, Am.Action);
            Host.Run(0.6f);
            Assert.Equal(0, Am.Action);
            Host.Run(0.5f);
            Assert.Equal(0, Am.Action);
            Pad.SetAxis("Dash", 0);
            Host.Step();
            Pad.SetAxis("Dash", 1);
            Host.Step();
            Assert.Equal(6, Am.Action);
            Pad.SetAxis("Dash", 0);
            Host.Run(0.18f);
            Assert.Equal(6, Am.Action);
            Host.Step();
            Assert.Equal(0, Am.Action);
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(1, 7)]
        public void LightAttackAtRunningSpeed_OnlyForCharactersThatAttackOnTheRun(int character, int action)
        {
            Build(new Vector3(0, 1, 0));
            CharcterAnimatorChange.Character = character;
            Pad.SetAxis("LeftAnalogY", 1);
            Host.Run(1f);
            Pad.SetButton("AttackLight", true);
            Host.Step();
            Host.Step();
            Assert.Equal(action, Am.Action);
            Assert.Equal(action == 0, Anim.GetBool("RA"));
        }

        AttackEvents Ev;
        EnemyHealth Eh;

        static GameObject HitPrefab(string name, int id = 1, bool fx = true)
        {
            var root = Go(name);
            root.AddComponent<AudioSource>();
            var box = Go("Box", root);
            Box(box, new Vector3(3, 2, 3), true, "HitBox");
            box.AddComponent<HitBoxInfo>().ID = id;
            if (fx)
            {
                var f = box.AddComponent<HitFX>();
                f.FX = Host.AsPrefab(Go("HitFx"));
                f.HitLag = 0.05f; f.ShakeAmm = 0.2f; f.LevelThreeLagIncreacE = 2;
            }
            return Host.AsPrefab(root);
        }

        /// <summary>The player with the attack animation events on its skin, facing an enemy with its hit checker and the enemy bar.</summary>
        void Arena()
        {
            Build(new Vector3(0, 1, 0), default, () =>
            {
                Ev = Anim.gameObject.AddComponent<AttackEvents>();
                Ev.Action = Am; Ev.Player = Ph; Ev.Attack = A7; Ev.Slash = HitPrefab("Slash"); Ev.Blast = HitPrefab("Kick");
                Ev.DefaultTransform = Go("Release", Anim.gameObject, new Vector3(0, 0, 1.5f)).transform;
                Fill(Ev);
            });
            var bar = Go("Bar", Go("EnemyBarUI"));
            bar.AddComponent<Slider>();
            bar.AddComponent<Animator>();
            Fill(bar.AddComponent<EnemyBar>());
            var enemy = Go("Enemy", null, new Vector3(0, 1, 3));
            enemy.tag = "Enemy";
            enemy.AddComponent<Rigidbody>().isKinematic = true;
            Box(enemy, new Vector3(1, 2, 1));
            Eh = enemy.AddComponent<EnemyHealth>();
            enemy.AddComponent<HitChecker>().Health = Eh;
            Host.Run(0.2f);
        }

        void Press(string button)
        {
            Pad.SetButton(button, true);
            Host.Step();
            Pad.SetButton(button, false);
        }

        [Fact]
        public void MeleeCombo_SlashHitsTheEnemyWithHitLagAndShake_ThenTheComboEnds()
        {
            Arena();
            Press("AttackLight");
            Assert.Equal(7, Am.Action);
            Assert.True(Anim.GetBool("Start_Attack"));
            Ev.AT_CreateSlash(1);
            Host.Step();
            Assert.Equal(90f, Eh.HP, 3);
            Assert.Equal(5f, PlayerHealthAndStats.Energy, 3);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0.0585f, TimeControl.HitLagDuration, 4);
            Assert.InRange(HedgeCamera.Shakeforce, 0.13f, 0.2f);
            Assert.Same(Eh, EnemyBar.E_Script);
            Assert.Equal(new Vector3(0, 1, 3), GameObject.Find("HitFx(Clone)").transform.position);
            Host.Run(0.06f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(7, Am.Action);
            Host.Run(1.2f);
            Assert.Equal(0, Am.Action);
            Assert.Equal(90f, Eh.HP, 3);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ComboWindows_DefaultsBufferAfter15AndFireAt26_AnimationTimingsScaleThem_StuckTriggerEndsTheCombo()
        {
            Arena();
            Press("AttackLight");
            Host.Run(0.18f);
            Press("AttackLight");
            Host.Run(0.32f);
            Assert.False(Anim.GetBool("Next_Attack"));
            Assert.Equal(7, Am.Action);
            Host.Run(0.66f);
            Assert.Equal(7, Am.Action);
            Host.Step();
            Assert.Equal(0, Am.Action);

            Press("AttackLight");
            Host.Run(0.38f);
            Press("AttackLight");
            Host.Run(0.1f);
            Assert.False(Anim.GetBool("Next_Attack"));
            Host.Step();
            Assert.True(Anim.GetBool("Next_Attack"));
            Anim.ResetTrigger("Next_Attack");
            Ev.NAS_SetNumberMultiplier(0.5f);
            Host.Run(0.18f);
            Press("AttackLight");
            Host.Run(0.04f);
            Assert.False(Anim.GetBool("Next_Attack"));
            Host.Step();
            Assert.True(Anim.GetBool("Next_Attack"));
            Host.Run(0.18f);
            Assert.Equal(7, Am.Action);
            Host.Step();
            Assert.Equal(0, Am.Action);
        }

        [Fact]
        public void AttackEvents_SlashSizeDamageAndReleasePoint_KickBonus_Heal()
        {
            Arena();
            WaterControl.IsUnderWater = true;
            Ev.AT_SetDamage(20);
            Ev.AT_CreateSlash(3);
            var first = Ev.DefaultTransform.GetChild(0);
            Assert.Equal(2.6f, first.localScale.x, 4);
            Assert.Equal(20f, first.GetComponentInChildren<HitBoxInfo>().Damage);
            Ev.AT_CreateKick(0);
            Assert.Equal(11f, Ev.DefaultKickTransform.GetChild(0).GetComponentInChildren<HitBoxInfo>().Damage, 4);
            Ev.AT_ChangeReleasePos(Ev.RightLeg);
            Ev.AT_CreateSlash(1);
            Assert.Equal(1, Ev.RightLeg.childCount);
            Assert.Equal(10f, Ev.RightLeg.GetChild(0).GetComponentInChildren<HitBoxInfo>().Damage);
            PlayerHealthAndStats.PlayerHP = 50;
            Ev.Heal();
            Assert.Equal(75f, PlayerHealthAndStats.PlayerHP);
            Assert.Equal(0.2f, Time.timeScale);
        }

        [Fact]
        public void HitChecker_OneHitPerStep_LevelMultiplier_ForcedKnockbackLag_IdZeroHarmless_PitDrains()
        {
            Arena();
            PlayerHealthAndStats.AddEnergy(50);
            Host.Step();
            var at = Eh.transform.position;
            var hit = HitPrefab("Hit", 1, false);
            Object.Instantiate(hit, at, Quaternion.identity);
            Object.Instantiate(hit, at, Quaternion.identity);
            Host.Step();
            Assert.Equal(86.5f, Eh.HP, 3);
            Assert.Equal(55f, PlayerHealthAndStats.Energy, 3);
            Object.Instantiate(hit, at, Quaternion.identity).GetComponentInChildren<HitBoxInfo>().ForcedKnockback = true;
            Host.Step();
            Assert.Equal(73f, Eh.HP, 3);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0.0585f, TimeControl.HitLagDuration, 4);
            Host.Run(0.1f);
            Object.Instantiate(HitPrefab("Zero", 0, false), at, Quaternion.identity);
            Host.Step();
            Assert.Equal(73f, Eh.HP, 3);
            Assert.Equal(60f, PlayerHealthAndStats.Energy, 1);
            Eh.IgnoreDeathAnim = true;
            Box(Go("Pit", null, at), Vector3.one, true, "Pit");
            Host.Run(0.06f);
            Assert.Equal(-127f, Eh.HP, 3);
        }

        [Fact]
        public void HitFeel_LevelScalesLagAndShake_IgnoreFxKeepsTheLag_DoHitLagAndEnergyColor()
        {
            Arena();
            PlayerHealthAndStats.AddEnergy(100);
            Host.Step();
            HedgeCamera.Shakeforce = 0;
            Eh.IgnoreFX = true;
            Object.Instantiate(Ev.Slash, Eh.transform.position, Quaternion.identity);
            Host.Step();
            Assert.Equal(0.117f, TimeControl.HitLagDuration, 4);
            Assert.InRange(HedgeCamera.Shakeforce, 0.23f, 0.3f);
            Assert.Null(GameObject.Find("HitFx(Clone)"));
            Host.Run(0.2f);
            Go("Lag").AddComponent<DoHitLag>();
            Host.Step();
            Assert.Equal(0.0819f, TimeControl.HitLagDuration, 4);
            PlayerHealthAndStats.Energy = 50;
            Host.Run(0.2f);
            var spark = Go("Spark");
            var ps = spark.AddComponent<ParticleSystem>();
            var ec = spark.AddComponent<EnergyColor>();
            ec.Level01 = Color.red;
            Host.Step();
            Assert.Equal(Color.red, ps.main.startColor.color);
            Assert.False(ec.enabled);
        }

        [Fact]
        public void SuperMoves_DownDashInTheAir_JesterDashChargesWhileHeldAndLaunchesOnRelease()
        {
            Build(new Vector3(0, 10, 0), new Vector3(10, 5, 0));
            Pad.SetAxis("Special", 1);
            Host.Step();
            Press("Jump");
            Assert.Equal(8, Am.Action);
            Assert.Equal(-1, A8.AttackType);
            Host.Step();
            Assert.Equal(new Vector3(10, -75, 0), Ph.rigid.velocity);
            Assert.Equal(0.54f, HedgeCamera.Shakeforce, 3);
            Host.Run(0.04f);
            Assert.Equal(8, Am.Action);
            Host.Step();
            Assert.Equal(1, Am.Action);
            Host.Run(0.5f);
            Assert.True(Ph.Grounded);
            Assert.Equal(0, Am.Action);

            Pad.SetButton("JesterDash", true);
            Host.Step();
            Assert.Equal(-2, A8.AttackType);
            Host.Run(0.96f);
            Assert.Equal(8, Am.Action);
            Assert.Equal(0f, Ph.rigid.velocity.magnitude, 3);
            Pad.SetAxis("Special", 0);
            Host.Step();
            Assert.Equal(8, Am.Action);
            Host.Step();
            Assert.Equal(1, Am.Action);
            Assert.Equal(69f, Ph.rigid.velocity.magnitude, 2);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void DownDash_NotFromTheGround_JumpInstead()
        {
            Build(new Vector3(0, 1, 0));
            Pad.SetAxis("Special", 1);
            Host.Run(0.1f);
            Press("Jump");
            Assert.Equal(1, Am.Action);
            Assert.Equal(0, A8.AttackType);
        }

        [Theory]
        [InlineData(0, 100f, 8, 1, 0f)]
        [InlineData(0, 50f, 7, 0, 0f)]
        [InlineData(3, 50f, 8, 7, 500f)]
        public void ChargedSpecial_WarnsThenFiresOnRelease_LevelAndCharacterPickTheMove(int character, float energy, int action, int type, float speedBuff)
        {
            CharcterAnimatorChange.Character = character;
            ItenDropBuffsControl.SpeedCounter = 0;
            Build(new Vector3(0, 1, 0));
            PlayerHealthAndStats.AddEnergy(energy);
            Host.Run(0.1f);
            Pad.SetButton("LockOn", true);
            Host.Run(0.28f);
            Assert.Equal(0, A8.WarnSource.PlayCount);
            Host.Step();
            Assert.Equal(1, A8.WarnSource.PlayCount);
            Host.Run(1f);
            Assert.Equal(0, A8.FailSource.PlayCount);
            Host.Step();
            Assert.Equal(1, A8.FailSource.PlayCount);
            Pad.SetButton("LockOn", false);
            Host.Step();
            Assert.Equal(action, Am.Action);
            Assert.Equal(type, A8.AttackType);
            Assert.Equal(action == 7, Anim.GetBool("HoldBlast"));
            Assert.Equal(energy < 75 ? energy : 0f, PlayerHealthAndStats.Energy, 2);
            Host.Step();
            Assert.Equal(speedBuff, ItenDropBuffsControl.SpeedCounter);
        }

        GameObject Shot()
        {
            var shot = Go("Shot", null, new Vector3(50, 1, 0));
            Box(shot, Vector3.one, true);
            shot.AddComponent<HurtType>();
            return shot;
        }

        [Fact]
        public void Parry_PerfectWindowTakesTheHit_SlowsTimeAndGivesEnergy()
        {
            Build(new Vector3(0, 1, 0));
            var shot = Shot();
            Host.Run(0.2f);
            Press("Parry");
            Assert.True(A0.Parry && A0.ParryShield.isPlaying && A0.ParrySource.isPlaying);
            Assert.True(Anim.GetBool("Parry"));
            Host.Run(0.04f);
            shot.transform.position = P.transform.position;
            Host.Step();
            Assert.Equal(100f, PlayerHealthAndStats.PlayerHP);
            Assert.Equal(20f, PlayerHealthAndStats.Energy, 2);
            Assert.Equal(0.01f, Time.timeScale);
            Assert.True(Anim.GetBool("Perfect"));
            Assert.Same(A0.PerfectClip, A0.ReflectSource.clip);
            Assert.True(P.transform.Find("PerfectParryBreak(Clone)").gameObject.activeSelf);
            Assert.False(A0.Parry);
            Assert.Equal(0, Am.Action);
            Host.Run(0.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Host.Errors);
        }

        [Theory]
        [InlineData(DificultyLevel.Normal, 0.2f, 100f, 0.05f, 0)]
        [InlineData(DificultyLevel.Normal, 0.36f, 90f, 1f, 4)]
        [InlineData(DificultyLevel.Normal, 0.6f, 100f, 0.05f, 0)]
        [InlineData(DificultyLevel.Challange, 0.6f, 90f, 1f, 4)]
        public void Parry_NormalWindowThenMissed_HoldingRewindsToTheNormalWindowExceptOnChallange(DificultyLevel level, float hitAfter, float hp, float timeScale, int action)
        {
            Dificulty.Level = level;
            Build(new Vector3(0, 1, 0));
            var shot = Shot();
            Host.Run(0.2f);
            Pad.SetButton("Parry", true);
            Host.Step();
            if (hitAfter < 0.5f) Pad.SetButton("Parry", false);
            Host.Run(hitAfter - 0.02f);
            shot.transform.position = P.transform.position;
            Host.Step();
            Assert.Equal(hp, PlayerHealthAndStats.PlayerHP);
            Assert.Equal(timeScale, Time.timeScale);
            Assert.Equal(action, Am.Action);
        }

        LavaDamage Lava(Vector3 at, Vector3 size, bool trigger)
        {
            var go = Go("Lava", null, at);
            Box(go, size, trigger);
            var lava = go.AddComponent<LavaDamage>();
            Fill(lava);
            Go("Hiss", lava.LavaParticle.gameObject).AddComponent<AudioSource>();
            var set = go.AddComponent<SetLavaDamage>();
            set.LavaDmg = 0.1f; set.LavaDmgOnContact = 10;
            return lava;
        }

        [Fact]
        public void Hazards_LavaBurnsAndKnocksBack_DeathRestartsAtTheCheckpoint_BarsFollowHp()
        {
            Build(new Vector3(0, 1, 0));
            var ui = Make<HP_Bar>("HpBar", b =>
            {
                b.gameObject.AddComponent<Slider>();
                b.gameObject.AddComponent<Animator>();
                Fill(b);
                b.LerpingSpeed = b.SecondLerpingSpeed = b.ThirdLerpingSpeed = 50;
            }).gameObject;
            var glow = Make<HpBarGlow>("Glow", Fill);
            var check = Go("Check", null, new Vector3(0, 1, 0));
            Box(check, Vector3.one * 2, true);
            check.AddComponent<CheckPointData>().CheckPos = Go("CheckPos", check, new Vector3(0, 0, -5)).transform;
            Lava(new Vector3(0, 0.5f, 10), new Vector3(4, 1, 4), false);
            Host.Run(0.1f);
            Pad.SetAxis("LeftAnalogY", 1);
            for (int i = 0; i < 40 && Am.Action != 4; i++) Host.Step();
            Pad.SetAxis("LeftAnalogY", 0);
            Assert.Equal(4, Am.Action);
            Assert.InRange(PlayerHealthAndStats.PlayerHP, 89.7f, 90f);
            Assert.True(Ph.rigid.velocity.z < -10 && Ph.rigid.velocity.y > 10);
            Assert.True(Anim.GetBool("Hurt"));
            Host.Run(1f);
            Assert.Equal(0, Am.Action);
            Assert.Equal(PlayerHealthAndStats.PlayerHP, ui.GetComponent<Slider>().value, 1);
            Assert.Equal(PlayerHealthAndStats.PlayerHP, glow.HpIcon.GetFloat("HP"));

            PlayerHealthAndStats.PlayerHP = 5;
            Pad.SetAxis("LeftAnalogY", 1);
            for (int i = 0; i < 60 && !Hurt.isDead; i++) Host.Step();
            Pad.SetAxis("LeftAnalogY", 0);
            Assert.True(Hurt.isDead);
            Host.Run(2.4f);
            Assert.True(Anim.GetBool("Dead"));
            Assert.Equal(4, Am.Action);
            Host.Run(0.3f);
            Assert.False(Hurt.isDead);
            Assert.Equal(100f, PlayerHealthAndStats.PlayerHP);
            Assert.Equal(new Vector3(0, 1, -5), P.transform.position);
            Assert.Equal(0, Am.Action);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void EnergyLevels_AddEnergyCapsAt100_IconsGlowAndOverlay_HpClampedToMinusOneAndMax()
        {
            Build(new Vector3(0, 1, 0));
            PlayerHealthAndStats.AddEnergy(50);
            Host.Step();
            Assert.Equal(AttackLevel.L01, PlayerHealthAndStats.Level);
            Assert.Equal(2, PlayerHealthAndStats.AttackLevelNumber);
            Assert.True(Stats.Icon2X.activeSelf && !Stats.Icon3X.activeSelf);
            Assert.Equal(0f, Stats.OverEnergyImage.color.a);
            PlayerHealthAndStats.AddEnergy(60);
            Host.Step();
            Assert.Equal(100f, PlayerHealthAndStats.Energy, 2);
            Assert.Equal(3, PlayerHealthAndStats.AttackLevelNumber);
            Assert.True(Stats.Icon3X.activeSelf && !Stats.Icon2X.activeSelf);
            Assert.Equal(1f, Stats.GlowMat.GetFloat("_Glow"));
            Assert.Equal(0.2f, Stats.OverEnergyImage.color.a, 3);
            PlayerHealthAndStats.PlayerHP = 150;
            Host.Step();
            Assert.Equal(100f, PlayerHealthAndStats.PlayerHP);
            PlayerHealthAndStats.PlayerHP = -5;
            Host.Step();
            Assert.Equal(-1f, PlayerHealthAndStats.PlayerHP);
        }

        [Fact]
        public void LavaPool_HarmlessForCheckTimeSteps_ThenTheStageDamagePerStep_KillsAtZero()
        {
            Build(new Vector3(0, 1, 0));
            var lava = Lava(new Vector3(0, 1, 0), new Vector3(3, 3, 3), true);
            Host.Run(0.04f);
            Assert.Equal(100f, PlayerHealthAndStats.PlayerHP);
            Assert.True(lava.enabled);
            Host.Step();
            Assert.Equal(99.9f, PlayerHealthAndStats.PlayerHP, 3);
            Assert.False(lava.enabled);
            Assert.True(lava.LavaParticle.gameObject.activeSelf);
            Host.Run(0.2f);
            Assert.Equal(98.9f, PlayerHealthAndStats.PlayerHP, 3);
            PlayerHealthAndStats.PlayerHP = 0.05f;
            Host.Step();
            Assert.Equal(-1f, PlayerHealthAndStats.PlayerHP);
            Assert.True(Hurt.isDead);
        }

        [Fact]
        public void HitPlayerRay_BeamUnderThePlayerDrainsPerStep_DeathBoxAtZero()
        {
            Build(new Vector3(0, 1, 0));
            var ray = Make<HitPlayerRay>("Beam", Fill);
            ray.transform.position = new Vector3(5, -0.2f, 3);
            PlayerHealthAndStats.PlayerHP = 1;
            Host.Step();
            Assert.Equal(0.5f, PlayerHealthAndStats.PlayerHP, 3);
            Assert.False(ray.DeathBox.activeSelf);
            Assert.Equal(new Vector3(0, -0.2f, 0), ray.transform.position);
            Host.Step();
            Assert.Equal(0f, PlayerHealthAndStats.PlayerHP, 3);
            Assert.True(ray.DeathBox.activeSelf);
            Assert.Equal(P.transform.position, ray.HitParticle.transform.position);
        }
    }
}
