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

        bool playing, paused;
        float startAt, offset, pausedPos;
        // Stand-in record: Play calls.
        public int PlayCount;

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

        public void Play() { PlayAt(Now); }
        void PlayAt(float at)
        {
            float from = !playing ? offset : 0f;
            playing = true; paused = false; startAt = at; offset = from; PlayCount++;
        }
        public void Stop() { playing = false; paused = false; offset = 0f; }
    }

    // ---------------- particles ----------------
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    // The ParticleSystem keeps every module value itself: main, emission... are small structs that read and write it,
    // so `var e = ps.emission; e.enabled = false;` changes the system, as in Unity.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxGradient
        {
            Color m_Color;
            public MinMaxGradient(Color color) { m_Color = color; }
            public Color color { get { return m_Color; } set { m_Color = value; } }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        [Serializable]
        public struct Particle
        {
            public Vector3 position;
            public Color startColor;
            internal float birth;
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool loop { get { return ps.m_Loop; } set { ps.m_Loop = value; } }
            public MinMaxGradient startColor { get { return ps.m_StartColor; } set { ps.m_StartColor = value; } }
            public int maxParticles { get { return ps.m_MaxParticles; } set { ps.m_MaxParticles = Math.Max(0, value); } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.m_EmissionEnabled; } set { ps.m_EmissionEnabled = value; } }
        }

        // module values (kept on the system; the module structs read and write them)
        internal float m_Duration = 5f;
        internal bool m_Loop = true, m_EmissionEnabled = true;
        internal float m_StartDelay = 0f, m_StartLifetime = 5f;
        internal MinMaxGradient m_StartColor = Color.white;
        internal float m_SimulationSpeed = 1f;
        internal int m_MaxParticles = 1000;
        /// <summary>
        /// Playing spawns nothing from this rate: only Emit adds particles in this stub, whereas
        /// Unity emits at rateOverTime while the system plays.
        /// </summary>
        internal float m_RateOverTime = 10f;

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
        public float emissionRate { get { return m_RateOverTime; } set { m_RateOverTime = value; } }
        public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        float Elapsed { get { return paused ? pausedElapsed : (Time.time - playStart) * m_SimulationSpeed; } }
        bool RanOut { get { return !m_Loop && Elapsed >= m_Duration + m_StartDelay + m_StartLifetime; } }
        public float time { get { return playing ? (m_Loop && m_Duration > 0f ? Elapsed % m_Duration : Math.Min(Elapsed, m_Duration)) : 0f; } set { if (playing) { playStart = Time.time - value / Math.Max(m_SimulationSpeed, 1e-6f); pausedElapsed = value; } } }
        public bool isPlaying { get { return playing && !paused && !RanOut; } }

        void Prune()
        {
            float now = Time.time;
            particles.RemoveAll(p => (now - p.birth) * m_SimulationSpeed >= m_StartLifetime);
        }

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
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var p in Systems(withChildren))
            {
                p.playing = false; p.paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.particles.Clear();
            }
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (var p in Systems(withChildren)) p.particles.Clear(); }

        // Emit adds particles at the system's position that live for m_StartLifetime (by Time.time x m_SimulationSpeed).
        public void Emit(int count)
        {
            if (count <= 0) return;
            EmittedCount += count;
            Prune();
            var pos = transform != null ? transform.position : Vector3.zero;
            for (int k = 0; k < count && particles.Count < m_MaxParticles; k++)
                particles.Add(new Particle { position = pos, startColor = m_StartColor.color, birth = Time.time });
        }

        public int GetParticles(Particle[] particles) { return GetParticles(particles, particles.Length, 0); }
        public int GetParticles(Particle[] particles, int size, int offset)
        {
            Prune();
            int n = 0;
            for (int k = offset; k < this.particles.Count && n < size && n < particles.Length; k++, n++)
                particles[n] = this.particles[k];
            return n;
        }
    }

    // ---------------- lights / cameras / probes ----------------
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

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

        public float fieldOfView = 60f;
        public DepthTextureMode depthTextureMode;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        // Stand-in record: the replacement shader and tag last set (null after ResetReplacementShader).
        public Shader replacementShader;
        public string replacementTag;
        public void SetReplacementShader(Shader shader, string replacementTag) { replacementShader = shader; this.replacementTag = replacementTag; }
        public void ResetReplacementShader() { replacementShader = null; replacementTag = null; }
    }

    public class ReflectionProbe : Behaviour
    {
        // Stand-in record: how many times RenderProbe was called.
        public int RenderCount;
        public int RenderProbe() { return RenderProbe(null); }
        public int RenderProbe(RenderTexture targetTexture) { return ++RenderCount; }
    }

    // ---------------- renderers / materials ----------------
    // Reading material/materials gives this renderer its own copies (once), as Unity does; sharedMaterial(s) do not copy.
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];

        /// <summary>
        /// Bounds here are a box at the transform's position sized by its lossy scale, ignoring any
        /// mesh and rotation; Unity gives the world-space bounds of the rendered geometry.
        /// </summary>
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
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
    }
    public class ParticleSystemRenderer : Renderer { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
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
        /// <summary>
        /// Ids here are Animator.StringToHash of the name, so the same name gives the same number
        /// in both; Unity's shader property ids are not name hashes.
        /// </summary>
        public static int PropertyToID(string name) { return Animator.StringToHash(name); }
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
        static readonly int ColorId = Id("_Color");

        public void SetFloat(string name, float value) { floats[Id(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(Id(name)); }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetColor(string name, Color value) { vectors[Id(name)] = value; }
        public Color GetColor(string name) { return GetColor(Id(name)); }
        /// <summary>
        /// An unset _Color reads as white and every other unset colour or vector as zero; Unity
        /// returns the shader's own default value for the property.
        /// </summary>
        public Color GetColor(int id) { Vector4 v; return vectors.TryGetValue(id, out v) ? (Color)v : (id == ColorId ? Color.white : default(Color)); }
        public void SetVector(string name, Vector4 value) { vectors[Id(name)] = value; }
        public Vector4 GetVector(string name) { return GetVector(Id(name)); }
        public Vector4 GetVector(int id) { Vector4 v; return vectors.TryGetValue(id, out v) ? v : (id == ColorId ? (Vector4)Color.white : default(Vector4)); }
        public void SetTextureOffset(string name, Vector2 value) { offsets[Id(name)] = value; }
        public Vector2 GetTextureOffset(string name) { return GetTextureOffset(Id(name)); }
        public Vector2 GetTextureOffset(int id) { Vector2 v; return offsets.TryGetValue(id, out v) ? v : Vector2.zero; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored and not stored, unlike Unity, which keeps it as the
        /// texture's depth buffer setting.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        // Stand-in: sprites can be made directly (Unity makes them from texture assets).
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public static class Graphics
    {
        // Stand-in record: the material of the last Blit through a material (null after Host.Reset).
        public static Material LastBlitMaterial;
        static Graphics() { StandIn.Host.OnReset += () => LastBlitMaterial = null; }
        /// <summary>
        /// Nothing is drawn into dest; Unity renders source through the material into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { LastBlitMaterial = mat; }
    }

    // ---------------- physics extras ----------------
    public class Cloth : Component
    {
        public bool enabled = true;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }
    public class CharacterJoint : Joint
    {
    }
    public class ConfigurableJoint : Joint
    {
    }
    public class HingeJoint : Joint
    {
    }
    public class SpringJoint : Joint
    {
    }

    // ---------------- text mesh ----------------
    public class TextMesh : Component
    {
        public string text = "";
    }

    // ---------------- Gizmos / Debug ----------------
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3 }

    // Log/LogWarning/LogError write to the console.
    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Warnings and errors go to standard error with a text prefix; Unity sends all three
            // to its own console with a stack trace.
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : "Error: ") + text);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
    }
}
