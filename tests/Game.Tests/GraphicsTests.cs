/*
 * Tests for the game's graphics components, driven through a simulated engine host that advances
 * frames with Host.Step, feeds Rewired input and collects logged errors in Host.Errors. Graphics
 * choices are stored as PlayerPrefs integers keyed by setting name, the word Tier and a save slot,
 * and each test seeds or reads those keys through the Tiers table and Pref. Menu tests build a
 * GraphicsMenu panel with GraphicsPanel, activate it, move the left stick or press back, then
 * check engine settings, the post-processing profile, label text and stored prefs. Later tests
 * cover quality-level render switching, SEGI, fog and atmosphere helpers, reflection probes, the
 * light registry, MaterialFactory and Rewired platform detection.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.CinematicEffects;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    public class GraphicsTests : HostTest
    {
        /// <summary>
        /// Returns the component of type T already on the object, or adds one, so setup lambdas can
        /// reuse a component that Make or an earlier step may have attached.
        /// </summary>
        static T On<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

        /// <summary>
        /// Key prefixes in the order every tier array below uses, so index i of a seeded array such
        /// as med is written to Tiers[i] + "Tier" + slot.
        /// </summary>
        static readonly string[] Tiers = { "QualityLevel", "FullScreen", "Resolution", "TexRes", "Aniso", "ShadowQ", "ShadowRes", "Sync", "Draw", "AA", "AO", "SS" };
        /// <summary>
        /// Reads the stored tier for a setting and slot, for example Pref("AA", 1) reads "AATier1";
        /// the -1 default lets an unwritten key show up as a mismatch in the array comparisons.
        /// </summary>
        static int Pref(string name, int slot) { return PlayerPrefs.GetInt(name + "Tier" + slot, -1); }

        // The graphics panel as the scene has it: inactive, its labels and profile wired.
        static GraphicsMenu GraphicsPanel(GameObject options, bool loadOnly = false)
        {
            // Created inactive so the menu's activation logic only runs once a test calls
            // SetActive(true) or goes through the options menu.
            var go = new GameObject("Graphics");
            go.SetActive(false);
            var g = go.AddComponent<GraphicsMenu>();
            // Every public Text field gets its own fresh label object, so the menu can write any
            // label text and the tests can read it back.
            foreach (var f in typeof(GraphicsMenu).GetFields().Where(f => f.FieldType == typeof(UnityEngine.UI.Text)))
                f.SetValue(g, new GameObject(f.Name).AddComponent<UnityEngine.UI.Text>());
            g.Profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
            g.OptionsMenu = options; g.SaveLoadOnly = loadOnly;
            return g;
        }

        // ---- job 1: graphics options menu ----
        [Fact]
        public void GraphicsMenu_OpensOnTheSlotStepsPresetsAndGoesBack()
        {
            // The menu reads and writes keys for SaveSlot.Slot, so slot 1 here matches the "Tier1"
            // keys seeded next.
            SaveSlot.Slot = 1;
            // A medium preset by Tiers index: QualityLevel 1, FullScreen 1, Resolution 4, TexRes
            // 2, ShadowRes 1, AA 2, AO 1; the assertions below expect these to show as MED, OFF,
            // 1280x720, HIGH and NORMAL FXAA.
            int[] med = { 1, 1, 4, 2, 0, 2, 1, 0, 0, 2, 1, 0 };
            for (int i = 0; i < Tiers.Length; i++) PlayerPrefs.SetInt(Tiers[i] + "Tier1", med[i]);
            var options = Make<OptionsMenuNew>("Options");
            var g = GraphicsPanel(options.gameObject);
            options.GraphicsMenu = g.gameObject;
            // Going to graphics must hide the options menu and apply the stored slot, which the
            // following asserts check against the screen, QualitySettings and profile.
            options.GoToGraphics();
            Host.Step();
            Assert.False(options.gameObject.activeSelf);
            Assert.False(Screen.fullScreen); Assert.Equal(1280, Screen.width); Assert.Equal(720, Screen.height);
            Assert.Equal(1, QualitySettings.masterTextureLimit);
            Assert.Equal(ShadowResolution.Medium, QualitySettings.shadowResolution);
            Assert.True(g.Profile.antialiasing.enabled);
            Assert.Equal(AntialiasingModel.FxaaPreset.Default, g.Profile.antialiasing.settings.fxaaSettings.preset);
            Assert.Equal(AmbientOcclusionModel.SampleCount.Low, g.Profile.ambientOcclusion.settings.sampleCount);
            Assert.False(g.Profile.screenSpaceReflection.enabled);
            Assert.Equal(new[] { "< [MED] >", "< [OFF] >", "< [1280x720] >", "< [HIGH] >", "< [NORMAL FXAA] >" },
                new[] { g.QualityLevel.text, g.FullScreen.text, g.Resolution.text, g.TexRes.text, g.AA.text });

            // MenuOption 0 selects the quality preset row; a push of -0.9 past the dead zone steps
            // it one tier left, from MED to LOW.
            var p = Rewired.ReInput.players.GetPlayer(0);
            g.MenuOption = 0;
            p.SetAxis("LeftAnalogX", -0.9f);
            Host.Step();
            Assert.Equal(2, QualitySettings.masterTextureLimit);
            Assert.Equal(ShadowResolution.Low, QualitySettings.shadowResolution);
            Assert.False(g.Profile.antialiasing.enabled); Assert.False(g.Profile.ambientOcclusion.enabled);
            // After stepping to LOW the preset values are written at once: TexRes drops from 2 to
            // 1, ShadowRes to 0, and AA and AO to 0, matching masterTextureLimit 2 and the
            // disabled effects asserted above.
            Assert.Equal(new[] { 0, 1, 4, 1, 0, 0, 0 }, new[] { "QualityLevel", "FullScreen", "Resolution", "TexRes", "ShadowRes", "AA", "AO" }.Select(n => Pref(n, 1)));
            Assert.Equal(new[] { "< [LOW] >", "< [MEDIUM] >", "< [OFF] >" }, new[] { g.QualityLevel.text, g.TexRes.text, g.AA.text });
            Assert.Equal(g.QualityDescription, g.Description.text); Assert.Equal(g.QualityDescription, g.Description2.text);
            // The stick is still held at -0.9, so this frame must not step again; the label
            // staying LOW shows one push makes one step.
            Host.Step();
            Assert.Equal("< [LOW] >", g.QualityLevel.text);

            // Releasing the stick re-arms it, so the next push is seen as a new step.
            p.SetAxis("LeftAnalogX", 0f);
            Host.Step();
            // Index 9 of Tiers is AA, so pushing right raises anti-aliasing from 0 to 1 and turns
            // the preset label to CUSTOM.
            g.MenuOption = 9;
            p.SetAxis("LeftAnalogX", 0.9f);
            Host.Step();
            Assert.Equal("< [LOW FXAA] >", g.AA.text);
            Assert.Equal("< [CUSTOM] >", g.QualityLevel.text);
            // A single-setting change shows in the label but is not stored yet: the AA key still
            // holds 0.
            Assert.Equal(0, Pref("AA", 1));

            // The back button closes the panel, reopens the options menu and saves the pending AA
            // value, so the key now reads 1 and reopening shows LOW FXAA.
            p.SetButton("JesterDash", true);
            Host.Step();
            Assert.False(g.gameObject.activeSelf); Assert.True(options.gameObject.activeSelf);
            Assert.Equal(1, Pref("AA", 1));
            options.GoToGraphics();
            Assert.Equal("< [LOW FXAA] >", g.AA.text);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void GraphicsMenu_StickDeadZoneAndPresetWrapApplyNothing()
        {
            SaveSlot.Slot = 1;
            // A low preset: QualityLevel 0, so a left push would go below the first tier.
            int[] low = { 0, 1, 4, 1, 0, 2, 0, 0, 0, 0, 0, 0 };
            for (int i = 0; i < Tiers.Length; i++) PlayerPrefs.SetInt(Tiers[i] + "Tier1", low[i]);
            var g = GraphicsPanel(new GameObject("Options"));
            g.gameObject.SetActive(true);
            Host.Step();
            var p = Rewired.ReInput.players.GetPlayer(0);
            // -0.5 is inside the stick dead zone, so nothing changes.
            p.SetAxis("LeftAnalogX", -0.5f);
            Host.Step();
            Assert.Equal("< [LOW] >", g.QualityLevel.text);
            p.SetAxis("LeftAnalogX", -0.9f);
            // Setting a texture limit by hand lets the test see whether the wrapped step applies a
            // preset; it must stay 3 with the label at CUSTOM and the stored quality still 0.
            QualitySettings.masterTextureLimit = 3;
            Host.Step();
            Assert.Equal("< [CUSTOM] >", g.QualityLevel.text);
            Assert.Equal(3, QualitySettings.masterTextureLimit);
            Assert.Equal(0, Pref("QualityLevel", 1));
        }

        [Fact]
        public void GraphicsMenu_HighAndUltraPresetsApplyFullTextures()
        {
            SaveSlot.Slot = 1;
            int[] med = { 1, 1, 4, 2, 0, 2, 1, 0, 0, 2, 1, 0 };
            for (int i = 0; i < Tiers.Length; i++) PlayerPrefs.SetInt(Tiers[i] + "Tier1", med[i]);
            var g = GraphicsPanel(new GameObject("Options"));
            g.gameObject.SetActive(true);
            Host.Step();
            var p = Rewired.ReInput.players.GetPlayer(0);
            // Starting from MED (tier 1), two right pushes reach tiers 2 and 3; each is followed
            // by a release so the next push counts, and both tiers must store TexRes 3 and apply
            // masterTextureLimit 0.
            for (int tier = 2; tier <= 3; tier++)
            {
                p.SetAxis("LeftAnalogX", 0.9f);
                Host.Step();
                p.SetAxis("LeftAnalogX", 0f);
                Host.Step();
                Assert.Equal(0, QualitySettings.masterTextureLimit);
                Assert.Equal(tier, Pref("QualityLevel", 1));
                Assert.Equal(3, Pref("TexRes", 1));
                Assert.Equal(g.QualityLevelText[tier], g.QualityLevel.text);
            }
            // After the last push (tier 3) the profile carries the top FXAA preset and
            // screen-space reflections.
            Assert.Equal(AntialiasingModel.FxaaPreset.ExtremeQuality, g.Profile.antialiasing.settings.fxaaSettings.preset);
            Assert.True(g.Profile.screenSpaceReflection.enabled);
            Assert.Empty(Host.Errors);
        }

        // ---- job 2: graphics restore for a save slot ----
        [Fact]
        public void LoadGraphics_SeedsAMissingSlotOnceAndTheMenuAppliesIt()
        {
            // Slot 2 has no stored keys, so LoadGraphics must seed them.
            SaveSlot.Slot = 2;
            // With the screen windowed, the seeded FullScreen tier is 1, the value the first test
            // shows as OFF; the first-launch test, with the screen full, seeds 0 instead.
            Screen.fullScreen = false;
            Make<LoadGraphics>("load");
            Host.Step();
            Assert.Equal(new[] { 2, 1, 7, 3, 1, 2, 2, 0, 0, 3, 2, 0 }, Tiers.Select(n => Pref(n, 2)));
            // Changing one seeded key and running LoadGraphics again checks that seeding happens
            // only for a missing slot and leaves existing keys alone.
            PlayerPrefs.SetInt("AATier2", 0);
            Make<LoadGraphics>("again");
            Host.Step();
            Assert.Equal(0, Pref("AA", 2));

            // Marking first launch as done makes the load-only panel apply slot 2 as stored
            // instead of seeding defaults, which gives width 1920, windowed mode and full
            // textures, after which it disables itself.
            PlayerPrefs.SetInt("GraphFirst", 1);
            var g = GraphicsPanel(new GameObject("Options"), true);
            g.gameObject.SetActive(true);
            Host.Step();
            Assert.Equal(1920, Screen.width); Assert.False(Screen.fullScreen);
            Assert.Equal(0, QualitySettings.masterTextureLimit);
            Assert.False(g.enabled);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void GraphicsMenu_FirstLaunchSeedsEverySlotAndDisablesItself()
        {
            // With no GraphFirst key, the load-only panel treats this as first launch, sets the
            // flag to 1, applies full-screen defaults and seeds slots 0 to 22 with one identical
            // tier set.
            SaveSlot.Slot = 0;
            var g = GraphicsPanel(new GameObject("Options"), true);
            g.gameObject.SetActive(true);
            Host.Step();
            Assert.Equal(1, PlayerPrefs.GetInt("GraphFirst"));
            Assert.True(Screen.fullScreen); Assert.Equal(1920, Screen.width);
            Assert.Equal(0, QualitySettings.masterTextureLimit);
            Assert.Equal(AntialiasingModel.FxaaPreset.Quality, g.Profile.antialiasing.settings.fxaaSettings.preset);
            Assert.Equal(AmbientOcclusionModel.SampleCount.Medium, g.Profile.ambientOcclusion.settings.sampleCount);
            for (int slot = 0; slot < 23; slot++)
                Assert.Equal(new[] { 2, 0, 7, 3, 1, 2, 2, 0, 0, 3, 2, 0 }, Tiers.Select(n => Pref(n, slot)));
            Assert.False(g.enabled);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void GraphicsMenu_ResolutionTiers9To11SetTheirLabelledSize()
        {
            var g = GraphicsPanel(new GameObject("Options"));
            foreach (var tier in new[] { 9, 10, 11 })
            {
                // For resolution tiers 9, 10 and 11 the applied screen size must match the tier's
                // label, for example a label "< [WxH] >" built from Screen.width and
                // Screen.height.
                g.ResolutionTier = tier;
                g.ApplyGraphics();
                Assert.Equal(g.ResolutionText[tier], "< [" + Screen.width + "x" + Screen.height + "] >");
            }
        }

        // ---- job 3: quality-level render switch ----
        [Fact]
        public void QualitySets_Level6RendersForwardWithReplacementAndLevel1GoesBackToDeferredProfile()
        {
            // The name list is widened to seven levels so SetQualityLevel(6) is valid, and it is
            // restored in the finally block so later tests see the original list.
            var names = QualitySettings.names;
            QualitySettings.names = new[] { "0", "1", "2", "3", "4", "5", "6" };
            try
            {
                QualitySettings.SetQualityLevel(6);
                var rep = Shader.Find("Hidden/Replace");
                // Six profiles, indexed by quality level up to 5; level 1 is expected to pick
                // profiles[1].
                var profiles = Enumerable.Range(0, 6).Select(i => ScriptableObject.CreateInstance<PostProcessingProfile>()).ToArray();
                var repl = Make<ReplacementShader>("cam", r =>
                {
                    On<Camera>(r.gameObject); On<SEGICascaded>(r.gameObject); On<PostProcessingBehaviour>(r.gameObject).profile = profiles[0];
                    r.gameObject.AddComponent<LowQualityTest>().enabled = false;
                    // The replacement component and the LowQualityTest component start disabled so
                    // the assertions show QualitySets turning them on.
                    r.RepShader = rep; r.enabled = false;
                });
                var go = repl.gameObject; var cam = go.GetComponent<Camera>(); var segi = go.GetComponent<SEGICascaded>();
                var pp = go.GetComponent<PostProcessingBehaviour>();
                var q = Make<QualitySets>("quality", x =>
                {
                    x.GameCamera = cam; x.segi = segi; x.Profiles = profiles; x.ProfileScript = pp; x.Replacement = repl;
                    x.LowQuality = go.GetComponent<LowQualityTest>();
                });
                // At level 6 the camera must render forward with the replacement shader on tag
                // "RenderType", with post-processing off and its profile cleared, SEGI off and
                // LowQualityTest on.
                Host.Step();
                Assert.Same(rep, cam.replacementShader);
                Assert.Equal("RenderType", cam.replacementTag);
                Assert.Equal(RenderingPath.Forward, cam.renderingPath);
                Assert.False(pp.enabled); Assert.Null(pp.profile); Assert.False(segi.enabled);
                Assert.True(go.GetComponent<LowQualityTest>().enabled);

                // Switching back to level 1 and calling UpdateGraphics directly must undo every
                // level-6 change: no replacement shader, deferred shading, post-processing on with
                // profiles[1], and SEGI at half resolution with low voxels.
                QualitySettings.SetQualityLevel(1);
                q.UpdateGraphics();
                Assert.Null(cam.replacementShader);
                Assert.Equal(RenderingPath.DeferredShading, cam.renderingPath);
                Assert.True(pp.enabled); Assert.Same(profiles[1], pp.profile);
                Assert.True(segi.halfResolution); Assert.Equal(SEGICascaded.VoxelResolution.low, segi.voxelResolution);
                Assert.False(go.GetComponent<LowQualityTest>().enabled);
                Assert.Empty(Host.Errors);
            }
            finally { QualitySettings.names = names; }
        }

        [Fact]
        public void Qualitysettings_BloomOnAtLevel0OffAtLevel1UntouchedAbove()
        {
            // Level 1 turns bloom off, level 0 turns it on, and at level 3 the bloom flag set by
            // hand must be left as it is.
            QualitySettings.SetQualityLevel(1);
            var q = Make<Qualitysettings>("q", x => x.bloom = x.gameObject.AddComponent<Bloom>());
            Host.Step();
            Assert.False(q.bloom.enabled);
            QualitySettings.SetQualityLevel(0);
            q.SetQuality();
            Assert.True(q.bloom.enabled);
            QualitySettings.SetQualityLevel(3);
            q.bloom.enabled = false;
            q.SetQuality();
            Assert.False(q.bloom.enabled);
        }

        // ---- job 4: SEGI, atmosphere, camera effects, probes ----
        [Fact]
        public void Segi_SceneStatsSetAndGiRefreshedEvery61PhysicsSteps()
        {
            // A fixed 0.02 s frame time makes the frame count in the GI refresh check
            // deterministic.
            Host.FrameTime = 0.02f;
            var sun = Make<Light>("sun");
            var stats = Make<SetSegiSceneStats>("gi", x =>
            {
                x.segi = x.gameObject.AddComponent<SEGICascaded>(); x.Sun = sun; x.SkyColor = Color.red; x.IsSphericalLight = true;
            });
            var segi = stats.segi;
            // With Frequency 1 the test records updateGI each frame for 65 frames; it is expected
            // only on frames 4 and 65, 61 frames apart.
            Make<UpdateSegi>("upd", x => { x.segi = segi; x.Frequency = 1; });
            var seen = new bool[66];
            for (int i = 1; i <= 65; i++) { Host.Step(); seen[i] = segi.updateGI; }
            Assert.Same(sun, segi.sun); Assert.Equal(Color.red, segi.skyColor); Assert.True(segi.sphericalSkylight);
            Assert.Equal(new[] { 4, 65 }, Enumerable.Range(1, 65).Where(i => seen[i]).ToArray());
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TowerFog_TintAlphaFollowsPlayerAltitude()
        {
            var player = Make<PlayerBhysics>("Player", p => { p.gameObject.AddComponent<Rigidbody>(); p.enabled = false; });
            // Altitude 25 on a curve from 1 at 0 to 0 at 100 is expected to give tint alpha 0.75;
            // at 150, past the last key, alpha is 0.
            player.transform.position = new Vector3(0f, 25f, 0f);
            var mat = new Material(Shader.Find("Fog"));
            mat.SetColor("_TintColor", new Color(1f, 1f, 1f, 0.5f));
            Make<TowerFog>("fog", x =>
            {
                x.Fog = x.gameObject.AddComponent<MeshRenderer>(); x.Fog.sharedMaterial = mat;
                x.AltitudeTransparency = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(100f, 0f));
            });
            Host.Step();
            Assert.Equal(new Color(1f, 1f, 1f, 0.75f), mat.GetColor("_TintColor"));
            player.transform.position = new Vector3(0f, 150f, 0f);
            Host.Step();
            Assert.Equal(new Color(1f, 1f, 1f, 0f), mat.GetColor("_TintColor"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AtmoLocalSet_AppliesEnabledRampAndFogMaterialToTheAtmosphereObject()
        {
            var atmo = Make<AtmosphericScattering>("sky", a => { On<Camera>(a.gameObject); a.gameObject.AddComponent<AtmosphericScatteringDeferred>(); a.gameObject.AddComponent<SF_FogEditor>(); });
            var g = new Gradient(); var m = new Material(Shader.Find("Fog"));
            // With DefAtmoEnabled false, the scattering component and its deferred companion are
            // both disabled, while the gradient and fog material are still handed to the
            // atmosphere object.
            Make<AtmoLocalSet>("area", x => { x.Atmo = atmo; x.FogGradient = g; x.Mat = m; x.DefAtmoEnabled = false; });
            Host.Step();
            Assert.False(atmo.enabled);
            Assert.False(atmo.GetComponent<AtmosphericScatteringDeferred>().enabled);
            Assert.Same(g, atmo.worldRayleighColorRamp);
            Assert.Same(m, atmo.GetComponent<SF_FogEditor>().FogMaterial);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void CameraHelpers_FogBlitsThroughItsMaterialDepthIsTurnedOnAndDepthOfFieldAdded()
        {
            var m = new Material(Shader.Find("Fog")); var clear = new Material(Shader.Find("Clear"));
            var fog = Make<SF_FogEditor>("cam", x => { On<Camera>(x.gameObject); x.FogMaterial = m; });
            var depth = Make<EnableCameraDepthInForward>("cam2", x => On<Camera>(x.gameObject));
            var add = Make<AddCameraEffect>("fx", x => { x.Cam = fog.gameObject; x.AddDepth = true; });
            var cf = Make<ClearFogEditor>("clear", x => x.Effect = clear);
            Make<CheckForStandardAssets>("check");
            Host.Step();
            // Small render textures are enough for the blit checks; Graphics.LastBlitMaterial
            // records which material the last blit used.
            var src = new RenderTexture(4, 4, 0); var dst = new RenderTexture(4, 4, 0);
            Host.Send(fog, "OnRenderImage", src, dst);
            Assert.Same(m, Graphics.LastBlitMaterial);
            Host.Send(cf, "OnRenderImage", src, dst);
            Assert.Same(clear, Graphics.LastBlitMaterial);
            Assert.Equal(DepthTextureMode.Depth, depth.GetComponent<Camera>().depthTextureMode);
            // AddDepth true must add exactly one DepthOfField to the target camera object.
            Assert.Single(fog.GetComponents<DepthOfField>());
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void GraphicsHelpers_GuardsAndKeptSettings()
        {
            // Helpers built with no SEGI or atmosphere target must run a frame without logging
            // errors.
            Make<SetSegiSceneStats>("noSegi");
            Make<AtmoLocalSet>("noAtmo");
            var fog = Make<SF_FogEditor>("cam", x => On<Camera>(x.gameObject));
            // A camera already set to DepthNormals must keep that mode rather than be reset to
            // Depth.
            var depth = Make<EnableCameraDepthInForward>("cam2", x => On<Camera>(x.gameObject).depthTextureMode = DepthTextureMode.DepthNormals);
            Make<AddCameraEffect>("fx", x => { x.Cam = fog.gameObject; x.AddDepth = false; });
            var atmo = Make<AtmosphericScattering>("sky", a => a.gameObject.AddComponent<AtmosphericScatteringDeferred>());
            // DefAtmoEnabled true leaves the atmosphere enabled.
            Make<AtmoLocalSet>("area", x => { x.Atmo = atmo; x.DefAtmoEnabled = true; x.Mat = new Material(Shader.Find("Fog")); });
            // An atmosphere object without the deferred component must still receive the ramp and
            // fog material and be disabled, without errors.
            var bare = Make<AtmosphericScattering>("bareSky", a => { On<Camera>(a.gameObject); a.gameObject.AddComponent<SF_FogEditor>(); });
            var g = new Gradient(); var m = new Material(Shader.Find("Fog"));
            Make<AtmoLocalSet>("bareArea", x => { x.Atmo = bare; x.FogGradient = g; x.Mat = m; x.DefAtmoEnabled = false; });
            Host.Step();
            Host.Send(fog, "OnRenderImage", new RenderTexture(4, 4, 0), new RenderTexture(4, 4, 0));
            // A fog effect with no material blits nothing.
            Assert.Null(Graphics.LastBlitMaterial);
            Assert.Equal(DepthTextureMode.DepthNormals, depth.GetComponent<Camera>().depthTextureMode);
            Assert.Empty(fog.GetComponents<DepthOfField>());
            Assert.True(atmo.enabled);
            Assert.False(bare.enabled); Assert.Same(g, bare.worldRayleighColorRamp);
            Assert.Same(m, bare.GetComponent<SF_FogEditor>().FogMaterial);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void BakeRealTimeProbe_RendersInTheStartFrameAndWhenTheFlagIsRaised()
        {
            var b = Make<BakeRealTimeProbe>("probe", x => x.gameObject.AddComponent<ReflectionProbe>());
            var probe = b.GetComponent<ReflectionProbe>();
            // Running three frames is expected to render the probe twice, once in the start frame
            // and once on a following frame.
            Host.Run(3 * Host.FrameTime);
            Assert.Equal(2, probe.RenderCount);
            Host.Step();
            // Raising the static flag causes one more render on the next frame, and the flag is
            // reset to false after it.
            BakeRealTimeProbe.UpdateRealtimeProbes = true;
            Host.Step();
            Assert.Equal(3, probe.RenderCount);
            Assert.False(BakeRealTimeProbe.UpdateRealtimeProbes);
        }

        // ---- job 5: custom light registry ----
        [Fact]
        public void CustomLightSystem_HoldsEachEnabledLightOnce()
        {
            var sys = CustomLightSystem.instance;
            // The registry is a shared singleton, so it is emptied first to keep lights from other
            // tests out of the counts.
            sys.m_Lights.Clear();
            var l1 = Make<CustomLight>("l1");
            Host.Step();
            var l2 = Make<CustomLight>("l2");
            Host.Step();
            Assert.Same(sys, CustomLightSystem.instance);
            Assert.Equal(2, sys.m_Lights.Count);
            // Disabling a light removes it from the registry at once; the later Remove of the same
            // light leaves the count at one.
            l1.enabled = false;
            Assert.Equal(new[] { l2 }, sys.m_Lights.ToArray());
            sys.Remove(l1);
            Assert.Single(sys.m_Lights);
            // Destroying the object removes its light once the frame has run.
            UnityEngine.Object.Destroy(l2.gameObject);
            Host.Step();
            Assert.Empty(sys.m_Lights);
        }

        // ---- job 6: PostProcessing MaterialFactory ----
        [Fact]
        public void MaterialFactory_OneDontSaveMaterialPerShaderDestroyedOnDispose()
        {
            var f = new MaterialFactory();
            // The material name is "PostFX - " followed by the last path segment, for example
            // "Hidden/Post FX/Bloom" gives "PostFX - Bloom" and "Plain" gives "PostFX - Plain".
            var bloom = f.Get("Hidden/Post FX/Bloom");
            Assert.Equal("PostFX - Bloom", bloom.name);
            Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
            Assert.Same(bloom, f.Get("Hidden/Post FX/Bloom"));
            Assert.Equal("PostFX - Plain", f.Get("Plain").name);
            // Dispose destroys the cached materials, which shows as the old reference comparing
            // false after a frame, and a later Get builds a new one.
            f.Dispose();
            Host.Step();
            Assert.False(bloom);
            Assert.NotSame(bloom, f.Get("Hidden/Post FX/Bloom"));
        }

        [Fact]
        public void MaterialFactory_UnknownShaderThrowsAndCachesNothing()
        {
            // Marking a shader as missing makes the factory throw; once cleared, the same name
            // succeeds, showing the failed lookup left nothing cached.
            Shader.Missing.Add("No/Such");
            var f = new MaterialFactory();
            var e = Assert.Throws<ArgumentException>(() => f.Get("No/Such"));
            Assert.Equal("Shader not found (No/Such)", e.Message);
            Shader.Missing.Clear();
            Assert.Equal("PostFX - Such", f.Get("No/Such").name);
        }

        // ---- job 7: Rewired platform detection ----
        [Fact]
        public void RewiredInputManager_DetectsWindowsPlayerWhenItStarts()
        {
            var name = SystemInfo.deviceName;
            // With no device name the manager is expected to detect a non-editor Windows player;
            // the original name is restored in the finally block.
            SystemInfo.deviceName = null;
            try
            {
                var m = Make<Rewired.InputManager>("Rewired Input Manager");
                Assert.Equal(Rewired.Platforms.Platform.Windows, m.platform);
                Assert.Equal(Rewired.Platforms.EditorPlatform.None, m.editorPlatform);
                Assert.Equal(Rewired.Platforms.WebplayerPlatform.None, m.webplayerPlatform);
                Assert.False(m.isEditor);
                Assert.IsType<Rewired.Utils.ExternalTools>(m.externalTools);
                Assert.Empty(Host.Errors);
            }
            finally { SystemInfo.deviceName = name; }
        }
    }
}
