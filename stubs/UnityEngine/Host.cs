// Stand-in for the part Unity plays at run time: the host loop. It sends Awake/OnEnable/Start/FixedUpdate/Update/
// LateUpdate/OnDisable/OnDestroy the way Unity does, runs the fixed 0.02 s step with the physics stand-in, coroutines,
// invokes and end-of-frame destroys. A scene (or a test) builds objects, then calls Step() or Run(seconds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float fixedAccumulator;

        /// <summary>Real seconds one Step() stands for (60 frames a second unless a scene or test sets it).</summary>
        public static float FrameTime = 1f / 60f;
        public static bool InStep { get; private set; }
        /// <summary>Exceptions thrown from messages: written to the console and kept here, and the loop goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action OnReset;

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static GameObject[] Objects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }

        /// <summary>Makes an object a prefab asset: it gets no messages, and Instantiate makes live copies of it.</summary>
        public static GameObject AsPrefab(GameObject go)
        {
            foreach (var g in go.Tree(true)) g.isAsset = true;
            return go;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step()
        {
            InStep = true;
            try
            {
                float dt = FrameTime;
                Time.frameCount++;
                Time.unscaledDeltaTime = dt;
                Time.unscaledTime += dt;
                RunStarts();
                fixedAccumulator += Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.fixedTime += Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    RunStarts();
                }
                // Only the fixed-step accumulator is capped by maximumDeltaTime, so a long
                // FrameTime passes unclamped into deltaTime here, unlike Unity, where
                // Time.deltaTime never exceeds maximumDeltaTime. For example, with FrameTime 1 and
                // timeScale 1, deltaTime is 1 here, while Unity caps it at about 0.333.
                Time.deltaTime = dt * Time.timeScale;
                Time.time += Time.deltaTime;
                Broadcast("Update");
                RunInvokes();
                // Coroutines resume here only after yielding null, a WaitForSeconds or another
                // Coroutine. Any other yielded value, such as 0, leaves the coroutine waiting
                // forever. Unity treats an unrecognised yielded value like null and resumes the
                // coroutine on the next frame.
                ResumeCoroutines(c => c.waitingOn == null || c.waitingOn is WaitForSeconds || c.waitingOn is Coroutine);
                Broadcast("LateUpdate");
                RunDestroys();
            }
            finally { InStep = false; }
        }

        /// <summary>Ends the scene: every object is gone, time and the loop start over.</summary>
        public static void Reset()
        {
            foreach (var go in objects) go.destroyed = true;
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); Errors.Clear();
            fixedAccumulator = 0f;
            FrameTime = 1f / 60f;
            Time.time = Time.unscaledTime = Time.fixedTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
            Physics.ResetState();
            OnReset?.Invoke();
        }

        /// <summary>A scene change: destroys every object not kept with DontDestroyOnLoad.</summary>
        public static void UnloadScene()
        {
            foreach (var go in Objects().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.enabledValue && !mb.destroyed && mb.awoken && mb.gameObject == go) yield return mb;
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Behaviours().ToArray())
                if (mb.enabledValue && !mb.destroyed && mb.started && mb.gameObject.activeInHierarchy) Send(mb, message);
        }

        static void RunStarts()
        {
            foreach (var mb in Behaviours().Where(b => !b.started).ToArray())
            {
                mb.started = true;
                Send(mb, "Start");
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition).ToArray();
                m = found.FirstOrDefault(x => x.GetParameters().Length == args) ?? found.FirstOrDefault(x => x.GetParameters().Length == 0);
            }
            methods[(type, name, args)] = m;
            return m;
        }

        /// <summary>Calls a message on a behaviour, as Unity does; an exception is logged and the loop goes on.</summary>
        public static bool Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Log(e.InnerException ?? e); }
            return true;
        }

        static void Log(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Wake(Component c)
        {
            if (c.awoken || !(c is MonoBehaviour mb)) { c.awoken = true; return; }
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabledValue && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject root, bool active)
        {
            foreach (var go in root.Tree(true).ToArray())
            {
                bool reached = true;
                for (var t = go.transform; t != root.transform && reached; t = t.parent) reached = t.gameObject.activeSelf;
                if (!reached) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (active) { if (!c.awoken) Wake(c); else if (c is MonoBehaviour mb && mb.enabledValue) Send(mb, "OnEnable"); }
                    else if (c is MonoBehaviour mb && mb.awoken)
                    {
                        if (mb.enabledValue) Send(mb, "OnDisable");
                        StopCoroutines(x => x.owner == mb);
                    }
                }
            }
        }

        internal static void SwapTransform(GameObject go, Transform replacement)
        {
            go.transform.MoveChildrenTo(replacement);
            go.Attach(replacement);
        }

        // --- destroy ---
        internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add((obj, Time.time + delay)); }

        static void RunDestroys()
        {
            var due = destroys.Where(d => d.at <= Time.time + 1e-6f).ToArray();
            destroys.RemoveAll(d => d.at <= Time.time + 1e-6f);
            foreach (var d in due) if (d.obj) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c, wasActive);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c) { DestroyComponent(c, c.gameObject != null && c.gameObject.activeInHierarchy); c.gameObject?.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabledValue) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            StopCoroutines(x => x.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }

        // --- coroutines ---
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToArray()) { c.done = true; coroutines.Remove(c); }
        }

        static bool StillWaiting(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.time < co.resumeAt - 1e-6f;
                case Coroutine other: return !other.done;
                default: return false;
            }
        }

        static void ResumeCoroutines(Func<Coroutine, bool> kind)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || !kind(co) || !co.owner || !co.owner.gameObject.activeInHierarchy) continue;
                if (co.frame == Time.frameCount || StillWaiting(co)) continue;
                Advance(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                bool moved;
                try { moved = co.stack.Peek().MoveNext(); }
                catch (Exception e) { Log(e); co.done = true; return; }
                if (!moved) { co.stack.Pop(); continue; }
                var y = co.stack.Peek().Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        // --- invokes ---
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) { invokes.Add((owner, method, Time.time + time, rate)); }
        internal static void CancelInvokes(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time + 1e-6f || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.rate > 0f) invokes.Add((inv.owner, inv.method, inv.at + inv.rate, inv.rate));
                if (inv.owner) Send(inv.owner, inv.method); // as in Unity, invokes go on while the object is inactive
            }
        }

        // --- Instantiate ---
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldSpace)
        {
            // Anything other than a GameObject or Component is returned as the same instance,
            // unlike Unity's Instantiate, which makes a new copy of the object, such as a
            // ScriptableObject.
            if (!(original is GameObject) && !(original is Component)) return original;
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(source, map, null);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (position == null && (parent == null || worldSpace)) { position = source.transform.position; rotation = source.transform.rotation; }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position != null) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, Transform parent)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag; go.layer = source.layer; go.activeSelfValue = source.activeSelf;
            if (source.transform.GetType() != typeof(Transform)) SwapTransform(go, (Transform)Activator.CreateInstance(source.transform.GetType(), true));
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.CopyLocal(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, map, go.transform);
            return go;
        }

        static readonly Assembly engine = typeof(Object).Assembly;

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // This counts every public field as serialized, whatever its type. Unity
                    // serializes custom class fields only when the class is marked Serializable,
                    // and never serializes delegates or dictionaries. Here such a field in the
                    // clone shares the source's reference or gets a copy, while in Unity it keeps
                    // the value the clone's own constructor or field initialiser gave it.
                    bool serialized = t.Assembly == engine || (f.IsPublic && !f.IsNotSerialized) || f.GetCustomAttributes(false).Any(a => a.GetType().Name == "SerializeField");
                    if (serialized && !f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map, t.Assembly == engine, 0));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool engineState, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, engineState, depth + 1), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map, engineState, depth + 1));
                return list;
            }
            if (engineState && v is IEnumerable)
            {
                var ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsAssignableFrom(type));
                return ctor != null ? ctor.Invoke(new[] { v }) : v;
            }
            // Nested serializable objects are copied only while depth is below 6, and deeper ones
            // are shared with the source. Unity's serializer follows nesting down to a depth of 10
            // before it stops.
            if (!type.IsValueType && type.IsSerializable && depth < 6 && !(v is Delegate))
            {
                var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, CopyValue(f.GetValue(v), map, engineState, depth + 1));
                return copy;
            }
            return v;
        }
    }
}
