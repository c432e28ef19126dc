// Stand-in for Unity's audio, particles, lights, cameras, renderers, materials/shaders/textures, joints, cloth, TextMesh, Gizmos and Debug: components that keep what scripts set and read it back; nothing is drawn, heard or simulated.
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    // ---------------- audio ----------------
    public class AudioClip : Object
    {
        public AudioClip() { }
        // Stand-in: a clip of the given length in seconds.
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; set; }
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public int samples { get { return (int)(length * frequency); } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f) { channels = channels, frequency = frequency };
        }
    }

    // isPlaying is true from Play until Stop/Pause; a non-looping clip with a length ends on its own once that length
    // (divided by pitch) of unscaled time has passed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        float volumeValue = 1f;
        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float panStereo;
        public int priority = 128;
        public float minDistance = 1f, maxDistance = 500f, dopplerLevel = 1f, spread;
        public bool bypassEffects, ignoreListenerPause, ignoreListenerVolume;
        public AudioMixerGroup outputAudioMixerGroup;

        bool playing, paused;
        float startAt, offset, pausedPos;
        // Stand-in records: Play calls, and the clips given to PlayOneShot.
        public int PlayCount;
        public List<AudioClip> OneShots = new List<AudioClip>();

        float Now { get { return Time.unscaledTime; } }
        float Elapsed { get { return paused ? pausedPos : offset + Math.Max(0f, Now - startAt) * pitch; } }
        bool Finished
        {
            get
            {
                if (loop || clip == null || clip.length <= 0f || pitch <= 0f || paused) return false;
                return Elapsed >= clip.length;
            }
        }
        public bool isPlaying { get { return playing && !paused && !Finished; } }
        public bool isVirtual { get { return false; } }
        public float time
        {
            get
            {
                if (!playing || Finished) return playing ? 0f : offset;
                float e = Elapsed;
                return loop && clip != null && clip.length > 0f ? e % clip.length : e;
            }
            set { if (playing && !paused) { offset = value; startAt = Now; } else if (paused) pausedPos = value; else offset = value; }
        }
        public int timeSamples { get { return (int)(time * (clip != null ? clip.frequency : 44100)); } set { time = (float)value / (clip != null ? clip.frequency : 44100); } }

        public void Play() { PlayAt(Now); }
        public void Play(ulong delay) { PlayAt(Now + delay / 44100f); }
        public void PlayDelayed(float delay) { PlayAt(Now + delay); }
        public void PlayScheduled(double time) { PlayAt((float)time); }
        void PlayAt(float at)
        {
            float from = !playing ? offset : 0f;
            playing = true; paused = false; startAt = at; offset = from; PlayCount++;
        }
        public void Stop() { playing = false; paused = false; offset = 0f; }
        public void Pause() { if (playing && !paused) { pausedPos = Elapsed; paused = true; } }
        public void UnPause() { if (paused) { paused = false; offset = pausedPos; startAt = Now; } }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { OneShots.Add(clip); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    // ---------------- particles ----------------
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }

    // The ParticleSystem keeps every module value itself: main, emission... are small structs that read and write it,
    // so `var e = ps.emission; e.enabled = false;` changes the system, as in Unity.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax, curveMultiplier;
            public AnimationCurve curveMin, curveMax;
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; curveMin = curveMax = null; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; curveMin = curveMax = null; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) { mode = ParticleSystemCurveMode.Curve; constantMin = constantMax = 0f; curveMultiplier = multiplier; curveMin = null; curveMax = curve; }
            public float constant { get { return constantMax; } set { constantMax = value; } }
            public AnimationCurve curve { get { return curveMax; } set { curveMax = value; } }
            public float Evaluate(float time) { return Evaluate(time, 1f); }
            public float Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemCurveMode.Constant: return constantMax;
                    case ParticleSystemCurveMode.TwoConstants: return Mathf.Lerp(constantMin, constantMax, lerpFactor);
                    case ParticleSystemCurveMode.Curve: return curveMax != null ? curveMax.Evaluate(time) * curveMultiplier : 0f;
                    default: return Mathf.Lerp(curveMin != null ? curveMin.Evaluate(time) : 0f, curveMax != null ? curveMax.Evaluate(time) : 0f, lerpFactor) * curveMultiplier;
                }
            }
            internal float Max { get { return mode == ParticleSystemCurveMode.Constant || mode == ParticleSystemCurveMode.TwoConstants ? Math.Max(constantMin, constantMax) : curveMultiplier; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin, colorMax;
            public Gradient gradientMin, gradientMax;
            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; gradientMin = gradientMax = null; }
            public MinMaxGradient(Color min, Color max) { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; gradientMin = gradientMax = null; }
            public MinMaxGradient(Gradient gradient) { mode = ParticleSystemGradientMode.Gradient; colorMin = colorMax = default(Color); gradientMin = null; gradientMax = gradient; }
            public Color color { get { return colorMax; } set { colorMax = value; } }
            public Gradient gradient { get { return gradientMax; } set { gradientMax = value; } }
            public Color Evaluate(float time) { return Evaluate(time, 1f); }
            public Color Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemGradientMode.Color: return colorMax;
                    case ParticleSystemGradientMode.TwoColors: return Color.Lerp(colorMin, colorMax, lerpFactor);
                    case ParticleSystemGradientMode.Gradient: return gradientMax != null ? gradientMax.Evaluate(time) : Color.white;
                    default: return Color.Lerp(gradientMin != null ? gradientMin.Evaluate(time) : Color.white, gradientMax != null ? gradientMax.Evaluate(time) : Color.white, lerpFactor);
                }
            }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }

        [Serializable]
        public struct Particle
        {
            public Vector3 position, velocity, rotation3D, angularVelocity3D, startSize3D;
            public float remainingLifetime, startLifetime, rotation, angularVelocity, startSize;
            public Color startColor;
            public uint randomSeed;
            internal float birth;
            public float lifetime { get { return remainingLifetime; } set { remainingLifetime = value; } }
            public Color GetCurrentColor(ParticleSystem system) { return startColor; }
            public float GetCurrentSize(ParticleSystem system) { return startSize; }
        }

        public struct EmitParams
        {
            internal bool hasPosition, hasVelocity, hasColor, hasSize, hasLifetime;
            internal Vector3 m_Position, m_Velocity; internal Color m_Color; internal float m_Size, m_Lifetime;
            public Vector3 position { get { return m_Position; } set { m_Position = value; hasPosition = true; } }
            public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; hasVelocity = true; } }
            public Color startColor { get { return m_Color; } set { m_Color = value; hasColor = true; } }
            public float startSize { get { return m_Size; } set { m_Size = value; hasSize = true; } }
            public float startLifetime { get { return m_Lifetime; } set { m_Lifetime = value; hasLifetime = true; } }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.m_Duration; } set { ps.m_Duration = value; } }
            public bool loop { get { return ps.m_Loop; } set { ps.m_Loop = value; } }
            public bool prewarm { get { return ps.m_Prewarm; } set { ps.m_Prewarm = value; } }
            public MinMaxCurve startDelay { get { return ps.m_StartDelay; } set { ps.m_StartDelay = value; } }
            public float startDelayMultiplier { get { return ps.m_StartDelay.constant; } set { ps.m_StartDelay.constant = value; } }
            public MinMaxCurve startLifetime { get { return ps.m_StartLifetime; } set { ps.m_StartLifetime = value; } }
            public float startLifetimeMultiplier { get { return ps.m_StartLifetime.constant; } set { ps.m_StartLifetime.constant = value; } }
            public MinMaxCurve startSpeed { get { return ps.m_StartSpeed; } set { ps.m_StartSpeed = value; } }
            public float startSpeedMultiplier { get { return ps.m_StartSpeed.constant; } set { ps.m_StartSpeed.constant = value; } }
            public MinMaxCurve startSize { get { return ps.m_StartSize; } set { ps.m_StartSize = value; } }
            public float startSizeMultiplier { get { return ps.m_StartSize.constant; } set { ps.m_StartSize.constant = value; } }
            public MinMaxCurve startRotation { get { return ps.m_StartRotation; } set { ps.m_StartRotation = value; } }
            public MinMaxGradient startColor { get { return ps.m_StartColor; } set { ps.m_StartColor = value; } }
            public MinMaxCurve gravityModifier { get { return ps.m_GravityModifier; } set { ps.m_GravityModifier = value; } }
            public float gravityModifierMultiplier { get { return ps.m_GravityModifier.constant; } set { ps.m_GravityModifier.constant = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return ps.m_SimulationSpace; } set { ps.m_SimulationSpace = value; } }
            public float simulationSpeed { get { return ps.m_SimulationSpeed; } set { ps.m_SimulationSpeed = value; } }
            public ParticleSystemScalingMode scalingMode { get { return ps.m_ScalingMode; } set { ps.m_ScalingMode = value; } }
            public bool playOnAwake { get { return ps.m_PlayOnAwake; } set { ps.m_PlayOnAwake = value; } }
            public int maxParticles { get { return ps.m_MaxParticles; } set { ps.m_MaxParticles = Math.Max(0, value); } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.m_EmissionEnabled; } set { ps.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.m_RateOverTime; } set { ps.m_RateOverTime = value; } }
            public float rateOverTimeMultiplier { get { return ps.m_RateOverTime.constant; } set { ps.m_RateOverTime.constant = value; } }
            public MinMaxCurve rateOverDistance { get { return ps.m_RateOverDistance; } set { ps.m_RateOverDistance = value; } }
            public float rateOverDistanceMultiplier { get { return ps.m_RateOverDistance.constant; } set { ps.m_RateOverDistance.constant = value; } }
            public MinMaxCurve rate { get { return ps.m_RateOverTime; } set { ps.m_RateOverTime = value; } }
        }

        // module values (kept on the system; the module structs read and write them)
        internal float m_Duration = 5f;
        internal bool m_Loop = true, m_Prewarm, m_PlayOnAwake = true, m_EmissionEnabled = true;
        internal MinMaxCurve m_StartDelay = 0f, m_StartLifetime = 5f, m_StartSpeed = 5f, m_StartSize = 1f, m_StartRotation = 0f, m_GravityModifier = 0f;
        internal MinMaxGradient m_StartColor = Color.white;
        internal ParticleSystemSimulationSpace m_SimulationSpace;
        internal ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;
        internal float m_SimulationSpeed = 1f;
        internal int m_MaxParticles = 1000;
        internal MinMaxCurve m_RateOverTime = 10f, m_RateOverDistance = 0f;

        // run state
        bool playing, paused;
        float playStart, pausedElapsed;
        List<Particle> particles = new List<Particle>();
        // Stand-in records: Play calls, and the particles asked for through Emit.
        public int PlayCount;
        public int EmittedCount;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        // deprecated (pre-5.5) properties, kept in the same place as the modules'
        public float emissionRate { get { return m_RateOverTime.constant; } set { m_RateOverTime = value; } }
        public bool enableEmission { get { return m_EmissionEnabled; } set { m_EmissionEnabled = value; } }
        public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float startSize { get { return m_StartSize.constant; } set { m_StartSize = value; } }
        public float startSpeed { get { return m_StartSpeed.constant; } set { m_StartSpeed = value; } }
        public float startLifetime { get { return m_StartLifetime.constant; } set { m_StartLifetime = value; } }
        public float startDelay { get { return m_StartDelay.constant; } set { m_StartDelay = value; } }
        public float startRotation { get { return m_StartRotation.constant; } set { m_StartRotation = value; } }
        public float gravityModifier { get { return m_GravityModifier.constant; } set { m_GravityModifier = value; } }
        public float playbackSpeed { get { return m_SimulationSpeed; } set { m_SimulationSpeed = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = Math.Max(0, value); } }
        public float duration { get { return m_Duration; } }
        public ParticleSystemSimulationSpace simulationSpace { get { return m_SimulationSpace; } set { m_SimulationSpace = value; } }

        float Elapsed { get { return paused ? pausedElapsed : (Time.time - playStart) * m_SimulationSpeed; } }
        bool RanOut { get { return !m_Loop && Elapsed >= m_Duration + m_StartDelay.Max + m_StartLifetime.Max; } }
        public float time { get { return playing ? (m_Loop && m_Duration > 0f ? Elapsed % m_Duration : Math.Min(Elapsed, m_Duration)) : 0f; } set { if (playing) { playStart = Time.time - value / Math.Max(m_SimulationSpeed, 1e-6f); pausedElapsed = value; } } }
        public bool isPlaying { get { return playing && !paused && !RanOut; } }
        public bool isPaused { get { return playing && paused; } }
        public bool isEmitting { get { return playing && !paused && m_EmissionEnabled && (m_Loop || Elapsed < m_Duration); } }
        public bool isStopped { get { return !playing && particleCount == 0; } }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return isPlaying || particleCount > 0; }

        void Prune()
        {
            float now = Time.time;
            particles.RemoveAll(p => (now - p.birth) * m_SimulationSpeed >= p.startLifetime);
        }
        public int particleCount { get { Prune(); return particles.Count; } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren || gameObject == null) return new[] { this };
            return new[] { this }.Concat(GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this));
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) p.PlayOne(); }
        void PlayOne()
        {
            PlayCount++;
            if (playing && paused) { paused = false; playStart = Time.time - pausedElapsed / Math.Max(m_SimulationSpeed, 1e-6f); return; }
            if (playing && !RanOut) return;
            playing = true; paused = false; playStart = Time.time;
        }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var p in Systems(withChildren))
            {
                p.playing = false; p.paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.particles.Clear();
            }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            foreach (var p in Systems(withChildren)) if (p.playing && !p.paused) { p.pausedElapsed = p.Elapsed; p.paused = true; }
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (var p in Systems(withChildren)) p.particles.Clear(); }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep) { }

        // Emit adds particles at the system's position that live for startLifetime (by Time.time x simulationSpeed).
        public void Emit(int count)
        {
            if (count <= 0) return;
            EmittedCount += count;
            Prune();
            var pos = transform != null ? transform.position : Vector3.zero;
            for (int k = 0; k < count && particles.Count < m_MaxParticles; k++)
                particles.Add(new Particle
                {
                    position = pos, startLifetime = m_StartLifetime.Max, remainingLifetime = m_StartLifetime.Max,
                    startSize = m_StartSize.Max, startColor = m_StartColor.color, birth = Time.time
                });
        }
        public void Emit(EmitParams emitParams, int count)
        {
            if (count <= 0) return;
            EmittedCount += count;
            Prune();
            for (int k = 0; k < count && particles.Count < m_MaxParticles; k++)
            {
                float life = emitParams.hasLifetime ? emitParams.m_Lifetime : m_StartLifetime.Max;
                particles.Add(new Particle
                {
                    position = emitParams.hasPosition ? emitParams.m_Position : (transform != null ? transform.position : Vector3.zero),
                    velocity = emitParams.m_Velocity, startLifetime = life, remainingLifetime = life,
                    startSize = emitParams.hasSize ? emitParams.m_Size : m_StartSize.Max,
                    startColor = emitParams.hasColor ? emitParams.m_Color : m_StartColor.color, birth = Time.time
                });
            }
        }
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color)
        {
            Emit(new EmitParams { position = position, velocity = velocity, startSize = size, startLifetime = lifetime, startColor = color }, 1);
        }

        public int GetParticles(Particle[] particles) { return GetParticles(particles, particles.Length, 0); }
        public int GetParticles(Particle[] particles, int size) { return GetParticles(particles, size, 0); }
        public int GetParticles(Particle[] particles, int size, int offset)
        {
            Prune();
            float now = Time.time;
            int n = 0;
            for (int k = offset; k < this.particles.Count && n < size && n < particles.Length; k++, n++)
            {
                var p = this.particles[k];
                p.remainingLifetime = p.startLifetime - (now - p.birth) * m_SimulationSpeed;
                particles[n] = p;
            }
            return n;
        }
        public void SetParticles(Particle[] particles) { SetParticles(particles, particles.Length, 0); }
        public void SetParticles(Particle[] particles, int size) { SetParticles(particles, size, 0); }
        public void SetParticles(Particle[] particles, int size, int offset)
        {
            float now = Time.time;
            var list = new List<Particle>();
            for (int k = 0; k < size && k < particles.Length && list.Count < m_MaxParticles; k++)
            {
                var p = particles[k];
                if (p.remainingLifetime <= 0f) continue;
                if (p.startLifetime < p.remainingLifetime) p.startLifetime = p.remainingLifetime;
                p.birth = now - (p.startLifetime - p.remainingLifetime) / Math.Max(m_SimulationSpeed, 1e-6f);
                list.Add(p);
            }
            if (offset <= 0) this.particles = list;
            else { var keep = this.particles.Take(offset).ToList(); keep.AddRange(list); this.particles = keep; }
        }
    }

    // ---------------- lights / cameras / probes ----------------
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f, range = 10f, spotAngle = 30f, bounceIntensity = 1f, shadowStrength = 1f, shadowBias = 0.05f, colorTemperature = 6570f;
        public LightShadows shadows = LightShadows.None;
        public LightRenderMode renderMode;
        public int cullingMask = -1;
        public Texture cookie;
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        static Camera() { StandIn.Host.OnReset += () => cameras.Clear(); }
        public Camera() { cameras.Add(this); }

        static IEnumerable<Camera> Live()
        {
            cameras.RemoveAll(c => !c);
            return cameras.Where(c => c.gameObject != null && c.enabled && c.gameObject.activeInHierarchy);
        }
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main { get { return Live().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Live().ToArray(); } }
        public static int allCamerasCount { get { return Live().Count(); } }

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public bool orthographic;
        public float orthographicSize = 5f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public int cullingMask = -1;
        public DepthTextureMode depthTextureMode;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public bool allowHDR = true, allowMSAA = true, useOcclusionCulling = true;
        public RenderTexture targetTexture;
        public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public RenderingPath actualRenderingPath { get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; } }

        // Stand-in record: the replacement shader and tag last set (null after ResetReplacementShader).
        public Shader replacementShader;
        public string replacementTag;
        public void SetReplacementShader(Shader shader, string replacementTag) { replacementShader = shader; this.replacementTag = replacementTag; }
        public void ResetReplacementShader() { replacementShader = null; replacementTag = null; }
        public void Render() { }
    }

    public class ReflectionProbe : Behaviour
    {
        public float intensity = 1f;
        public int importance = 1;
        public Vector3 size = new Vector3(10f, 10f, 10f), center;
        // Stand-in record: how many times RenderProbe was called.
        public int RenderCount;
        public int RenderProbe() { return RenderProbe(null); }
        public int RenderProbe(RenderTexture targetTexture) { return ++RenderCount; }
        public bool IsFinishedRendering(int renderId) { return true; }
    }

    // ---------------- renderers / materials ----------------
    // Reading material/materials gives this renderer its own copies (once), as Unity does; sharedMaterial(s) do not copy.
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool receiveShadows = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        Material[] mats = new Material[0];

        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new[] { value }; else mats[0] = value; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value != null ? (Material[])value.Clone() : new Material[0]; }
        }
        Material Own(int i)
        {
            var m = mats[i];
            if (m == null) return null;
            if (m.owner != this) { m = new Material(m) { name = m.name + " (Instance)", owner = this }; mats[i] = m; }
            return m;
        }
        public Material material
        {
            get
            {
                if (mats.Length == 0) mats = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material", owner = this } };
                return Own(0);
            }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
            set { sharedMaterials = value; }
        }
        public void GetSharedMaterials(List<Material> m) { m.Clear(); m.AddRange(mats); }
        public void GetMaterials(List<Material> m) { m.Clear(); m.AddRange(materials); }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public bool updateWhenOffscreen;
        public Transform rootBone;
        public Transform[] bones = new Transform[0];
    }
    public class ParticleSystemRenderer : Renderer { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<int, float> globalFloats = new Dictionary<int, float>();
        static readonly Dictionary<int, Vector4> globalVectors = new Dictionary<int, Vector4>();
        internal Shader() { }
        // Stand-in: names the project lacks (Find gives null for them, as Unity does); cleared by Host.Reset.
        public static readonly HashSet<string> Missing = new HashSet<string>();
        static Shader() { StandIn.Host.OnReset += () => Missing.Clear(); }
        // Every other name is "found": the same Shader for the same name.
        public static Shader Find(string name)
        {
            if (name == null || Missing.Contains(name)) return null;
            lock (found)
            {
                Shader s;
                if (!found.TryGetValue(name, out s)) { s = new Shader { name = name }; found[name] = s; }
                return s;
            }
        }
        public static int PropertyToID(string name) { return Animator.StringToHash(name); }
        public bool isSupported { get { return true; } }
        public int renderQueue { get { return 2000; } }
        public static void SetGlobalFloat(string name, float value) { globalFloats[PropertyToID(name)] = value; }
        public static void SetGlobalFloat(int id, float value) { globalFloats[id] = value; }
        public static float GetGlobalFloat(string name) { float v; return globalFloats.TryGetValue(PropertyToID(name), out v) ? v : 0f; }
        public static void SetGlobalVector(string name, Vector4 value) { globalVectors[PropertyToID(name)] = value; }
        public static Vector4 GetGlobalVector(string name) { Vector4 v; return globalVectors.TryGetValue(PropertyToID(name), out v) ? v : default(Vector4); }
        public static void SetGlobalColor(string name, Color value) { SetGlobalVector(name, value); }
        public static Color GetGlobalColor(string name) { return GetGlobalVector(name); }
    }

    // Keeps every value set (floats/ints together, colors/vectors together, as Unity) and reads it back.
    public class Material : Object
    {
        Dictionary<int, float> floats = new Dictionary<int, float>();
        Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();
        Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
        Dictionary<int, Vector2> scales = new Dictionary<int, Vector2>();
        HashSet<string> keywords = new HashSet<string>();
        int queue = -1;
        internal Renderer owner;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; queue = source.queue;
            floats = new Dictionary<int, float>(source.floats);
            vectors = new Dictionary<int, Vector4>(source.vectors);
            textures = new Dictionary<int, Texture>(source.textures);
            offsets = new Dictionary<int, Vector2>(source.offsets);
            scales = new Dictionary<int, Vector2>(source.scales);
            keywords = new HashSet<string>(source.keywords);
        }

        static int Id(string name) { return Shader.PropertyToID(name); }
        static readonly int ColorId = Id("_Color"), MainTexId = Id("_MainTex");

        public Color color { get { return GetColor(ColorId); } set { SetColor(ColorId, value); } }
        public Texture mainTexture { get { return GetTexture(MainTexId); } set { SetTexture(MainTexId, value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset(MainTexId); } set { SetTextureOffset(MainTexId, value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale(MainTexId); } set { SetTextureScale(MainTexId, value); } }
        public int renderQueue { get { return queue >= 0 ? queue : (shader != null ? shader.renderQueue : 2000); } set { queue = value; } }
        public string[] shaderKeywords { get { return keywords.ToArray(); } set { keywords = new HashSet<string>(value ?? new string[0]); } }
        public int passCount { get { return 1; } }

        public bool HasProperty(string name) { return HasProperty(Id(name)); }
        public bool HasProperty(int id) { return floats.ContainsKey(id) || vectors.ContainsKey(id) || textures.ContainsKey(id) || offsets.ContainsKey(id) || scales.ContainsKey(id); }

        public void SetFloat(string name, float value) { floats[Id(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(Id(name)); }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int id, int value) { SetFloat(id, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int id) { return (int)GetFloat(id); }
        public void SetColor(string name, Color value) { vectors[Id(name)] = value; }
        public void SetColor(int id, Color value) { vectors[id] = value; }
        public Color GetColor(string name) { return GetColor(Id(name)); }
        public Color GetColor(int id) { Vector4 v; return vectors.TryGetValue(id, out v) ? (Color)v : (id == ColorId ? Color.white : default(Color)); }
        public void SetVector(string name, Vector4 value) { vectors[Id(name)] = value; }
        public void SetVector(int id, Vector4 value) { vectors[id] = value; }
        public Vector4 GetVector(string name) { return GetVector(Id(name)); }
        public Vector4 GetVector(int id) { Vector4 v; return vectors.TryGetValue(id, out v) ? v : (id == ColorId ? (Vector4)Color.white : default(Vector4)); }
        public void SetTexture(string name, Texture value) { textures[Id(name)] = value; }
        public void SetTexture(int id, Texture value) { textures[id] = value; }
        public Texture GetTexture(string name) { return GetTexture(Id(name)); }
        public Texture GetTexture(int id) { Texture t; return textures.TryGetValue(id, out t) ? t : null; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[Id(name)] = value; }
        public void SetTextureOffset(int id, Vector2 value) { offsets[id] = value; }
        public Vector2 GetTextureOffset(string name) { return GetTextureOffset(Id(name)); }
        public Vector2 GetTextureOffset(int id) { Vector2 v; return offsets.TryGetValue(id, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { scales[Id(name)] = value; }
        public void SetTextureScale(int id, Vector2 value) { scales[id] = value; }
        public Vector2 GetTextureScale(string name) { return GetTextureScale(Id(name)); }
        public Vector2 GetTextureScale(int id) { Vector2 v; return scales.TryGetValue(id, out v) ? v : Vector2.one; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            floats = new Dictionary<int, float>(mat.floats); vectors = new Dictionary<int, Vector4>(mat.vectors);
            textures = new Dictionary<int, Texture>(mat.textures); offsets = new Dictionary<int, Vector2>(mat.offsets);
            scales = new Dictionary<int, Vector2>(mat.scales); keywords = new HashSet<string>(mat.keywords);
        }
        public bool SetPass(int pass) { return true; }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9, RFloat = 14 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
        public int anisoLevel = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public void Apply() { }
        public void SetPixel(int x, int y, Color color) { }
        public Color GetPixel(int x, int y) { return Color.white; }
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4) { name = "White" }; } }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4) { name = "Black" }; } }
    }
    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public bool created;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public bool Create() { created = true; return true; }
        public void Release() { created = false; }
        public bool IsCreated() { return created; }
        public static RenderTexture active;
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default) { return new RenderTexture(width, height, depthBuffer, format); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        // Stand-in: sprites can be made directly (Unity makes them from texture assets).
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
        public Texture2D texture;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        // Stand-in record: the material of the last Blit through a material (null after Host.Reset).
        public static Material LastBlitMaterial;
        static Graphics() { StandIn.Host.OnReset += () => LastBlitMaterial = null; }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { LastBlitMaterial = mat; }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void Blit(Texture source, Material mat, int pass) { }
    }

    // ---------------- physics extras ----------------
    public class Cloth : Component
    {
        public bool enabled = true;
        public float damping, stretchingStiffness = 1f, bendingStiffness = 1f, friction = 0.5f;
        public bool useGravity = true;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, connectedAnchor, axis = Vector3.right;
        public bool autoConfigureConnectedAnchor = true, enableCollision, enablePreprocessing = true;
        public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity, massScale = 1f, connectedMassScale = 1f;
    }
    public class CharacterJoint : Joint
    {
        public Vector3 swingAxis = Vector3.up;
        public bool enableProjection;
    }
    public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }
    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free, yMotion = ConfigurableJointMotion.Free, zMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free, angularYMotion = ConfigurableJointMotion.Free, angularZMotion = ConfigurableJointMotion.Free;
        public Vector3 targetPosition, targetVelocity, secondaryAxis = Vector3.up;
        public Quaternion targetRotation = Quaternion.identity;
    }
    public class HingeJoint : Joint
    {
        public bool useSpring, useMotor, useLimits;
        public float angle { get { return 0f; } }
        public float velocity { get { return 0f; } }
    }
    public class SpringJoint : Joint
    {
        public float spring = 10f, damper = 0.2f, minDistance, maxDistance, tolerance = 0.025f;
    }
    public class FixedJoint : Joint { }

    // ---------------- text mesh ----------------
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public Font font;
    }

    // ---------------- Gizmos / Debug ----------------
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    // Log/LogWarning/LogError/LogException write to the console; the Draw* methods do nothing.
    public static class Debug
    {
        // Stand-in: every message logged, with its type (tests may subscribe).
        public static event Action<string, LogType> Logged;
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Logged?.Invoke(text, type);
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : "Error: ") + text);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }
}
