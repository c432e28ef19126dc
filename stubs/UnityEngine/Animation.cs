// Stand-in for Unity's Animator: a parameter store with a current state per layer; no clips are sampled, no state machine runs.
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    [Serializable]
    public class AnimatorControllerParameter
    {
        public string name { get; set; } = "";
        public int nameHash { get { return Animator.StringToHash(name); } }
        public AnimatorControllerParameterType type { get; set; }
        public override string ToString() { return name + " (" + type + ")"; }
    }

    public class Motion : Object { }

    public class AnimationClip : Motion
    {
        public AnimationClip() { }
        // Stand-in: a clip of the given length in seconds.
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; set; }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        internal float m_Weight;
        public AnimationClip clip { get { return m_Clip; } }
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Name;
        internal float m_NormalizedTime, m_Speed;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Name; }
        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float speed { get { return m_Speed; } }
    }

    public class Avatar : Object
    {
    }

    public class AvatarMask : Object
    {
        readonly List<string> paths = new List<string>();
        readonly List<bool> actives = new List<bool>();
        public void RemoveTransformPath(Transform transform) { RemoveTransformPath(transform, true); }
        public void RemoveTransformPath(Transform transform, bool recursive)
        {
            foreach (var p in Paths(transform, recursive))
            {
                int i = paths.IndexOf(p);
                if (i >= 0) { paths.RemoveAt(i); actives.RemoveAt(i); }
            }
            RemovedPaths.AddRange(Paths(transform, recursive));
        }
        // Stand-in: every path passed to RemoveTransformPath so far.
        public readonly List<string> RemovedPaths = new List<string>();

        static List<string> Paths(Transform t, bool recursive)
        {
            var list = new List<string>();
            if (t == null) return list;
            var sb = new List<string>();
            for (var x = t; x != null && x.parent != null; x = x.parent) sb.Insert(0, x.name);
            string basePath = string.Join("/", sb);
            list.Add(basePath);
            if (recursive) foreach (Transform c in t) Collect(c, basePath, list);
            return list;
        }
        static void Collect(Transform t, string prefix, List<string> list)
        {
            string p = prefix.Length == 0 ? t.name : prefix + "/" + t.name;
            list.Add(p);
            foreach (Transform c in t) Collect(c, p, list);
        }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }


    // Parameters are typed by the first Set (or by DeclareParameter); a Set of another type is ignored, as Unity ignores
    // a mismatched parameter (Bool and Trigger share their storage). Play sets the state read by GetCurrentAnimatorStateInfo;
    // when the state was declared with a clip length (DeclareState), its normalizedTime advances with Time.time.
    // State is kept in plain lists of [Serializable] records so that Instantiate gives the copy its own values.
    public class Animator : Behaviour
    {
        [Serializable] sealed class Param { public AnimatorControllerParameter p; public int hash; public float f; public int i; public bool b; }
        [Serializable]
        sealed class StateDecl
        {
            public string name; public int layer; public AnimationClip clip; public float speed = 1f;
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        }
        [Serializable]
        sealed class Layer
        {
            public string name; public float weight;
            public int state = -1, defaultState = -1;
            public int fullHash, shortHash;
            public float startNorm, startTime;
        }

        List<Param> order = new List<Param>();
        List<StateDecl> states = new List<StateDecl>();
        List<Layer> layers = NewLayers(20);
        float speedValue = 1f;

        public bool logWarnings = true;
        public Avatar avatar;

        // ---- hashing ----
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        // FNV-1a over the UTF-8 bytes: the same hash for parameter names, state names and full paths ("Layer.State").
        public static int StringToHash(string name)
        {
            if (name == null) name = "";
            // This stub uses FNV-1a, so its ids differ from Unity's, which are a CRC32 of the
            // name; a hash number taken from Unity will not match one made here.
            uint h = 2166136261;
            foreach (byte c in Encoding.UTF8.GetBytes(name)) { h ^= c; h *= 16777619; }
            int r = unchecked((int)h);
            lock (names) names[r] = name;
            return r;
        }
        static string NameOf(int hash) { string n; lock (names) return names.TryGetValue(hash, out n) ? n : null; }

        // ---- parameters ----
        Param Find(int hash) { foreach (var p in order) if (p.hash == hash) return p; return null; }

        // Stand-in: declares a controller parameter (name, type), as the controller asset would; re-declaring changes its type.
        public AnimatorControllerParameter DeclareParameter(string name, AnimatorControllerParameterType type)
        {
            int h = StringToHash(name);
            var p = Find(h);
            if (p != null) { p.p.type = type; return p.p; }
            p = new Param { hash = h, p = new AnimatorControllerParameter { name = name, type = type } };
            order.Add(p);
            return p.p;
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var a = new AnimatorControllerParameter[order.Count];
                for (int k = 0; k < a.Length; k++)
                {
                    var s = order[k].p;
                    a[k] = new AnimatorControllerParameter { name = s.name, type = s.type };
                }
                return a;
            }
        }
        public int parameterCount { get { return order.Count; } }

        static bool BoolLike(AnimatorControllerParameterType t) { return t == AnimatorControllerParameterType.Bool || t == AnimatorControllerParameterType.Trigger; }
        static bool Fits(AnimatorControllerParameterType have, AnimatorControllerParameterType want) { return have == want || (BoolLike(have) && BoolLike(want)); }

        Param ForSet(int hash, AnimatorControllerParameterType type)
        {
            var p = Find(hash);
            if (p != null)
            {
                if (Fits(p.p.type, type)) return p;
                if (logWarnings && Warned(hash, type)) Debug.LogWarning("Animator: parameter '" + p.p.name + "' is " + p.p.type + ", not " + type + ".");
                return null;
            }
            // A Set on a name not yet known adds a parameter of that type here; Unity has no
            // parameter the controller does not define and only logs that it does not exist.
            p = new Param { hash = hash, p = new AnimatorControllerParameter { name = NameOf(hash) ?? "", type = type } };
            order.Add(p);
            return p;
        }
        // A mismatch is reported once per animator, parameter and type.
        static readonly HashSet<(int, int, AnimatorControllerParameterType)> warned = new HashSet<(int, int, AnimatorControllerParameterType)>();
        static Animator() { StandIn.Host.OnReset += () => { lock (warned) warned.Clear(); }; }
        bool Warned(int hash, AnimatorControllerParameterType type) { lock (warned) return warned.Add((GetInstanceID(), hash, type)); }
        Param ForGet(int hash, AnimatorControllerParameterType type)
        {
            var p = Find(hash);
            // An unknown name reads as 0 or false here with no message; Unity logs that the
            // parameter does not exist.
            return p != null && Fits(p.p.type, type) ? p : null;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { var p = ForSet(id, AnimatorControllerParameterType.Bool); if (p != null) p.b = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { var p = ForGet(id, AnimatorControllerParameterType.Bool); return p != null && p.b; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// The trigger stays true until ResetTrigger or Rebind, because no transition consumes it
        /// here as one does in Unity.
        /// </summary>
        public void SetTrigger(int id) { var p = ForSet(id, AnimatorControllerParameterType.Trigger); if (p != null) p.b = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { var p = ForSet(id, AnimatorControllerParameterType.Trigger); if (p != null) p.b = false; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { var p = ForSet(id, AnimatorControllerParameterType.Float); if (p != null) p.f = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { var p = ForGet(id, AnimatorControllerParameterType.Float); return p != null ? p.f : 0f; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { var p = ForSet(id, AnimatorControllerParameterType.Int); if (p != null) p.i = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { var p = ForGet(id, AnimatorControllerParameterType.Int); return p != null ? p.i : 0; }

        // ---- layers ----
        static List<Layer> NewLayers(int count)
        {
            var list = new List<Layer>();
            for (int k = 0; k < count; k++) list.Add(new Layer { name = k == 0 ? "Base Layer" : "Layer " + k, weight = k == 0 ? 1f : 0f });
            return list;
        }
        // Stand-in: replaces the layers by ones with these names (weights: layer 0 = 1, the others 0), in their default states.
        public void DeclareLayers(params string[] layerNames)
        {
            layers = NewLayers(layerNames.Length);
            for (int k = 0; k < layerNames.Length; k++) layers[k].name = layerNames[k];
            for (int s = 0; s < states.Count; s++)
            {
                int li = states[s].layer;
                if (ValidLayer(li) && layers[li].defaultState < 0) { layers[li].defaultState = s; Enter(li, s, 0f, false); }
            }
        }
        bool ValidLayer(int i) { return i >= 0 && i < layers.Count; }
        public int layerCount { get { return layers.Count; } }
        public string GetLayerName(int layerIndex) { return ValidLayer(layerIndex) ? layers[layerIndex].name : null; }
        public float GetLayerWeight(int layerIndex) { return ValidLayer(layerIndex) ? layers[layerIndex].weight : 0f; }
        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (ValidLayer(layerIndex)) layers[layerIndex].weight = weight;
            else if (logWarnings) Debug.LogWarning("Animator: layer index " + layerIndex + " is out of range.");
        }

        // ---- states ----
        // Stand-in: declares a state of a layer. A clip length > 0 gives it a clip (GetCurrentAnimatorClipInfo) and makes its
        // normalizedTime advance with Time.time x speed. The first state declared on a layer is its default state (entered at once).
        public void DeclareState(string stateName, float clipLength = 0f, int layer = 0, float speed = 1f)
        {
            DeclareState(stateName, clipLength > 0f ? new AnimationClip(stateName, clipLength) : null, layer, speed);
        }
        public void DeclareState(string stateName, AnimationClip clip, int layer = 0, float speed = 1f)
        {
            int s = FindState(StringToHash(stateName), layer);
            if (s < 0) { states.Add(new StateDecl { name = ShortName(stateName, layer), layer = layer }); s = states.Count - 1; }
            var d = states[s];
            d.clip = clip; d.speed = speed;
            if (ValidLayer(layer) && layers[layer].defaultState < 0)
            {
                layers[layer].defaultState = s;
                if (layers[layer].state < 0) Enter(layer, s, 0f, false);
            }
        }
        // Stand-in: attaches a StateMachineBehaviour to a state; Play calls OnStateExit on the old state's and OnStateEnter on the new one's.
        public void AddStateBehaviour(string stateName, StateMachineBehaviour behaviour, int layer = 0)
        {
            int s = FindState(StringToHash(stateName), layer);
            if (s < 0) { DeclareState(stateName, 0f, layer); s = FindState(StringToHash(stateName), layer); }
            states[s].behaviours.Add(behaviour);
        }

        string ShortName(string stateName, int layer)
        {
            int dot = stateName.LastIndexOf('.');
            if (dot >= 0 && ValidLayer(layer) && stateName.Substring(0, dot) == layers[layer].name) return stateName.Substring(dot + 1);
            return stateName;
        }
        // A state matches its short name's hash or its full path's ("Layer.State"); layer < 0 searches every layer.
        int FindState(int hash, int layer)
        {
            for (int k = 0; k < states.Count; k++)
            {
                var s = states[k];
                if (layer >= 0 && s.layer != layer) continue;
                if (StringToHash(s.name) == hash || (ValidLayer(s.layer) && StringToHash(layers[s.layer].name + "." + s.name) == hash)) return k;
            }
            return -1;
        }

        float Length(Layer l) { return l.state >= 0 && states[l.state].clip != null ? states[l.state].clip.length : 0f; }
        float StateSpeed(Layer l) { return l.state >= 0 ? states[l.state].speed : 1f; }
        float Norm(Layer l)
        {
            float len = Length(l);
            if (len <= 0f) return l.startNorm;
            // The value is worked out from Time.time at each read, so time passes even while the
            // component is disabled; Unity moves normalizedTime only in the animator's own
            // updates. Example: with a 2 s clip, speeds of 1 and a start at 0, a read 1 s after
            // entry gives 0.5.
            return l.startNorm + (Time.time - l.startTime) * speedValue * StateSpeed(l) / len;
        }

        /// <summary>
        /// Only OnStateExit and OnStateEnter are sent, from inside the call that changes state;
        /// Unity sends them during its animator update and also calls OnStateUpdate each frame,
        /// which nothing here does.
        /// </summary>
        void Enter(int li, int s, float norm, bool callBehaviours)
        {
            var l = layers[li];
            if (callBehaviours && l.state >= 0)
            {
                var exitInfo = Info(l);
                foreach (var b in states[l.state].behaviours.ToArray()) if (b) b.OnStateExit(this, exitInfo, li);
            }
            l.state = s;
            l.shortHash = StringToHash(states[s].name);
            l.fullHash = StringToHash(l.name + "." + states[s].name);
            l.startNorm = norm; l.startTime = Time.time;
            if (callBehaviours) { var info = Info(l); foreach (var b in states[s].behaviours.ToArray()) if (b) b.OnStateEnter(this, info, li); }
        }

        // normalizedTime = -Infinity (the default): a state already playing goes on, another one starts at 0.
        void PlayAt(int stateHash, string stateName, int layer, float time, bool fixedTime)
        {
            if (layer >= layers.Count) { if (logWarnings) Debug.LogWarning("Animator: layer index " + layer + " is out of range."); return; }
            int li, s;
            if (stateHash == 0 && stateName == null)
            {
                li = layer < 0 ? 0 : layer;
                s = layers[li].state;
                if (s < 0) return;
            }
            else
            {
                s = FindState(stateHash, layer);
                if (s < 0)
                {
                    if (stateName == null) stateName = NameOf(stateHash);
                    if (stateName == null) { if (logWarnings) Debug.LogWarning("Animator: state " + stateHash + " could not be found."); return; }
                    int l0 = layer < 0 ? 0 : layer;
                    // A state name that was never declared becomes a new state here; Unity finds
                    // no such state, logs that it could not be found and keeps the current one.
                    states.Add(new StateDecl { name = ShortName(stateName, l0), layer = l0 });
                    s = states.Count - 1;
                }
                li = ValidLayer(states[s].layer) ? states[s].layer : 0;
            }
            var l = layers[li];
            bool same = l.state == s;
            if (float.IsNegativeInfinity(time)) { if (same) return; Enter(li, s, 0f, true); return; }
            var clip = states[s].clip;
            float norm = fixedTime ? (clip != null && clip.length > 0f ? time / clip.length : time) : time;
            if (same) { l.startNorm = norm; l.startTime = Time.time; return; }
            // The switch happens inside Play here; Unity applies a Play at the animator's next
            // update, so its state info shows the old state until then.
            Enter(li, s, norm, true);
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { PlayAt(StringToHash(stateName), stateName, layer, normalizedTime, false); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { PlayAt(stateNameHash, null, layer, normalizedTime, false); }
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { PlayAt(StringToHash(stateName), stateName, layer, fixedTime, true); }
        public void PlayInFixedTime(int stateNameHash, int layer, float fixedTime) { PlayAt(stateNameHash, null, layer, fixedTime, true); }

        AnimatorStateInfo Info(Layer l)
        {
            if (l.state < 0) return new AnimatorStateInfo { m_Speed = 1f };
            float ss = StateSpeed(l);
            return new AnimatorStateInfo
            {
                m_FullPath = l.fullHash, m_Name = l.shortHash, m_NormalizedTime = Norm(l),
                m_Speed = ss
            };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return ValidLayer(layerIndex) ? Info(layers[layerIndex]) : new AnimatorStateInfo(); }
        // One clip info when the current state was declared with a clip, else none.
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (!ValidLayer(layerIndex)) return new AnimatorClipInfo[0];
            var l = layers[layerIndex];
            if (l.state < 0 || states[l.state].clip == null) return new AnimatorClipInfo[0];
            return new[] { new AnimatorClipInfo { m_Clip = states[l.state].clip, m_Weight = 1f } };
        }

        public float speed
        {
            get { return speedValue; }
            set { foreach (var l in layers) { l.startNorm = Norm(l); l.startTime = Time.time; } speedValue = value; }
        }

        // Back to the start: parameters to zero/false, layers to their default weights and default states.
        public void Rebind()
        {
            // Unity restores each parameter's default value from the controller, and that default
            // need not be zero.
            foreach (var p in order) { p.f = 0f; p.i = 0; p.b = false; }
            for (int k = 0; k < layers.Count; k++)
            {
                var l = layers[k];
                l.weight = k == 0 ? 1f : 0f;
                l.state = -1; l.fullHash = l.shortHash = 0; l.startNorm = 0f; l.startTime = Time.time;
                if (l.defaultState >= 0) Enter(k, l.defaultState, 0f, false);
            }
        }
        /// <summary>
        /// This body is empty here; Unity's version ends the recorder playback mode begun by
        /// StartPlayback.
        /// </summary>
        public void StopPlayback() { }
    }
}
