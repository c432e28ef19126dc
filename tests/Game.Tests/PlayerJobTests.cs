/*
 * Drives the player through scripted pad input one fixed step at a time and checks the resulting
 * actions, velocities, timers, sounds and static game state. PlayerScene builds every scene in
 * code. Build lays a floor, a tagged main camera, a TimeControl and an inactive player, adds and
 * wires the player's components, lets Fill populate the remaining public references with generated
 * children, and only then activates the player. Tests set axes and buttons on the static Pad,
 * advance with Step or Press, and read shared statics such as Energy, PlayerHP, Character and
 * Time.timeScale directly. The constructor resets those statics, so a test does not inherit values
 * left by an earlier one.
 */
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static CharcterAnimatorChange;
using static PlayerHealthAndStats;

namespace Game.Tests;
/// <summary>A stage as the scenes wire it: a floor, the main camera with HedgeCamera, TimeControl and the player. One Step is one 0.02 s physics step.</summary>
public abstract class PlayerScene : HostTest
{
    /// <summary>
    /// Floor is kept so a test can switch it off to make the player walk off a ledge; P is the
    /// player root.
    /// </summary>
    protected GameObject Floor, P;
    protected PlayerBhysics Ph; protected PlayerBinput Inp; protected ActionManager Am; protected Animator Anim;
    protected Action00_Regular A0; protected Action01_Jump A1; protected Action06_Dash A6; protected Action07_Attack A7;
    protected Action08_SuperMoves A8; protected HurtControl Hurt; protected PlayerHealthAndStats Stats;
    /// <summary>
    /// Every input goes to Rewired player 0. An axis or button set here keeps its value across
    /// steps until the test changes it.
    /// </summary>
    protected static Rewired.Player Pad => Rewired.ReInput.players.GetPlayer(0);
    protected static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    protected PlayerScene()
    {
        // With 0.02 s per step, step counts in the tests are fixed durations: Step(50) is one
        // second and Step(175) is 3.5 s.
        Host.FrameTime = 0.02f;
        // These are static fields shared by every test in the process. Resetting them keeps a
        // switched character, a water flag or a homing target from one test out of the next.
        Character = 0; SaveSlot.Slot = 0; Tour.InTour = false; WaterControl.IsUnderWater = false;
        Dificulty.Level = DificultyLevel.Normal; Dificulty.AttackMultiplier = Dificulty.EnergyGainMultiplier = 1f;
        ItenDropBuffsControl.AttackAmmGlobal = 1f; HomingAttackControl.TargetObject = null;
    }

    protected static void Step(int n = 1) { for (int i = 0; i < n; i++) Host.Step(); }
    /// <summary>
    /// The button is down for exactly one step and released afterwards, so the code under test sees
    /// a single-frame press.
    /// </summary>
    protected static void Press(string button) { Pad.SetButton(button, true); Host.Step(); Pad.SetButton(button, false); }

    protected static GameObject Go(string name, GameObject parent = null, Vector3 at = default)
    {
        var g = new GameObject(name);
        // A null parent leaves the object at the scene root, so at is then a world position. With
        // a parent, worldPositionStays is false, so at is relative to that parent.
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

    /// <summary>A box (a trigger unless said otherwise) at a world point, with T on it.</summary>
    protected static T Put<T>(string name, Vector3 at, Vector3 size, bool trigger = true, string tag = null) where T : Component
    {
        var g = Go(name, null, at);
        Box(g, size, trigger, tag);
        // The existing component is returned when T is already present, for example the collider
        // Box just added for Put<BoxCollider>, so no second copy is added.
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    /// <summary>
    /// These are the types Part builds as a new child object. Other types not handled by its
    /// earlier value and asset cases make Part return null, and Fill then skips the field.
    /// </summary>
    static readonly Type[] Parts = { typeof(GameObject), typeof(Transform), typeof(ParticleSystem), typeof(AudioSource), typeof(Image), typeof(Text), typeof(Slider), typeof(Animator), typeof(MeshRenderer), typeof(SkinnedMeshRenderer) };

    /// <summary>Wires each unset effect field (objects, particles, sources, points, UI; arrays of 11) with a child, as a prefab holds them.</summary>
    protected static void Fill(Component c)
    {
        // Only null fields are filled, so anything wired before Fill keeps its value. bool[]
        // fields are the exception: even when already set, they are replaced with an array of
        // eleven trues.
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null || f.FieldType == typeof(bool[])))
        {
            var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // This first Part call only tests whether the type is supported. For object types it
            // also adds a child named after the field, and the value actually stored comes from
            // the next call.
            if (Part(t, c.gameObject, f.Name) == null) continue;
            if (!f.FieldType.IsArray) { f.SetValue(c, Part(t, c.gameObject, f.Name)); continue; }
            // Arrays always get 11 elements, with children named after the field plus the index.
            // Index lookups in the tests, such as Skins[4] or a 12-long cycle over DropList, rely
            // on that length.
            var a = Array.CreateInstance(t, 11);
            for (int i = 0; i < 11; i++) a.SetValue(Part(t, c.gameObject, f.Name + i), i);
            f.SetValue(c, a);
        }
    }

