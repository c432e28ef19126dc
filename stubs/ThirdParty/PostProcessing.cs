// Stand-in for Unity Post-Processing Stack v1 (an image-effects package): the profile, its effect models and their settings structs, without rendering.
#pragma warning disable
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public abstract class PostProcessingModel
    {
        private bool m_Enabled;
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; if (value) OnValidate(); }
        }
        public abstract void Reset();
        public virtual void OnValidate() { }
    }

    [Serializable]
    public class AmbientOcclusionModel : PostProcessingModel
    {
        public enum SampleCount { Low = 6, Medium = 10, High = 16 }

        [Serializable]
        public struct Settings
        {
            public float intensity;
            public float radius;
            public SampleCount sampleCount;
            public bool downsampling;
            public bool forceForwardCompatibility;
            public bool ambientOnly;
            public bool highPrecision;

            public static Settings defaultSettings
            {
                get
                {
                    return new Settings { intensity = 1f, radius = 0.3f, sampleCount = SampleCount.Medium, downsampling = true,
                        forceForwardCompatibility = false, ambientOnly = false, highPrecision = false };
                }
            }
        }

        private Settings m_Settings = Settings.defaultSettings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
        public override void Reset() { m_Settings = Settings.defaultSettings; }
    }

    [Serializable]
    public class AntialiasingModel : PostProcessingModel
    {
        public enum Method { Fxaa, Taa }
        public enum FxaaPreset { ExtremePerformance, Performance, Default, Quality, ExtremeQuality }

        [Serializable]
        public struct FxaaSettings
        {
            public FxaaPreset preset;
            public static FxaaSettings defaultSettings { get { return new FxaaSettings { preset = FxaaPreset.Default }; } }
        }

        [Serializable]
        public struct TaaSettings
        {
            public float jitterSpread;
            public float sharpen;
            public float stationaryBlending;
            public float motionBlending;
            public static TaaSettings defaultSettings
            {
                get { return new TaaSettings { jitterSpread = 0.75f, sharpen = 0.3f, stationaryBlending = 0.95f, motionBlending = 0.85f }; }
            }
        }

        [Serializable]
        public struct Settings
        {
            public Method method;
            public FxaaSettings fxaaSettings;
            public TaaSettings taaSettings;
            public static Settings defaultSettings
            {
                get { return new Settings { method = Method.Fxaa, fxaaSettings = FxaaSettings.defaultSettings, taaSettings = TaaSettings.defaultSettings }; }
            }
        }

        private Settings m_Settings = Settings.defaultSettings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
        public override void Reset() { m_Settings = Settings.defaultSettings; }
    }

    [Serializable]
    public class ChromaticAberrationModel : PostProcessingModel
    {
        [Serializable]
        public struct Settings
        {
            public float intensity;
            public static Settings defaultSettings { get { return new Settings { intensity = 0.1f }; } }
        }

        private Settings m_Settings = Settings.defaultSettings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
        public override void Reset() { m_Settings = Settings.defaultSettings; }
    }

    [Serializable]
    public class ScreenSpaceReflectionModel : PostProcessingModel
    {
        public enum SSRResolution { High = 0, Low = 2 }
        public enum SSRReflectionBlendType { PhysicallyBased }

        [Serializable]
        public struct IntensitySettings
        {
            public float reflectionMultiplier;
            public float fadeDistance;
            public float fresnelFade;
            public float fresnelFadePower;
        }

        [Serializable]
        public struct ReflectionSettings
        {
            public SSRReflectionBlendType blendType;
            public SSRResolution reflectionQuality;
            public float maxDistance;
            public int iterationCount;
            public int stepSize;
            public float widthModifier;
            public float reflectionBlur;
            public bool reflectBackfaces;
        }

        [Serializable]
        public struct ScreenEdgeMask
        {
            public float intensity;
        }

        [Serializable]
        public struct Settings
        {
            public ReflectionSettings reflection;
            public IntensitySettings intensity;
            public ScreenEdgeMask screenEdgeMask;

            public static Settings defaultSettings
            {
                get
                {
                    return new Settings
                    {
                        reflection = new ReflectionSettings { blendType = SSRReflectionBlendType.PhysicallyBased, reflectionQuality = SSRResolution.Low,
                            maxDistance = 100f, iterationCount = 256, stepSize = 3, widthModifier = 0.5f, reflectionBlur = 1f, reflectBackfaces = false },
                        intensity = new IntensitySettings { reflectionMultiplier = 1f, fadeDistance = 100f, fresnelFade = 1f, fresnelFadePower = 1f },
                        screenEdgeMask = new ScreenEdgeMask { intensity = 0.03f }
                    };
                }
            }
        }

        private Settings m_Settings = Settings.defaultSettings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
        public override void Reset() { m_Settings = Settings.defaultSettings; }
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public ScreenSpaceReflectionModel screenSpaceReflection = new ScreenSpaceReflectionModel();
        public AntialiasingModel antialiasing = new AntialiasingModel();
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
    }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.Destroy(obj);
        }
    }
}
