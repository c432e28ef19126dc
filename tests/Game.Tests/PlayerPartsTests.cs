/*
 * Exercises the player's surrounding systems on the same built scene: character switching through
 * power pickups and the d-pad, score, bits and buffs, and stage objects such as gravity platforms,
 * fans, trampolines, water, ice, 2D zones, planes and props. Switcher extends Build with the
 * attack events, CharcterAnimatorChange, FarkAnimatorReferences and PowerCollectingManager, all
 * wired while the player is inactive. Pickup drops a Power-tagged trigger on the player and steps
 * once, so the object's name decides what happens. Slot contents and the saved character live in
 * PlayerPrefs under keys ending in save slot 0, and the constructor clears the stage, score,
 * shield and power statics that PlayerScene leaves alone.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static ScoreManager;
using static CharcterAnimatorChange;
using static PlayerHealthAndStats;

namespace Game.Tests;
public class PlayerPartsTests : PlayerScene
{
    CharcterAnimatorChange Cac;
    PowerCollectingManager Pcm;
    FarkAnimatorReferences Fark;

    public PlayerPartsTests()
    {
        // These statics persist between tests and are not covered by the base constructor.
        StageTimer.StageTime = 0; StageScore.NoScore = false; LevelProgressControl.LevelOver = false;
        Monitors_Interactions.HasShield = false; ItenDropBuffsControl.ItenDropIndex = 0;
        PowerCollectingManager.Power_Right = PowerCollectingManager.Power_Down = PowerCollectingManager.Power_Left = 0;
    }

    /// <summary>
    /// Fill gives Skins, CharacterAvatar and the other arrays their eleven entries, so character
    /// indices up to 4 used below are in range.
    /// </summary>
    void Switcher()
    {
        Build(1, default, () =>
        {
            var ev = Anim.gameObject.AddComponent<AttackEvents>();
            ev.Action = Am; ev.Player = Ph; ev.Attack = A7;
            Fill(ev);
            Cac = Anim.gameObject.AddComponent<CharcterAnimatorChange>();
            Cac.Actions = Am;
            Fill(Cac);
            Fill(Fark = Anim.gameObject.AddComponent<FarkAnimatorReferences>());
            Pcm = P.AddComponent<PowerCollectingManager>();
            Pcm.Attacks = ev; Pcm.CharacterScript = Cac;
            Fill(Pcm);
        });
        Step(10);
    }

    /// <summary>
    /// The trigger is placed on the player so it overlaps at once. A consumed pickup reads false in
    /// the asserts, and one left in place reads true.
    /// </summary>
    GameObject Pickup(string name)
    {
        var g = Put<BoxCollider>(name, P.transform.position, Vector3.one, true, "Power").gameObject;
        Step();
        return g;
    }

    /// <summary>
    /// All three d-pad slots are filled (right 3, down 1, left 2) for save slot 0.
    /// </summary>
    static void Slots() { PlayerPrefs.SetInt("P_Right0", 3); PlayerPrefs.SetInt("P_Down0", 1); PlayerPrefs.SetInt("P_Left0", 2); }

    [Fact]
    public void PowerPickupsAndDpad_SwitchSkinAvatarLayers_SlotsSaved()
    {
        // The right slot reads 0 rather than the -1 default before any pickup, so a value is
        // already stored for it.
        Switcher();
        Assert.Equal(0, PlayerPrefs.GetInt("P_Right0", -1));
        // BLADE fills the right slot with 3, switches to character 3 and is consumed. Skin 3 moves
        // under Parent, skin 0 under SkinRep, avatar 3 goes on the animator and layer 6 reaches
        // weight 1.
        var blade = Pickup("BLADE");
        Assert.True(PlayerPrefs.GetInt("P_Right0") == 3 && Character == 3 && !blade);
        Assert.True(Cac.Skins[3].activeSelf && !Cac.Skins[0].activeSelf);
        Assert.Same(Cac.Parent, Cac.Skins[3].transform.parent);
        Assert.Same(Cac.SkinRep, Cac.Skins[0].transform.parent);
        Assert.Equal(3, Anim.GetInteger("Character"));
        Assert.Same(Cac.CharacterAvatar[3], Anim.avatar);
        Assert.Equal(1f, Anim.GetLayerWeight(6));
        Pickup("HAMMER");
        Assert.True(PlayerPrefs.GetInt("P_Down0") == 1 && Character == 1);
        // A second HAMMER pickup while character 1 already holds the down slot is left in place.
        Assert.True(Pickup("HAMMER"));
        Press("D_right"); Assert.Equal(3, Character);
        Assert.True(Pcm.Right.GetCurrentAnimatorStateInfo(0).IsName("DpadShow"));
        // Ten steps pass first because d-pad presses close together are ignored; D_up returns to
        // character 0 and its Fark animator.
        Step(10); Press("D_up"); Assert.Equal(0, Character);
        Assert.Same(Fark.Animators[0], Fark.GetAnimator());
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(1, 3, 4, 2)]
    [InlineData(0, 4, 3, 1)]
    public void FullSlots_CurrentCharactersSlotElseShift_SavedCharacterLoads(int character, int right, int down, int left)
    {
        // The character saved in PowerSave0 is loaded when the player wakes, and the key is reset
        // to 0.
        Slots(); PlayerPrefs.SetInt("PowerSave0", character); Switcher();
        Assert.True(Character == character && PlayerPrefs.GetInt("PowerSave0") == 0);
        // With all slots full, BIKE takes the current character's slot when it has one: 1 in down
        // gives 3, 4, 2. Otherwise 4 goes to the right slot and the others shift: 3, 1, 2 becomes
        // 4, 3, 1.
        Pickup("BIKE");
        Assert.Equal(new[] { right, down, left }, new[] { "P_Right0", "P_Down0", "P_Left0" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(4, Character);
    }

    [Fact]
    public void Dpad_IgnoredWithin016sAndWhileHurt_UnknownPickupStays()
    {
        // D_left arrives on the step right after D_down and is ignored, leaving character 1.
        Slots(); Switcher(); Press("D_down"); Press("D_left");
        Assert.Equal(1, Character);
        // After ten steps the timing gap has passed, but while hurt D_left is still ignored.
        Step(10); Hurt.GetHurt(0); Press("D_left");
        Assert.Equal(1, Character);
        Assert.True(Pickup("RING"));
    }

    [Fact]
    public void Bike_BoostOutAndBackTogglesBikeObjectsWithParticleAndSound()
    {
        // Bike objects start off so the switch to 4 visibly turns them all on.
        Switcher();
        foreach (var b in Cac.BikeObjects) b.SetActive(false);
        Cac.Switch(4); Step();
        var sound = Cac.BikeChangeParti.GetComponent<AudioSource>();
        Assert.True(Cac.BikeObjects.All(b => b.activeSelf) && Cac.BikeMiscObjects.All(b => b.activeSelf));
        Assert.True(Anim.GetLayerWeight(8) == 1 && Cac.BikeChangeParti.PlayCount == 1 && sound.PlayCount == 1);
        // With the boost amount at 0, one step turns the bike objects off again and replays the
        // change sound. The bike skin then sits 4 units above skin 0.
        Action00_Regular.Bike_BoostAmmount = 0; Step();
        Assert.DoesNotContain(Cac.BikeObjects, b => b.activeSelf);
        Assert.Equal(4f, Cac.Skins[4].transform.localPosition.y - Cac.Skins[0].transform.localPosition.y);
        Assert.Equal(2, sound.PlayCount);
    }

    /// <summary>
    /// Each score notice is a new child of ScoreAddPos, so the last child holds the latest text.
    /// </summary>
    static string Notice(ScoreManager sm) => sm.ScoreAddPos.GetChild(sm.ScoreAddPos.childCount - 1).GetComponent<Text>().text;

    static ScoreManager Score()
    {
        // ScoreAddedObject is a Text prefab for the notices, and LerpSpeed 50 lets the shown score
        // catch up within a step.
        var sm = Make<ScoreManager>("Score", m =>
        {
            var note = Go("Notice");
            note.AddComponent<Text>();
            m.ScoreAddedObject = Host.AsPrefab(note);
            Fill(m);
            m.LerpSpeed = 50;
        });
        Step();
        return sm;
    }

    [Fact]
    public void MonitorBubbles_RingBitsScoreChargeHpOnce_EnergyAndShield()
    {
        // The bits total starts at 100 in PlayerPrefs for save slot 0.
        PlayerPrefs.SetInt("Bits0", 100);
        Build();
        var sm = Score();
        var ring = Go("Ring");
        ring.AddComponent<AudioSource>();
        ring.AddComponent<RingGiverControl>();
        // The monitor overlaps the player's box: player z spans ±0.5 and the monitor spans 0.4 to
        // 1.4. On the first step it is destroyed and its explosion spawns at (0, 1, 0.9).
        var monitor = Put<MonitorData>("Monitor", V(0, 1, 0.9f), V(1, 2, 1), false);
        monitor.MonitorExplosion = Host.AsPrefab(ring);
        PlayerHP = 50; Step();
        var bubble = GameObject.Find("Ring(Clone)");
        Assert.True(!monitor && bubble.transform.position == V(0, 1, 0.9f));
        // After 52 steps the ring bubble has added 400 score and 40 bits (100 to 140, saved to
        // Bits0), 0.125 charge and one HP, taking 50 to 51.
        Step(52); Assert.Equal(400f, CurrentScore);
        Assert.Equal("+ 400 Bits Bubble! +40 Bits!", Notice(sm));
        Assert.Equal(140, PlayerPrefs.GetInt("Bits0"));
        // The ring bubble adds 0.125 to Charge.
        Assert.Equal(0.125f, Charge, 4);
        Assert.Equal(51f, PlayerHP);
        Step(100); Assert.True(!bubble && Bits == 140);
        // The energy bubble lasts 60 steps and is gone on the 61st, having raised energy to 60 and
        // score to 800.
        var energy = Go("EnergyBubble").AddComponent<EnergyGiverControl>();
        Step(60); Assert.True(energy);
        Step(); Assert.False(energy);
        Assert.Equal(60f, Energy, 2);
        Assert.Equal(800f, CurrentScore);
        Go("ShieldBubble").AddComponent<ShieldGiverControl>().gameObject.AddComponent<AudioSource>();
        Step(52); Assert.True(Monitors_Interactions.HasShield);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Buffs_CountersDriveIconsMetersAmounts_AttackBuffDamage_DropsRotate()
    {
        // The buffs object gets the player body and a filled UI; SetBuffs(true, true, false) turns
        // on speed and attack but not defence.
        Build();
        var buffs = Make<ItenDropBuffsControl>("Buffs", b => { Fill(b); b.Player = Ph; });
        // Two steps later the speed meter is at 0.998, which is 1 - 2/1000.
        Step(); ItenDropBuffsControl.SetBuffs(true, true, false); Step(2);
        Assert.Equal(0.998f, buffs.SpeedMetter.fillAmount, 4);
        Assert.Equal(1.5f, ItenDropBuffsControl.SpeedAmmGlobal);
        Assert.True(buffs.SpeedIcon.activeSelf && buffs.AttackIcon.activeSelf && !buffs.DeffenseIcon.activeSelf);
        Assert.Equal(11f, AttackEvents.GetDamageToDeal(10, 1), 3);
        // The speed icon is still shown after step 999 and gone after step 1000, when
        // SpeedAmmGlobal returns to 1. The attack meter is half drained at that point.
        Step(997); Assert.True(buffs.SpeedIcon.activeSelf);
        Step(); Assert.True(!buffs.SpeedIcon.activeSelf && ItenDropBuffsControl.SpeedAmmGlobal == 1);
        Assert.Equal(0.5f, buffs.AttackMetter.fillAmount, 3);
        // Twelve draws walk DropList in order and wrap, so with eleven entries the twelfth equals
        // the first.
        var drops = Enumerable.Range(0, 12).Select(i => ItenDropBuffsControl.GetDropIten());
        Assert.Equal(buffs.DropList.Append(buffs.DropList[0]), drops);
    }

    [Fact]
    public void Score_ChargeAndLevelMultiply_Decay_Penalties_Clamps_BitsCounter()
    {
        Build();
        var sm = Score();
        sm.ScoreGradient.colorKeys = new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.red, 1) };
        // Fifty energy is attack level 2 before any score is added.
        AddEnergy(50); Step();
        AddStageScore(100); Step();
        Assert.True(sm.ScoreText.text == "000,000,400" && Notice(sm) == "+ 400  ");
        // The multiplier text reports 3X for the score multiplier and 2X for the attack level, and
        // the animator's Multi float follows the 3.
        AddMultiplier(2); Step();
        Assert.Equal("SCORE MULTIPLIER: 3X+ ATTACK: 2X", sm.ScoreMultiDetailText.text);
        Assert.Equal(3f, sm.ScoreTextAnim.GetFloat("Multi"));
        // The second 100 stage points add 800, for a total of 1200.
        AddStageScore(100); Step();
        Assert.True(CurrentScore == 1200 && Notice(sm) == "+ 800  ");
        Step(125); Assert.InRange(Charge, 0.9f, 1.1f);
        // The bar's green channel follows 1 - Charge / 20, so it goes from 1 at zero charge to 0
        // at the cap of 20.
        Assert.Equal(1 - Charge / 20, sm.MultiplierBar.color.g, 2);
        // At StageTime 500 the penalty text is still empty after one step. After 50 more it reads
        // TIME PENALTY! and 5 points are gone.
        StageTimer.StageTime = 500;
        Step(); Assert.Equal("", sm.PenaltyText.text);
        Step(50); Assert.Equal("TIME PENALTY!", sm.PenaltyText.text);
        Assert.Equal(1195f, CurrentScore, 0);
        StageTimer.StageTime = 601; Step(50);
        Assert.Equal(1165f, CurrentScore, 0);
        // Charge is capped at 20 and the score at 1e9, which uses the gradient's top key, red.
        AddMultiplier(100); CurrentScore = 2e9f; Step();
        Assert.True(Charge == 20 && CurrentScore == 1e9f && sm.ScoreText.color == Color.red);
        CurrentScore = -5; Step();
        Assert.Equal(0f, CurrentScore);
        Bits = 1234;
        // The counter shows Bits as a padded grouped number and saves it to Bits0 when created.
        var bits = Make<BitsCounter>("Bits", b => b.gameObject.AddComponent<Text>());
        Assert.True(bits.GetComponent<Text>().text == "000,001,234 - BITS" && PlayerPrefs.GetInt("Bits0") == 1234);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GravityPlatform_PullsInThenTurnsStageOnce_ProbesRenderOnce_RearmsAfter35s(bool probeFirst)
    {
        Build();
        // The probe is created before or after the platform depending on the row, and both orders
        // end with three renders.
        ReflectionProbe Probe() => Make<BakeRealTimeProbe>("Probe", b => b.gameObject.AddComponent<ReflectionProbe>()).GetComponent<ReflectionProbe>();
        var probe = probeFirst ? Probe() : null;
        var stage = Go("Stage");
        var plat = Go("Gravity", stage, V(0, 1, 0));
        Box(plat, Vector3.one * 2, true);
        var gp = plat.AddComponent<GravityPlatform>();
        gp.Rot = stage.AddComponent<StageRotation>(); gp.Player = Ph; gp.PosToLerp = Go("Spot", stage, V(0, 1, 10)).transform;
        Fill(gp);
        // Sources[0] plays when the player enters; two steps later the player is pulled to z 3.6
        // toward Spot at z 10 with velocity held at zero.
        probe ??= Probe();
        Step(); Assert.Equal(1, gp.Sources[0].PlayCount);
        Step(2); Assert.Equal(3.6f, P.transform.position.z, 3);
        Assert.Equal(Vector3.zero, Ph.rigid.velocity);
        // Sources[1] plays on the 52nd step, when the stage has turned 180 degrees on z while the
        // platform still sits at (0, 1, 0).
        Step(49); Assert.Equal(0, gp.Sources[1].PlayCount);
        Step(); Assert.Equal(1, gp.Sources[1].PlayCount);
        Assert.Equal(180f, stage.transform.eulerAngles.z, 2);
        Assert.Equal(V(0, 1, 0), plat.transform.position);
        P.transform.position = V(0, 1, 0);
        // Re-entering right away does not replay the entry sound.
        Step(); Assert.Equal(1, gp.Sources[0].PlayCount);
        // After 175 steps away (3.5 s) the platform re-arms, and the next entry plays Sources[0]
        // again.
        P.transform.position = V(0, 1, 10); Step(175); P.transform.position = V(0, 1, 0); Step();
        Assert.Equal(2, gp.Sources[0].PlayCount);
        Assert.Equal(3, probe.RenderCount);
    }

    [Theory]
    [InlineData(-5f, 200f)]
    [InlineData(30f, 100f)]
    [InlineData(60f, 0f)]
    public void Fan_HardBelowMin_LessBelowMax_NothingAbove(float vy, float added)
    {
        // The player starts inside a 6-unit fan trigger centred on it. vy - 4.8 is the expected
        // speed with no push; the rows check a push of 200 below zero, 100 at 30 and none at 60.
        Build(20, V(0, vy, 0));
        Put<Fan>("Fan", V(0, 20, 0), Vector3.one * 6);
        Step(3); Assert.Equal(vy - 4.8f + added, Ph.rigid.velocity.y, 3);
    }

    [Fact]
    public void Trampoline_PushAway_MoveOutOfTheWayOnlyWhileHurt()
    {
        // Velocity (20, -5, 10) onto the trampoline becomes (21, 110, 10.5): the horizontal part
        // is scaled by 1.05 and the vertical part set to 110.
        Build(5, V(20, -5, 10));
        var tramp = Put<Trampoline>("Trampoline", V(0, 4.5f, 0), Vector3.one * 2);
        var sound = tramp.gameObject.AddComponent<AudioSource>();
        var anim = tramp.gameObject.AddComponent<Animator>();
        // The bounce keeps action 0 and gives back the double jump.
        Step(); Assert.Equal(V(21, 110, 10.5f), Ph.rigid.velocity);
        Assert.True(anim.GetBool("Hit") && sound.isPlaying && Am.Action == 0);
        Assert.True(A1.DoubleJumpAvailable && A0.DoubleJumpEnabledAction0);
        Object.Destroy(tramp.gameObject);
        // The player stands at (3, 1, 4) facing +x inside a 10-unit push zone centred at (0, 1,
        // 0).
        P.transform.position = V(3, 1, 4); Ph.rigid.velocity = Vector3.zero; P.transform.rotation = Quaternion.Euler(0, 90, 0);
        Put<PushPlayerAway>("Push", V(0, 1, 0), Vector3.one * 10);
        Step(2); Assert.Equal(V(9, 1, 12), P.transform.position);
        P.transform.rotation = Quaternion.identity;
        // The player is now facing forward again. Inside the mover zone without being hurt, x
        // stays 9.
        Put<MovePlayerOutOfTheWay>("Mover", V(9, 1, 12), Vector3.one * 4);
        Step(2); Assert.Equal(9f, P.transform.position.x, 3);
        // Once hurt, the same zone moves the player to x 10 in one step.
        Hurt.GetHurt(0); P.transform.position = V(9, 1, 12); Ph.rigid.velocity = Vector3.zero;
        Step(); Assert.Equal(10f, P.transform.position.x, 3);
    }

    [Fact]
    public void Water_SlowsOnEntry_FloatsInside_BoostsOnExit()
    {
        // WaterControl is added inside the callback so its collider and particles are wired before
        // the player wakes.
        Build(10, V(14, 0, 0), () =>
        {
            var w = P.AddComponent<WaterControl>();
            w.MainCollider = P.GetComponent<BoxCollider>();
            Fill(w);
        });
        var water = Put<BoxCollider>("Water", V(0, 10, 0), Vector3.one * 50, true, "Water").gameObject;
        // Two steps into the 50-unit water, the flag is set and horizontal speed has dropped from
        // 14 to 10.
        Step(2); Assert.True(WaterControl.IsUnderWater);
        Assert.Equal(10f, Ph.rigid.velocity.x, 3);
        var vy = Ph.rigid.velocity.y;
        // Inside the water each step lowers vertical speed by 1.5.
        Step(); Assert.Equal(vy - 1.5f, Ph.rigid.velocity.y, 3);
        water.SetActive(false);
        Step(3); Assert.False(WaterControl.IsUnderWater);
        Assert.Equal(12f, Ph.rigid.velocity.x, 3);
    }

    [Fact]
    public void TwoDeePullsToItsPlane_IceKeepsSliding_ConveyorBeltSpeed()
    {
        // The 2D zone is centred on the player, so the pull starts on the first step.
        Build();
        var td = Put<TwoDeeZone>("TwoDee", P.transform.position, Vector3.one * 4);
        // With only MagnetZ set, two steps move the player from z 0 to -0.1 toward the plane at z
        // -10.
        td.MagnetZ = true; td.Player = P.transform; td.pos = Go("Plane", null, V(0, 0, -10)).transform;
        Step(2); Assert.Equal(-0.1f, P.transform.position.z, 4);
        Object.Destroy(td.gameObject);
        var ice = Put<Ice>("Ice", V(25, -0.5f, 0), V(40, 1, 10), false);
        ice.Player = Ph; ice.Inp = Inp;
        // Strafe onto the ice for 20 steps, then let go and wait 30 steps until the rigidbody
        // velocity reads zero.
        Pad.SetAxis("LeftAnalogX", 1); Step(20); Pad.SetAxis("LeftAnalogX", 0); Step(30);
        Assert.Equal(Vector3.zero, Ph.rigid.velocity);
        // The ice still slides the player: the first measured step moves it 0.2–0.4 on x, and each
        // later step moves 0.99 of the one before.
        var x = P.transform.position.x;
        Step();
        var dx = P.transform.position.x - x;
        Assert.InRange(dx, 0.2f, 0.4f);
        Step(); Assert.Equal(dx * 0.99f, P.transform.position.x - x - dx, 4);
        P.transform.rotation = Quaternion.Euler(0, 90, 0); // turned, the slide stays along world x
        x = P.transform.position.x; Step(); Assert.Equal(dx * 0.99f * 0.99f, P.transform.position.x - x, 4);
        P.transform.rotation = Quaternion.identity;
        // The belt material gets the _YMovespeed value read back after one step.
        var belt = Make<ConveyorBelt>("Belt", b => { b.Belt = Go("Mesh").AddComponent<MeshRenderer>(); b.Belt.materials = new[] { new Material((Shader)null) }; });
        Step(); Assert.Equal(-2f, belt.Belt.materials[0].GetFloat("_YMovespeed"));
    }

    [Fact]
    public void Jet_PlaneTrigger_PropBouncesOnce_WorldObjectEffects_StageRotationTest()
    {
        Build();
        var route = Go("Route");
        // The route runs through z 100 and z 200 at height 50.
        Go("W0", route, V(0, 50, 100));
        Go("W1", route, V(0, 50, 200));
        var jet = Make<JetPlane>("Jet", j => { j.WaypointsParent = route.transform; j.ReferencePos = Go("Ref", j.gameObject).transform; });
        jet.transform.position = V(0, 50, 0);
        // After 37 steps the jet is heading for waypoint 1; 50 steps later it has wrapped back to
        // index 0 at z 174.
        Step(37); Assert.Equal(1, jet.waypointPos);
        Step(50); Assert.True(jet.waypointPos == 0 && jet.transform.position.z == 174);

        var root = Go("PlaneRoot", null, V(30, 1, 0));
        var pt = Box(Go("Trigger", root), Vector3.one * 2, true).gameObject.AddComponent<PlaneTrigger>();
        pt.enabled = false; pt.DestroyTime = 1; pt.PlaneObject = Go("Plane");
        pt.PlaneObject.SetActive(false);
        // The plane trigger starts disabled with its plane hidden; the player entering shows the
        // plane and enables it.
        P.transform.position = root.transform.position;
        Step(); Assert.True(pt.PlaneObject.activeSelf && pt.enabled);
        // DestroyTime 1 is 50 steps, after which the whole root is destroyed.
        Step(50); Assert.False(root);

        var io = Put<InteractableObject>("Prop", V(-20, 1, 0), Vector3.one);
        io.Rigid = io.gameObject.AddComponent<Rigidbody>(); io.Force = 5; io.UpForce = 3;
        io.gameObject.AddComponent<AudioSource>().enabled = false; io.Particle = io.gameObject.AddComponent<ParticleSystem>();
        Step();
        // The prop waits one step before the slash box is placed so it overlaps the prop from
        // (-20, -16) on x.
        var hit = Put<BoxCollider>("Slash", V(-18, 1, 0), V(4, 1, 1), true, "HitBox").transform;
        // The hit launches the prop along x at 10 and upward between 2.5 and 3, adds a
        // TimedObjectDestructor and turns its collider solid.
        Step(2); Assert.Equal(10f, io.Rigid.velocity.x, 3);
        Assert.InRange(io.Rigid.velocity.y, 2.5f, 3f);
        Assert.True(io.GetComponent<UnityStandardAssets.Utility.TimedObjectDestructor>() && !io.GetComponent<BoxCollider>().isTrigger);
        // The box is moved away and back; the second contact replays the particle but leaves
        // velocity at 10.
        hit.position = V(-40, 1, 0); Step(); hit.position = io.transform.position; Step();
        Assert.True(io.Rigid.velocity.x == 10 && io.Particle.PlayCount == 2);

        // Fill gives the crate eleven particles and sources, and one overlap with the player plays
        // each exactly once.
        var woi = Make<WorldObjectInteraction>("Crate", Fill);
        Box(woi.gameObject, Vector3.one, true);
        woi.transform.position = P.transform.position;
        Step(); Assert.True(woi.Particles.All(x => x.PlayCount == 1) && woi.Sources.All(x => x.PlayCount == 1));

        var spin = Make<StageRotationTest>("Spin", t => { t.rotspeed = 10; t.PlayerPos = P.transform; });
        // With rotspeed 10, fifty steps leave the spinner at 255 degrees on z.
        Step(50); Assert.Equal(255f, spin.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void LandingSoundPerTouchdown_SkinFollows_GlowFades_HomingTarget()
    {
        Build(3, default, () =>
        {
            // SetPosition places the skin one unit below the player, and SkinPosition follows the
            // player body.
            var sp = Anim.gameObject.AddComponent<SetPosition>();
            sp.Target = P.transform; sp.Offset = -1;
            Anim.gameObject.AddComponent<SkinPosition>().Player = Ph;
        });
        // The landing source plays once per touchdown: once when the player falls from 3 to the
        // floor, and again after a jump.
        var land = Make<LandingSound>("Land", l => { l.Player = Ph; l.gameObject.AddComponent<AudioSource>(); }).GetComponent<AudioSource>();
        var fx = Make<SkinEffects>("SkinFx", Fill);
        var target = Go("Target", null, V(0, 1, 15)).AddComponent<HomingTargetInfo>();
        Go("Far", null, V(0, 1, 40)).AddComponent<HomingTargetInfo>();
        Make<ParryParticleControl>("ParryFx", c => c.gameObject.AddComponent<ParticleSystem>());
        // Of the two homing targets, the one 15 units ahead is chosen over the one at 40, and its
        // Distance reads 15.
        Step(20); Assert.True(Ph.Grounded && land.PlayCount == 1);
        Assert.Equal(P.transform.position - Vector3.up, Anim.transform.position);
        Assert.Same(target.gameObject, HomingAttackControl.TargetObject);
        Assert.Equal(15f, target.Distance, 2);
        Press("Jump"); Step(50); Assert.Equal(2, land.PlayCount);
        // The dash tints the skin effect at white × intensity 2. The red channel starts between
        // 1.5 and 2, drops on the next step, and the last mesh's emission matches it.
        A6.DashColor = Color.white; A6.ColorIntensity = 2; Pad.SetAxis("Dash", 1); Step();
        var c0 = SkinEffects.EffectColor;
        Step(); Assert.True(SkinEffects.EffectColor.r < c0.r && c0.r < 2f && c0.r > 1.5f);
        Assert.Equal(SkinEffects.EffectColor, fx.Meshes.Last().material.GetColor("_EmissionColor"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DisableMainInput_OffAndBackUnlessAlreadyOff_DebugText_PlayerSkin()
    {
        Build();
        var lockGo = Go("Lock");
        lockGo.SetActive(false);
        lockGo.AddComponent<DisableMainInput>().Inp = Inp;
        var dbg = Make<DebugText>("Debug", d => { d.text = d.gameObject.AddComponent<TextMesh>(); d.Inp = Inp; d.Player = Ph; d.Action = Am; });
        // The debug text starts with the move input, then the local input (1, 0, 0) for a full
        // right stick.
        Pad.SetAxis("LeftAnalogX", 1); Step(50);
        Assert.StartsWith("INP(MOVE): " + Ph.MoveInput + "\nINP(LOCAL): (1.0, 0.0, 0.0)\n", dbg.text.text);
        // For three steps the raw input is zero and the camera is locked; on the fourth both are
        // restored.
        Inp.LockInputForAWhile(3, true); Step(3);
        Assert.True(Ph.RawInput == Vector3.zero && A8.Cam.Locked);
        Step(); Assert.True(Ph.RawInput != Vector3.zero && !A8.Cam.Locked);
        // Activating the lock object disables input and zeroes MoveInput, and deactivating it
        // enables input again.
        lockGo.SetActive(true);
        Assert.True(!Inp.enabled && Ph.MoveInput == Vector3.zero);
        lockGo.SetActive(false);
        Assert.True(Inp.enabled);
        // When input was already off before the lock object activated, deactivating it leaves
        // input off.
        Inp.enabled = false; lockGo.SetActive(true); lockGo.SetActive(false);
        Assert.False(Inp.enabled);
        // The statue skin uses a gravity-free body and a fast turn rate, so one step fully aligns
        // it with its velocity.
        var skin = Make<PlayerSkin>("Statue", k => { k.CharacterAnimator = Go("Rig", k.gameObject).AddComponent<Animator>(); k.skinRotationSpeed = 1000; k.gameObject.AddComponent<Rigidbody>().useGravity = false; });
        // Velocity (3, 0, 4) gives GroundSpeed 5 and a facing of (0.6, 0, 0.8), and the Action
        // value 7 is reset to 0.
        skin.GetComponent<Rigidbody>().velocity = V(3, 0, 4);
        skin.CharacterAnimator.SetInteger("Action", 7); Step();
        Assert.True(skin.CharacterAnimator.GetInteger("Action") == 0 && skin.CharacterAnimator.GetFloat("GroundSpeed") == 5);
        Assert.True((V(0.6f, 0, 0.8f) - skin.CharacterAnimator.transform.forward).magnitude < 1e-4f);
        // At zero velocity the statue keeps its last facing.
        skin.GetComponent<Rigidbody>().velocity = Vector3.zero; Step();
        Assert.True((V(0.6f, 0, 0.8f) - skin.CharacterAnimator.transform.forward).magnitude < 1e-4f);
    }

    [Fact]
    public void SwitchFromBlade_ClearsBladeLayer()
    {
        Switcher();
        foreach (var c in new[] { 0, 1, 2, 4 })
        {
            // Each switch to blade sets layer 6 to 1, and switching to any other character clears
            // it.
            Cac.Switch(3); Step(); Assert.Equal(1f, Anim.GetLayerWeight(6));
            Cac.Switch(c); Step(); Assert.Equal(0f, Anim.GetLayerWeight(6));
        }
    }

    [Fact]
    public void TwoDee_SeveralAxesAtFullForce_LockPlayerAndEnemy()
    {
        Build();
        var td = Put<TwoDeeZone>("TwoDee", P.transform.position, Vector3.one * 4);
        // With both axes magnetised at Force 1, two steps place the player exactly on the plane's
        // x 1 and z -1, and an Enemy-tagged body in the zone is moved to (1, 1, -1).
        td.MagnetX = td.MagnetZ = true; td.Force = 1; td.Player = P.transform; td.pos = Go("Plane", null, V(1, 0, -1)).transform;
        var enemy = Go("Enemy", null, V(-1, 1, 1));
        Box(Go("Body", enemy), Vector3.one, false, "Enemy");
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        Step(2);
        Assert.Equal((1f, -1f), (P.transform.position.x, P.transform.position.z));
        Assert.Equal(V(1, 1, -1), enemy.transform.position);
    }

    [Fact]
    public void Water_FastWhollyUnderWater_Bubbles()
    {
        Build(10, V(40, 0, 0), () =>
        {
            var w = P.AddComponent<WaterControl>();
            w.MainCollider = P.GetComponent<BoxCollider>();
            Fill(w);
        });
        Put<BoxCollider>("Water", V(0, 10, 0), Vector3.one * 50, true, "Water");
        // Entering the water at speed 40 emits bubbles from the first bubble particle within three
        // steps.
        Step(3); Assert.True(P.GetComponent<WaterControl>().WaterBubblesPlayerParticle[0].EmittedCount > 0);
    }

    [Fact]
    public void SkinEffects_FadeOncePerFrameWhateverTheMeshCount()
    {
        var fx = Make<SkinEffects>("SkinFx", Fill);
        // One step with Speed 10 takes the red channel from 1 to 0.8, applied once across all
        // eleven filled meshes, which all show the same colour.
        Step(); SkinEffects.EffectColor = Color.white; SkinEffects.Speed = 10; Step();
        Assert.Equal(0.8f, SkinEffects.EffectColor.r, 4);
        Assert.DoesNotContain(fx.Meshes, m => m.material.GetColor("_EmissionColor") != SkinEffects.EffectColor);
    }
}