    static object Part(Type t, GameObject parent, string name)
    {
        // Only array elements reach this case, because a plain float or bool field is never null.
        // float[] fields end up as eleven 1s and bool[] fields as eleven trues.
        if (t == typeof(float) || t == typeof(bool)) return Convert.ChangeType(1, t);
        if (t == typeof(AnimationCurve)) return AnimationCurve.Constant(0, 1, 1);
        if (t == typeof(Material)) return new Material((Shader)null);
        // The second argument lets Activator use a non-public parameterless constructor.
        if (t == typeof(Gradient) || t == typeof(Sprite) || t == typeof(Avatar) || t == typeof(AudioClip)) return Activator.CreateInstance(t, true);
        if (!Parts.Contains(t) && t != typeof(RectTransform)) return null;
        var g = Go(name, parent);
        // Every generated child carries both an AudioSource and a ParticleSystem. A GameObject
        // field later asked for either component therefore finds one, as the bike test does with
        // BikeChangeParti.
        g.AddComponent<AudioSource>();
        var ps = g.AddComponent<ParticleSystem>();
        if (t == typeof(RectTransform)) return g.AddComponent<Image>().rectTransform;
        // Other listed component types are looked up before being added, so an AudioSource field
        // reuses the source added above instead of adding a second one.
        return t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : t == typeof(ParticleSystem) ? ps : (object)(g.GetComponent(t) ?? g.AddComponent(t));
    }

    /// <summary>The floor, camera, time control and the player at (0, y, 0); extra wiring runs before the player wakes.</summary>
    protected void Build(float y = 1, Vector3 velocity = default, Action extra = null)
    {
        // The 4000×1×4000 solid box has its top face at y = 0. A player built at y = 1 with its
        // 2-unit-tall box spans y 0 to 2 and starts resting on it.
        Floor = Put<BoxCollider>("Floor", V(0, -0.5f, 0), V(4000, 1, 4000), false).gameObject;
        var cam = Go("Camera", null, V(0, y + 4, -12));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        Go("Time").AddComponent<TimeControl>();
        P = Go("Player", null, V(0, y, 0));
        // The player stays inactive while components are added, so none of their Awake, OnEnable
        // or Start methods run before the fields below and the extra callback are wired.
        // SetActive(true) at the end wakes them with the final setup.
        P.SetActive(false);
        Box(P, V(1, 2, 1), false, "Player");
        P.AddComponent<Rigidbody>().velocity = velocity;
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
        // The dash tests depend on these: a held pull ends after 30 dashing steps, and a pull let
        // go right after it starts ends ten steps later.
        A6.DashDuration = 30; A6.DashPower = 80; A6.DashReleaseTime = 10;
        A7 = P.AddComponent<Action07_Attack>();
        A7.Player = Ph; A7.Actions = Am; A7.CharacterAnimator = Anim; A7.Inp = Inp;
        A8 = P.AddComponent<Action08_SuperMoves>();
        A8.Actions = Am; A8.Cam = cam.AddComponent<HedgeCamera>();
        A8.Hurt = Hurt = P.AddComponent<HurtControl>();
        Stats = P.AddComponent<PlayerHealthAndStats>();
        Stats.energyOnHit = 5; Stats.energyOnKill = 10; Stats.energyOnPerfect = 20; Stats.energyOnNormal = 10; Stats.energyLossOnHit = 5;
        // Only these components are passed through Fill; the others keep their own defaults.
        foreach (Component c in new Component[] { A0, A0.sounds, A0.FX, A6, A7, A8, Stats }) Fill(c);
        // The callback runs while the player is still inactive, so components it adds to the
        // player or its skin also wake with everything in place.
        extra?.Invoke();
        P.SetActive(true);
    }
}

