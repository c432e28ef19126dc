using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class PlayerPartsTests : PlayerScene
    {
        CharcterAnimatorChange Cac;
        PowerCollectingManager Pcm;
        FarkAnimatorReferences Fark;

        public PlayerPartsTests()
        {
            StageTimer.StageTime = 0; StageScore.NoScore = false; LevelProgressControl.LevelOver = false;
            Monitors_Interactions.HasShield = false; ItenDropBuffsControl.ItenDropIndex = 0;
        }

        static string Notice(ScoreManager sm) => sm.ScoreAddPos.GetChild(sm.ScoreAddPos.childCount - 1).GetComponent<Text>().text;

        static ScoreManager Score()
        {
            return Make<ScoreManager>("Score", m =>
            {
                var note = Go("Notice");
                note.AddComponent<Text>();
                m.ScoreAddedObject = Host.AsPrefab(note);
                Fill(m);
                m.LerpSpeed = 50;
            });
        }

        void Switcher()
        {
            Build(new Vector3(0, 1, 0), default, () =>
            {
                var ev = Anim.gameObject.AddComponent<AttackEvents>();
                ev.Action = Am; ev.Player = Ph; ev.Attack = A7;
                Fill(ev);
                Cac = Anim.gameObject.AddComponent<CharcterAnimatorChange>();
                Cac.Actions = Am;
                Fill(Cac);
                Fark = Anim.gameObject.AddComponent<FarkAnimatorReferences>();
                Fill(Fark);
                Pcm = P.AddComponent<PowerCollectingManager>();
                Pcm.Attacks = ev; Pcm.CharacterScript = Cac;
                Fill(Pcm);
            });
            Host.Run(0.2f);
        }

        GameObject Pickup(string name)
        {
            var g = Go(name, null, P.transform.position);
            Box(g, Vector3.one, true, "Power");
            Host.Step();
            return g;
        }

        void Press(string button)
        {
            Pad.SetButton(button, true);
            Host.Step();
            Pad.SetButton(button, false);
        }

        [Fact]
        public void PowerPickupsAndDpad_SwitchCharacterSkinAvatarAndLayers_SlotsSaved()
        {
            Switcher();
            Assert.Equal(0, PlayerPrefs.GetInt("P_Right0", -1));
            var blade = Pickup("BLADE");
            Assert.Equal(3, PlayerPrefs.GetInt("P_Right0"));
            Assert.Equal(3, CharcterAnimatorChange.Character);
            Assert.True(Cac.Skins[3].activeSelf && !Cac.Skins[0].activeSelf);
            Assert.Same(Cac.Parent, Cac.Skins[3].transform.parent);
            Assert.Same(Cac.SkinRep, Cac.Skins[0].transform.parent);
            Assert.Equal(3, Anim.GetInteger("Character"));
            Assert.Same(Cac.CharacterAvatar[3], Anim.avatar);
            Assert.Equal(1f, Anim.GetLayerWeight(6));
            Assert.False(blade);
            Pickup("HAMMER");
            Assert.Equal(1, PlayerPrefs.GetInt("P_Down0"));
            Assert.Equal(1, CharcterAnimatorChange.Character);
            Assert.True(Pickup("HAMMER"));
            Press("D_right");
            Assert.Equal(3, CharcterAnimatorChange.Character);
            Assert.True(Pcm.Right.GetCurrentAnimatorStateInfo(0).IsName("DpadShow"));
            Host.Run(0.2f);
            Press("D_up");
            Assert.Equal(0, CharcterAnimatorChange.Character);
            Assert.Same(Fark.Animators[0], Fark.GetAnimator());
            Assert.Empty(Host.Errors);
        }

        [Theory]
        [InlineData(1, 3, 4, 2)]
        [InlineData(0, 4, 3, 1)]
        public void FullSlots_NewPowerTakesTheCurrentCharactersSlotElseShiftsIn_SavedCharacterLoadsOnce(int character, int right, int down, int left)
        {
            PlayerPrefs.SetInt("P_Right0", 3); PlayerPrefs.SetInt("P_Down0", 1); PlayerPrefs.SetInt("P_Left0", 2);
            PlayerPrefs.SetInt("PowerSave0", character);
            Switcher();
            Assert.Equal(character, CharcterAnimatorChange.Character);
            Assert.Equal(0, PlayerPrefs.GetInt("PowerSave0"));
            Pickup("BIKE");
            Assert.Equal(new[] { right, down, left }, new[] { PlayerPrefs.GetInt("P_Right0"), PlayerPrefs.GetInt("P_Down0"), PlayerPrefs.GetInt("P_Left0") });
            Assert.Equal(4, CharcterAnimatorChange.Character);
        }

        [Fact]
        public void Dpad_IgnoredWithin016sOfASwitchAndWhileHurt_UnknownPickupStays()
        {
            PlayerPrefs.SetInt("P_Right0", 3); PlayerPrefs.SetInt("P_Down0", 1); PlayerPrefs.SetInt("P_Left0", 2);
            Switcher();
            Press("D_down");
            Assert.Equal(1, CharcterAnimatorChange.Character);
            Press("D_left");
            Assert.Equal(1, CharcterAnimatorChange.Character);
            Host.Run(0.2f);
            Hurt.GetHurt(0);
            Press("D_left");
            Assert.Equal(1, CharcterAnimatorChange.Character);
            Assert.True(Pickup("RING"));
        }

        [Fact]
        public void Bike_BoostRunningOutAndBackTogglesTheBikeObjectsWithParticleAndSound()
        {
            Switcher();
            foreach (var b in Cac.BikeObjects) b.SetActive(false);
            Cac.Switch(4);
            Host.Step();
            var sound = Cac.BikeChangeParti.GetComponent<AudioSource>();
            Assert.True(Cac.BikeObjects.All(b => b.activeSelf) && Cac.BikeMiscObjects.All(b => b.activeSelf));
            Assert.Equal(1f, Anim.GetLayerWeight(8));
            Assert.Equal(1, Cac.BikeChangeParti.PlayCount);
            Assert.Equal(1, sound.PlayCount);
            Action00_Regular.Bike_BoostAmmount = 0;
            Host.Step();
            Assert.DoesNotContain(Cac.BikeObjects, b => b.activeSelf);
            Assert.Equal(new Vector3(0, 4, 0), Cac.Skins[4].transform.localPosition - Cac.Skins[0].transform.localPosition);
            Assert.Equal(2, sound.PlayCount);
        }

        [Fact]
        public void MonitorBubbles_RingGivesBitsScoreChargeAndHpOnce_EnergyAndShieldBubbles()
        {
            PlayerPrefs.SetInt("Bits0", 100);
            Build(new Vector3(0, 1, 0));
            var sm = Score();
            Host.Step();
            var ring = Go("Ring");
            ring.AddComponent<AudioSource>();
            ring.AddComponent<RingGiverControl>();
            var monitor = Go("Monitor", null, new Vector3(0, 1, 0.9f));
            Box(monitor, new Vector3(1, 2, 1));
            monitor.AddComponent<MonitorData>().MonitorExplosion = Host.AsPrefab(ring);
            PlayerHealthAndStats.PlayerHP = 50;
            Host.Step();
            Assert.False(monitor);
            var bubble = GameObject.Find("Ring(Clone)");
            Assert.Equal(new Vector3(0, 1, 0.9f), bubble.transform.position);
            Host.Run(1.04f);
            Assert.Equal(400f, ScoreManager.CurrentScore);
            Assert.Equal("+ 400 Bits Bubble! +40 Bits!", Notice(sm));
            Assert.Equal(140, PlayerPrefs.GetInt("Bits0"));
            Assert.Equal(0.125f, ScoreManager.Charge, 4);
            Assert.Equal(51f, PlayerHealthAndStats.PlayerHP);
            Assert.Equal(1, bubble.GetComponent<AudioSource>().PlayCount);
            Host.Run(2f);
            Assert.False(bubble);
            Assert.Equal(140, ScoreManager.Bits);
            var energy = Go("EnergyBubble").AddComponent<EnergyGiverControl>();
            Host.Run(1.2f);
            Assert.True(energy);
            Host.Step();
            Assert.False(energy);
            Assert.Equal(60f, PlayerHealthAndStats.Energy, 2);
            Assert.Equal(800f, ScoreManager.CurrentScore);
            Go("ShieldBubble").AddComponent<ShieldGiverControl>().gameObject.AddComponent<AudioSource>();
            Host.Run(1.04f);
            Assert.True(Monitors_Interactions.HasShield);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void Buffs_CountersDriveIconsMetersAndAmounts_AttackBuffScalesDamage_DropsRotate()
        {
            Build(new Vector3(0, 1, 0));
            var buffs = Make<ItenDropBuffsControl>("Buffs", b => { Fill(b); b.Player = Ph; });
            Host.Step();
            ItenDropBuffsControl.SetBuffs(true, true, false);
            Host.Run(0.04f);
            Assert.Equal(0.998f, buffs.SpeedMetter.fillAmount, 4);
            Assert.Equal(1.5f, ItenDropBuffsControl.SpeedAmmGlobal);
            Assert.True(buffs.SpeedIcon.activeSelf && buffs.AttackIcon.activeSelf && !buffs.DeffenseIcon.activeSelf);
            Assert.Equal(11f, AttackEvents.GetDamageToDeal(10, 1), 3);
            Host.Run(19.94f);
            Assert.True(buffs.SpeedIcon.activeSelf);
            Host.Step();
            Assert.False(buffs.SpeedIcon.activeSelf);
            Assert.Equal(1f, ItenDropBuffsControl.SpeedAmmGlobal);
            Assert.Equal(0.5f, buffs.AttackMetter.fillAmount, 3);
            var drops = Enumerable.Range(0, 12).Select(i => ItenDropBuffsControl.GetDropIten()).ToArray();
            Assert.Equal(buffs.DropList.Append(buffs.DropList[0]), drops);
        }

        [Fact]
        public void Score_ChargeAndAttackLevelMultiply_NoticeAndDetail_ChargeDecays_TimePenalty_BitsCounter()
        {
            Build(new Vector3(0, 1, 0));
            var sm = Score();
            PlayerHealthAndStats.AddEnergy(50);
            Host.Step();
            ScoreManager.AddStageScore(100);
            Host.Step();
            Assert.Equal("000,000,400", sm.ScoreText.text);
            Assert.Equal("+ 400  ", Notice(sm));
            ScoreManager.AddMultiplier(2);
            Host.Step();
            Assert.Equal("SCORE MULTIPLIER: 3X+ ATTACK: 2X", sm.ScoreMultiDetailText.text);
            Assert.Equal(3f, sm.ScoreTextAnim.GetFloat("Multi"));
            ScoreManager.AddStageScore(100);
            Host.Step();
            Assert.Equal(1200f, ScoreManager.CurrentScore);
            Assert.Equal("+ 800  ", Notice(sm));
            Host.Run(2.5f);
            Assert.InRange(ScoreManager.Charge, 0.9f, 1.1f);
            StageTimer.StageTime = 500;
            Host.Step();
            Assert.Equal("", sm.PenaltyText.text);
            Host.Run(1f);
            Assert.Equal("TIME PENALTY!", sm.PenaltyText.text);
            Assert.Equal(1195f, ScoreManager.CurrentScore, 0);
            ScoreManager.Bits = 1234;
            var bits = Make<BitsCounter>("Bits", b => b.gameObject.AddComponent<Text>());
            Assert.Equal("000,001,234 - BITS", bits.GetComponent<Text>().text);
            Assert.Equal(1234, PlayerPrefs.GetInt("Bits0"));
        }

        [Fact]
        public void Score_ChargeAndScoreClamped_LongPenalty_NoScoreZeroes()
        {
            Build(new Vector3(0, 1, 0));
            Score();
            Host.Step();
            ScoreManager.AddMultiplier(100);
            ScoreManager.CurrentScore = 2e9f;
            Host.Step();
            Assert.Equal(20f, ScoreManager.Charge);
            Assert.Equal(1e9f, ScoreManager.CurrentScore);
            ScoreManager.CurrentScore = 100;
            StageTimer.StageTime = 601;
            Host.Run(1f);
            Assert.Equal(70f, ScoreManager.CurrentScore, 0);
            ScoreManager.CurrentScore = -5;
            Host.Step();
            Assert.Equal(0f, ScoreManager.CurrentScore);
            StageScore.NoScore = true;
            ScoreManager.AddStageScore(100);
            Host.Step();
            Assert.Equal(0f, ScoreManager.CurrentScore);
        }

        [Fact]
        public void GravityPlatform_PullsThePlayerInThenTurnsTheStageOnce_RearmsAfter35s()
        {
            Build(new Vector3(0, 1, 0));
            var stage = Go("Stage");
            var rot = stage.AddComponent<StageRotation>();
            var plat = Go("Gravity", stage, new Vector3(0, 1, 0));
            Box(plat, Vector3.one * 2, true);
            var gp = plat.AddComponent<GravityPlatform>();
            gp.Rot = rot; gp.Player = Ph; gp.PosToLerp = Go("Spot", stage, new Vector3(0, 1, 10)).transform;
            Fill(gp);
            Host.Step();
            Assert.Equal(1, gp.Sources[0].PlayCount);
            Host.Run(0.04f);
            Assert.Equal(3.6f, P.transform.position.z, 3);
            Assert.Equal(Vector3.zero, Ph.rigid.velocity);
            Host.Run(0.98f);
            Assert.Equal(0, gp.Sources[1].PlayCount);
            Assert.Equal(10f, P.transform.position.z, 2);
            Host.Step();
            Assert.Equal(1, gp.Sources[1].PlayCount);
            Assert.Equal(180f, stage.transform.eulerAngles.z, 2);
            Assert.Equal(new Vector3(0, 1, 0), plat.transform.position);
            P.transform.position = new Vector3(0, 1, 0);
            Host.Step();
            Assert.Equal(1, gp.Sources[0].PlayCount);
            P.transform.position = new Vector3(0, 1, 10);
            Host.Run(3.5f);
            P.transform.position = new Vector3(0, 1, 0);
            Host.Step();
            Assert.Equal(2, gp.Sources[0].PlayCount);
            Assert.Equal(1, gp.Sources[1].PlayCount);
        }

        [Theory]
        [InlineData(-5f, 200f)]
        [InlineData(30f, 100f)]
        [InlineData(60f, 0f)]
        public void Fan_PushesHardBelowMinSpeed_LessBelowMax_NothingAbove(float vy, float added)
        {
            Build(new Vector3(0, 20, 0), new Vector3(0, vy, 0));
            Box(Go("Fan", null, new Vector3(0, 20, 0)), Vector3.one * 6, true).gameObject.AddComponent<Fan>();
            Host.Run(0.06f);
            Assert.Equal(vy - 4.8f + added, Ph.rigid.velocity.y, 3);
        }

        [Fact]
        public void Trampoline_Push_MoveOutOfTheWayOnlyWhileHurt()
        {
            Build(new Vector3(0, 5, 0), new Vector3(20, -5, 10));
            var tramp = Go("Trampoline", null, new Vector3(0, 4.5f, 0));
            Box(tramp, Vector3.one * 2, true);
            tramp.AddComponent<Animator>();
            tramp.AddComponent<AudioSource>();
            tramp.AddComponent<Trampoline>();
            Host.Step();
            Assert.Equal(new Vector3(21, 110, 10.5f), Ph.rigid.velocity);
            Assert.True(tramp.GetComponent<Animator>().GetBool("Hit") && tramp.GetComponent<AudioSource>().isPlaying);
            Assert.True(A1.DoubleJumpAvailable && A0.DoubleJumpEnabledAction0);
            Assert.Equal(0, Am.Action);
            Object.Destroy(tramp);
            P.transform.position = new Vector3(3, 1, 4);
            Ph.rigid.velocity = Vector3.zero;
            Box(Go("Push", null, new Vector3(0, 1, 0)), Vector3.one * 10, true).gameObject.AddComponent<PushPlayerAway>();
            Host.Run(0.04f);
            Assert.Equal(new Vector3(9, 1, 12), P.transform.position);
            var move = Go("Mover", null, new Vector3(9, 1, 12));
            Box(move, Vector3.one * 4, true);
            move.AddComponent<MovePlayerOutOfTheWay>();
            Host.Run(0.04f);
            Assert.Equal(9f, P.transform.position.x, 3);
            Hurt.GetHurt(0);
            P.transform.position = new Vector3(9, 1, 12);
            Ph.rigid.velocity = Vector3.zero;
            Host.Step();
            Assert.Equal(10f, P.transform.position.x, 3);
        }

        [Fact]
        public void Water_SlowsOnEntryFloatsInsideAndBoostsOnExit()
        {
            Build(new Vector3(0, 10, 0), new Vector3(14, 0, 0), () =>
            {
                var w = P.AddComponent<WaterControl>();
                w.MainCollider = P.GetComponent<BoxCollider>();
                Fill(w);
            });
            var water = Go("Water", null, new Vector3(0, 10, 0));
            Box(water, Vector3.one * 50, true, "Water");
            Host.Run(0.04f);
            Assert.True(WaterControl.IsUnderWater);
            Assert.Equal(10f, Ph.rigid.velocity.x, 3);
            var vy = Ph.rigid.velocity.y;
            Host.Step();
            Assert.Equal(vy - 1.5f, Ph.rigid.velocity.y, 3);
            water.SetActive(false);
            Host.Run(0.06f);
            Assert.False(WaterControl.IsUnderWater);
            Assert.Equal(12f, Ph.rigid.velocity.x, 3);
        }

        [Fact]
        public void Ice_KeepsSlidingAfterStopping_TwoDeePullsTowardItsPlane_ConveyorSetsBeltSpeed()
        {
            Build(new Vector3(0, 1, 0));
            var ice = Go("Ice", null, new Vector3(25, -0.5f, 0));
            Box(ice, new Vector3(40, 1, 10));
            var ic = ice.AddComponent<Ice>();
            ic.Player = Ph; ic.Inp = Inp;
            var zone = Go("TwoDee", null, P.transform.position);
            Box(zone, Vector3.one * 4, true);
            var td = zone.AddComponent<TwoDeeZone>();
            td.MagnetZ = true; td.Player = P.transform; td.pos = Go("Plane", null, new Vector3(0, 0, -10)).transform;
            var z = P.transform.position.z;
            Host.Run(0.04f);
            Assert.Equal(z + (-10 - z) * 0.01f, P.transform.position.z, 4);
            Object.Destroy(zone);
            Pad.SetAxis("LeftAnalogX", 1);
            Host.Run(0.4f);
            Pad.SetAxis("LeftAnalogX", 0);
            Host.Run(0.6f);
            Assert.Equal(Vector3.zero, Ph.rigid.velocity);
            var x = P.transform.position.x;
            Host.Step();
            var dx = P.transform.position.x - x;
            Assert.InRange(dx, 0.2f, 0.4f);
            Host.Step();
            Assert.Equal(dx * 0.99f, P.transform.position.x - x - dx, 4);
            var belt = Make<ConveyorBelt>("Belt", b => { b.Belt = Go("Mesh").AddComponent<MeshRenderer>(); b.Belt.materials = new[] { new Material((Shader)null) }; });
            Host.Step();
            Assert.Equal(-2f, belt.Belt.materials[0].GetFloat("_YMovespeed"));
        }

        [Fact]
        public void JetFollowsWaypointsAndWraps_PlaneTriggerOnce_PropBouncesOnce_WorldObjectPlaysEffects_StageRotationTestSpeedsUp()
        {
            Build(new Vector3(0, 1, 0));
            var route = Go("Route");
            Go("W0", route, new Vector3(0, 50, 100));
            Go("W1", route, new Vector3(0, 50, 200));
            var jet = Make<JetPlane>("Jet", j => { j.WaypointsParent = route.transform; j.ReferencePos = Go("Ref", j.gameObject).transform; });
            jet.transform.position = new Vector3(0, 50, 0);
            Host.Run(0.74f);
            Assert.Equal(1, jet.waypointPos);
            Assert.Null(jet.ReferencePos.parent);
            Host.Run(1f);
            Assert.Equal(0, jet.waypointPos);
            Assert.Equal(174f, jet.transform.position.z, 2);

            var root = Go("PlaneRoot", null, new Vector3(30, 1, 0));
            var pt = Box(Go("Trigger", root), Vector3.one * 2, true).gameObject.AddComponent<PlaneTrigger>();
            pt.enabled = false; pt.DestroyTime = 1; pt.PlaneObject = Go("Plane");
            pt.PlaneObject.SetActive(false);
            Host.Step();
            Assert.False(pt.PlaneObject.activeSelf);
            P.transform.position = root.transform.position;
            Host.Step();
            Assert.True(pt.PlaneObject.activeSelf && pt.enabled);
            Host.Run(1f);
            Assert.False(root);

            var prop = Go("Prop", null, new Vector3(-20, 1, 0));
            var body = prop.AddComponent<Rigidbody>();
            Box(prop, Vector3.one, true);
            prop.AddComponent<AudioSource>().enabled = false;
            var io = prop.AddComponent<InteractableObject>();
            io.Rigid = body; io.Force = 5; io.UpForce = 3; io.Particle = prop.AddComponent<ParticleSystem>();
            Host.Step();
            var hit = Box(Go("Slash", null, new Vector3(-18, 1, 0)), new Vector3(4, 1, 1), true, "HitBox");
            Host.Run(0.04f);
            Assert.Equal(10f, body.velocity.x, 3);
            Assert.InRange(body.velocity.y, 2.5f, 3f);
            Assert.True(prop.GetComponent<AudioSource>().enabled && prop.GetComponent<UnityStandardAssets.Utility.TimedObjectDestructor>());
            Assert.False(prop.GetComponent<BoxCollider>().isTrigger);
            hit.transform.position = new Vector3(-40, 1, 0);
            Host.Step();
            hit.transform.position = prop.transform.position;
            Host.Step();
            Assert.Equal(10f, body.velocity.x, 3);
            Assert.Equal(2, io.Particle.PlayCount);

            var woi = Make<WorldObjectInteraction>("Crate", Fill);
            Box(woi.gameObject, Vector3.one, true);
            woi.transform.position = P.transform.position;
            Host.Step();
            Assert.True(woi.Particles.All(x => x.PlayCount == 1) && woi.Sources.All(x => x.PlayCount == 1));

            var spin = Make<StageRotationTest>("Spin", t => { t.rotspeed = 10; t.PlayerPos = P.transform; });
            Host.Run(1f);
            Assert.Equal(255f, spin.transform.eulerAngles.z, 1);
        }

        [Fact]
        public void SkinAndFeedback_LandingSoundOncePerTouchdown_SkinFollows_GlowFades_HomingTargetPicked()
        {
            Build(new Vector3(0, 3, 0), default, () =>
            {
                Anim.gameObject.AddComponent<SetPosition>().Target = P.transform;
                Anim.gameObject.GetComponent<SetPosition>().Offset = -1;
                Anim.gameObject.AddComponent<SkinPosition>().Player = Ph;
            });
            var land = Make<LandingSound>("Land", l => { l.Player = Ph; l.gameObject.AddComponent<AudioSource>(); });
            var fx = Make<SkinEffects>("SkinFx", Fill);
            var target = Go("Target", null, new Vector3(0, 1, 15));
            target.AddComponent<HomingTargetInfo>();
            Go("Far", null, new Vector3(0, 1, 40)).AddComponent<HomingTargetInfo>();
            Make<ParryParticleControl>("ParryFx", c => c.gameObject.AddComponent<ParticleSystem>());
            Host.Run(0.4f);
            Assert.True(Ph.Grounded);
            Assert.Equal(1, land.GetComponent<AudioSource>().PlayCount);
            Assert.Equal(P.transform.position - Vector3.up, Anim.transform.position);
            Assert.Same(target, HomingAttackControl.TargetObject);
            Assert.Equal(15f, target.GetComponent<HomingTargetInfo>().Distance, 2);
            Press("Jump");
            Host.Run(1f);
            Assert.Equal(2, land.GetComponent<AudioSource>().PlayCount);
            A6.DashColor = Color.white; A6.ColorIntensity = 2;
            Pad.SetAxis("Dash", 1);
            Host.Step();
            var c0 = SkinEffects.EffectColor;
            Host.Step();
            Assert.True(SkinEffects.EffectColor.r < c0.r && c0.r < 2f && c0.r > 1.5f);
            Assert.Equal(SkinEffects.EffectColor, fx.Meshes.Last().material.GetColor("_EmissionColor"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void DisableMainInput_TurnsInputOffAndBackUnlessAlreadyOff_DebugTextShowsInput_PlayerSkinFacesVelocity()
        {
            Build(new Vector3(0, 1, 0));
            var lockGo = Go("Lock");
            lockGo.SetActive(false);
            lockGo.AddComponent<DisableMainInput>().Inp = Inp;
            var dbg = Make<DebugText>("Debug", d => { d.text = d.gameObject.AddComponent<TextMesh>(); d.Inp = Inp; d.Player = Ph; d.Action = Am; });
            Pad.SetAxis("LeftAnalogX", 1);
            Host.Run(1f);
            Assert.StartsWith("INP(MOVE): " + Ph.MoveInput + "\nINP(LOCAL): (1.0, 0.0, 0.0)\n", dbg.text.text);
            lockGo.SetActive(true);
            Assert.False(Inp.enabled);
            Assert.Equal(Vector3.zero, Ph.MoveInput);
            lockGo.SetActive(false);
            Assert.True(Inp.enabled);
            Inp.enabled = false;
            lockGo.SetActive(true);
            lockGo.SetActive(false);
            Assert.False(Inp.enabled);
            var skin = Make<PlayerSkin>("Statue", k => { k.CharacterAnimator = Go("Rig", k.gameObject).AddComponent<Animator>(); k.skinRotationSpeed = 1000; k.gameObject.AddComponent<Rigidbody>().useGravity = false; });
            skin.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 4);
            skin.CharacterAnimator.SetInteger("Action", 7);
            Host.Step();
            Assert.Equal(0, skin.CharacterAnimator.GetInteger("Action"));
            Assert.Equal(5f, skin.CharacterAnimator.GetFloat("GroundSpeed"), 3);
            Assert.True((new Vector3(0.6f, 0, 0.8f) - skin.CharacterAnimator.transform.forward).magnitude < 1e-4f);
        }
    }
}
