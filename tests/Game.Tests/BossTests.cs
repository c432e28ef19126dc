/*
 * Exercises the game's boss fights in a hosted Unity scene by stepping frames and asserting on
 * animator parameters, enemy health, clone counts, time scale, camera settings and static flags.
 * The constructor resets the static player, difficulty and stage state that would otherwise carry
 * over between facts. Dispose clears the stage-ending flags and fails the fact if the host
 * recorded any error. Each fact builds its objects with the private factories, wires each boss
 * inside Make's setup lambda, then alternates Host.Step, Steps or Host.Run with assertions.
 * Expected timings are therefore in steps at the fixed 0.02 frame time or in seconds of Host.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests;

/// <summary>
/// xUnit creates a new instance for every fact and disposes it afterwards, so the constructor and
/// Dispose bracket each test; the state they touch is static and would otherwise leak from one fact
/// into the next.
/// </summary>
public class BossTests : HostTest, IDisposable
{
    public BossTests()
    {
        // Step counts below are worked from this value: 50 steps make one second, so Steps(119)
        // followed by one Host.Step is 2.4 s, and Steps(300) is 6 s.
        Host.FrameTime = 0.02f;
        // 100 is also the value a failed cutscene round is expected to refill the player to in the
        // Freom fact.
        PlayerHealthAndStats.PlayerHP = PlayerHealthAndStats.PlayerMaxHp = 100;
        PlayerHealthAndStats.Level = AttackLevel.L00;
        // With both multipliers at 1 a hit costs exactly its HitBoxInfo.Damage, which the damage
        // assertions rely on: Hit(g.Head, 30) takes a 100-HP head to 70.
        ItenDropBuffsControl.AttackAmmGlobal = Dificulty.AttackMultiplier = 1;
        // Zeroed so assertions such as 2 after a guardian hand dies, or 0.3 on Ryno's rage, read
        // only what the current fact caused.
        HedgeCamera.Shakeforce = 0;
        // The Goril fact expects EndStage to turn true and the last fact expects LevelOver to, so
        // both must start false.
        BossFightBehaviour.EndStage = LevelProgressControl.LevelOver = HurtControl.RestartCheckpoint = false;
    }

    public void Dispose()
    {
        // Cleared again afterwards, because Job2 and Job9 leave these flags true when they pass.
        BossFightBehaviour.EndStage = LevelProgressControl.LevelOver = false;
        // Joining message and stack trace makes a failure point at where each logged error was
        // raised; an empty list passes.
        Assert.Empty(Host.Errors.Select(e => e.Message + e.StackTrace));
    }

    // The player as the bosses read it: its own scripts stay off, and the action components that
    // ChangeAction switches sit on an inactive child.
    static PlayerBhysics Player(Vector3 pos)
    {
        // Created inactive so every field below, including the ActionManager's action slots, is
        // set before any added component's Awake runs on the activation at the end.
        var go = Go("Player", false, typeof(Rigidbody));
        go.tag = "Player";
        go.transform.position = pos;
        // Kinematic so gravity leaves the player at pos; facts still read and set its rigid
        // velocity.
        go.GetComponent<Rigidbody>().isKinematic = true;
        var acts = Go("Actions", false);
        // The Actions child keeps its own inactive flag, so its components stay inactive even
        // after the player is activated.
        acts.transform.SetParent(go.transform);
        var am = go.AddComponent<ActionManager>();
        am.Action00 = acts.AddComponent<Action00_Regular>(); am.Action01 = acts.AddComponent<Action01_Jump>();
        am.Action06 = acts.AddComponent<Action06_Dash>(); am.Action07 = acts.AddComponent<Action07_Attack>();
        am.Action08 = acts.AddComponent<Action08_SuperMoves>();
        // AddComponent(Type) returns Component, hence the cast to Behaviour to reach enabled;
        // facts check these scripts through fields such as PlayerBinput.enabled,
        // Objects_Interaction.InvTimer and HurtControl.CutsceneInfo.
        foreach (var t in new[] { typeof(PlayerBhysics), typeof(HurtControl), typeof(PlayerBinput), typeof(Objects_Interaction) })
            ((Behaviour)go.AddComponent(t)).enabled = false;
        am.enabled = false;
        go.SetActive(true);
        // Starting at 7 means a fact that later expects Action 0 (the Float repel, the Float swap,
        // the Freom win) sees a change made by boss code.
        am.Action = 7;
        return go.GetComponent<PlayerBhysics>();
    }

    /// <summary>
    /// Tagged MainCamera, the tag Camera.main searches for, and given a real Camera so FOV and pose
    /// assertions have something to read.
    /// </summary>
    static HedgeCamera Cam() => Make<HedgeCamera>("Cam", h => { h.tag = "MainCamera"; h.Cam = h.gameObject.AddComponent<Camera>(); });

    /// <summary>
    /// Parenting happens before the position is set, so pos is a world position whatever the
    /// parent; the Freom spots at (i, 0, 0) under Spots keep those world x values.
    /// </summary>
    static Transform T(string name, Vector3 pos = default, Transform parent = null)
    {
        var t = new GameObject(name).transform;
        if (parent) t.SetParent(parent);
        t.position = pos;
        return t;
    }

    /// <summary>
    /// The active flag lets builders create objects switched off, such as the shields' Broken
    /// children and the phase objects.
    /// </summary>
    static GameObject Go(string name, bool active = true, params Type[] types) { var g = new GameObject(name, types); g.SetActive(active); return g; }
    /// <summary>
    /// Includes an AudioSource because facts check clone volume; Unity names instantiated copies
    /// with a (Clone) suffix, which Clones matches.
    /// </summary>
    static GameObject Prefab(string name) => Host.AsPrefab(Go(name, true, typeof(AudioSource)));
    /// <summary>
    /// FindObjectsOfType skips inactive objects, so deactivated or destroyed clones drop out of the
    /// count, and matching by name counts each prefab's clones apart.
    /// </summary>
    static GameObject[] Clones(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)").Select(t => t.gameObject).ToArray();
    static EnemyHealth Health(float max, GameObject on)
    {
        var h = on.AddComponent<EnemyHealth>();
        // MaxHealth and HP start equal, so damage reads as max minus HP.
        h.MaxHealth = h.HP = max; h.IgnoreDeathAnim = h.IgnoreScore = true;
        return h;
    }
    static SkinnedMeshRenderer TwoMaterialSkin(Component on)
    {
        var skin = T("Skin", default, on.transform).gameObject.AddComponent<SkinnedMeshRenderer>();
        // Two materials let the glow assertions with Assert.All prove every material changes, not
        // just the first.
        skin.sharedMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
        return skin;
    }
    static Animator Anim(Component c) => c.gameObject.AddComponent<Animator>();
    /// <summary>
    /// Reads and then resets the trigger, so a later Fired on the same name is true only for a new
    /// firing; the Goril loop relies on this when HA_PunchF and HA_LazerSide come round a second
    /// time.
    /// </summary>
    static bool Fired(Animator a, string trigger) { bool b = a.GetBool(trigger); a.ResetTrigger(trigger); return b; }
    static bool Playing(GameObject g) => g.GetComponent<AudioSource>().isPlaying;
    static void Steps(int n) { for (int i = 0; i < n; i++) Host.Step(); }

    // An attack's hit box laid over a target for one physics step: a HitBox-tagged trigger with its HitBoxInfo, under a parent.
    static void Hit(Component target, float damage, bool parry = false)
    {
        var box = T("Box", target.transform.position, T("Attack"));
        box.tag = "HitBox";
        box.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        var info = box.gameObject.AddComponent<HitBoxInfo>();
        info.Damage = damage; info.isParryBreak = parry;
        // One step lets physics report the trigger overlap.
        Host.Step();
        // Destroying the parent removes the box too; Unity's Destroy completes at the end of the
        // frame, so the second step is needed before the next Hit, making each Hit a separate
        // contact.
        Object.Destroy(box.parent.gameObject);
        Host.Step();
    }
    /// <summary>
    /// Unity sends trigger messages only when one side of the pair has a Rigidbody; the solid box
    /// is what the hit boxes overlap.
    /// </summary>
    static void Body(GameObject go) { go.AddComponent<Rigidbody>().isKinematic = true; go.AddComponent<BoxCollider>(); }

    /// <summary>
    /// The params list becomes ActionList, so Guardian(boom, door, 1, 2) gives the list {1, 2}.
    /// </summary>
    static GuardianStateMachine Guardian(GameObject boom, Animator door, params int[] list) => Make<GuardianStateMachine>("Guardian", x =>
    {
        // Each shield is a visible MeshRenderer with an inactive Broken child.
        MeshRenderer Shield(string n) { var s = Go(n, true, typeof(MeshRenderer)); Go("Broken", false).transform.SetParent(s.transform); return s.GetComponent<MeshRenderer>(); }
        x.Anim = Anim(x);
        x.ActionList = list;
        x.HeadLookForce = 20;
        x.Shield_L = Shield("ShieldL"); x.Shield_R = Shield("ShieldR");
        // Hands and head get 100 HP each on their own objects; only the head gets a body and a
        // HitEn, so Hit can reach it and HitEn.enabled shows whether the head is open.
        x.LeftHand = Health(100, Go("HandL")); x.RightHand = Health(100, Go("HandR")); x.Head = Health(100, Go("Head"));
        Body(x.Head.gameObject);
        x.Head.gameObject.AddComponent<HitEn>().Health = x.Head;
        x.ExplosionSpotHand_L = T("SpotL"); x.ExplosionSpotHand_R = T("SpotR");
        x.Head_Thing_L = T("L"); x.Head_Thing_LF = T("LF"); x.Head_Thing_R = T("R"); x.Head_Thing_RF = T("RF");
        x.Explosion = boom; x.HeadPos = x.transform; x.DoorAnimator = door;
        var act = x.ActivateScript = x.gameObject.AddComponent<ActivateBoss>();
        // Empty arrays give ActivateBoss nothing to switch.
        act.BossScript = new MonoBehaviour[0]; act.BossObj = new GameObject[0];
        var atk = x.gameObject.AddComponent<EnemyAttacks>();
        atk.Explosions = new[] { boom }; atk.ExplosionSpots = new[] { x.transform }; atk.ScaleRandomNess = Vector2.one;
    });

    [Fact]
    public void Job1_Guardians_ShieldedHandsThenHead_DeathSequences()
    {
        // The HeadLookX and HeadLookY values asserted below are those expected for this player
        // position.
        Player(new Vector3(10, 5, 30));
        Cam();
        var boom = Prefab("Boom");
        var door = Make<Animator>("Door");
        var g = Guardian(boom, door, 1, 2);
        // While both hands live the head takes no damage: 50 damage still leaves 100.
        Hit(g.Head, 50);
        Assert.Equal(100, g.Head.HP);
        // The 120th step (2.4 s) selects action 1, the list's first entry, and the step after
        // fires HA_Swipe01.
        Steps(119);
        Assert.Equal(1, g.Action);
        Host.Step();
        Assert.True(Fired(g.Anim, "HA_Swipe01"));
        Assert.Equal((0.5f, 0.25f), (g.Anim.GetFloat("HeadLookX"), g.Anim.GetFloat("HeadLookY")));
        // HA_Swipe02 comes 121 steps (2.42 s) later, and 61 steps after that action 1 fires
        // HA_Swipe01 again.
        Steps(121);
        Assert.True(Fired(g.Anim, "HA_Swipe02"));
        Steps(61);
        Assert.True(g.Action == 1 && Fired(g.Anim, "HA_Swipe01"));

        // Setting HP directly runs the hand's death path without a hit box.
        g.LeftHand.HP = 0;
        Host.Step();
        // The hand's death spawns 10 Boom clones at volume 0.1 and moves to action 6 with shake 2
        // and time stopped.
        Assert.Equal(10, Clones("Boom").Length);
        Assert.All(Clones("Boom"), b => Assert.Equal(0.1f, b.GetComponent<AudioSource>().volume));
        Assert.Equal((6, 2f, 0f), (g.Action, HedgeCamera.Shakeforce, Time.timeScale));
        Assert.False(g.Shield_L.enabled || g.Head.GetComponent<HitEn>().enabled);
        // TimeControl is created only after the time-scale-0 check.
        Make<TimeControl>("Time");
        Host.Run(0.1f);
        g.RightHand.HP = 0;
        Host.Step();
        // With both hands down the head's HitEn is on and the hit lands: 100 - 30 = 70.
        Assert.True(g.Head.GetComponent<HitEn>().enabled);
        Hit(g.Head, 30);
        Assert.Equal(70, g.Head.HP);

        // Head death switches to action 7; after 5 s the door has Start and the guardian is
        // destroyed, which Unity's bool conversion reports as false.
        g.Head.HP = 0;
        Host.Step();
        Assert.Equal(7, g.Action);
        Host.Run(5f);
        Assert.True(door.GetBool("Start"));
        Assert.False(g);
        // 50 clones in all, the 10 from the hand's death included.
        Assert.Equal(10 + 12 + 18 + 10, Clones("Boom").Length);

        // The other guardian wakes when the player comes near and plays its own death timeline.
        var boss = Make<GuardianBossState>("GuardianBoss", x =>
        {
            x.Health = Health(500, x.gameObject);
            x.Anim = Anim(x);
            x.Explosion = Prefab("Small"); x.DieExploPosition = x.transform; x.DoorAnim = door;
        });
        // The first guardian set Start; resetting it means the later check passes only if the
        // second boss sets it again.
        door.ResetTrigger("Start");
        Host.Step();
        // One step with the player nearby switches its animator on.
        Assert.True(boss.Anim.enabled);
        boss.Health.HP = 0;
        // 31 steps (0.62 s) into its death the time scale is 0.01; 7 s later the boss is gone, the
        // door has Start and 50 Small clones exist.
        Steps(31);
        Assert.Equal(0.01f, Time.timeScale);
        Host.Run(7f);
        Assert.False(boss);
        Assert.True(door.GetBool("Start"));
        Assert.Equal(49 + 1, Clones("Small").Length);
    }

    [Fact]
    public void Guardian_ForcedDeath_RunsItsFullTimeline()
    {
        Player(new Vector3(0, 0, 30));
        Cam();
        Make<TimeControl>("Time");
        var door = Make<Animator>("Door");
        var g = Guardian(Prefab("Boom"), door, 3);
        // 311 steps (6.22 s) bring the single-entry list to action 3.
        Steps(121 + 190);
        Assert.Equal(3, g.Action);
        // The head dies with both hands still up; 2 s later the guardian still exists and the door
        // has no Start, unlike after the 5 s run in Job1.
        g.Head.HP = 0;
        Host.Run(2f);
        Assert.True(g);
        Assert.False(door.GetBool("Start"));
    }

    [Fact]
    public void Guardian_PlayerDeath_ShieldsTheHeadAgain()
    {
        Player(new Vector3(0, 0, 30));
        Cam();
        Make<TimeControl>("Time");
        var g = Guardian(Prefab("Boom"), Make<Animator>("Door"), 1);
        Host.Step();
        // Both hands dropped at once; 0.1 s later the head's HitEn is on.
        g.LeftHand.HP = g.RightHand.HP = 0;
        Host.Run(0.1f);
        Assert.True(g.Head.GetComponent<HitEn>().enabled);
        // One step at zero player HP, then full HP again before the hit, so the only difference is
        // the guardian's reaction: the 30-damage hit no longer lands.
        PlayerHealthAndStats.PlayerHP = 0;
        Host.Step();
        PlayerHealthAndStats.PlayerHP = 100;
        Hit(g.Head, 30);
        Assert.Equal(100, g.Head.HP);
    }

    // A HitBox-tagged collider without HitBoxInfo, at the scene root and then under a root parent.
    [Fact]
    public void EjAndRyno_HitBoxWithoutAncestorsIsIgnored_InfoOnTheParentHitsEj()
    {
        Player(new Vector3(0, 0, 30));
        Cam();
        // EJ and Ryno both sit at the origin with solid colliders and kinematic bodies, so each
        // box below overlaps both.
        var ej = Ej("EJ", x => x.gameObject.AddComponent<BoxCollider>());
        Body(Make<RynoRemake_States>("Ryno", x => { x.Health = Health(1000, x.gameObject); x.Anim = Anim(x); }).gameObject);
        Host.Step();
        foreach (var parent in new[] { null, T("Attack") })
        {
            var box = T("Box", default, parent);
            box.tag = "HitBox";
            box.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            // Two steps give the trigger time to register before the box is destroyed.
            Steps(2);
            Object.Destroy(box.gameObject);
        }
        // Neither box without HitBoxInfo may log an error.
        Assert.Empty(Host.Errors);
        var hit = T("Box", default, T("Attack"));
        // HitBoxInfo sits only on the parent; EJ's 2000 HP dropping shows it was found there.
        hit.parent.gameObject.AddComponent<HitBoxInfo>().Damage = 10;
        hit.tag = "HitBox";
        hit.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Steps(2);
        Assert.True(ej.GetComponent<EnemyHealth>().HP < 2000);
    }

    [Fact]
    public void Job2_Goril_ListedAttacksAfterIdles_DeathEndsTheStage()
    {
        var g = Make<GorilStateMachine>("Goril", x =>
        {
            x.Anim = Anim(x);
            // Entries 0, 2 and 4 lead to HA_PunchF, HA_LazerSide and HA_PunchHard, as the loop
            // checks, and the list wraps after the third.
            x.ActionList = new[] { 0, 2, 4 };
            x.HpScript = Health(1000, x.gameObject);
            x.Explosion = Prefab("Boom"); x.ExplosionPos = x.transform;
        });
        Body(g.gameObject);
        var en = g.gameObject.AddComponent<HitEn>(); en.Health = g.HpScript; en.StateMachineScript = g;
        // A parry-break hit of 100 leaves HP 900, layer 0 at weight 1 and time stopped, which the
        // fact undoes by hand.
        Hit(g, 100, true);
        Assert.Equal((900f, 1f, 0f), (g.HpScript.HP, g.Anim.GetLayerWeight(0), Time.timeScale));
        Time.timeScale = 1;
        // The fact sets IsIdle as the animation's return to idle would; the next step starts the
        // first listed attack.
        g.Anim.SetBool("IsIdle", true);
        Host.Step();
        Assert.True(Fired(g.Anim, "HA_PunchF"));
        foreach (var attack in new[] { "HA_PunchF", "HA_LazerSide", "HA_PunchHard", "HA_PunchF", "HA_LazerSide" })
        {
            // After 126 steps (2.52 s) IsIdle is true, one step clears it, and setting it again
            // fires the next listed attack a step later.
            Steps(126);
            Assert.True(g.Anim.GetBool("IsIdle"));
            Host.Step();
            Assert.False(g.Anim.GetBool("IsIdle"));
            g.Anim.SetBool("IsIdle", true);
            Host.Step();
            Assert.True(Fired(g.Anim, attack));
        }

        // Death sets time scale 0.1 and Die, and spawns 10 Boom clones at scale 10.
        g.HpScript.HP = 0;
        Host.Step();
        Assert.True(Time.timeScale == 0.1f && g.Anim.GetBool("Die"));
        Assert.Equal(10, Clones("Boom").Length);
        Assert.All(Clones("Boom"), b => Assert.Equal(10f, b.transform.localScale.x));
        Time.timeScale = 1;
        // 300 more steps (6 s) add 29 clones; EndStage is still false and turns true on the
        // following step.
        Steps(300);
        Assert.Equal(10 + 29, Clones("Boom").Length);
        Assert.False(BossFightBehaviour.EndStage);
        Host.Step();
        Assert.True(BossFightBehaviour.EndStage);
    }

    [Fact]
    public void Job3_RynoRemake_Intro_WholeList_Rage_Death()
    {
        // The player stands 10 in front of Ryno; with UseList on, the attacks below follow
        // ActionList {1, 2, 3} and wrap.
        Player(new Vector3(0, 0, 10));
        var r = Make<RynoRemake_States>("Ryno", x =>
        {
            x.Health = Health(1000, x.gameObject);
            x.Anim = Anim(x);
            x.Meshes = new[] { TwoMaterialSkin(x) };
            x.RageParticles = new[] { T("Rage", default, x.transform).gameObject.AddComponent<ParticleSystem>() };
            x.Explosion = Prefab("Boom"); x.DieExploPosition = x.transform;
            x.ActionList = new[] { 1, 2, 3 }; x.UseList = true;
        });
        // For 80 steps (1.6 s) Ryno stays at action -1 in its Intro state; step 81 moves it to 0.
        Steps(80);
        Assert.Equal(-1, r.Action);
        Assert.True(r.Anim.GetCurrentAnimatorStateInfo(0).IsName("Intro"));
        Host.Step();
        Assert.Equal(0, r.Action);
        var attacks = new List<int>();
        // Records each change to a non-zero action, skipping the 0 between attacks, until four are
        // collected.
        while (attacks.Count < 4) { int was = r.Action; Host.Step(); if (r.Action != was && r.Action != 0) attacks.Add(r.Action); }
        Assert.Equal(new[] { 1, 2, 3, 1 }, attacks);
        Assert.True(Fired(r.Anim, "DoAttack03"));

        // 150 of 1000 HP starts rage: speed 2 and action -1 on that step; on the next, both
        // materials glow at 1.5, particles play, time drops to 0.01 and shake is 0.3.
        r.Health.HP = 150;
        Host.Step();
        Assert.Equal((2f, -1), (r.Anim.GetFloat("Speed"), r.Action));
        Host.Step();
        Assert.All(r.Meshes[0].materials, m => Assert.Equal(1.5f, m.GetFloat("_GlowColorAmm")));
        Assert.True(r.RageParticles[0].isPlaying);
        Assert.Equal((0.01f, 0.3f), (Time.timeScale, HedgeCamera.Shakeforce));
        Time.timeScale = 1;

        r.Health.HP = 0;
        // 18 steps (0.36 s) into death Ryno is at action -99 with Die and 3 Boom clones; 12 steps
        // later time is back at 1 and the next step sets 0.01 again.
        Steps(18);
        Assert.True(r.Action == -99 && r.Anim.GetBool("Die"));
        Assert.Equal(3, Clones("Boom").Length);
        Steps(12);
        Assert.Equal(1f, Time.timeScale);
        Host.Step();
        Assert.Equal(0.01f, Time.timeScale);
    }

    [Fact]
    public void Job4_Float2D_AttacksHitsRepel_HandsOverTo3D()
    {
        var player = Player(Vector3.zero);
        var cam = Cam();
        Make<TimeControl>("Time");
        var boss3D = Make<FloatBattleBehaviour3D>("Float3D", x =>
        {
            x.Anim = Anim(x); x.Health = Health(1000, x.gameObject); x.ActionList = new[] { 2 };
        });
        // The 3D boss starts inactive until the control brings it in.
        boss3D.gameObject.SetActive(false);
        var ctrl = Make<FloatBossFightControl>("Control", x =>
        {
            x.Player = player.gameObject; x.Cam = cam; x.Input = player.GetComponent<PlayerBinput>();
            x.Float3DBoss = boss3D.gameObject;
            x.DistanceMinMax = new Vector2(10, 30);
            // CameraPos_T carries the 35 FOV and the pose the main camera takes during the
            // transition.
            x.CameraPos_T = Go("CamT", true, typeof(Camera));
            x.CameraPos_T.GetComponent<Camera>().fieldOfView = 35;
            x.CameraPos_T.transform.position = new Vector3(0, 8, -20);
            x.FloatPos_T = T("FloatT", new Vector3(0, 5, 10));
            x.BGParti = Go("BG").AddComponent<ParticleSystem>();
            x.Stage2D = Go("Stage2D"); x.Stage3D = Go("Stage3D", false);
            x.ResetFarkPos = T("Reset", new Vector3(0, 1, -10));
        });
        var boss = Make<FloatBattleBehaviour>("Float2D", x =>
        {
            x.transform.position = new Vector3(0, 0, 10);
            x.Anim = Anim(x); x.Health = Health(1000, x.gameObject); x.Health.Armor = 15;
            x.Control = ctrl; x.ActionList = new[] { 1 }; x.is2D = true; x.dir = Direction.z;
            Body(x.gameObject);
        });
        // Assigned after the 2D boss exists, since it is built after the control.
        ctrl.Float2DBoss = boss.gameObject;
        // One step places the camera for the 2D fight at max distance -19 and position (-19, 7.75,
        // 5).
        Host.Step();
        Assert.Equal((-19f, new Vector3(-19, 7.75f, 5)), (cam.CameraMaxDistance, cam.transform.position));
        // Action 1 comes at step 81 (1.62 s); Attack_01 comes on 24 steps later, not 23.
        Steps(80);
        Assert.Equal(1, boss.Action);
        Steps(23);
        Assert.False(boss.Anim.GetBool("Attack_01"));
        Host.Step();
        Assert.True(boss.Anim.GetBool("Attack_01"));

        // The armour takes the first hit; once it is broken every hit lands twice and hurts the boss.
        Hit(boss, 10);
        // The first hit takes 10 off both: HP 1000 to 990, Armor 15 to 5, still action 1.
        Assert.Equal((990f, 5f, 1), (boss.Health.HP, boss.Health.Armor, boss.Action));
        Hit(boss, 10);
        // With the armour broken a 10-damage hit costs 20 (990 to 970) and moves the boss to
        // action 5.
        Assert.Equal((970f, 5), (boss.Health.HP, boss.Action));
        boss.Anim.SetBool("isIdle", false);
        for (int i = 0; i < 11; i++) Hit(boss, 10);
        // 11 more hits reach action 6; 5 steps later the player is pushed back at (0, 0, -5), set
        // to action 0, and time scale is 0.02.
        Assert.Equal(6, boss.Action);
        Steps(5);
        Assert.Equal((new Vector3(0, 0, -5), 0, 0.02f), (player.rigid.velocity, player.GetComponent<ActionManager>().Action, Time.timeScale));
        Host.Run(1.1f);

        // Beaten: the camera takes the transition pose, then the 3D boss and stage replace the 2D ones.
        boss.Health.HP = -1;
        Host.Step();
        Assert.True(boss.Anim.GetBool("EndBoss") && !boss.enabled && ctrl.BGParti.isPlaying);
        // Shake is zeroed before the step whose camera pose is asserted exactly.
        HedgeCamera.Shakeforce = 0;
        Host.Step();
        Assert.False(player.gameObject.activeSelf || ctrl.Input.enabled);
        Assert.Equal((new Vector3(0, 8, -20), 35f), (cam.transform.position, cam.Cam.fieldOfView));
        float t = 0;
        // Sums deltaTime until the 3D boss appears, expected 2.5 s after the 2D end, with the
        // player at ResetFarkPos and the 3D boss at FloatPos_T.
        while (!boss3D.gameObject.activeSelf) { Host.Step(); t += Time.deltaTime; }
        Assert.InRange(t, 2.45f, 2.55f);
        Assert.False(boss.gameObject.activeSelf || ctrl.Stage2D.activeSelf);
        Assert.True(ctrl.Stage3D.activeSelf && cam.Locked);
        Assert.Equal((new Vector3(0, 1, -10), new Vector3(0, 5, 10)), (player.transform.position, boss3D.transform.position));
        // Camera mode 1 comes at about 5 s in total with the player active and FOV back at
        // InitialFOV; input returns one step later.
        while (cam.Mode != 1) { Host.Step(); t += Time.deltaTime; }
        Assert.InRange(t, 4.95f, 5.05f);
        Assert.True(player.gameObject.activeSelf && cam.Cam.fieldOfView == cam.InitialFOV);
        Host.Step();
        Assert.True(ctrl.Input.enabled);
        Steps(90);
        Assert.Equal(2, boss3D.Action);
        // The last argument is Assert.Equal's decimal precision, so Distance must match the real
        // distance to one decimal place.
        Assert.Equal(Vector3.Distance(boss3D.transform.position, player.transform.position), boss3D.Anim.GetFloat("Distance"), 1);
        Body(boss3D.gameObject);
        boss3D.Anim.SetBool("isIdle", false);
        // Given a body only now, the 3D boss needs 13 hits to reach action 6, then from rest gives
        // the same (0, 0, -5) push.
        for (int i = 0; i < 13; i++) Hit(boss3D, 10);
        player.rigid.velocity = Vector3.zero;
        Steps(5);
        Assert.Equal((6, new Vector3(0, 0, -5)), (boss3D.Action, player.rigid.velocity));
    }

    [Fact]
    public void Job5_FloatFemMan_Blasts_SwapToMan_Dash_GroundZone()
    {
        var player = Player(new Vector3(0, 0, 10));
        var cam = Cam();
        var prog = Make<FloatBossProgression>("Progression", x =>
        {
            x.MainCam = cam.Cam; x.PlayerInput = player.GetComponent<PlayerBinput>(); x.Player = player;
            x.ObjInt = player.GetComponent<Objects_Interaction>(); x.StageAnim = Go("Stage").AddComponent<Animator>();
            x.FloatLookPos = T("Look", new Vector3(0, 10, 0));
        });
        // Both Floats share one build: 1000 HP, the progression as BossScript, one move point at x
        // 20 and two blast release points at x -1 and 1.
        FloatFemPatternNew Float(string n, bool man) => Make<FloatFemPatternNew>(n, x =>
        {
            Anim(x);
            x.Hp = Health(1000, x.gameObject);
            x.IsMan = man; x.BossScript = prog;
            x.FloatGroundZone = Go("Zone");
            x.MovePositions = new[] { T("Move", new Vector3(20, 0, 0)) };
            x.ReleaseBlastsPostions = new[] { T("Blast0", new Vector3(1, 2, 0)), T("Blast1", new Vector3(-1, 2, 0)) };
            x.FollowBlast = Prefab("Blast");
        });
        var fem = Float("Fem", false);
        var man = Float("Man", true);
        man.gameObject.SetActive(false);
        prog.FloatFEMPos = fem.transform; prog.FLOAT_MENPos = man.transform;
        var anim = fem.GetComponent<Animator>();
        anim.SetBool("IDLE", true);
        // With IDLE set, 1 s of movement leaves the woman part way to the move point at x 20.
        Host.Run(1f);
        Assert.InRange(fem.transform.position.x, 1f, 19f);
        // Three calls leave exactly two Blast clones, at the two release positions.
        fem.Float_CreateBlasts(0); fem.Float_CreateBlasts(1); fem.Float_CreateBlasts(2);
        Assert.Equal(new[] { -1f, 1f }, Clones("Blast").Select(b => b.transform.position.x).OrderBy(v => v));

        // 650 of 1000 HP starts the change: time scale 0.1, the woman's script disabled and Change
        // set.
        fem.Hp.HP = 650;
        Host.Step();
        Assert.True(Time.timeScale == 0.1f && !fem.enabled && anim.GetBool("Change"));
        Time.timeScale = 1;

        // Argument 1 disables the progression; argument 0 then starts the swap.
        fem.EndFloatBossFight(1);
        Assert.False(prog.enabled);
        fem.EndFloatBossFight(0);
        // 1 s in, camera and input are off and InvTimer is 40; 2 s later it is 20, the player is
        // in action 0, the man has replaced the woman at her position and the stage has Next.
        Host.Run(1f);
        Assert.False(cam.enabled || prog.PlayerInput.enabled);
        Assert.Equal(40, prog.ObjInt.InvTimer);
        Host.Run(2f);
        Assert.Equal((0, 20f), (player.GetComponent<ActionManager>().Action, prog.ObjInt.InvTimer));
        Assert.True(!fem.gameObject.activeSelf && man.gameObject.activeSelf && prog.StageAnim.GetBool("Next"));
        Assert.Equal(fem.transform.position, man.transform.position);
        // A last second restores camera, input and the initial FOV, with the progression still
        // off.
        Host.Run(1f);
        Assert.True(cam.enabled && prog.PlayerInput.enabled && !prog.enabled);
        Assert.Equal(cam.InitialFOV, cam.Cam.fieldOfView);

        man.FloatManMopeToPlayerFast();
        Host.Run(1f);
        // (0, -3, 10) is 3 below the player at (0, 0, 10).
        Assert.True(Vector3.Distance(new Vector3(0, -3, 10), man.transform.position) < 0.01f);
        man.Hp.HP = 0;
        Host.Step();
        Assert.True(man.GetComponent<Animator>().GetBool("Dead") && !man.FloatGroundZone.activeSelf);

        var zone = Make<FloatSpecialAttacks>("Special", x =>
        {
            x.GroundCircle = Go("Circle", true, typeof(MeshRenderer), typeof(AudioSource));
            x.GC_Collider = x.GroundCircle.AddComponent<BoxCollider>();
        });
        var circle = zone.GroundCircle.GetComponent<MeshRenderer>();
        Host.Step();
        // The circle's sound plays and it sits at the player's (0, 0, 10).
        zone.ActivateDamageZone();
        Assert.True(Playing(zone.GroundCircle) && zone.GroundCircle.transform.position == new Vector3(0, 0, 10));
        var shown = new HashSet<bool>();
        // Across the next 199 steps the renderer is seen both on and off while the collider stays
        // off.
        for (int i = 1; i < 200; i++) { Host.Step(); shown.Add(circle.enabled); }
        Assert.True(shown.Count == 2 && !zone.GC_Collider.enabled);
        // 1800 more steps (36 s) find collider, renderer and object on; the next step switches the
        // object off.
        Steps(1800);
        Assert.True(zone.GC_Collider.enabled && circle.enabled && zone.GroundCircle.activeSelf);
        Host.Step();
        Assert.False(zone.GroundCircle.activeSelf);
    }

    [Fact]
    public void FloatAndGuardian_HitBoxInfoOnParentOrChild_FarSlashMovesFast_FemTurnsToPlayer()
    {
        Player(new Vector3(10, 0, 0));
        var b2 = Make<FloatBattleBehaviour>("Float2D", x => { x.Anim = Anim(x); x.Health = Health(1000, x.gameObject); x.ActionList = new[] { 1 }; });
        var b3 = Make<FloatBattleBehaviour3D>("Float3D", x => { x.Anim = Anim(x); x.Health = Health(1000, x.gameObject); x.ActionList = new[] { 1 }; });
        var fem = Make<FloatFemPatternNew>("Fem", x => { Anim(x); x.Hp = Health(1000, x.gameObject); });
        var g = Make<GuardianBossState>("GuardianBoss", x => { x.Anim = Anim(x); x.Health = Health(1000, x.gameObject); });
        var hps = new[] { b2.Health, b3.Health, fem.Hp, g.Health };
        // Armour of 1000 stays unbroken here, so each hit lands once for 10, unlike the double
        // hits in Job4.
        foreach (var h in hps) { h.Armor = 1000; Body(h.gameObject); }
        // Destroying box.root removes the whole box hierarchy, and the second step lets that
        // finish before the next send.
        void Send(Transform box, Transform info)
        {
            box.tag = "HitBox";
            box.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            info.gameObject.AddComponent<HitBoxInfo>().Damage = 10;
            Host.Step();
            Object.Destroy(box.root.gameObject);
            Host.Step();
        }

        // A parentless box with its HitBoxInfo on a child: the Floats find the child, the guardian (which reads from the parent) ignores it.
        var lone = T("Box");
        Send(lone, T("Info", default, lone));
        // The three Floats lose 10 each; the guardian stays at 1000.
        Assert.Equal(new[] { 990f, 990f, 990f, 1000f }, hps.Select(h => h.HP));
        // A box whose HitBoxInfo sits on its top-level parent.
        var holder = T("Holder");
        Send(T("Box", default, holder), holder);
        // All four now find the info and each loses 10.
        Assert.Equal(new[] { 980f, 980f, 980f, 990f }, hps.Select(h => h.HP));

        // The slash target beside the player is over 10 from the Floats, so the move plays MoveFast; the female Float has turned to the player.
        Steps(110);
        Assert.True(b2.Anim.GetBool("MoveFast") && b3.Anim.GetBool("MoveFast"));
        Assert.InRange(Vector3.Angle(fem.transform.forward, Vector3.right), 0f, 5f);
    }

    static EjBossPattern Ej(string name, Action<EjBossPattern> wire = null) => Make<EjBossPattern>(name, x =>
    {
        Anim(x);
        x.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        Health(2000, x.gameObject);
        // Five IntegratedHitBox objects with AudioSources, whose playing state facts check.
        x.gameObject.AddComponent<EnemyAttacks>().IntegratedHitBox = Enumerable.Range(0, 5).Select(i => Go("IHB" + i, true, typeof(AudioSource))).ToArray();
        wire?.Invoke(x);
    });

    [Fact]
    public void Job6_EjMoveset_Look_HitBox_Teleport_FlintWithBossCamera()
    {
        var player = Player(new Vector3(0, 0, 30));
        var cam = Cam();
        var ej = Ej("EJ", x => x.DistanceToStop = 2);
        // After 2 s of LookAtPlayer(1) EJ faces within 1 degree of +x, and still does 0.5 s after
        // the player moves to (-30, 0, 0).
        ej.LookAtPlayer(1);
        Host.Run(2f);
        Assert.True(Vector3.Angle(ej.transform.forward, Vector3.right) < 1);
        player.transform.position = new Vector3(-30, 0, 0);
        Host.Run(0.5f);
        Assert.True(Vector3.Angle(ej.transform.forward, Vector3.right) < 1);

        ej.GoToPlayer();
        // GoToPlayer plays the fifth IntegratedHitBox at once.
        Assert.True(Playing(ej.GetComponent<EnemyAttacks>().IntegratedHitBox[4]));
        Host.Run(0.2f);
        float x1 = ej.transform.position.x;
        // -28 is the player's x of -30 plus DistanceToStop 2; another 0.2 s leaves x unchanged.
        Assert.InRange(x1, -28f, -20f);
        Host.Run(0.2f);
        Assert.Equal(x1, ej.transform.position.x);
        // Teleporting 5 behind lands on the player's far side: -30 - 5 = -35, checked to three
        // decimals.
        ej.TeleportToBack(5);
        Assert.Equal(5f, Vector3.Distance(ej.transform.position, player.transform.position), 3);
        Assert.Equal(-35f, ej.transform.position.x, 3);

        var target = T("FlintTarget", new Vector3(0, 0, 40));
        // The camera distance -20, height 8 and target the Flint is expected to restore after
        // reappearing.
        var fight = Make<BossFightBehaviour>("Fight", b => { b.Cam = cam; b.BossTargetObject = target.gameObject; b.CamDistanceNormal = -20; b.CamHeight = 8; });
        var flint = Ej("Flint", x =>
        {
            x.IsFlint = true; x.BossFightScript = fight; x.DistanceToReapear = 6;
            x.MiddlePosition = T("Middle", new Vector3(0, 3, 0));
            x.DissapearParticleIHB = Go("Gone", true, typeof(AudioSource)); x.ApearParticleIHB = Go("Back", true, typeof(AudioSource));
            x.MainCollider = new Collider[] { x.gameObject.AddComponent<BoxCollider>() };
            x.MainBigBox = new Collider[] { T("Big", default, x.transform).gameObject.AddComponent<BoxCollider>() };
            x.gameObject.AddComponent<FlatColorShine>().Meshes = new[] { T("Skin", default, x.transform).gameObject.AddComponent<SkinnedMeshRenderer>() };
        });
        var parts = new Func<bool>[] { () => flint.MainCollider[0].enabled, () => flint.MainBigBox[0].enabled, () => flint.GetComponent<FlatColorShine>().Meshes[0].gameObject.activeSelf };
        Host.Step();
        Assert.Equal((-20f, 8f, target.gameObject), (cam.CameraMaxDistance, cam.Height, HomingAttackControl.TargetObject));

        // Disappearing plays its particle, turns off both colliders and the skin, and drops the
        // camera to -12 and 4 in mode 0 with no homing target, the same values Job9's reset shows.
        flint.DissapearFlint();
        Host.Step();
        Assert.True(Playing(flint.DissapearParticleIHB));
        Assert.DoesNotContain(parts, p => p());
        Assert.Equal((-12f, 4f, 0, null), (cam.CameraMaxDistance, cam.Height, cam.Mode, HomingAttackControl.TargetObject));

        var anim = flint.GetComponent<Animator>();
        foreach (var trigger in new[] { "reap0", "reap1", "donereap" })
        {
            // Each call fires the next trigger in order: reap0, reap1, donereap.
            flint.ReapearFlint();
            Assert.True(Fired(anim, trigger));
        }
        // (-30, 3, 6) lines up with the player's x of -30, the Middle marker's height of 3 and
        // DistanceToReapear of 6.
        Assert.Equal(new Vector3(-30, 3, 6), flint.transform.position);
        Assert.All(parts, p => Assert.True(p()));
        // A step later the camera is back at -20 and 8 in mode 1, locked on the target.
        Host.Step();
        Assert.Equal((-20f, 8f, 1, target.gameObject), (cam.CameraMaxDistance, cam.Height, cam.Mode, HomingAttackControl.TargetObject));
    }

    [Fact]
    public void EjBossPattern_LowModeGlowsEveryMaterial_SlowLookIsSlow()
    {
        Player(new Vector3(0, 0, 30));
        Cam();
        var ej = Ej("Double", x => { x.IsDouble = true; x.BodyParts = new[] { TwoMaterialSkin(x) }; });
        Host.Step();
        // Low mode sets glow 15 on every material and turns on the static PlayVoxTrack.
        ej.ActivateLowMode();
        Assert.All(ej.BodyParts[0].materials, m => Assert.Equal(15f, m.GetFloat("_GlowColorAmm")));
        Assert.True(StageMusicControl.PlayVoxTrack);

        Host.Run(1.5f);
        Quaternion before = ej.transform.rotation;
        // Moved through the static PlayerTransform rather than the local object.
        PlayerBhysics.PlayerTransform.position = new Vector3(30, 0, 0);
        ej.LookAtPlayerSlow(1);
        Host.Run(0.5f);
        // Half a second of LookAtPlayerSlow(1) turns EJ between 1 and 30 degrees: it moves but
        // does not swing fully round.
        Assert.InRange(Quaternion.Angle(before, ej.transform.rotation), 1f, 30f);
    }

    [Fact]
    public void Job7_Freom_Opening_BossPerPhase_WinFail_Resets()
    {
        var player = Player(Vector3.zero);
        var cam = Cam();
        // 60 degrees so the return to this FOV after the opening cutscene can be checked.
        cam.Cam.fieldOfView = 60;
        // Each Freom boss is an Ej at (0, 0, 20) with CutsceneOnWin set on its health.
        GameObject Freom(string n) => Ej(n, x => { x.transform.position = new Vector3(0, 0, 20); x.GetComponent<EnemyHealth>().CutsceneOnWin = true; }).gameObject;
        var c = Make<CutsceneBossFightControl>("Control", x =>
        {
            x.ForceCharacter = false;
            x.Cam = cam.Cam;
            x.PlayerSkinObject = Go("Skin");
            x.FadeOut = Go("Fade").AddComponent<UnityEngine.UI.Image>();
            x.Freom_Sword01 = Freom("Sword"); x.Freom_Spear02 = Freom("Spear"); x.Freom_Punch03 = Freom("Punch");
            x.Target_Sword = T("SwordTarget"); x.Target_Spear = T("SpearTarget"); x.Target_Punch = T("PunchTarget");
            x.Cut_Start = Go("CutStart", true, typeof(EndCutsceneEvent), typeof(Animator)); x.Cut_Start_CamPos = T("StartPos", new Vector3(5, 5, 5)); x.Cut_Start_Fov = 30;
            x.Cut_01_Win = Go("Win1"); x.Cut_01_Win_CamPos = T("Win1Pos", new Vector3(1, 1, 1)); x.Cut_01_Win_Fov = 40;
            x.Cut_01_Win_CamPos.rotation = Quaternion.Euler(10, 20, 0);
            x.Cut_02_Fail = Go("Fail2"); x.Cut_02_Fail_CamPos = T("Fail2Pos", new Vector3(2, 2, 2));
            x.Cut_01_Fail = Go("Fail1"); x.Cut_02_Win = Go("Win2"); x.Cut_03_Win = Go("Win3"); x.Cut_03_Fail = Go("Fail3");
            // The remaining camera marks share Win1's pose.
            x.Cut_01_Fail_CamPos = x.Cut_02_Win_CamPos = x.Cut_03_Win_CamPos = x.Cut_03_Fail_CamPos = x.Cut_01_Win_CamPos;
            x.UiObj = new[] { Go("Hud") };
            x.FadeOutObj = Go("FadeAnim").AddComponent<Animator>();
        });
        var fight = c.BossFightBehaviourScript = Make<BossFightBehaviour>("Fight", b => b.Cam = cam);
        var end = c.Cut_Start.GetComponent<EndCutsceneEvent>();
        // The first step starts the opening: HurtControl points at this control, player, HUD and
        // camera are off, and the camera sits at the start mark with FOV 30.
        Host.Step();
        Assert.Equal(c, player.GetComponent<HurtControl>().CutsceneInfo);
        Assert.True(c.Cut_Start.activeSelf);
        Assert.False(player.gameObject.activeSelf || c.UiObj[0].activeSelf || cam.enabled);
        Assert.Equal((c.Cut_Start_CamPos.position, 30f), (cam.transform.position, cam.Cam.fieldOfView));

        // Phase 1: the sword boss at its start, the player at the player's start, pushed toward the boss.
        end.EndCutscene();
        // Phase 1 puts the player at the origin, pushed at (0, 0, 5) toward the sword boss at (0,
        // 0, 20), with FOV 60 and the sword target locked on.
        Host.Step();
        Assert.Equal(1, CutsceneBossFightControl.Phase);
        Assert.False(c.Cut_Start.activeSelf);
        Assert.True(c.Freom_Sword01.activeSelf && player.gameObject.activeSelf && cam.enabled && c.UiObj[0].activeSelf);
        Assert.Equal((Vector3.zero, new Vector3(0, 0, 20)), (player.transform.position, c.Freom_Sword01.transform.position));
        Assert.Equal((new Vector3(0, 0, 5), 60f), (player.rigid.velocity, cam.Cam.fieldOfView));
        Assert.Equal(c.Target_Sword.gameObject, fight.BossTargetObject);

        // A win plays the round's win cutscene (the boss-fight camera leaves its pose alone); only a fail refills the player's HP.
        PlayerHealthAndStats.PlayerHP = 40;
        // The off-start position shows that the next round moves the player back to the origin.
        player.transform.position = new Vector3(3, 0, 3);
        c.Freom_Sword01.GetComponent<EnemyHealth>().HP = 0;
        // 1.2 s after the sword boss dies the round-1 win cutscene runs at Win1's position,
        // rotation and FOV 40; the player is at action 0 and the boss is refilled to 2000.
        Host.Run(1.2f);
        Assert.True(CutsceneBossFightControl.StartCutsceneWin && c.Cut_01_Win.activeSelf);
        Assert.False(c.Freom_Sword01.activeSelf || player.gameObject.activeSelf || cam.enabled || c.UiObj[0].activeSelf);
        Assert.Equal((c.Cut_01_Win_CamPos.position, c.Cut_01_Win_CamPos.rotation, 40f), (cam.transform.position, cam.transform.rotation, cam.Cam.fieldOfView));
        Assert.Equal((0, 2000f, 40f), (player.GetComponent<ActionManager>().Action, c.Freom_Sword01.GetComponent<EnemyHealth>().HP, PlayerHealthAndStats.PlayerHP));

        end.EndCutscene();
        Host.Step();
        Assert.Equal(2, CutsceneBossFightControl.Phase);
        Assert.False(CutsceneBossFightControl.StartCutsceneWin || c.Cut_01_Win.activeSelf);
        Assert.True(c.Freom_Spear02.activeSelf);
        Assert.Equal((Vector3.zero, new Vector3(0, 0, 20)), (player.transform.position, c.Freom_Spear02.transform.position));
        Assert.Equal(c.Target_Spear.gameObject, fight.BossTargetObject);

        // A fail repeats the round with the same boss.
        CutsceneBossFightControl.StartCutsceneFail = true;
        Host.Step();
        Assert.True(c.Cut_02_Fail.activeSelf && !c.Freom_Spear02.activeSelf);
        Assert.Equal((c.Cut_02_Fail_CamPos.position, 100f), (cam.transform.position, PlayerHealthAndStats.PlayerHP));
        // Moved off its start so the repeat can be seen to reset it while Phase stays 2.
        c.Freom_Spear02.transform.position = new Vector3(9, 0, 9);
        end.EndCutscene();
        Host.Step();
        Assert.True(CutsceneBossFightControl.Phase == 2 && c.Freom_Spear02.activeSelf);
        Assert.Equal(new Vector3(0, 0, 20), c.Freom_Spear02.transform.position);

        // The closing explosions: one per child, every TimeInterval steps.
        var seq = Make<ExplosionSequenceFreom>("Explosions", x => { x.ExplosionObject = Prefab("Blast"); x.PositionObjects = T("Spots"); });
        for (int i = 0; i < 3; i++) T("Spot" + i, new Vector3(i, 0, 0), seq.PositionObjects);
        Host.Step();
        seq.StartExplosionSequence();
        // One clone after 10 steps and three after 30, one per 10 steps (0.2 s); the sequence
        // disables itself the step after the last.
        Steps(10);
        Assert.Single(Clones("Blast"));
        Steps(20);
        Assert.Equal(new[] { 0f, 1f, 2f }, Clones("Blast").Select(b => b.transform.position.x).OrderBy(v => v));
        Assert.True(seq.enabled);
        Host.Step();
        Assert.False(seq.enabled);
    }

    [Fact]
    public void Job8_AstraToRastra_LockOnSwap_RomaloSinks()
    {
        var player = Player(new Vector3(0, 0, 30));
        var cam = Cam();
        var astra = Make<Astra>("Astra", x =>
        {
            Anim(x); Health(1000, x.gameObject);
            x.CracksScript = Go("Cracks").AddComponent<PlayAnimatorState>();
            x.CracksScript.Anim = x.CracksScript.gameObject.AddComponent<Animator>();
        });
        // Rastra is only an inactive object that the transition is expected to switch on in
        // Astra's place.
        var rastra = Make<EnemyAttacks>("Rastra");
        rastra.gameObject.SetActive(false);
        var romalo = Make<Romalo>("Romalo", x =>
        {
            x.Anim = Anim(x);
            x.GoopGroundSplot = Go("Goop", true, typeof(Animator)).transform;
            x.GoopGroundSplot.position = new Vector3(0, -1, 0);
        });
        var tr = Make<AstraBossFightTransition>("Transition", x =>
        {
            // The BossFightBehaviour sits on the transition's own object, which is how fight is
            // found below.
            x.gameObject.AddComponent<BossFightBehaviour>().Cam = cam;
            x.MainCam = cam.Cam; x.Player = player;
            x.Astra = astra.transform; x.Rastra = rastra.transform; x.Romalo = romalo.transform;
            x.RomaloGround = T("RomaloGround"); x.RomaloOffset = new Vector3(0, 4, 0);
            x.AstraTargert = T("AstraTarget"); x.RastraTarget = T("RastraTarget");
            x.AstraLookPos = T("AstraLook"); x.RastraLookPos = T("RastraLook");
            x.IHB_TransitionParticle = Go("IHB", true, typeof(AudioSource));
        });
        var fight = tr.GetComponent<BossFightBehaviour>();
        var astraAnim = astra.GetComponent<Animator>();
        astra.transform.position = new Vector3(0, 0, 10);
        Host.Step();
        astra.DoTheTransition();
        astra.StartCracks();
        // The static AstraTransition is set along with the Astra lock-on and the cracks' Do.
        Assert.True(fight.BossTargetObject == tr.AstraTargert.gameObject && AstraBossFightTransition.AstraTransition && astra.CracksScript.Anim.GetBool("Do"));

        astra.GetComponent<EnemyHealth>().HP = 150;
        // 150 HP starts the swap; 0.5 s later camera, input and the Romalo ground marker are off
        // and NextPhase has fired on Astra and Romalo.
        Host.Run(0.5f);
        Assert.False(cam.enabled || tr.PlayerInput.enabled || tr.RomaloGround.gameObject.activeSelf);
        Assert.True(Fired(astraAnim, "NextPhase") && Fired(romalo.Anim, "NextPhase"));
        Host.Run(1f);
        // False means NextPhase was not fired again after Fired reset it.
        Assert.False(astraAnim.GetBool("NextPhase"));
        // Astra's (0, 0, 10) plus RomaloOffset (0, 4, 0) gives (0, 4, 10), within 1.
        Assert.True(Vector3.Distance(romalo.transform.position, new Vector3(0, 4, 10)) < 1);
        Host.Run(1f);
        // A second later Rastra stands at Astra's position with the lock-on moved to it; 1.2 s
        // more returns camera, input and FOV and disables the transition.
        Assert.False(astra.gameObject.activeSelf || romalo.gameObject.activeSelf);
        Assert.True(rastra.gameObject.activeSelf && Playing(tr.IHB_TransitionParticle));
        Assert.Equal((astra.transform.position, tr.RastraTarget.gameObject), (rastra.transform.position, fight.BossTargetObject));
        Host.Run(1.2f);
        Assert.True(cam.enabled && tr.PlayerInput.enabled && !tr.enabled);
        Assert.Equal(cam.InitialFOV, cam.Cam.fieldOfView);

        romalo.gameObject.SetActive(true);
        romalo.WanderToggle(false);
        romalo.transform.position = new Vector3(0, 2, 0);
        romalo.Sink();
        var goop = romalo.GoopGroundSplot;
        var goopAnim = goop.GetComponent<Animator>();
        Assert.True(goop.gameObject.activeSelf && Fired(goopAnim, "Move"));
        // Sinking shows the goop and fires Move without moving it from (0, -1, 0).
        Assert.Equal(new Vector3(0, -1, 0), goop.position);
        Host.Run(2.9f);
        // At 2.9 s the goop is at z 14 to 14.6 without Warning; by 3.1 s Warning is on, and 1 s
        // later Romalo is at the goop, both resurface and Warning is cleared.
        Assert.InRange(goop.position.z, 14f, 14.6f);
        Assert.False(goopAnim.GetBool("Warning"));
        Host.Run(0.2f);
        Assert.True(goopAnim.GetBool("Warning"));
        Host.Run(1f);
        Assert.Equal(goop.position, romalo.transform.position);
        Assert.True(romalo.Anim.GetBool("Resurface") && goopAnim.GetBool("Resurface") && !goopAnim.GetBool("Warning"));
    }

    [Fact]
    public void Job9_StartOnTouch_CameraLock_Phases_DeathReset_EndStage()
    {
        var player = Player(Vector3.zero);
        // A solid collider so the start trigger registers the player.
        player.gameObject.AddComponent<BoxCollider>();
        var cam = Cam();
        var boss = Make<NextPhaseControl>("Boss", x =>
        {
            x.transform.position = new Vector3(30, 0, 30);
            Anim(x); Health(1000, x.gameObject);
            // Thresholds 700 and 300 split the HP into phases; the single PhaseSpeeds entry is the
            // 1.5 checked for the first.
            x.PhaseThresholds = new[] { 700f, 300f }; x.PhaseSpeeds = new[] { 1.5f }; x.PhaseParticles = new ParticleSystem[0];
            x.ObjectsToActivateOnPhase01 = new[] { Go("Phase1", false) }; x.ObjectsToActivateOnPhase02 = new[] { Go("Phase2", false) };
            x.StageAnimator = Go("Stage").AddComponent<Animator>();
            x.RefillIHB = Go("Refill", true, typeof(AudioSource));
        });
        var hp = boss.GetComponent<EnemyHealth>();
        var anim = boss.GetComponent<Animator>();
        var activate = Make<ActivateBoss>("Activate", x =>
        {
            x.transform.position = new Vector3(0, 0, 300);
            x.BossScript = new MonoBehaviour[] { boss }; x.BossObj = new[] { Go("Arena") };
        });
        // Starts disabled; the start trigger is expected to enable it.
        var fight = Make<BossFightBehaviour>("Fight", b => { b.enabled = false; b.Cam = cam; b.HealthScript = hp; b.BossTargetObject = boss.gameObject; b.CamDistanceNormal = -25; b.CamHeight = 9; });
        var start = Make<StartBossFightOnHit>("StartTrigger", x =>
        {
            x.transform.position = new Vector3(0, 0, 50);
            x.BossAnimator = anim; x.Hurt = player.GetComponent<HurtControl>(); x.CameraLockScript = fight;
            x.ObjectsToActivate = new[] { Go("Walls", false) };
            x.col = x.gameObject.AddComponent<BoxCollider>(); x.col.isTrigger = true; x.DestroyOnHit = false;
        });
        // At the origin the player is 300 from ActivateBoss and nothing starts; at (0, 0, 110),
        // 190 away, two steps enable the boss and arena and disable ActivateBoss.
        Host.Step();
        Assert.False(boss.enabled || activate.BossObj[0].activeSelf);
        player.transform.position = new Vector3(0, 0, 110);
        Steps(2);
        Assert.True(boss.enabled && activate.BossObj[0].activeSelf && !activate.enabled);

        player.transform.position = new Vector3(0, 0, 50);
        Host.Step();
        // Entering the trigger sets CamType 1 and Start, shows the walls and enables the lock; a
        // step later the camera uses -25 and 9 and homes on the boss.
        Assert.Equal(1, HedgeCamera.CamType);
        Assert.True(fight.enabled && start.ObjectsToActivate[0].activeSelf && anim.GetBool("Start"));
        Host.Step();
        Assert.Equal((-25f, 9f, true, boss.gameObject), (cam.CameraMaxDistance, cam.Height, cam.CustomDistance, HomingAttackControl.TargetObject));
        // From the player at (0, 0, 50) to the boss at (30, 0, 30) is (30, 0, -20), the flattened
        // direction the camera should face.
        Vector3 facing = Vector3.ProjectOnPlane(cam.transform.forward, Vector3.up);
        Assert.True(Vector3.Angle(facing, new Vector3(30, 0, -20)) < 1, "facing " + facing);

        // Crossing 700 refills HP to 1000, sets speed 1.5, fires Go0, sets Next, shows the phase-1
        // objects and plays the refill sound.
        hp.HP = 650;
        Host.Step();
        Assert.Equal((1000f, 1.5f), (hp.HP, anim.speed));
        Assert.True(Fired(anim, "Go0") && boss.StageAnimator.GetBool("Next") && boss.ObjectsToActivateOnPhase01[0].activeSelf && Playing(boss.RefillIHB));
        hp.HP = 250;
        Host.Step();
        Assert.True(Fired(anim, "Go1") && boss.ObjectsToActivateOnPhase02[0].activeSelf && boss.PhaseIndex == 2);

        // The player's death resets the fight and gives the camera back.
        hp.HP = 400;
        // With deadCounter at 129 for one step the fight resets; back at 0, the next step
        // re-enables the start collider.
        start.Hurt.deadCounter = 129;
        Host.Step();
        Assert.False(start.col.enabled || fight.enabled || start.ObjectsToActivate[0].activeSelf || anim.GetBool("Start"));
        Assert.True(anim.GetBool("Reset"));
        Assert.Equal((1000f, -12f, 4f, false, 0), (hp.HP, cam.CameraMaxDistance, cam.Height, cam.CustomDistance, cam.Mode));
        start.Hurt.deadCounter = 0;
        Host.Step();
        Assert.True(start.col.enabled);

        // A boss's closing event ends the stage.
        Go("Event").AddComponent<EndCutsceneEvent>().EndBossFightForRealAlt();
        // LevelOver is set; the lock stays enabled but no longer locks on, and the camera returns
        // to -12 without CustomDistance.
        Host.Step();
        Assert.True(LevelProgressControl.LevelOver && fight.enabled);
        Assert.False(start.col.enabled || fight.LockCameraToBoss);
        Assert.Equal((-12f, false), (cam.CameraMaxDistance, cam.CustomDistance));
    }
}
