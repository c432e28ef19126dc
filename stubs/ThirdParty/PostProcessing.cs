// Stand-in for Unity Post-Processing Stack v1 (an image-effects package): the profile, its effect models and their settings structs, without rendering.
#pragma warning disable
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public abstract class PostProcessingModel
    {
        /// <summary>
        /// This is an auto-property in this stub, like each settings property, so Unity does not
        /// serialize it; the package keeps these values in serialized backing fields.
        /// </summary>
        public bool enabled { get; set; }
    }

    [Serializable]
    public class AmbientOcclusionModel : PostProcessingModel
    {
        public enum SampleCount { Low = 6, Medium = 10, High = 16 }

        [Serializable]
        public struct Settings
        {
            public SampleCount sampleCount;
            public bool downsampling;
        }

        public Settings settings { get; set; }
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
        }

        [Serializable]
        public struct Settings
        {
            public Method method;
            public FxaaSettings fxaaSettings;
        }

        public Settings settings { get; set; }
    }

    [Serializable]
    public class ChromaticAberrationModel : PostProcessingModel
    {
        [Serializable]
        public struct Settings
        {
            public float intensity;
        }

        public Settings settings { get; set; }
    }

    [Serializable]
    public class ScreenSpaceReflectionModel : PostProcessingModel
    {
        public enum SSRResolution { High = 0, Low = 2 }

        [Serializable]
        public struct ReflectionSettings
        {
            public SSRResolution reflectionQuality;
        }

        [Serializable]
        public struct Settings
        {
            public ReflectionSettings reflection;
        }

        public Settings settings { get; set; }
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
        /// <summary>
        /// This stub always calls Object.Destroy; the package uses DestroyImmediate in the editor
        /// outside play mode.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.Destroy(obj);
        }
    }
}
