/*
 * Tests the game's small components through a test host that runs frames on demand. Each test
 * builds objects with Make, New, Body and the helpers below, fills their fields in a setup action,
 * and then drives time with Host.Step and Host.Run at a fixed Host.FrameTime. Afterwards it
 * asserts on enabled flags, positions, colors and play counts. Several components share static
 * fields such as HedgeCamera.Shakeforce, PlayerHealthAndStats.Pitch and Time.timeScale, so tests
 * seed these before acting wherever the starting value matters. Animation events are delivered by
 * method name through Host.Send. Destruction shows up through Unity's object-to-bool test, which
 * turns false once the end-of-frame destroy has happened.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 8: the small components (G5 jobs J3 to J12), one test per job, then the rules they rest on.</summary>
    public class ComponentTests : HostTest
    {
        // A kinematic body with a box collider, for touches.
        static GameObject Body(string name, string tag, Vector3 pos, bool trigger = false)
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.position = pos;
            // Kinematic, so gravity never moves the body and tests place it by position alone; the
            // trigger flag decides whether contacts arrive as trigger or collision events.
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<BoxCollider>().isTrigger = trigger;
            return go;
        }
        // The player's transform and body as PlayerBhysics.Awake publishes them; its own physics stays off.
        static PlayerBhysics Player(Vector3 pos) { return Make<PlayerBhysics>("Player", p => { p.gameObject.tag = "Player"; p.transform.position = pos; p.rigid = Add<Rigidbody>(p); p.enabled = false; }); }
        /// <summary>
        /// Returns the object already switched off, so a test can see whether a component activates
        /// it.
        /// </summary>
        static GameObject Inactive(string name) { var go = new GameObject(name); go.SetActive(false); return go; }
        static T Add<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }
        static T New<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
        /// <summary>
        /// ScriptableObject types such as state behaviours and post-processing profiles cannot be
        /// made with new, so they come from CreateInstance.
        /// </summary>
        static T So<T>() where T : ScriptableObject { return ScriptableObject.CreateInstance<T>(); }
        static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }
        /// <summary>
        /// The tolerance defaults to 0.001; pass a tighter one where a result must match more
        /// closely, as with the 0.03 pitch step.
        /// </summary>
        static void Near(float expected, float actual, float tol = 1e-3f) { Assert.InRange(actual, expected - tol, expected + tol); }
        /// <summary>
        /// Compares the length of the difference vector, so the tolerance bounds the whole error
        /// rather than each axis; on failure the message shows both vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float tol = 1e-3f) { Assert.True((expected - actual).magnitude < tol, expected + " vs " + actual); }
        /// <summary>
        /// Builds a Standard-shader material with one color property set, black by default; the
        /// property name is a parameter so tests can seed _EmissionColor as well as _Color.
        /// </summary>
        static Material Mat(string prop = "_Color", Color c = default) { var m = new Material(Shader.Find("Standard")); m.SetColor(prop, c); return m; }

        // job 1: hit feedback
        [Fact]
        public void HitFeedback_ShineLastsShineTimeAndLightsFadeOrFollow()
        {
            // At 0.02 s per frame each Step is one frame, so Run(0.08f) below covers four frames.
            Host.FrameTime = 0.02f;
            // The finger colors are static and shared by every instance, so they are set before
            // the lights are created.
            LeftFingerShine.LeftFingerColor = Color.white;
            RightFingerLight.RightFingerColor = Color.white;
            // Two materials on one renderer let the test check that the shine amount reaches every
            // material slot, not just the first.
            var flat = Make<FlatColorShine>("enemy", f => { f.Meshes = new[] { Add<SkinnedMeshRenderer>(f) }; f.Meshes[0].sharedMaterials = new[] { Mat(), Mat() }; });
            var left = Make<LeftFingerShine>("left", x => Add<Light>(x));
            var right = Make<RightFingerLight>("right", x => Add<Light>(x));
            var lerp = Make<LerpLightColor>("glow", x => { x.Source = Add<Light>(x); x.Source.color = Color.red; x.ColorToLerp = Color.blue; });
            var copy = Make<SetLightColorToMaterial>("lamp", x => { x.Lig = Add<Light>(x); x.Mesh = Add<MeshRenderer>(x); x.Mesh.sharedMaterial = Mat("_EmissionColor", Color.green); });
            // Level, Pitch and ScoreTimeCount are statics read during the hit effect. After one
            // frame the source plays at pitch 1, the static pitch has moved on by 0.03 to 1.03,
            // and the score timer is back at 0.
            PlayerHealthAndStats.Level = AttackLevel.L01; PlayerHealthAndStats.Pitch = 1f; ScoreManager.ScoreTimeCount = 3f;
            var fx = Make<FindHitFx>("hitfx", x => { x.Obj = new[] { Inactive("l0"), Inactive("l1"), Inactive("l2") }; x.Sources = new[] { Add<AudioSource>(x) }; });
            Host.Step();
            Assert.Equal(1f, fx.Sources[0].pitch);
            Near(1.03f, PlayerHealthAndStats.Pitch, 1e-6f);
            Assert.Equal(0f, ScoreManager.ScoreTimeCount);
            // With level L01 only the second of the three hit objects is expected to switch on.
            Assert.Equal(new[] { false, true, false }, fx.Obj.Select(o => o.activeSelf));
            // No shine has been requested, so the shine component is expected to have turned
            // itself off after its first frame.
            Assert.False(flat.enabled);
            // Starting from white, one 0.02 s frame brings the left light's red channel and the
            // right light's green channel down by 0.04, to 0.96.
            Near(0.96f, left.GetComponent<Light>().color.r);
            Near(0.96f, right.GetComponent<Light>().color.g);
            // The lamp's light picks up the green _EmissionColor seeded on its material.
            Assert.Equal(Color.green, copy.Lig.color);
            // After one frame, the light that started red is expected to sit fully at the blue
            // target.
            Near(1f, lerp.Source.color.b, 1e-5f);

            // ResetColor restarts the blend; one frame later the light is expected at 0.8 red and
            // 0.2 blue.
            lerp.ResetColor();
            Host.Step();
            Near(0.8f, lerp.Source.color.r);
            Near(0.2f, lerp.Source.color.b);

            // Shine writes _FlatColorAmmount 1 into the renderer's material instances at once,
            // before any frame runs.
            flat.Shine(true);
            Assert.All(flat.Meshes[0].materials, m => Assert.Equal(1f, m.GetFloat("_FlatColorAmmount")));
            // Four 0.02 s frames, 0.08 s in total, leave the shine running; the fifth frame, at
            // 0.1 s, ends it, disables the component and puts the amount back to 0.
            Host.Run(0.08f);
            Assert.True(flat.enabled);
            Host.Step();
            Assert.False(flat.enabled);
            Assert.All(flat.Meshes[0].materials, m => Assert.Equal(0f, m.GetFloat("_FlatColorAmmount")));
        }

        [Fact]
        public void FlatColorShine_ShineDuringAShineRestartsTheFullTime()
        {
            Host.FrameTime = 0.02f;
            var flat = Make<FlatColorShine>("enemy", f => f.Meshes = new[] { Add<SkinnedMeshRenderer>(f) });
            flat.Meshes[0].sharedMaterial = Mat();
            Host.Step();
            flat.Shine(true);
            // The second Shine comes 0.06 s into the first. Without a restart the first shine
            // would end 0.04 s into the next Run, but the amount still reads 1 after 0.08 s. It
            // only drops on the frame after that, 0.1 s from the second call.
            Host.Run(0.06f);
            flat.Shine(true);
            Host.Run(0.08f);
            Assert.Equal(1f, flat.Meshes[0].material.GetFloat("_FlatColorAmmount"));
            Host.Step();
            Assert.Equal(0f, flat.Meshes[0].material.GetFloat("_FlatColorAmmount"));
        }

        // ---- job 2: player-distance culling and following ----
        [Fact]
        public void DistanceHelpers_SwitchEmitRotateAndFollowByThePlayersDistance()
        {
            Host.FrameTime = 0.02f;
            // The player sits at the origin, and the helpers below are placed between 5 and 400
            // units from it to test their ranges.
            var player = Player(Vector3.zero).transform;
            var far = Make<ActivateOnDistance>("far", x => { x.transform.position = V(400, 0, 0); x.RandomRate = 0; });
            var statue = Make<ActivateAnimatorOnDistance>("statue", x => { Add<Animator>(x).enabled = false; x.transform.position = V(380, 0, 0); });
            var smoke = Make<PlayParticleOnlyIfClose>("smoke", x => { var e = Add<ParticleSystem>(x).emission; e.enabled = false; x.transform.position = V(270, 0, 0); });
            // Steam and flame both use a 10-unit Distance; steam sits 5 units away and the flame
            // at the player's own position, so both start in range.
            var steam = Make<InvokeParticle>("steam", x => { x.Particle = Add<ParticleSystem>(x); x.Distance = 10; x.transform.position = V(5, 0, 0); });
            var flame = Make<FlameControl>("flame", x => { x.Particle = Add<ParticleSystem>(x); x.Distance = 10; });
            // The fan turns 90 degrees per second around y, so one 0.02 s frame adds 1.8 degrees.
            var fan = Make<SimpleRotate>("fan", x => { x.Rotation = V(0, 90, 0); x.CheckDistance = true; });
            var shadow = Make<MoveToPlayer>("shadow", x => x.transform.position = V(-10, 5, 0));
            var barrier = Make<BarrierPlayerPos>("barrier", x => { x.Barrier = Mat(); x.Propriety = "_PlayerPos"; });
            Host.Step();
            // After one frame the shadow has moved 0.2 along x toward the player, while its y of 5
            // is left alone.
            Near(V(-9.8f, 5, 0), shadow.transform.position);
            Near(1.8f, fan.transform.eulerAngles.y);
            // Half a second in total, 25 frames, is allowed before the distant helpers must all be
            // on; by then the steam has emitted 4 times and the flame once.
            Host.Run(0.48f);
            Assert.True(far.gameObject.activeSelf && statue.GetComponent<Animator>().enabled && smoke.GetComponent<ParticleSystem>().emission.enabled);
            Assert.Equal(4, steam.Particle.EmittedCount);
            Assert.Equal(1, flame.Particle.EmittedCount);

            // Moving the player 600 units the other way takes every helper out of range. Objects,
            // animators, emission and the fan switch off, and the steam count stays at 4. The
            // barrier material receives the player position as a vector with w 0.
            player.position = V(-600, 0, 0);
            Host.Run(0.5f);
            Assert.False(far.gameObject.activeSelf || statue.GetComponent<Animator>().enabled || smoke.GetComponent<ParticleSystem>().emission.enabled || fan.enabled);
            Assert.Equal(4, steam.Particle.EmittedCount);
            Assert.Equal(new Vector4(-600, 0, 0, 0), barrier.Barrier.GetVector("_PlayerPos"));
            // Bringing the player back turns the culled object and the fan on again within half a
            // second, so the switching works in both directions.
            player.position = Vector3.zero;
            Host.Run(0.5f);
            Assert.True(far.gameObject.activeSelf && fan.enabled);
        }

        // job 3: touch triggers
        [Fact]
        public void TouchTriggers_OnlyThePlayerSwitchesObjectsAnimatorsCollidersAndOnlyWaterFogs()
        {
            Host.FrameTime = 0.02f;
            // Both targets start inactive so that switching them on is visible.
            var a = Inactive("a"); var b = Inactive("b");
            var door = New<BoxCollider>("door");
            // The door sits 30 units below the zone so its own collider touches nothing during the
            // test.
            door.transform.position = V(0, -30, 0);
            var anim = New<Animator>("gate");
            anim.enabled = false;
            var zone = Body("zone", "Untagged", Vector3.zero, true);
            // The zone stays inactive while its components are added and wired, then is switched
            // on at once, so none of them wakes up with unset fields.
            zone.SetActive(false);
            var hit = zone.AddComponent<ActivateObjectOnHit>(); hit.Objects = new[] { a, b };
            zone.AddComponent<StartAnimator>().Anim = anim;
            var cols = zone.AddComponent<DeactivateCollidersOnCollision>();
            cols.CheckTrigger = true; cols.CollisionTag = "Player"; cols.Cols = new Collider[] { door };
            // A second ActivateObjectOnHit with an empty list must still disable itself on contact
            // and log no errors.
            var empty = zone.AddComponent<ActivateObjectOnHit>(); empty.Objects = new GameObject[0];
            zone.SetActive(true);
            // An enemy overlapping the zone from the start must not set anything off, since only
            // the Player-tagged body counts.
            Body("enemy", "Enemy", Vector3.zero);
            // Water and camera start 100 units apart; later the camera is moved onto the water and
            // back.
            var water = Body("water", "Water", V(50, 0, 0), true);
            var cam = Make<WaterCameraControl>("camera", w => { w.transform.position = V(-50, 0, 0); Add<Rigidbody>(w).isKinematic = true; Add<BoxCollider>(w); w.Fog = Add<MeshRenderer>(w); });
            var lift = New<Animator>("lift"); lift.enabled = false;
            var plate = Body("plate", "Untagged", Vector3.zero, true).AddComponent<ActivateAnimatorOnCollision>();
            plate.Animators = new[] { lift }; plate.MoveToNextState = true;
            HedgeCamera.Shakeforce = 0;
            // Two calls of 0.5, starting from 0, leave the shared shake force at 1.
            plate.ShakeAlternativeCallTwo(0.5f); plate.ShakeAlternativeCallTwo(0.5f);
            Assert.Equal(1f, HedgeCamera.Shakeforce);
            // The player starts 10 units away, clear of the unit-size boxes, and two frames pass
            // with nothing switched.
            var player = Body("player", "Player", V(10, 0, 0));
            Host.Run(0.04f);
            Assert.False(a.activeSelf || anim.enabled || lift.enabled || !door.enabled);

            // Once the player is in the zone, every zone component fires on the first frame. The
            // hit components switch themselves off and the door collider goes off. The plate's
            // lift and the camera fog come on only a frame later.
            player.transform.position = Vector3.zero;
            cam.transform.position = water.transform.position;
            Host.Step();
            Assert.True(a.activeSelf && b.activeSelf && anim.enabled && anim.GetBool("Start"));
            Assert.False(hit.enabled || empty.enabled || door.enabled || lift.enabled);
            Host.Step();
            Assert.True(cam.Fog.enabled && lift.enabled && lift.GetBool("Next"));
            // The plate component is destroyed after it acts, so the Unity object test reads
            // false.
            Assert.False(plate);
            // Moving the camera out of the water turns the fog off again.
            cam.transform.position = V(-50, 0, 0);
            Host.Step();
            Assert.False(cam.Fog.enabled);
            Assert.Empty(Host.Errors);
        }

        // job 4: timed enable and disable
        [Fact]
        public void TimedSwitches_TurnCollidersAnimatorsAndObjectsOnAndOffOnSchedule()
        {
            Host.FrameTime = 0.02f;
            var toggle = Make<ToggleColliders>("toggle", x => Add<BoxCollider>(x));
            var delay = Make<AnimatorDelay>("delay", x => Add<Animator>(x));
            var late = Make<ActivateColliderAfterAWhile>("late", x => { x.Col = new Collider[] { Add<BoxCollider>(x) }; x.Col[0].enabled = false; });
            var hitBox = Make<DeactivateHitBoxAfterAWhile>("hitbox", x => Add<BoxCollider>(x));
            var grid = Make<ToggleGridLayout>("grid", x => x.Group = Add<GridLayoutGroup>(x));
            var cloth = Make<ActivateClothAfterAWhile>("cape", x => { x.cloth = Add<Cloth>(x); x.cloth.enabled = false; });
            var gone = Make<DeactivateOnStart>("gone");
            var hide = Make<DeactivateRenderer>("hide", x => x.MeshRend = new[] { Add<MeshRenderer>(x) });
            var hide2 = Make<DeactivateMeshColliderOnStart>("hide2", x => x.Meshes = new[] { Add<MeshRenderer>(x) });
            var cam = Make<activateCamera>("cam", x => Add<Camera>(x).enabled = false);
            var platform = Make<DeactivateCollidersForAwhile>("platform", x => x.Box = Add<BoxCollider>(x));
            var col = toggle.GetComponent<Collider>();
            var anim = delay.GetComponent<Animator>();
            bool grid0 = grid.Group.enabled;
            // Runs 61 frames of 0.02 s, a little over 1.2 s, and checks the expected state of
            // every switch after each frame.
            for (int step = 1; step <= 61; step++)
            {
                Host.Step();
                // The collider toggles every 5 frames: on for frames 1 to 4, off for 5 to 9
                // because 5/5 is odd, and on again from 10.
                Assert.Equal((step / 5) % 2 == 0, col.enabled);
                // The animator goes off at frame 10 and comes back on only at frame 61, after 1.2
                // s.
                Assert.Equal(step < 10 || step > 60, anim.enabled);
                // The grid layout flips on every frame, starting from whatever state it held
                // before the loop.
                Assert.Equal(step % 2 == 0 ? grid0 : !grid0, grid.Group.enabled);
                // The cloth comes on at frame 5, 0.1 s in, and stays on.
                Assert.Equal(step >= 5, cloth.cloth.enabled);
                // At 0.2 s the late collider is still off and the hit box still on; by 0.4 s the
                // late collider is on and its component has turned itself off.
                if (step == 10) { Assert.False(late.Col[0].enabled); Assert.True(hitBox.GetComponent<Collider>().enabled); }
                if (step == 20) { Assert.True(late.Col[0].enabled); Assert.False(late.enabled); }
            }
            // By the end every one-shot switch has run. The delay and the mesh helper have
            // disabled themselves, the hit box is off, the object is deactivated and both
            // renderers are hidden. The camera, by contrast, has been turned on.
            Assert.False(delay.enabled || hitBox.GetComponent<Collider>().enabled || gone.gameObject.activeSelf || hide.MeshRend[0].enabled || hide2.Meshes[0].enabled || hide2.enabled);
            Assert.True(cam.GetComponent<Camera>().enabled);
            // Disabling the cloth helper is expected to turn the cloth itself off as well.
            cloth.enabled = false;
            Assert.False(cloth.cloth.enabled);

            Host.FrameTime = 0.25f;
            // Frames now last 0.25 s. With an argument of 5 the box goes off at once and is still
            // off at 9.5 s, after 38 frames. It comes back on at the next frame, after which the
            // component disables itself.
            platform.DisableCollidersTime(5f);
            Assert.False(platform.Box.enabled);
            Host.Run(9.5f);
            Assert.False(platform.Box.enabled);
            Host.Step();
            Assert.True(platform.Box.enabled);
            Assert.False(platform.enabled);
            // A one-second timer: the object is still active after four 0.25 s frames and inactive
            // after the fifth.
            var timer = Make<DeactivateAfterAWhile>("timer", x => x.TimeToStop = 1f);
            Host.Run(1f);
            Assert.True(timer.gameObject.activeSelf);
            Host.Step();
            Assert.False(timer.gameObject.activeSelf);
            // Reactivating the object starts the timer again, so it lasts another full second
            // rather than switching off at once.
            timer.gameObject.SetActive(true); Host.Run(1f); Assert.True(timer.gameObject.activeSelf);
            Host.Step();
            Assert.False(timer.gameObject.activeSelf);
        }

        [Fact]
        public void ActivateColliderAfterAWhile_WithActivateOffTurnsCollidersOff()
        {
            // Five frames of 0.1 s; with Activate false the colliders end up off and the component
            // disables itself.
            Host.FrameTime = 0.1f;
            var late = Make<ActivateColliderAfterAWhile>("late", x => { x.Col = new Collider[] { Add<BoxCollider>(x) }; x.Activate = false; });
            Host.Run(0.5f);
            Assert.False(late.Col[0].enabled || late.enabled);
        }

        // job 5: spawn, destroy and disable on events
        [Fact]
        public void EventHelpers_SpawnDestroyAndSwitchOffWhatTheAnimationAsks()
        {
            // The clone is later found by the (Clone) suffix that Instantiate adds to the name.
            var prefab = Host.AsPrefab(new GameObject("spark"));
            var spawner = Make<CreateObjectOnEvent>("spawner", x =>
            {
                x.Obj = prefab; x.UserEulerRotation = true; x.EulerRotation = V(0, 90, 0);
                x.transform.position = V(1, 2, 3);
                // Parenting with world position kept leaves the spawner at (1, 2, 3) in world
                // space; the clone must match that position while having no parent of its own.
                x.transform.SetParent(new GameObject("rig").transform, true);
            });
            var parts = new[] { new GameObject("p0"), new GameObject("p1"), new GameObject("p2") };
            var breaker = Make<DestroyObjectAnimationEvent>("breaker", x => x.Objects = parts);
            var vanish = Make<DestroyOnEvent>("vanish");
            var blink = Make<DisableOnEvent>("blink");
            var freeze = Make<DeactivateAnimator>("freeze", x => x.anim = Add<Animator>(x));
            Host.Step();

            // Each message is a method name as the component spells it, used exactly as it stands.
            Host.Send(spawner, "CreateObject");
            // The argument 1 selects the second part.
            Host.Send(breaker, "DestroyObject", 1);
            Host.Send(vanish, "DestroyObject");
            Host.Send(blink, "DeactiveteObject");
            Host.Send(freeze, "DisableAnimator");
            var clone = GameObject.Find("spark(Clone)");
            Assert.Null(clone.transform.parent);
            Near(V(1, 2, 3), clone.transform.position);
            Near(90f, clone.transform.eulerAngles.y);
            // Destroy takes effect at the end of the frame, so the part still exists right after
            // the message and is gone after the next Step.
            Assert.True(parts[1]);
            Host.Step();
            // Only the indexed part is destroyed; parts 0 and 2 remain. The other events show as a
            // destroyed object, an inactive object and a disabled animator.
            Assert.True(parts[0] && parts[2]);
            Assert.False(parts[1] || vanish || blink.gameObject.activeSelf || freeze.anim.enabled);

            // The second round destroys the remaining parts and both senders; the clone outlives
            // its spawner because it was never parented to it.
            blink.ActivateObject();
            Host.Send(breaker, "DestroyObjects");
            Host.Send(spawner, "DestroySelf");
            Host.Send(breaker, "DestroySelf");
            Host.Step();
            Assert.True(blink.gameObject.activeSelf && clone);
            Assert.False(parts[0] || parts[2] || spawner || breaker);
        }

        // job 6: particle, projectile and audio helpers
        [Fact]
        public void ParticleAndAudioHelpers_PlayOnStateTimerEnableAndFollowParticles()
        {
            Host.FrameTime = 0.25f;
            var burst = New<ParticleSystem>("burst");
            var anim = New<Animator>("body");
            // The behaviour is attached to the Slam state, so entering Slam plays the burst.
            var onState = So<PlayParticleOnState>();
            onState.Particles = new[] { burst };
            anim.DeclareState("Idle");
            anim.AddStateBehaviour("Slam", onState);
            // A fixed range of 0.5 to 0.5 makes the random interval exactly 0.5 s, which is two
            // 0.25 s frames.
            var random = Make<PlayParticleRandomly>("sparkles", x => { x.Parti = new[] { Add<ParticleSystem>(x) }; x.Rand = new Vector2(0.5f, 0.5f); });
            var onEnable = Make<PlayAudioOnStart>("hum", x => x.Source = Add<AudioSource>(x));
            // Frequency 1 with a pitch range of 0.9 to 1.1; the source's pitch is expected to end
            // inside that range.
            var repeat = Make<RepeatSample>("drip", x => { x.Source = Add<AudioSource>(x); x.Frequency = 1f; x.Randomness = new Vector2(0.9f, 1.1f); });
            // The hit marker starts as a child of the shower at (5, 0, 0), and one particle is
            // emitted there.
            var follow = Make<ParticleCollision>("shower", x => { x.transform.position = V(5, 0, 0); Add<ParticleSystem>(x); x.Col = new GameObject("hit"); x.Col.transform.SetParent(x.transform, false); });
            var shower = follow.GetComponent<ParticleSystem>();
            shower.Play(); shower.Emit(1);
            New<BoxCollider>("floor").size = V(100, 1, 100);
            // The enemy hovers one unit above the floor box with gravity off, moving at 5, above
            // the dust threshold of 3.
            var enemy = Make<EnemyBhysics>("enemy", x => { x.transform.position = V(0, 1, 0); var rb = Add<Rigidbody>(x); rb.useGravity = false; rb.velocity = V(5, 0, 0); });
            var dust = Make<EmitBasedOnSpeedEnemy>("dust", x => { Add<ParticleSystem>(x); x.Enemy = enemy; x.Speed = 3; });

            // The burst plays as Slam is entered, without any frame being run; the hum has already
            // played once on becoming active.
            anim.Play("Slam");
            Assert.True(burst.PlayCount == 1 && onEnable.Source.PlayCount == 1);
            // Turning the hum object off and on plays it again, so it plays on each enable rather
            // than only once.
            onEnable.gameObject.SetActive(false); onEnable.gameObject.SetActive(true);
            Assert.Equal(2, onEnable.Source.PlayCount);

            for (int frame = 1; frame <= 10; frame++)
            {
                Host.Step();
                // The drip gives nothing in frames 1 to 4, its first play at frame 5 (1.25 s) and
                // its second at frame 10. The sparkles play once in frame 1 and then on each even
                // frame, so frame 4 gives 4/2+1 = 3.
                Assert.Equal(frame < 5 ? 0 : frame < 10 ? 1 : 2, repeat.Source.PlayCount);
                Assert.Equal(frame / 2 + 1, random.Parti[0].PlayCount);
            }
            Assert.InRange(repeat.Source.pitch, 0.9f, 1.1f);
            // While particles live, the marker is active, detached from the shower and placed at
            // the particle's position.
            Assert.True(follow.Col.activeSelf && follow.Col.transform.parent == null);
            Near(V(5, 0, 0), follow.Col.transform.position);
            // Once the shower stops and a frame passes, the marker is hidden.
            shower.Stop();
            Host.Step();
            Assert.False(follow.Col.activeSelf);

            // StopScript halts the drip, so two more seconds add nothing to the count of 2.
            repeat.StopScript();
            Host.Run(2f);
            Assert.Equal(2, repeat.Source.PlayCount);

            // Shakeforce is seeded at 2 so the particle call below can be seen replacing the value
            // rather than adding to it.
            HedgeCamera.Shakeforce = 2;
            var pp = Make<PlayParticle>("fx", x =>
            {
                x.Particles = new[] { New<ParticleSystem>("p0"), New<ParticleSystem>("p1") };
                x.ParticlesBulk = new[] { Add<ParticleSystem>(x) };
                x.Source = new[] { Add<AudioSource>(x.Particles[0]), Add<AudioSource>(x.Particles[1]) };
                x.Colliders = new Collider[] { Add<BoxCollider>(x.Particles[0]), Add<BoxCollider>(x.Particles[1]) };
                x.PlaySourcesAlongParticles = x.EnableColliderAlongParticles = true;
            });
            // The colliders start off so that enabling them along with their particles can be
            // observed.
            pp.Colliders[0].enabled = pp.Colliders[1].enabled = false;
            // Index 1 starts only the second particle system, together with its source and
            // collider; the first set stays idle.
            Host.Send(pp, "PlayParticleSystem", 1);
            Assert.True(pp.Particles[1].isPlaying && pp.Source[1].isPlaying && pp.Colliders[1].enabled);
            Assert.False(pp.Particles[0].isPlaying || pp.Source[0].isPlaying || pp.Colliders[0].enabled);
            Host.Send(pp, "PlayParticleSystemAndCollider", 0);
            Host.Send(pp, "PlayParticlesInBulk");
            // ShakeParticleScriptCall sets the shake force to 0.7, replacing the earlier 2.
            Host.Send(pp, "ShakeParticleScriptCall", 0.7f);
            Assert.True(pp.Particles[0].isPlaying && pp.Colliders[0].enabled && pp.ParticlesBulk[0].isPlaying);
            Assert.Equal(0.7f, HedgeCamera.Shakeforce);
            var voice = Make<PlayAudioSources>("voice", x => { x.Sources = new[] { Add<AudioSource>(x) }; x.LoopSource = Add<AudioSource>(x); });
            // A PlayAudioSources with nothing assigned is expected to disable itself.
            var mute = Make<PlayAudioSources>("mute");
            // Shake_AlternativeCall adds instead of replacing: 0.7 plus 0.3 gives 1.
            Host.Send(voice, "Shake_AlternativeCall", 0.3f);
            Near(1f, HedgeCamera.Shakeforce, 1e-6f);
            Host.Send(voice, "PlaySourceWithPitchVariance", 0);
            Assert.InRange(voice.Sources[0].pitch, 0.87f, 1.1f);
            Host.Send(voice, "PlaySampleLoop", new AudioClip("engine", 2f));
            // After StopSampleLoop the loop fades, losing 0.3 volume per 0.25 s frame: 0.7, 0.4,
            // 0.1. It keeps playing through those frames and the fourth frame stops it.
            Host.Send(voice, "StopSampleLoop");
            foreach (float v in new[] { 0.7f, 0.4f, 0.1f })
            {
                Host.Step();
                Near(v, voice.LoopSource.volume);
                Assert.True(voice.LoopSource.isPlaying);
            }
            Host.Step();
            Assert.False(voice.LoopSource.isPlaying);
            Assert.False(mute.enabled);

            var emitted = dust.GetComponent<ParticleSystem>();
            // The dust is expected to emit one particle per 0.02 s fixed step while the enemy is
            // fast and near the floor, so the count matches fixedTime divided by 0.02.
            Assert.Equal((int)Math.Round(Time.fixedTime / 0.02f), emitted.EmittedCount);
            int before = emitted.EmittedCount;
            // One frame runs at speed 2, below the threshold, and one at speed 5 but lifted to y
            // 10, away from the floor; neither adds particles.
            enemy.Rigid.velocity = V(2, 0, 0);
            Host.Step();
            enemy.Rigid.velocity = V(5, 0, 0);
            enemy.transform.position = V(0, 10, 0);
            Host.Step();
            Assert.Equal(before, emitted.EmittedCount);
        }

        [Fact]
        public void ParticleControl_FliesOnItsAxisIgnoresEarlyHitsThenReleasesAndDetaches()
        {
            Host.FrameTime = 0.02f;
            var release = Host.AsPrefab(new GameObject("boom"));
            var shot = Make<ParticleControl>("shot", x =>
            {
                Add<BoxCollider>(x).isTrigger = true;
                // Speed 10 times Multiplier 2 along z gives 20 units per second, so one 0.02 s
                // frame moves the shot 0.4 units. Hits are ignored for the first 0.2 s.
                x.Dir = Direction.z; x.Speed = 10; x.Multiplier = 2; x.StartCheckingForDamageTime = 0.2f; x.ReleaseOnHit = release;
                var trail = new GameObject("trail"); trail.transform.SetParent(x.transform, false);
                new GameObject("core").transform.SetParent(x.transform, false);
                x.particles = new[] { trail.AddComponent<ParticleSystem>() };
                // ChildToDestroy 1 selects the second child, core; the trail is child 0 and is
                // kept.
                x.ChildToDestroy = 1;
            });
            var trail = shot.particles[0];
            var player = Body("player", "Player", V(0, 50, 0));
            Host.Step();
            Near(V(0, 0, 0.4f), shot.transform.position);
            Host.Run(0.08f);
            // At 0.12 s the player overlaps the shot, yet the shot survives because the 0.2 s
            // delay has not passed.
            player.transform.position = shot.transform.position;
            Host.Step();
            Assert.True(shot);
            player.transform.position = V(0, 50, 0);
            // The player steps away for 0.2 s and then overlaps again at 0.32 s. This time the
            // shot is destroyed and the release object is spawned. The trail is detached and kept
            // alive with emission 0, while core is destroyed.
            Host.Run(0.2f);
            player.transform.position = shot.transform.position;
            Host.Step();
            Assert.False(shot);
            Assert.NotNull(GameObject.Find("boom(Clone)"));
            Assert.True(trail);
            Assert.Null(trail.transform.parent);
            Assert.Equal(0f, trail.emissionRate);
            Assert.Null(GameObject.Find("core"));
        }

        // job 7: animator helpers and state behaviours
        [Fact]
        public void AnimatorHelpers_CopyParametersSetTriggersAndRunStateBehaviours()
        {
            Host.FrameTime = 0.02f;
            var main = New<Animator>("main");
            var child = New<Animator>("child");
            // Both animators get the same four parameters, one of each type, so every kind of copy
            // can be checked.
            foreach (var an in new[] { main, child })
            {
                an.DeclareParameter("Run", AnimatorControllerParameterType.Bool);
                an.DeclareParameter("Speed", AnimatorControllerParameterType.Float);
                an.DeclareParameter("Action", AnimatorControllerParameterType.Int);
                an.DeclareParameter("Jump", AnimatorControllerParameterType.Trigger);
            }
            Make<ChildAnimators>("mirror", x => { x.MainAnim = main; x.Anims = new[] { child }; });
            var events = Make<PlayAnimatorState>("events", x => { x.Anim = Add<Animator>(x); x.Parameters = new[] { "Attack", "Hurt" }; });
            var entry = Make<PlayOnStart>("title", x => Add<Animator>(x));
            var speed = Make<SetAnimatorSpeed>("fan", x => { x.Anim = Add<Animator>(x); x.AnimatorSpeed = 0.5f; });
            // The mix object sits under Hips/Arm, and the mask is expected to list its path below
            // the root, Arm/mix, as removed.
            var mask = new AvatarMask();
            var arm = new GameObject("Arm");
            arm.transform.SetParent(new GameObject("Hips").transform, false);
            Make<AnimMixing>("mix", x => { x.Ava = mask; x.transform.SetParent(arm.transform, false); });
            // One frame copies all four values, the trigger included, from main to child.
            main.SetBool("Run", true); main.SetFloat("Speed", 3.5f); main.SetInteger("Action", 2); main.SetTrigger("Jump");
            Host.Step();
            Assert.True(child.GetBool("Run") && child.GetBool("Jump") && child.GetFloat("Speed") == 3.5f && child.GetInteger("Action") == 2);
            Assert.True(entry.GetComponent<Animator>().GetBool("Entry"));
            Assert.Equal(0.5f, speed.Anim.speed);
            Assert.Contains("Arm/mix", mask.RemovedPaths);
            // SetTrigger takes an index into Parameters, so 1 means Hurt; the string form takes
            // the name directly.
            events.SetTrigger(1);
            events.SetTriggerString("Attack");
            Assert.True(events.Anim.GetBool("Hurt") && events.Anim.GetBool("Attack"));
            events.ResetTrigger(1);
            events.ResetTriggerString("Attack");
            Assert.False(events.Anim.GetBool("Hurt") || events.Anim.GetBool("Attack"));

            var foe = Inactive("enemy");
            var anim = foe.AddComponent<Animator>();
            var rw = foe.AddComponent<RW_StateMachine>();
            anim.DeclareState("Idle");
            var layer = So<SetLayerWheightFromState>();
            // The layer weight is not set on entry but raised over time, so it starts at 0.
            layer.SetAtTheStart = false; layer.SetOverTime = true;
            var flag = So<SetParameterToFalse>();
            flag.state = "Busy"; flag.Set = true; flag.ResetOnExit = true;
            var random = So<SetParameterToRandom>();
            random.Parameters = new[] { "X", "Y" };
            // The fixed ranges give 0.1 and -0.2, both below the absolute minimum of 0.3 in size.
            // X therefore comes out 0.3 and Y -0.3: the magnitude is raised and the sign kept.
            random.ValueRanges = new[] { new Vector2(0.1f, 0.1f), new Vector2(-0.2f, -0.2f) };
            random.AbsoluteMinimun = new[] { 0.3f, 0.3f };
            var reset = So<ResetTrigger>();
            // Entering the state clears Hit, A and B, which are all set just before.
            reset.Parameter = "Hit"; reset.MultipleTriggers = new[] { "A", "B" };
            foreach (StateMachineBehaviour smb in new StateMachineBehaviour[] { layer, flag, random, reset }) anim.AddStateBehaviour("Attack", smb);
            anim.SetTrigger("Hit"); anim.SetTrigger("A"); anim.SetTrigger("B");
            // The behaviours run as the state is entered, without any frame being stepped.
            anim.Play("Attack");
            Assert.True(anim.GetBool("Busy"));
            Assert.Equal(0.3f, anim.GetFloat("X"));
            Assert.Equal(-0.3f, anim.GetFloat("Y"));
            Assert.False(anim.GetBool("Hit") || anim.GetBool("A") || anim.GetBool("B"));
            Assert.Equal(0f, anim.GetLayerWeight(1));
            Host.Step();
            // One 0.02 s frame and one update raise the weight of layer 1 by 0.02.
            layer.OnStateUpdate(anim, anim.GetCurrentAnimatorStateInfo(0), 0);
            Near(0.02f, anim.GetLayerWeight(1), 1e-5f);
            // Character is static, and 2 is the value under which EdgySpeed is expected to apply
            // its multiplier.
            CharcterAnimatorChange.Character = 2;
            var edgy = So<EdgySpeed>(); edgy.EdgyMulti = 1.5f;
            anim.AddStateBehaviour("Recover", edgy);
            anim.AddStateBehaviour("Recover", So<StateCheck>());
            anim.AddStateBehaviour("Recover", So<SlowDownOnState>());
            // Moving to Recover exits Attack, which resets Busy. Action is expected to be zeroed
            // on both the animator and the state machine, and the time scale set to 0.01.
            anim.SetInteger("Action", 3); rw.Action = 3;
            anim.Play("Recover");
            Assert.False(anim.GetBool("Busy") || anim.GetInteger("Action") != 0 || rw.Action != 0);
            Assert.Equal(0.01f, Time.timeScale);
            // RunningMulti takes EdgyMulti, 1.5, on update and goes back to 1 when Idle is
            // entered.
            edgy.OnStateUpdate(anim, anim.GetCurrentAnimatorStateInfo(0), 0);
            Assert.Equal(1.5f, anim.GetFloat("RunningMulti"));
            anim.Play("Idle");
            Assert.Equal(1f, anim.GetFloat("RunningMulti"));
        }

        [Fact]
        public void ResetTrigger_SetsOrResetsJustTheParameterWhenTheListIsEmptyAndRepeatsOnlyWhenAlways()
        {
            var anim = New<Animator>("enemy");
            var set = So<ResetTrigger>();
            // With StopTrigger off the behaviour sets rather than resets, and the empty list
            // leaves only Parameter to act on.
            set.StopTrigger = false; set.Parameter = "Go"; set.MultipleTriggers = new string[0];
            set.OnStateEnter(anim, default, 0);
            Assert.True(anim.GetBool("Go"));
            // After Go is cleared, an update without Always does not set it again; once Always is
            // on, the next update sets it.
            anim.ResetTrigger("Go");
            set.OnStateUpdate(anim, default, 0);
            Assert.False(anim.GetBool("Go"));
            set.Always = true;
            set.OnStateUpdate(anim, default, 0);
            Assert.True(anim.GetBool("Go"));
        }

        // job 8: camera shake, rumble and speed blur
        [Fact]
        public void CameraEffects_FollowTheFightFadeRumbleAndClearTheBlur()
        {
            Host.FrameTime = 0.02f;
            var player = new GameObject("player").transform;
            var enemy = new GameObject("enemy").transform;
            enemy.position = V(10, 0, 0);
            var rig = Make<CameraTest>("rig", x =>
            {
                x.Cam = new GameObject("cam").transform; x.Player = player; x.Enemy = enemy;
                // Flat curves pin both values, 0.5 and 1, at any distance between player and
                // enemy.
                x.PlayerOrEnemyCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(100, 0.5f));
                x.CamDistOnEnemyDistance = new AnimationCurve(new Keyframe(0, 1), new Keyframe(100, 1));
                x.CameraY = 0.3f;
            });
            var pad = Rewired.ReInput.players.GetPlayer(0);
            // Full vibration on motor 0; one frame with CheckAndStopShaking brings it down to
            // 0.996.
            pad.SetVibration(0, 1f);
            Make<CheckAndStopShaking>("rumble");
            var profiles = new[] { So<PostProcessingProfile>(), So<PostProcessingProfile>() };
            // Both profiles start with aberration 1 so that the reset to 0 can be seen.
            foreach (var p in profiles) p.chromaticAberration.settings = new ChromaticAberrationModel.Settings { intensity = 1f };
            Make<ResetCameraBlue>("blue", x => x.Profiles = profiles);
            var blur = Make<ResetSpeedBlur>("blur", x => { x.Post = Add<PostProcessingBehaviour>(x); x.Post.profile = So<PostProcessingProfile>(); });
            blur.Post.profile.chromaticAberration.settings = new ChromaticAberrationModel.Settings { intensity = 1f };
            HedgeCamera.Shakeforce = 0;
            Make<ShakeOnEnable>("quake", x => x.shake = 2f);
            var speed = Player(Vector3.zero);
            // Half of MaxSpeed, 50 of 100, feeds the speed blur.
            speed.MaxSpeed = 100; speed.rigid.velocity = V(50, 0, 0);
            var dyn = Make<DynamicEffects>("effects", x =>
            {
                // The graphics menu is built inactive, and every Text field is filled by
                // reflection so the effects component finds a label in each.
                x.Player = speed; x.Graph = Inactive("graphics").AddComponent<GraphicsMenu>();
                x.Post = Add<PostProcessingBehaviour>(x); x.Post.profile = So<PostProcessingProfile>();
                x.SpeedBlurAmm = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
                x.Graph.Profile = x.Post.profile;
                foreach (var f in typeof(GraphicsMenu).GetFields().Where(f => f.FieldType == typeof(Text))) f.SetValue(x.Graph, new GameObject(f.Name).AddComponent<Text>());
            });
            // After one frame, ShakeOnEnable has set the force to 2 and the blur reads 0.01. The
            // camera sits at (0.5, 0.15, 0.5), the profiles are cleared and the blur reset has
            // disabled itself.
            Host.Step();
            Assert.Equal(2f, HedgeCamera.Shakeforce);
            Near(0.01f, dyn.Post.profile.chromaticAberration.settings.intensity, 1e-5f);
            Near(V(0.5f, 0.15f, 0.5f), rig.Cam.position);
            Near(0.996f, pad.GetVibration(0), 1e-5f);
            Assert.All(profiles, p => Assert.Equal(0f, p.chromaticAberration.settings.intensity));
            Assert.False(blur.enabled || blur.Post.profile.chromaticAberration.settings.intensity != 0f);

            // A CameraY of 2 is brought down to 0.6 in the next frame, and StopShaking zeroes the
            // shake force.
            rig.CameraY = 2f;
            Make<StopShaking>("calm");
            Host.Step();
            Assert.Equal(0f, HedgeCamera.Shakeforce);
            Assert.Equal(0.6f, rig.CameraY);
        }

        // job 9: transform, joint and material helpers
        [Fact]
        public void TransformHelpers_ClampParentCopyJointAndMaterialOffsets()
        {
            Host.FrameTime = 0.02f;
            var parent = new GameObject("parent").transform;
            parent.position = V(10, 0, 0);
            parent.rotation = Quaternion.Euler(0, 90, 0);
            // Each axis is clamped to the range 1 to 100: 0.5 becomes 1, 150 becomes 100 and 5
            // stays.
            var clamp = Make<ClampScale>("clamp", x => x.transform.localScale = V(0.5f, 150, 5));
            // The rotated parent at x 10 plus an offset of (0, 1, 0) places the child at (10, 1,
            // 0); it stays parented and follows to (20, 1, 0) when the parent moves.
            var attach = Make<SetParent>("attach", x => { x.Parent = parent; x.Offset = V(0, 1, 0); });
            // NullParent and UnParent start under the parent and end with no parent, keeping their
            // world positions; NullParent stays at 12 when the parent later moves.
            var free = Make<NullParent>("free", x => x.transform.position = V(12, 0, 0), parent.gameObject);
            var loose = Make<UnParent>("loose", x => x.transform.position = V(14, 0, 0), parent.gameObject);
            // Despite the parent's 90 degree turn, the world y angle ends at 45, and the component
            // disables itself.
            var turn = Make<SetRotation>("turn", x => x.RotationAngle = V(0, 45, 0), parent.gameObject);
            var target = new GameObject("target").transform;
            target.position = V(3, 4, 5); target.rotation = Quaternion.Euler(0, 30, 0); target.localScale = Vector3.one * 2;
            // The copy leaves its parent and takes on the target's position, its 30 degree turn
            // and its scale of 2.
            var copy = Make<CopyTransform>("copy", x => { x.Target = target; x.copyScale = true; }, parent.gameObject);
            // The joint starts half a unit from the parent at x 10 and is expected one frame later
            // at 10.25, halfway between the two.
            var joint = Make<CustomJoint>("joint", x => { x.isParent = true; Add<Rigidbody>(x).useGravity = false; x.transform.position = V(10.5f, 0, 0); }, parent.gameObject);
            // The parent's body exists before the hinge is made, so the hinge can connect to it;
            // the hinge's own body is put to sleep so the test can check that it gets woken.
            Add<Rigidbody>(parent).isKinematic = true;
            var hinge = Make<GetJointConector>("hinge", x => { x.Type = GetJointConector.JointType.hinge; Add<HingeJoint>(x); Add<Rigidbody>(x).Sleep(); }, parent.gameObject);
            var mat = Mat();
            // Both offsets write to one material: 0.1 per second on _MainTex x and 0.2 per second
            // on _BumpMap y give 0.002 and 0.004 after one 0.02 s frame.
            Make<TexOffset>("water", x => { x.mat = mat; x.speed = new Vector2(0.1f, 0); });
            Make<NormalOffset>("ripple", x => { x.mat = mat; x.speed = new Vector2(0, 0.2f); });
            var alpha = Make<CopyAlpha>("alpha", x =>
            {
                x.UiImage = Add<Image>(x); x.UiImage.color = Color.red;
                // The image keeps its red and takes the material's alpha of 0.3.
                x.CopyObject = Add<MeshRenderer>(x); x.CopyObject.sharedMaterial = Mat("_Color", new Color(1, 1, 1, 0.3f));
            });
            var wheel = Make<ExampleWheelController>("wheel", x => { Add<Rigidbody>(x).useGravity = false; x.acceleration = 1000; x.motionVectorRenderer = Add<MeshRenderer>(x); });
            Host.Step();
            Assert.Equal(V(1, 100, 5), clamp.transform.localScale);
            Near(V(10, 1, 0), attach.transform.position);
            Assert.Same(parent, attach.transform.parent);
            Assert.True(free.transform.parent == null && loose.transform.parent == null && copy.transform.parent == null);
            Near(V(12, 0, 0), free.transform.position);
            Near(45f, turn.transform.eulerAngles.y);
            Assert.False(turn.enabled);
            Near(target.position, copy.transform.position);
            Near(30f, copy.transform.eulerAngles.y);
            Assert.Equal(target.localScale, copy.transform.localScale);
            Near(V(10.25f, 0, 0), joint.transform.position);
            Assert.Same(parent.GetComponent<Rigidbody>(), hinge.GetComponent<HingeJoint>().connectedBody);
            Assert.False(hinge.GetComponent<Rigidbody>().IsSleeping());
            Assert.Equal(new Color(1, 0, 0, 0.3f), alpha.UiImage.color);
            Near(0.002f, mat.GetTextureOffset("_MainTex").x, 1e-6f);
            Near(0.004f, mat.GetTextureOffset("_BumpMap").y, 1e-6f);

            parent.position = V(20, 0, 0);
            Host.Step();
            Near(V(12, 0, 0), free.transform.position);
            Near(V(20, 1, 0), attach.transform.position);

            // Holding the up arrow for 0.2 s drives the wheel; its motion amount is expected to be
            // 0.25.
            Input.SetKey(KeyCode.UpArrow, true);
            Host.Run(0.2f);
            Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"));
        }

        [Fact]
        public void CustomJoint_NonParentJointLeavesOnlyItsTargetBehind()
        {
            var parent = new GameObject("parent").transform;
            // Without isParent, the test expects a clone of a default-named object under the
            // parent at the joint's start position (2, 0, 0), and no uncloned one.
            var joint = Make<CustomJoint>("joint", x => { Add<Rigidbody>(x).useGravity = false; x.transform.position = V(2, 0, 0); }, parent.gameObject);
            Host.Step();
            Assert.Null(GameObject.Find("New Game Object"));
            var target = GameObject.Find("New Game Object(Clone)").transform;
            Assert.True(target.parent == parent && target.position == V(2, 0, 0));
        }

        // job 10: debug and test readouts
        [Fact]
        public void DebugReadouts_MarkStagesCountTimeAndStayQuiet()
        {
            Host.FrameTime = 0.25f;
            // StageIndex 3 marks the first four of seven stages complete, indices 0 to 3, as soon
            // as the component is made.
            var stages = Make<MathTestScript>("math", x => x.StageIndex = 3);
            Assert.Equal(new[] { true, true, true, true, false, false, false }, stages.StagesCompleted);
            var set = Make<AnimatorSet>("set");
            Make<DeadZoneSet>("deadzone");
            var stick = Make<AnalogDebug>("stick", x =>
            {
                // With Size 100, an input of (0.5, 0, 1) is expected to place the stick dot at x
                // 50 and y 100, with y taken from the input's z.
                x.Inp = Make<PlayerBinput>("input", i => i.enabled = false); x.Inp.UtopiaInput = V(0.5f, 0, 1);
                x.AnalogStickPos = new GameObject("dot", typeof(RectTransform)).GetComponent<RectTransform>(); x.Size = 100;
            });
            // The two timers are created in this order, and FindObj is expected to collect them in
            // the same order.
            var timers = new[] { Make<StageTimer>("t1", x => x.timerLabel = Add<Text>(x)), Make<StageTimer>("t2", x => x.timerLabel = Add<Text>(x)) };
            var find = Make<FindObj>("find");
            // Five frames of 0.25 s take the animator set's timer to 1.25.
            Host.Run(1.25f);
            Assert.Equal(1.25f, set.timer);
            Assert.Equal(V(50, 100, 0), stick.AnalogStickPos.localPosition);
            Assert.Equal(timers, find.ti);
            // None of the readouts may log an error during the run.
            Assert.Empty(Host.Errors);
        }
    }
}
