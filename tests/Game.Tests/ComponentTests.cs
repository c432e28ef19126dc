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
        static GameObject Body(string name, string tag, Vector3 pos, bool trigger = false)
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.position = pos;
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<BoxCollider>().isTrigger = trigger;
            return go;
        }

        static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        static void Near(float expected, float actual, float tol = 1e-3f) { Assert.InRange(actual, expected - tol, expected + tol); }
        static void Near(Vector3 expected, Vector3 actual, float tol = 1e-3f) { Assert.True((expected - actual).magnitude < tol, expected + " vs " + actual); }

        static Material Mat(string prop, Color c) { var m = new Material(Shader.Find("Standard")); m.SetColor(prop, c); return m; }

        // ---- job 1: hit feedback ----
        [Fact]
        public void HitFeedback_ShineLastsShineTimeAndLightsFadeOrFollow()
        {
            Host.FrameTime = 0.02f;
            LeftFingerShine.LeftFingerColor = Color.white;
            RightFingerLight.RightFingerColor = Color.white;
            var flat = Make<FlatColorShine>("enemy", f =>
            {
                var r = f.gameObject.AddComponent<SkinnedMeshRenderer>();
                r.sharedMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
                f.Meshes = new[] { r };
            });
            var left = Make<LeftFingerShine>("left", x => x.gameObject.AddComponent<Light>());
            var right = Make<RightFingerLight>("right", x => x.gameObject.AddComponent<Light>());
            var lerp = Make<LerpLightColor>("glow", x => { x.Source = x.gameObject.AddComponent<Light>(); x.Source.color = Color.red; x.ColorToLerp = Color.blue; });
            var copy = Make<SetLightColorToMaterial>("lamp", x =>
            {
                x.Lig = x.gameObject.AddComponent<Light>();
                x.Mesh = x.gameObject.AddComponent<MeshRenderer>();
                x.Mesh.sharedMaterial = Mat("_EmissionColor", Color.green);
            });
            Host.Step();
            Assert.False(flat.enabled);
            Near(0.96f, left.GetComponent<Light>().color.r);
            Near(0.96f, right.GetComponent<Light>().color.g);
            Assert.Equal(Color.green, copy.Lig.color);
            Near(1f, lerp.Source.color.b, 1e-5f);

            lerp.ResetColor();
            Host.Step();
            Near(0.8f, lerp.Source.color.r);
            Near(0.2f, lerp.Source.color.b);

            flat.Shine(true);
            Assert.All(flat.Meshes[0].materials, m => Assert.Equal(1f, m.GetFloat("_FlatColorAmmount")));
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
            var flat = Make<FlatColorShine>("enemy", f => f.Meshes = new[] { f.gameObject.AddComponent<SkinnedMeshRenderer>() });
            flat.Meshes[0].sharedMaterial = new Material(Shader.Find("Standard"));
            Host.Step();
            flat.Shine(true);
            Host.Run(0.06f);
            flat.Shine(true);
            Host.Run(0.08f);
            Assert.Equal(1f, flat.Meshes[0].material.GetFloat("_FlatColorAmmount"));
            Host.Step();
            Assert.Equal(0f, flat.Meshes[0].material.GetFloat("_FlatColorAmmount"));
        }

        // ---- job 3: touch triggers ----
        [Fact]
        public void TouchTriggers_PlayerEnteringSwitchesObjectsAnimatorsCollidersAndWaterFog()
        {
            Host.FrameTime = 0.02f;
            var a = Inactive("a"); var b = Inactive("b");
            var door = new GameObject("door").AddComponent<BoxCollider>();
            door.transform.position = new Vector3(0, -30, 0);
            var anim = new GameObject("gate").AddComponent<Animator>();
            anim.enabled = false;
            var zone = Body("zone", "Untagged", Vector3.zero, true);
            zone.SetActive(false);
            var hit = zone.AddComponent<ActivateObjectOnHit>(); hit.Objects = new[] { a, b };
            zone.AddComponent<StartAnimator>().Anim = anim;
            var cols = zone.AddComponent<DeactivateCollidersOnCollision>();
            cols.CheckTrigger = true; cols.CollisionTag = "Player"; cols.Cols = new Collider[] { door };
            zone.SetActive(true);
            var water = Body("water", "Water", new Vector3(50, 0, 0), true);
            var cam = Make<WaterCameraControl>("camera", w => { w.transform.position = new Vector3(-50, 0, 0); w.gameObject.AddComponent<Rigidbody>().isKinematic = true; w.gameObject.AddComponent<BoxCollider>(); w.Fog = w.gameObject.AddComponent<MeshRenderer>(); });
            var player = Body("player", "Player", new Vector3(10, 0, 0));
            Host.Run(0.04f);
            Assert.False(a.activeSelf);

            player.transform.position = Vector3.zero;
            cam.transform.position = water.transform.position;
            Host.Step();
            Assert.True(a.activeSelf && b.activeSelf);
            Assert.False(hit.enabled);
            Assert.True(anim.enabled && anim.GetBool("Start"));
            Assert.False(door.enabled);
            Host.Step();
            Assert.True(cam.Fog.enabled);
            cam.transform.position = new Vector3(-50, 0, 0);
            Host.Step();
            Assert.False(cam.Fog.enabled);
        }

        [Fact]
        public void TouchTriggers_OtherTagsAndEmptyObjectListsDoNothing()
        {
            Host.FrameTime = 0.02f;
            var a = Inactive("a");
            var anim = new GameObject("gate").AddComponent<Animator>(); anim.enabled = false;
            var zone = Body("zone", "Untagged", Vector3.zero, true);
            zone.SetActive(false);
            zone.AddComponent<ActivateObjectOnHit>().Objects = new[] { a };
            zone.AddComponent<StartAnimator>().Anim = anim;
            zone.SetActive(true);
            var empty = Make<ActivateObjectOnHit>("empty", x => { x.Objects = new GameObject[0]; x.gameObject.AddComponent<BoxCollider>().isTrigger = true; x.transform.position = new Vector3(20, 0, 0); });
            var enemy = Body("enemy", "Enemy", Vector3.zero);
            Host.Run(0.04f);
            Assert.False(a.activeSelf);
            Assert.False(anim.enabled);

            Body("player", "Player", new Vector3(20, 0, 0));
            Host.Step();
            Assert.False(empty.enabled);
            Assert.Empty(Host.Errors);
        }

        // ---- job 4: timed enable and disable ----
        [Fact]
        public void TimedSwitches_TurnCollidersAnimatorsAndObjectsOnAndOffOnSchedule()
        {
            Host.FrameTime = 0.02f;
            var toggle = Make<ToggleColliders>("toggle", x => x.gameObject.AddComponent<BoxCollider>());
            var delay = Make<AnimatorDelay>("delay", x => x.gameObject.AddComponent<Animator>());
            var late = Make<ActivateColliderAfterAWhile>("late", x => { x.Col = new Collider[] { x.gameObject.AddComponent<BoxCollider>() }; x.Col[0].enabled = false; });
            var hitBox = Make<DeactivateHitBoxAfterAWhile>("hitbox", x => x.gameObject.AddComponent<BoxCollider>());
            var grid = Make<ToggleGridLayout>("grid", x => x.Group = x.gameObject.AddComponent<GridLayoutGroup>());
            var cloth = Make<ActivateClothAfterAWhile>("cape", x => { x.cloth = x.gameObject.AddComponent<Cloth>(); x.cloth.enabled = false; });
            var gone = Make<DeactivateOnStart>("gone");
            var hide = Make<DeactivateRenderer>("hide", x => x.MeshRend = new[] { x.gameObject.AddComponent<MeshRenderer>() });
            var hide2 = Make<DeactivateMeshColliderOnStart>("hide2", x => x.Meshes = new[] { x.gameObject.AddComponent<MeshRenderer>() });
            var cam = Make<activateCamera>("cam", x => x.gameObject.AddComponent<Camera>().enabled = false);
            var platform = Make<DeactivateCollidersForAwhile>("platform", x => x.Box = x.gameObject.AddComponent<BoxCollider>());
            var col = toggle.GetComponent<Collider>();
            var anim = delay.GetComponent<Animator>();
            bool grid0 = grid.Group.enabled;
            for (int step = 1; step <= 61; step++)
            {
                Host.Step();
                Assert.Equal((step / 5) % 2 == 0, col.enabled);
                Assert.Equal(step < 10 || step > 60, anim.enabled);
                Assert.Equal(step % 2 == 0 ? grid0 : !grid0, grid.Group.enabled);
                Assert.Equal(step >= 5, cloth.cloth.enabled);
                if (step == 10) { Assert.False(late.Col[0].enabled); Assert.True(hitBox.GetComponent<Collider>().enabled); }
                if (step == 20) { Assert.True(late.Col[0].enabled); Assert.False(late.enabled); }
            }
            Assert.False(delay.enabled);
            Assert.False(hitBox.GetComponent<Collider>().enabled);
            Assert.False(gone.gameObject.activeSelf);
            Assert.False(hide.MeshRend[0].enabled);
            Assert.False(hide2.Meshes[0].enabled || hide2.enabled);
            Assert.True(cam.GetComponent<Camera>().enabled);
            cloth.enabled = false;
            Assert.False(cloth.cloth.enabled);

            Host.FrameTime = 0.25f;
            platform.DisableCollidersTime(5f);
            Assert.False(platform.Box.enabled);
            Host.Run(9.5f);
            Assert.False(platform.Box.enabled);
            Host.Step();
            Assert.True(platform.Box.enabled);
            Assert.False(platform.enabled);
            var timer = Make<DeactivateAfterAWhile>("timer", x => x.TimeToStop = 1f);
            Host.Run(1f);
            Assert.True(timer.gameObject.activeSelf);
            Host.Step();
            Assert.False(timer.gameObject.activeSelf);
        }

        // ---- job 5: spawn, destroy and disable on events ----
        [Fact]
        public void EventHelpers_SpawnDestroyAndSwitchOffWhatTheAnimationAsks()
        {
            var prefab = Host.AsPrefab(new GameObject("spark"));
            var spawner = Make<CreateObjectOnEvent>("spawner", x =>
            {
                x.Obj = prefab; x.UserEulerRotation = true; x.EulerRotation = new Vector3(0, 90, 0);
                x.transform.position = new Vector3(1, 2, 3);
                x.transform.SetParent(new GameObject("rig").transform, true);
            });
            var parts = new[] { new GameObject("p0"), new GameObject("p1"), new GameObject("p2") };
            var breaker = Make<DestroyObjectAnimationEvent>("breaker", x => x.Objects = parts);
            var vanish = Make<DestroyOnEvent>("vanish");
            var blink = Make<DisableOnEvent>("blink");
            var freeze = Make<DeactivateAnimator>("freeze", x => x.anim = x.gameObject.AddComponent<Animator>());
            Host.Step();

            Host.Send(spawner, "CreateObject");
            Host.Send(breaker, "DestroyObject", 1);
            Host.Send(vanish, "DestroyObject");
            Host.Send(blink, "DeactiveteObject");
            Host.Send(freeze, "DisableAnimator");
            var clone = GameObject.Find("spark(Clone)");
            Assert.Null(clone.transform.parent);
            Near(new Vector3(1, 2, 3), clone.transform.position);
            Near(90f, clone.transform.eulerAngles.y);
            Assert.True(parts[1]);
            Host.Step();
            Assert.False(parts[1]);
            Assert.True(parts[0] && parts[2]);
            Assert.False(vanish);
            Assert.False(blink.gameObject.activeSelf);
            Assert.False(freeze.anim.enabled);

            blink.ActivateObject();
            Host.Send(breaker, "DestroyObjects");
            Host.Send(spawner, "DestroySelf");
            Host.Send(breaker, "DestroySelf");
            Host.Step();
            Assert.True(blink.gameObject.activeSelf);
            Assert.False(parts[0] || parts[2] || spawner || breaker);
            Assert.True(clone);
        }

        [Fact]
        public void DestroyObjectEvent_IndexPastTheListThrows()
        {
            var breaker = Make<DestroyObjectAnimationEvent>("breaker", x => x.Objects = new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") });
            Host.Send(breaker, "DestroyObject", 5);
            Assert.IsType<IndexOutOfRangeException>(Assert.Single(Host.Errors));
        }

        // ---- job 6: particle, projectile and audio helpers ----
        [Fact]
        public void ParticleAndAudioHelpers_PlayOnStateTimerEnableAndFollowParticles()
        {
            Host.FrameTime = 0.25f;
            var burst = new GameObject("burst").AddComponent<ParticleSystem>();
            var anim = new GameObject("body").AddComponent<Animator>();
            var onState = ScriptableObject.CreateInstance<PlayParticleOnState>();
            onState.Particles = new[] { burst };
            anim.DeclareState("Idle");
            anim.AddStateBehaviour("Slam", onState);
            var random = Make<PlayParticleRandomly>("sparkles", x => { x.Parti = new[] { x.gameObject.AddComponent<ParticleSystem>() }; x.Rand = new Vector2(0.5f, 0.5f); });
            var onEnable = Make<PlayAudioOnStart>("hum", x => x.Source = x.gameObject.AddComponent<AudioSource>());
            var repeat = Make<RepeatSample>("drip", x => { x.Source = x.gameObject.AddComponent<AudioSource>(); x.Frequency = 1f; x.Randomness = new Vector2(0.9f, 1.1f); });
            var follow = Make<ParticleCollision>("shower", x => { x.transform.position = new Vector3(5, 0, 0); x.gameObject.AddComponent<ParticleSystem>(); x.Col = new GameObject("hit"); x.Col.transform.SetParent(x.transform, false); });
            var shower = follow.GetComponent<ParticleSystem>();
            shower.Play(); shower.Emit(1);
            new GameObject("floor").AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            var enemy = Make<EnemyBhysics>("enemy", x => { x.transform.position = new Vector3(0, 1, 0); var rb = x.gameObject.AddComponent<Rigidbody>(); rb.useGravity = false; rb.velocity = new Vector3(5, 0, 0); });
            var dust = Make<EmitBasedOnSpeedEnemy>("dust", x => { x.gameObject.AddComponent<ParticleSystem>(); x.Enemy = enemy; x.Speed = 3; });

            anim.Play("Slam");
            Assert.Equal(1, burst.PlayCount);
            Assert.Equal(1, onEnable.Source.PlayCount);
            onEnable.gameObject.SetActive(false); onEnable.gameObject.SetActive(true);
            Assert.Equal(2, onEnable.Source.PlayCount);

            for (int frame = 1; frame <= 10; frame++)
            {
                Host.Step();
                Assert.Equal(frame < 5 ? 0 : frame < 10 ? 1 : 2, repeat.Source.PlayCount);
                Assert.Equal(frame / 2 + 1, random.Parti[0].PlayCount);
            }
            Assert.InRange(repeat.Source.pitch, 0.9f, 1.1f);
            Assert.Null(follow.Col.transform.parent);
            Assert.True(follow.Col.activeSelf);
            Near(new Vector3(5, 0, 0), follow.Col.transform.position);
            shower.Stop();
            Host.Step();
            Assert.False(follow.Col.activeSelf);

            repeat.StopScript();
            Host.Run(2f);
            Assert.Equal(2, repeat.Source.PlayCount);

            var emitted = dust.GetComponent<ParticleSystem>();
            Assert.Equal((int)Math.Round(Time.fixedTime / 0.02f), emitted.EmittedCount);
            int before = emitted.EmittedCount;
            enemy.Rigid.velocity = new Vector3(2, 0, 0);
            Host.Step();
            enemy.Rigid.velocity = new Vector3(5, 0, 0);
            enemy.transform.position = new Vector3(0, 10, 0);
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
                x.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                x.Dir = Direction.z; x.Speed = 10; x.Multiplier = 2; x.StartCheckingForDamageTime = 0.2f; x.ReleaseOnHit = release;
                var trail = new GameObject("trail"); trail.transform.SetParent(x.transform, false);
                new GameObject("core").transform.SetParent(x.transform, false);
                x.particles = new[] { trail.AddComponent<ParticleSystem>() };
                x.ChildToDestroy = 1;
            });
            var trail = shot.particles[0];
            var player = Body("player", "Player", new Vector3(0, 50, 0));
            Host.Step();
            Near(new Vector3(0, 0, 0.4f), shot.transform.position);
            Host.Run(0.08f);
            player.transform.position = shot.transform.position;
            Host.Step();
            Assert.True(shot);
            player.transform.position = new Vector3(0, 50, 0);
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

        // ---- job 7: animator helpers and state behaviours ----
        [Fact]
        public void AnimatorHelpers_CopyParametersSetTriggersAndRunStateBehaviours()
        {
            Host.FrameTime = 0.02f;
            var main = new GameObject("main").AddComponent<Animator>();
            var child = new GameObject("child").AddComponent<Animator>();
            foreach (var an in new[] { main, child })
            {
                an.DeclareParameter("Run", AnimatorControllerParameterType.Bool);
                an.DeclareParameter("Speed", AnimatorControllerParameterType.Float);
                an.DeclareParameter("Action", AnimatorControllerParameterType.Int);
                an.DeclareParameter("Jump", AnimatorControllerParameterType.Trigger);
            }
            Make<ChildAnimators>("mirror", x => { x.MainAnim = main; x.Anims = new[] { child }; });
            var events = Make<PlayAnimatorState>("events", x => { x.Anim = x.gameObject.AddComponent<Animator>(); x.Parameters = new[] { "Attack", "Hurt" }; });
            var entry = Make<PlayOnStart>("title", x => x.gameObject.AddComponent<Animator>());
            var speed = Make<SetAnimatorSpeed>("fan", x => { x.Anim = x.gameObject.AddComponent<Animator>(); x.AnimatorSpeed = 0.5f; });
            var mask = new AvatarMask();
            var arm = new GameObject("Arm");
            arm.transform.SetParent(new GameObject("Hips").transform, false);
            Make<AnimMixing>("mix", x => { x.Ava = mask; x.transform.SetParent(arm.transform, false); });
            main.SetBool("Run", true); main.SetFloat("Speed", 3.5f); main.SetInteger("Action", 2); main.SetTrigger("Jump");
            Host.Step();
            Assert.True(child.GetBool("Run") && child.GetBool("Jump"));
            Assert.Equal(3.5f, child.GetFloat("Speed"));
            Assert.Equal(2, child.GetInteger("Action"));
            Assert.True(entry.GetComponent<Animator>().GetBool("Entry"));
            Assert.Equal(0.5f, speed.Anim.speed);
            Assert.Contains("Arm/mix", mask.RemovedPaths);
            events.SetTrigger(1);
            events.SetTriggerString("Attack");
            Assert.True(events.Anim.GetBool("Hurt") && events.Anim.GetBool("Attack"));
            events.ResetTrigger(1);
            events.ResetTriggerString("Attack");
            Assert.False(events.Anim.GetBool("Hurt") || events.Anim.GetBool("Attack"));

            var anim = new GameObject("enemy").AddComponent<Animator>();
            anim.DeclareState("Idle");
            var layer = ScriptableObject.CreateInstance<SetLayerWheightFromState>();
            layer.SetAtTheStart = false; layer.SetOverTime = true;
            var flag = ScriptableObject.CreateInstance<SetParameterToFalse>();
            flag.state = "Busy"; flag.Set = true; flag.ResetOnExit = true;
            var random = ScriptableObject.CreateInstance<SetParameterToRandom>();
            random.Parameters = new[] { "X", "Y" };
            random.ValueRanges = new[] { new Vector2(0.1f, 0.1f), new Vector2(-0.2f, -0.2f) };
            random.AbsoluteMinimun = new[] { 0.3f, 0.3f };
            var reset = ScriptableObject.CreateInstance<ResetTrigger>();
            reset.Parameter = "Hit"; reset.MultipleTriggers = new[] { "A", "B" };
            foreach (StateMachineBehaviour smb in new StateMachineBehaviour[] { layer, flag, random, reset }) anim.AddStateBehaviour("Attack", smb);
            anim.SetTrigger("Hit"); anim.SetTrigger("A"); anim.SetTrigger("B");
            anim.Play("Attack");
            Assert.True(anim.GetBool("Busy"));
            Assert.Equal(0.3f, anim.GetFloat("X"));
            Assert.Equal(-0.3f, anim.GetFloat("Y"));
            Assert.False(anim.GetBool("Hit") || anim.GetBool("A") || anim.GetBool("B"));
            Assert.Equal(0f, anim.GetLayerWeight(1));
            Host.Step();
            layer.OnStateUpdate(anim, anim.GetCurrentAnimatorStateInfo(0), 0);
            Near(0.02f, anim.GetLayerWeight(1), 1e-5f);
            anim.Play("Idle");
            Assert.False(anim.GetBool("Busy"));
        }

        [Fact]
        public void ResetTrigger_SetsOrResetsJustTheParameterWhenTheListIsEmptyAndRepeatsOnlyWhenAlways()
        {
            var anim = new GameObject("enemy").AddComponent<Animator>();
            var set = ScriptableObject.CreateInstance<ResetTrigger>();
            set.StopTrigger = false; set.Parameter = "Go"; set.MultipleTriggers = new string[0];
            set.OnStateEnter(anim, default, 0);
            Assert.True(anim.GetBool("Go"));
            anim.ResetTrigger("Go");
            set.OnStateUpdate(anim, default, 0);
            Assert.False(anim.GetBool("Go"));
            set.Always = true;
            set.OnStateUpdate(anim, default, 0);
            Assert.True(anim.GetBool("Go"));
        }

        // ---- job 8: camera shake, rumble and speed blur ----
        [Fact]
        public void CameraEffects_FollowTheFightFadeRumbleAndClearTheBlur()
        {
            Host.FrameTime = 0.02f;
            var player = new GameObject("player").transform;
            var enemy = new GameObject("enemy").transform;
            enemy.position = new Vector3(10, 0, 0);
            var rig = Make<CameraTest>("rig", x =>
            {
                x.Cam = new GameObject("cam").transform; x.Player = player; x.Enemy = enemy;
                x.PlayerOrEnemyCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(100, 0.5f));
                x.CamDistOnEnemyDistance = new AnimationCurve(new Keyframe(0, 1), new Keyframe(100, 1));
                x.CameraY = 0.3f;
            });
            var pad = Rewired.ReInput.players.GetPlayer(0);
            pad.SetVibration(0, 1f);
            Make<CheckAndStopShaking>("rumble");
            var profiles = new[] { ScriptableObject.CreateInstance<PostProcessingProfile>(), ScriptableObject.CreateInstance<PostProcessingProfile>() };
            foreach (var p in profiles) p.chromaticAberration.settings = new ChromaticAberrationModel.Settings { intensity = 1f };
            Make<ResetCameraBlue>("blue", x => x.Profiles = profiles);
            var blur = Make<ResetSpeedBlur>("blur", x => { x.Post = x.gameObject.AddComponent<PostProcessingBehaviour>(); x.Post.profile = ScriptableObject.CreateInstance<PostProcessingProfile>(); });
            blur.Post.profile.chromaticAberration.settings = new ChromaticAberrationModel.Settings { intensity = 1f };
            Host.Step();
            Near(new Vector3(0.5f, 0.15f, 0.5f), rig.Cam.position);
            Near(0.996f, pad.GetVibration(0), 1e-5f);
            Assert.All(profiles, p => Assert.Equal(0f, p.chromaticAberration.settings.intensity));
            Assert.Equal(0f, blur.Post.profile.chromaticAberration.settings.intensity);
            Assert.False(blur.enabled);

            rig.CameraY = 2f;
            Host.Step();
            Assert.Equal(0.6f, rig.CameraY);
        }

        // ---- job 9: transform, joint and material helpers ----
        [Fact]
        public void TransformHelpers_ClampParentCopyJointAndMaterialOffsets()
        {
            Host.FrameTime = 0.02f;
            var parent = new GameObject("parent").transform;
            parent.position = new Vector3(10, 0, 0);
            parent.rotation = Quaternion.Euler(0, 90, 0);
            var clamp = Make<ClampScale>("clamp", x => x.transform.localScale = new Vector3(0.5f, 150, 5));
            var attach = Make<SetParent>("attach", x => { x.Parent = parent; x.Offset = new Vector3(0, 1, 0); });
            var free = Make<NullParent>("free", x => x.transform.position = new Vector3(12, 0, 0), parent.gameObject);
            var loose = Make<UnParent>("loose", x => x.transform.position = new Vector3(14, 0, 0), parent.gameObject);
            var turn = Make<SetRotation>("turn", x => x.RotationAngle = new Vector3(0, 45, 0), parent.gameObject);
            var target = new GameObject("target").transform;
            target.position = new Vector3(3, 4, 5); target.rotation = Quaternion.Euler(0, 30, 0); target.localScale = Vector3.one * 2;
            var copy = Make<CopyTransform>("copy", x => { x.Target = target; x.copyScale = true; }, parent.gameObject);
            var joint = Make<CustomJoint>("joint", x => { x.isParent = true; x.gameObject.AddComponent<Rigidbody>().useGravity = false; x.transform.position = new Vector3(10.5f, 0, 0); }, parent.gameObject);
            parent.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            var hinge = Make<GetJointConector>("hinge", x => { x.Type = GetJointConector.JointType.hinge; x.gameObject.AddComponent<HingeJoint>(); x.gameObject.AddComponent<Rigidbody>().Sleep(); }, parent.gameObject);
            var mat = new Material(Shader.Find("Standard"));
            Make<TexOffset>("water", x => { x.mat = mat; x.speed = new Vector2(0.1f, 0); });
            Make<NormalOffset>("ripple", x => { x.mat = mat; x.speed = new Vector2(0, 0.2f); });
            var alpha = Make<CopyAlpha>("alpha", x =>
            {
                x.UiImage = x.gameObject.AddComponent<Image>(); x.UiImage.color = Color.red;
                x.CopyObject = x.gameObject.AddComponent<MeshRenderer>(); x.CopyObject.sharedMaterial = Mat("_Color", new Color(1, 1, 1, 0.3f));
            });
            var wheel = Make<ExampleWheelController>("wheel", x => { x.gameObject.AddComponent<Rigidbody>().useGravity = false; x.acceleration = 1000; x.motionVectorRenderer = x.gameObject.AddComponent<MeshRenderer>(); });
            Host.Step();
            Assert.Equal(new Vector3(1, 100, 5), clamp.transform.localScale);
            Near(new Vector3(10, 1, 0), attach.transform.position);
            Assert.Same(parent, attach.transform.parent);
            Assert.True(free.transform.parent == null && loose.transform.parent == null);
            Near(new Vector3(12, 0, 0), free.transform.position);
            Near(45f, turn.transform.eulerAngles.y);
            Assert.False(turn.enabled);
            Assert.Null(copy.transform.parent);
            Near(target.position, copy.transform.position);
            Near(30f, copy.transform.eulerAngles.y);
            Assert.Equal(target.localScale, copy.transform.localScale);
            Near(new Vector3(10.25f, 0, 0), joint.transform.position);
            Assert.Same(parent.GetComponent<Rigidbody>(), hinge.GetComponent<HingeJoint>().connectedBody);
            Assert.False(hinge.GetComponent<Rigidbody>().IsSleeping());
            Assert.Equal(0.3f, alpha.UiImage.color.a);
            Assert.Equal(1f, alpha.UiImage.color.r);
            Near(0.002f, mat.GetTextureOffset("_MainTex").x, 1e-6f);
            Near(0.004f, mat.GetTextureOffset("_BumpMap").y, 1e-6f);

            parent.position = new Vector3(20, 0, 0);
            Host.Step();
            Near(new Vector3(12, 0, 0), free.transform.position);
            Near(new Vector3(20, 1, 0), attach.transform.position);

            Input.SetKey(KeyCode.UpArrow, true);
            Host.Run(0.2f);
            Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"));
        }

        // ---- job 10: debug and test readouts ----
        [Fact]
        public void DebugReadouts_MarkStagesCountTimeAndStayQuiet()
        {
            Host.FrameTime = 0.25f;
            var stages = Make<MathTestScript>("math", x => x.StageIndex = 3);
            Assert.Equal(new[] { true, true, true, true, false, false, false }, stages.StagesCompleted);
            var set = Make<AnimatorSet>("set");
            Make<DeadZoneSet>("deadzone");
            Host.Run(1.25f);
            Assert.Equal(1.25f, set.timer);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void MathTestScript_StageIndexPastTheArrayThrows()
        {
            Make<MathTestScript>("math", x => x.StageIndex = 7);
            Assert.IsType<IndexOutOfRangeException>(Assert.Single(Host.Errors));
        }
    }
}
