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
        static T On<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

        // ---- job 3: quality-level render switch ----
        [Fact]
        public void QualitySets_Level6RendersForwardWithReplacementAndLevel1GoesBackToDeferredProfile()
        {
            var names = QualitySettings.names;
            QualitySettings.names = new[] { "0", "1", "2", "3", "4", "5", "6" };
            try
            {
                QualitySettings.SetQualityLevel(6);
                var rep = Shader.Find("Hidden/Replace");
                var profiles = Enumerable.Range(0, 6).Select(i => ScriptableObject.CreateInstance<PostProcessingProfile>()).ToArray();
                var repl = Make<ReplacementShader>("cam", r =>
                {
                    On<Camera>(r.gameObject); On<SEGICascaded>(r.gameObject); On<PostProcessingBehaviour>(r.gameObject).profile = profiles[0];
                    r.gameObject.AddComponent<LowQualityTest>().enabled = false;
                    r.RepShader = rep; r.enabled = false;
                });
                var go = repl.gameObject; var cam = go.GetComponent<Camera>(); var segi = go.GetComponent<SEGICascaded>();
                var pp = go.GetComponent<PostProcessingBehaviour>();
                var q = Make<QualitySets>("quality", x =>
                {
                    x.GameCamera = cam; x.segi = segi; x.Profiles = profiles; x.ProfileScript = pp; x.Replacement = repl;
                    x.LowQuality = go.GetComponent<LowQualityTest>();
                });
                Host.Step();
                Assert.Same(rep, cam.replacementShader);
                Assert.Equal("RenderType", cam.replacementTag);
                Assert.Equal(RenderingPath.Forward, cam.renderingPath);
                Assert.False(pp.enabled); Assert.Null(pp.profile); Assert.False(segi.enabled);
                Assert.True(go.GetComponent<LowQualityTest>().enabled);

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
            Host.FrameTime = 0.02f;
            var sun = Make<Light>("sun");
            var stats = Make<SetSegiSceneStats>("gi", x =>
            {
                x.segi = x.gameObject.AddComponent<SEGICascaded>(); x.Sun = sun; x.SkyColor = Color.red; x.IsSphericalLight = true;
            });
            var segi = stats.segi;
            Make<UpdateSegi>("upd", x => { x.segi = segi; x.Frequency = 1; });
            var seen = new bool[66];
            for (int i = 1; i <= 65; i++) { Host.Step(); seen[i] = segi.updateGI; }
            Assert.Same(sun, segi.sun); Assert.Equal(Color.red, segi.skyColor); Assert.True(segi.sphericalSkylight);
            Assert.Equal(new[] { 4, 65 }, Enumerable.Range(1, 65).Where(i => seen[i]).ToArray());
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AtmoLocalSet_AppliesEnabledRampAndFogMaterialToTheAtmosphereObject()
        {
            var atmo = Make<AtmosphericScattering>("sky", a => { On<Camera>(a.gameObject); a.gameObject.AddComponent<AtmosphericScatteringDeferred>(); a.gameObject.AddComponent<SF_FogEditor>(); });
            var g = new Gradient(); var m = new Material(Shader.Find("Fog"));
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
            var src = new RenderTexture(4, 4, 0); var dst = new RenderTexture(4, 4, 0);
            Host.Send(fog, "OnRenderImage", src, dst);
            Assert.Same(m, Graphics.LastBlitMaterial);
            Host.Send(cf, "OnRenderImage", src, dst);
            Assert.Same(clear, Graphics.LastBlitMaterial);
            Assert.Equal(DepthTextureMode.Depth, depth.GetComponent<Camera>().depthTextureMode);
            Assert.Single(fog.GetComponents<DepthOfField>());
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void GraphicsHelpers_GuardsAndKeptSettings()
        {
            Make<SetSegiSceneStats>("noSegi");
            Make<AtmoLocalSet>("noAtmo");
            var fog = Make<SF_FogEditor>("cam", x => On<Camera>(x.gameObject));
            var depth = Make<EnableCameraDepthInForward>("cam2", x => On<Camera>(x.gameObject).depthTextureMode = DepthTextureMode.DepthNormals);
            Make<AddCameraEffect>("fx", x => { x.Cam = fog.gameObject; x.AddDepth = false; });
            var atmo = Make<AtmosphericScattering>("sky", a => a.gameObject.AddComponent<AtmosphericScatteringDeferred>());
            Make<AtmoLocalSet>("area", x => { x.Atmo = atmo; x.DefAtmoEnabled = true; x.Mat = new Material(Shader.Find("Fog")); });
            Host.Step();
            Host.Send(fog, "OnRenderImage", new RenderTexture(4, 4, 0), new RenderTexture(4, 4, 0));
            Assert.Null(Graphics.LastBlitMaterial);
            Assert.Equal(DepthTextureMode.DepthNormals, depth.GetComponent<Camera>().depthTextureMode);
            Assert.Empty(fog.GetComponents<DepthOfField>());
            Assert.True(atmo.enabled);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void BakeRealTimeProbe_RendersInTheStartFrameAndWhenTheFlagIsRaised()
        {
            var b = Make<BakeRealTimeProbe>("probe", x => x.gameObject.AddComponent<ReflectionProbe>());
            var probe = b.GetComponent<ReflectionProbe>();
            Host.Run(3 * Host.FrameTime);
            Assert.Equal(2, probe.RenderCount);
            Host.Step();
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
            sys.m_Lights.Clear();
            var l1 = Make<CustomLight>("l1");
            Host.Step();
            var l2 = Make<CustomLight>("l2");
            Host.Step();
            Assert.Same(sys, CustomLightSystem.instance);
            Assert.Equal(2, sys.m_Lights.Count);
            l1.enabled = false;
            Assert.Equal(new[] { l2 }, sys.m_Lights.ToArray());
            sys.Remove(l1);
            Assert.Single(sys.m_Lights);
            UnityEngine.Object.Destroy(l2.gameObject);
            Host.Step();
            Assert.Empty(sys.m_Lights);
        }

        // ---- job 6: PostProcessing MaterialFactory ----
        [Fact]
        public void MaterialFactory_OneDontSaveMaterialPerShaderDestroyedOnDispose()
        {
            var f = new MaterialFactory();
            var bloom = f.Get("Hidden/Post FX/Bloom");
            Assert.Equal("PostFX - Bloom", bloom.name);
            Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
            Assert.Same(bloom, f.Get("Hidden/Post FX/Bloom"));
            Assert.Equal("PostFX - Plain", f.Get("Plain").name);
            f.Dispose();
            Host.Step();
            Assert.False(bloom);
            Assert.NotSame(bloom, f.Get("Hidden/Post FX/Bloom"));
        }

        [Fact]
        public void MaterialFactory_UnknownShaderThrowsAndCachesNothing()
        {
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