public class PlayerJobTests : PlayerScene
{
    [Fact]
    public void GroundAction_RunJumpDoubleJumpSkidDash()
    {
        // 75 steps (1.5 s) of full forward stick is long enough for the ground speed to reach the
        // exact 60 asserted below.
        Build(); Pad.SetAxis("LeftAnalogY", 1); Step(75);
        Assert.True(Ph.Grounded);
        Assert.Equal(60f, Ph.rigid.velocity.z, 3);
        // Jump is held down rather than pressed, so the release and fresh press that follow are
        // what trigger the double jump.
        Pad.SetButton("Jump", true); Step();
        Assert.True(Am.Action == 1 && A1.enabled && !A0.enabled);
        Assert.Equal(30f, Ph.rigid.velocity.y, 3);
        // After one step with Jump released, the next Press counts as a new press. The air jump
        // sets vertical speed to 28, against 30 for the ground jump, and uses up
        // DoubleJumpAvailable.
        Step(10); Pad.SetButton("Jump", false); Step(); Press("Jump");
        Assert.False(A1.DoubleJumpAvailable);
        Assert.Equal(28f, Ph.rigid.velocity.y, 3);
        Step(100); Assert.True(Am.Action == 0 && Ph.Grounded && A0.enabled);
        // Reversing the stick at running speed starts a skid. The skid sound plays exactly once
        // and speed has fallen from 60 into 40–52 after ten steps.
        Pad.SetAxis("LeftAnalogY", -1); Step(10);
        Assert.True(A0.sounds.Skidding.PlayCount == 1 && Anim.GetBool("Skid"));
        Assert.InRange(Ph.rigid.velocity.z, 40f, 52f);
        // The dash starts on the first step the Dash axis reads 1, and the camera shake is set to
        // 0.24 at the same time.
        Pad.SetAxis("Dash", 1); Step();
        Assert.Equal(6, Am.Action);
        Assert.Equal(0.24f, HedgeCamera.Shakeforce, 3);
        Assert.True(A6.DashParticle.isPlaying && A6.DashSource.isPlaying);
        // 1 + 29 steps into the dash the speed sits just under DashPower 80; the next step ends it
        // and returns to action 0.
        Step(29); Assert.Equal(6, Am.Action);
        Assert.InRange(Ph.rigid.velocity.magnitude, 78f, 80.001f);
        Step(); Assert.Equal(0, Am.Action);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(5, 30f, 0f)]
    [InlineData(15, 28f, 10f)]
    public void LedgeJump_InLewayFullJump_LaterAirJump(int fallSteps, float upSpeed, float counter)
    {
        // The floor is switched off after five settling steps. A jump five steps into the fall
        // still gets the full 30 with Counter 0, while fifteen steps in it gets the air value 28
        // with Counter 10.
        Build(); Step(5); Floor.SetActive(false); Step(fallSteps); Press("Jump");
        Assert.Equal(1, Am.Action);
        Assert.Equal(upSpeed, Ph.rigid.velocity.y, 3);
        Assert.Equal(counter, A1.Counter, 3);
    }

    [Fact]
    public void Dash_OnePerPull_EndsAtDurationOrReleaseTime()
    {
        // The axis stays at 1 throughout. After the dash ends at 30 steps, 25 more steps with the
        // pull still held never start a second dash.
        Build(); Step(5); Pad.SetAxis("Dash", 1);
        Step(); Assert.Equal(6, Am.Action);
        Step(30); Assert.Equal(0, Am.Action);
        Step(25); Assert.Equal(0, Am.Action);
        // The axis returns to 0 and is pulled again for one step only. Letting go right away
        // shortens the dash to ten steps.
        Pad.SetAxis("Dash", 0); Step(); Pad.SetAxis("Dash", 1); Step(); Pad.SetAxis("Dash", 0);
        Step(9); Assert.Equal(6, Am.Action);
        Step(); Assert.Equal(0, Am.Action);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 7)]
    public void RunningLightAttack_OnlySomeCharacters(int character, int action)
    {
        // Character is set after Build, so the value is read when the attack input arrives.
        // Character 0 stays in action 0 and sets the RA flag, while character 1 enters action 7.
        Build(); Character = character;
        Pad.SetAxis("LeftAnalogY", 1); Step(50); Press("AttackLight"); Step();
        Assert.Equal(action, Am.Action);
        Assert.Equal(action == 0, Anim.GetBool("RA"));
    }

    AttackEvents Ev;
    EnemyHealth Eh;

    /// <summary>
    /// The hit box sits on a child named Box, below a root that carries an AudioSource. With fx,
    /// the HitFX HitLag 0.05 and ShakeAmm 0.2 are the base values from which the lag and shake
    /// assertions are derived.
    /// </summary>
    static GameObject HitPrefab(string name, int id = 1, bool fx = true)
    {
        var root = Go(name);
        root.AddComponent<AudioSource>();
        var box = Go("Box", root);
        Box(box, V(3, 2, 3), true, "HitBox");
        box.AddComponent<HitBoxInfo>().ID = id;
        if (fx)
        {
            var f = box.AddComponent<HitFX>();
            f.FX = Host.AsPrefab(Go("HitFx"));
            f.HitLag = 0.05f; f.ShakeAmm = 0.2f; f.LevelThreeLagIncreacE = 2;
        }
        return Host.AsPrefab(root);
    }

    /// <summary>The player with the attack animation events on its skin, facing an enemy with its hit checker, and the enemy bar.</summary>
    void Arena()
    {
        // AttackEvents goes on the skin inside the extra callback, so its references are in place
        // before the player activates.
        Build(1, default, () =>
        {
            Ev = Anim.gameObject.AddComponent<AttackEvents>();
            Ev.Action = Am; Ev.Player = Ph; Ev.Attack = A7; Ev.Slash = HitPrefab("Slash"); Ev.Blast = HitPrefab("Kick");
            // Slashes are released 1.5 units ahead of the skin, a point the AttackEvents test
            // reads children from.
            Ev.DefaultTransform = Go("Release", Anim.gameObject, V(0, 0, 1.5f)).transform;
            Fill(Ev);
        });
        var bar = Go("Bar", Go("EnemyBarUI"));
        bar.AddComponent<Slider>();
        bar.AddComponent<Animator>();
        Fill(bar.AddComponent<EnemyBar>());
        // The enemy stands solid and tagged 3 units ahead at (0, 1, 3), within reach of the 3×2×3
        // slash box released in front of the player.
        Eh = Put<EnemyHealth>("Enemy", V(0, 1, 3), V(1, 2, 1), false, "Enemy");
        Eh.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        Eh.gameObject.AddComponent<HitChecker>().Health = Eh;
        // Ten steps let the player settle on the floor before each test acts.
        Step(10);
    }

    [Fact]
    public void MeleeCombo_SlashHitsEnemyWithLagAndShake_ComboEnds()
    {
        // A single light attack press enters action 7 and sets the Start_Attack trigger on the
        // same step.
        Arena(); Press("AttackLight");
        Assert.True(Am.Action == 7 && Anim.GetBool("Start_Attack"));
        // One slash at the enemy takes it from 100 to 90, adds energyOnHit 5 to energy, and
        // freezes time with a lag of 0.05 × 1.17 = 0.0585.
        Ev.AT_CreateSlash(1); Step();
        Assert.Equal(90f, Eh.HP, 3);
        Assert.Equal(5f, Energy, 3);
        Assert.True(Time.timeScale == 0 && TimeControl.HitLagDuration == 0.05f * 1.17f);
        Assert.InRange(HedgeCamera.Shakeforce, 0.13f, 0.2f);
        Assert.True(EnemyBar.E_Script == Eh && GameObject.Find("HitFx(Clone)").transform.position == V(0, 1, 3));
        // Three steps later time runs again while the combo is still active; 60 more steps and it
        // has ended.
        Step(3); Assert.True(Time.timeScale == 1 && Am.Action == 7);
        Step(60); Assert.Equal(0, Am.Action);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ComboWindows_Buffer15Next26End60_EventScales_StuckEnds()
    {
        // Counting the first Press as step 1, the second press lands on step 11, before the buffer
        // window opens at 15. It is dropped: Next_Attack never fires, and the combo is still alive
        // on step 60 and over on step 61.
        Arena(); Press("AttackLight"); Step(9); Press("AttackLight");
        Step(16); Assert.False(Anim.GetBool("Next_Attack"));
        Step(33); Assert.Equal(7, Am.Action);
        Step(); Assert.Equal(0, Am.Action);
        // This press lands on step 21, inside the buffer window, and Next_Attack fires on step 27,
        // just past NextAttackTime 26.
        Press("AttackLight"); Step(19); Press("AttackLight");
        Step(5); Assert.False(Anim.GetBool("Next_Attack"));
        Step(); Assert.True(Anim.GetBool("Next_Attack"));
        Anim.ResetTrigger("Next_Attack");
        // With the multiplier at 0.5 the queued press fires Next_Attack 13 steps after the
        // previous trigger, which is 26 × 0.5.
        Ev.NAS_SetNumberMultiplier(0.5f);
        Step(9); Press("AttackLight");
        Step(2); Assert.False(Anim.GetBool("Next_Attack"));
        Step(); Assert.True(Anim.GetBool("Next_Attack"));
        Step(9); Assert.Equal(7, Am.Action);
        Step(); Assert.Equal(0, Am.Action);
    }

    [Fact]
    public void AttackEvents_SlashSizeDamageReleasePoint_KickBonus_Heal()
    {
        Arena();
        WaterControl.IsUnderWater = true;
        // The slash released with size 3 is scaled to 2.6 on x and carries the damage 20 set just
        // before it.
        Ev.AT_SetDamage(20); Ev.AT_CreateSlash(3);
        // DefaultTransform was wired before Fill, so Fill added no children to it, and child 0 is
        // the slash just created.
        var first = Ev.DefaultTransform.GetChild(0);
        Assert.Equal(2.6f, first.localScale.x, 4);
        Assert.Equal(20f, first.GetComponentInChildren<HitBoxInfo>().Damage);
        Ev.AT_CreateKick(0);
        Assert.Equal(11f, Ev.DefaultKickTransform.GetChild(0).GetComponentInChildren<HitBoxInfo>().Damage, 4);
        // After the release point moves to RightLeg, the slash spawns under that leg, and its
        // damage reads 10 again instead of 20.
        Ev.AT_ChangeReleasePos(Ev.RightLeg); Ev.AT_CreateSlash(1);
        Assert.Equal(10f, Ev.RightLeg.GetChild(0).GetComponentInChildren<HitBoxInfo>().Damage);
        PlayerHP = 50; Ev.Heal();
        Assert.Equal(75f, PlayerHP);
        Assert.Equal(0.2f, Time.timeScale);
    }

    [Fact]
    public void HitChecker_OnePerStep_LevelMultiplier_ForcedLag_IdZero_Pit()
    {
        // Fifty energy puts the player on attack level 2. Two hit copies dropped on the enemy in
        // the same step count once: HP goes from 100 to 86.5 and energy rises by 5.
        Arena(); AddEnergy(50); Step();
        var at = Eh.transform.position;
        var hit = HitPrefab("Hit", 1, false);
        Object.Instantiate(hit, at, Quaternion.identity);
        Object.Instantiate(hit, at, Quaternion.identity);
        Step(); Assert.Equal(86.5f, Eh.HP, 3);
        Assert.Equal(55f, Energy, 3);
        // A ForcedKnockback hit takes another 13.5 and freezes time with lag 0.0585 even though
        // this prefab has no HitFX.
        Object.Instantiate(hit, at, Quaternion.identity).GetComponentInChildren<HitBoxInfo>().ForcedKnockback = true;
        Step(); Assert.Equal(73f, Eh.HP, 3);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0.0585f, TimeControl.HitLagDuration, 4);
        // A hit box with ID 0 leaves HP unchanged.
        Step(5); Object.Instantiate(HitPrefab("Zero", 0, false), at, Quaternion.identity);
        Step(); Assert.Equal(73f, Eh.HP, 3);
        Assert.Equal(60f, Energy, 1);
        Eh.IgnoreDeathAnim = true;
        // The Pit-tagged trigger at the enemy takes 200 from 73, leaving -127.
        Put<BoxCollider>("Pit", at, Vector3.one, true, "Pit");
        Step(3); Assert.Equal(-127f, Eh.HP, 3);
    }

    [Fact]
    public void HitFeel_LevelScalesLagAndShake_IgnoreFx_DoHitLag_EnergyColor()
    {
        // At 100 energy the level-three lag is 0.05 × 1.17 × LevelThreeLagIncreacE 2 = 0.117.
        // Shake is zeroed first so the asserted range comes only from this hit.
        Arena(); AddEnergy(100); Step();
        HedgeCamera.Shakeforce = 0;
        Eh.IgnoreFX = true;
        Object.Instantiate(Ev.Slash, Eh.transform.position, Quaternion.identity);
        // IgnoreFX on the enemy keeps the HitFx prefab from spawning, while the lag and shake
        // still apply.
        Step(); Assert.Equal(0.117f, TimeControl.HitLagDuration, 4);
        Assert.InRange(HedgeCamera.Shakeforce, 0.23f, 0.3f);
        Assert.Null(GameObject.Find("HitFx(Clone)"));
        // A new DoHitLag object sets the lag to 0.0819 on its first step.
        Step(10); Go("Lag").AddComponent<DoHitLag>();
        Step(); Assert.Equal(0.0819f, TimeControl.HitLagDuration, 4);
        Energy = 50; Step(10);
        var ps = Go("Spark").AddComponent<ParticleSystem>();
        // EnergyColor is added to a ParticleSystem object; one step at 50 energy sets the start
        // colour to Level01 and disables the component.
        var ec = ps.gameObject.AddComponent<EnergyColor>();
        ec.Level01 = Color.red;
        Step(); Assert.True(ps.main.startColor.color == Color.red && !ec.enabled);
    }

    [Fact]
    public void SuperMoves_AirDownDash_JesterDashLaunchesOnRelease()
    {
        // Built 10 units up with velocity (10, 5, 0), the player is airborne. Holding Special and
        // pressing Jump starts action 8 with AttackType -1.
        Build(10, V(10, 5, 0)); Pad.SetAxis("Special", 1); Step(); Press("Jump");
        Assert.True(Am.Action == 8 && A8.AttackType == -1);
        // The down dash keeps the horizontal 10, sets vertical speed to -75 and sets camera shake
        // to 0.54.
        Step(); Assert.Equal(V(10, -75, 0), Ph.rigid.velocity);
        Assert.Equal(0.54f, HedgeCamera.Shakeforce, 3);
        Step(2); Assert.Equal(8, Am.Action);
        Step(); Assert.Equal(1, Am.Action);
        Step(25); Assert.True(Ph.Grounded && Am.Action == 0);
        // After landing, JesterDash with Special still held selects AttackType -2, and the player
        // is held at zero speed for the following 48 steps.
        Pad.SetButton("JesterDash", true); Step(); Assert.Equal(-2, A8.AttackType);
        Step(48); Assert.Equal(8, Am.Action);
        Assert.Equal(0f, Ph.rigid.velocity.magnitude, 3);
        // Releasing Special launches the charged jester dash at speed 69 into action 1.
        Pad.SetAxis("Special", 0); Step(2);
        Assert.Equal(1, Am.Action);
        Assert.Equal(69f, Ph.rigid.velocity.magnitude, 2);
        Pad.SetButton("JesterDash", false); Step(30); Pad.SetAxis("Special", 1); Step(); Press("Jump");
        Assert.True(Am.Action == 1 && A8.AttackType != -1);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(0, 100f, 8, 1, 0f)]
    [InlineData(0, 50f, 7, 0, 0f)]
    [InlineData(3, 50f, 8, 7, 500f)]
    public void ChargedSpecial_WarnFullRelease_LevelAndCharacterPick(int character, float energy, int action, int type, float speedBuff)
    {
        // Character is set before Build here. SpeedCounter is a static that the constructors do
        // not reset, so it is cleared explicitly.
        Character = character;
        ItenDropBuffsControl.SpeedCounter = 0;
        // With LockOn held, the warning sound plays on the 15th held step and the fail sound on
        // the 66th.
        Build(); AddEnergy(energy); Step(5); Pad.SetButton("LockOn", true);
        Step(14); Assert.Equal(0, A8.WarnSource.PlayCount);
        Step(); Assert.Equal(1, A8.WarnSource.PlayCount);
        Step(50); Assert.Equal(0, A8.FailSource.PlayCount);
        Step(); Assert.Equal(1, A8.FailSource.PlayCount);
        // On release, 100 energy as character 0 gives action 8 type 1, and 50 energy gives action
        // 7 with HoldBlast. Character 3 at 50 gives action 8 type 7, and one step later
        // SpeedCounter is 500.
        Pad.SetButton("LockOn", false); Step();
        Assert.True(Am.Action == action && A8.AttackType == type);
        Assert.Equal(action == 7, Anim.GetBool("HoldBlast"));
        // The rows use 50 and 100 energy: 50 is left untouched, while 100 is spent to 0.
        Assert.Equal(energy < 75 ? energy : 0f, Energy, 2);
        Step(); Assert.Equal(speedBuff, ItenDropBuffsControl.SpeedCounter);
    }

    [Fact]
    public void Parry_PerfectTakesTheHit_SlowsTimeGivesEnergy()
    {
        // The shot is parked 50 units away and moved onto the player two steps after the parry
        // press.
        Build();
        var shot = Put<HurtType>("Shot", V(50, 1, 0), Vector3.one).transform;
        Step(10); Press("Parry");
        Assert.True(A0.Parry && A0.ParryShield.isPlaying && A0.ParrySource.isPlaying && Anim.GetBool("Parry"));
        // A contact that early is a perfect parry. HP stays 100, energy gains energyOnPerfect 20,
        // time runs at 0.01, and a PerfectParryBreak clone appears under the player.
        Step(2); shot.position = P.transform.position; Step();
        Assert.Equal(100f, PlayerHP);
        Assert.Equal(20f, Energy, 2);
        Assert.Equal(0.01f, Time.timeScale);
        Assert.True(Anim.GetBool("Perfect") && !A0.Parry);
        Assert.True(P.transform.Find("PerfectParryBreak(Clone)").gameObject.activeSelf);
        // Twenty-five steps after the perfect parry, time is back at normal speed.
        Step(25); Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(DificultyLevel.Normal, 10, 100f, 0.05f, 0)]
    [InlineData(DificultyLevel.Normal, 18, 90f, 1f, 4)]
    [InlineData(DificultyLevel.Normal, 30, 100f, 0.05f, 0)]
    [InlineData(DificultyLevel.Challange, 30, 90f, 1f, 4)]
    public void Parry_NormalThenMissed_HoldRewindsExceptOnChallange(DificultyLevel level, int hitAfter, float hp, float timeScale, int action)
    {
        // Dificulty.Level is static and read while the scene runs, so it is set before the scene
        // is built.
        Dificulty.Level = level;
        Build();
        var shot = Put<HurtType>("Shot", V(50, 1, 0), Vector3.one).transform;
        Step(10); Pad.SetButton("Parry", true); Step();
        // Rows with hitAfter of 25 or more keep Parry held through the contact; the others release
        // it after one step.
        if (hitAfter < 25) Pad.SetButton("Parry", false);
        // The shot reaches the player hitAfter steps after the press, and the next Step registers
        // the contact. At 10 the hit is parried at timeScale 0.05; at 18 it lands for 10 damage
        // and action 4.
        Step(hitAfter - 1); shot.position = P.transform.position; Step();
        Assert.Equal(hp, PlayerHP);
        Assert.Equal(timeScale, Time.timeScale);
        Assert.Equal(action, Am.Action);
    }

    /// <summary>
    /// LavaParticle comes from Fill, which is why a Hiss child with an AudioSource can be placed
    /// under it.
    /// </summary>
    static LavaDamage Lava(Vector3 at, Vector3 size, bool trigger)
    {
        var lava = Put<LavaDamage>("Lava", at, size, trigger);
        Fill(lava);
        Go("Hiss", lava.LavaParticle.gameObject).AddComponent<AudioSource>();
        var set = lava.gameObject.AddComponent<SetLavaDamage>();
        // The pool test shows LavaDmg applied per step: ten steps inside take 1.0 HP.
        set.LavaDmg = 0.1f; set.LavaDmgOnContact = 10;
        return lava;
    }

    [Fact]
    public void Hazards_LavaBurnsAndKnocksBack_DeathRestartsAtCheckpoint_BarsFollow()
    {
        // HP_Bar gets high lerp speeds so the slider catches up with PlayerHP well within the 50
        // steps before it is compared.
        Build();
        var bar = Make<HP_Bar>("HpBar", b =>
        {
            b.gameObject.AddComponent<Slider>();
            b.gameObject.AddComponent<Animator>();
            Fill(b);
            b.LerpingSpeed = b.SecondLerpingSpeed = b.ThirdLerpingSpeed = 50;
        });
        var glow = Make<HpBarGlow>("Glow", Fill);
        var check = Put<CheckPointData>("Check", V(0, 1, 0), Vector3.one * 2);
        check.CheckPos = Go("CheckPos", check.gameObject, V(0, 0, -5)).transform;
        Lava(V(0, 0.5f, 10), V(4, 1, 4), false);
        Step(5); Pad.SetAxis("LeftAnalogY", 1);
        // The player walks forward until touching the lava puts it in action 4, giving up after 40
        // steps; the assert below then fails if that never happened.
        for (int i = 0; i < 40 && Am.Action != 4; i++) Step();
        Pad.SetAxis("LeftAnalogY", 0);
        Assert.Equal(4, Am.Action);
        // A hurt shot at the player leaves HP in 89.7–90 and knocks it back along -z and upward
        // with the Hurt flag set.
        var shot = Put<HurtType>("Shot", P.transform.position, Vector3.one); Step(); Object.Destroy(shot.gameObject);
        Assert.InRange(PlayerHP, 89.7f, 90f);
        Assert.True(Ph.rigid.velocity.z < -10 && Ph.rigid.velocity.y > 10 && Anim.GetBool("Hurt"));
        Step(50); Assert.Equal(0, Am.Action);
        Assert.Equal(PlayerHP, bar.GetComponent<Slider>().value, 1);
        Assert.Equal(PlayerHP, glow.HpIcon.GetFloat("HP"));
        // At 5 HP the player walks back toward the lava until HurtControl reports death, giving up
        // after 60 steps.
        PlayerHP = 5; Pad.SetAxis("LeftAnalogY", 1);
        for (int i = 0; i < 60 && !Hurt.isDead; i++) Step();
        Pad.SetAxis("LeftAnalogY", 0); Step(120);
        Assert.True(Hurt.isDead && Anim.GetBool("Dead") && Am.Action == 4);
        Step(15); Assert.False(Hurt.isDead);
        Assert.Equal(100f, PlayerHP);
        // Fifteen steps after the 120-step death wait, the player is back at CheckPos: the child's
        // local (0, 0, -5) under the checkpoint at (0, 1, 0) gives world (0, 1, -5).
        Assert.Equal(V(0, 1, -5), P.transform.position);
        Assert.Equal(0, Am.Action);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EnergyLevels_AddEnergyCapsAt100_IconsGlowOverlay_HpClamped()
    {
        // Fifty energy is attack level 2: the 2X icon shows and the over-energy overlay stays
        // transparent.
        Build(); AddEnergy(50); Step();
        Assert.Equal(2, AttackLevelNumber);
        Assert.True(Stats.Icon2X.activeSelf && !Stats.Icon3X.activeSelf && Stats.OverEnergyImage.color.a == 0);
        // 50 + 60 is capped at 100, giving Level L02, the 3X icon, glow 1 and overlay alpha 0.2.
        AddEnergy(60); Step();
        Assert.Equal(100f, Energy, 2);
        Assert.Equal(AttackLevel.L02, Level);
        Assert.True(Stats.Icon3X.activeSelf && !Stats.Icon2X.activeSelf && Stats.GlowMat.GetFloat("_Glow") == 1);
        Assert.Equal(0.2f, Stats.OverEnergyImage.color.a, 3);
        // PlayerHP is clamped to 100 above and to -1 below.
        PlayerHP = 150; Step();
        Assert.Equal(100f, PlayerHP);
        PlayerHP = -5; Step();
        Assert.Equal(-1f, PlayerHP);
    }

    [Fact]
    public void LavaPool_HarmlessForCheckTimeThenStageDamage_KillsAtZero_HitPlayerRayDrains()
    {
        // The lava trigger is 3×3×3 around the player's start, so the player stands inside it from
        // the first step.
        Build();
        var ray = Make<HitPlayerRay>("Beam", Fill);
        // DamagePerFrame 0 lets the ray move without draining while the lava damage is measured.
        ray.transform.position = V(5, -0.2f, 3); ray.DamagePerFrame = 0;
        var lava = Lava(V(0, 1, 0), V(3, 3, 3), true);
        // The first two steps cost nothing; damage starts on the third at 0.1.
        Step(2); Assert.Equal(100f, PlayerHP);
        Step(); Assert.Equal(99.9f, PlayerHP, 3);
        Assert.True(!lava.enabled && lava.LavaParticle.gameObject.activeSelf);
        Step(10); Assert.Equal(98.9f, PlayerHP, 3);
        // The ray moves from (5, -0.2, 3) to the player's x and z and keeps its own y.
        Assert.Equal(V(0, -0.2f, 0), ray.transform.position);
        Assert.False(ray.DeathBox.activeSelf);
        // With the lava inactive, one step of the ray alone drains its 0.5: 98.9 becomes 98.4.
        lava.gameObject.SetActive(false); ray.DamagePerFrame = 0.5f; Step();
        Assert.Equal(98.4f, PlayerHP, 3);
        // Fresh lava with the ray still draining takes 1.05 HP below zero within three steps. HP
        // is clamped to -1, and the ray's DeathBox turns on.
        Lava(V(0, 1, 0), V(3, 3, 3), true); PlayerHP = 1.05f; Step(3);
        Assert.True(PlayerHP == -1 && Hurt.isDead && ray.DeathBox.activeSelf);
    }

    [Fact]
    public void ParentlessHitBox_BeamWithoutHitParticle_NoErrors()
    {
        // A HitBox with no parent object sits at the enemy alongside a beam with an empty
        // ZoneParticle array; the only expectation is that neither logs an error.
        Arena();
        var loose = Go("Loose", null, Eh.transform.position);
        Box(loose, V(3, 2, 3), true, "HitBox");
        loose.AddComponent<HitBoxInfo>().ID = 1;
        Make<HitPlayerRay>("Beam", r => { r.DeathBox = Go("Death"); r.ZoneParticle = new ParticleSystem[0]; });
        Step(2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ParryHit_CooldownDelaysNextParry()
    {
        // A parried hit puts Parry on cooldown: the immediate press does not raise a shield.
        Build();
        var shot = Put<HurtType>("Shot", V(50, 1, 0), Vector3.one).transform;
        Step(10); Press("Parry"); Step(2); shot.position = P.transform.position; Step();
        // Without any further input, Parry turns on within 40 steps.
        Press("Parry"); Assert.False(A0.Parry);
        Step(40); Assert.True(A0.Parry);
    }

    [Fact]
    public void Skin_KeepsHeadingFallingStraightDown_RunAttackLayerCleared()
    {
        // Falling straight down from 10 units with the skin turned to +x, the skin keeps that
        // heading instead of turning.
        Build(10);
        A0.skinRotationSpeed = 50; Anim.transform.rotation = Quaternion.Euler(0, 90, 0);
        Step(5); Assert.True(!Ph.Grounded && (V(1, 0, 0) - Anim.transform.forward).magnitude < 1e-3f);
        // ManageRunAttack leaves attack layer 4 at weight 1, and the following step clears it to
        // 0.
        Step(30); A0.ManageRunAttack(); Assert.Equal(1f, Anim.GetLayerWeight(4));
        Step(); Assert.Equal(0f, Anim.GetLayerWeight(4));
    }

    [Fact]
    public void SetBufferEvent_ShiftsOnlyTheBuffer()
    {
        Arena();
        int buffer = A7.BufferStartTime, next = A7.NextAttackTime, end = A7.EndAttackTime;
        // NAS_SetBufferInt(3) adds 3 to BufferStartTime and leaves NextAttackTime and
        // EndAttackTime as they were.
        Ev.NAS_SetBufferInt(3);
        Assert.Equal((buffer + 3, next, end), (A7.BufferStartTime, A7.NextAttackTime, A7.EndAttackTime));
    }
}
