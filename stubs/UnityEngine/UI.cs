// Stand-in for Unity UI (uGUI), EventSystem, UnityEvents, SceneManager and AudioMixer: components that keep what scripts set; nothing is laid out or drawn, scenes are names in a build list, a mixer is a table of floats.
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();
        internal Delegate[] Snapshot() { return listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke() { foreach (UnityAction d in Snapshot()) d(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in Snapshot()) d(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual void Reset() { m_Used = false; }
    }
    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem system;
        public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    // current is the most recently enabled EventSystem (the previous one again when that is disabled).
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static EventSystem() { StandIn.Host.OnReset += () => { systems.Clear(); current = null; }; }
        public static EventSystem current { get; set; }

        GameObject selected;
        public GameObject firstSelectedGameObject;
        public bool alreadySelecting { get; private set; }
        public GameObject currentSelectedGameObject { get { return selected; } }

        protected override void OnEnable()
        {
            systems.Remove(this);
            systems.Add(this);
            current = this;
        }
        protected override void OnDisable()
        {
            systems.Remove(this);
            if (current == this) current = systems.Count > 0 ? systems[systems.Count - 1] : null;
        }
        protected override void Start()
        {
            if (selected == null && firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject);
        }

        // Tells the old selection's IDeselectHandlers and the new one's ISelectHandlers, as Unity does.
        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting) return;
            alreadySelecting = true;
            try
            {
                if (selected == this.selected) return;
                var old = this.selected;
                if (old) foreach (var h in old.GetComponents<IDeselectHandler>()) h.OnDeselect(pointer);
                this.selected = selected;
                if (selected) foreach (var h in selected.GetComponents<ISelectHandler>()) h.OnSelect(pointer);
            }
            finally { alreadySelecting = false; }
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
    }
    public abstract class PointerInputModule : BaseInputModule { }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        public bool interactable = true;
        // Stand-in record: whether this object is the EventSystem's selection (set by OnSelect/OnDeselect).
        public bool IsSelected;
        public virtual bool IsInteractable() { return interactable; }
        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }
        public virtual void OnSelect(BaseEventData eventData) { IsSelected = true; }
        public virtual void OnDeselect(BaseEventData eventData) { IsSelected = false; }
    }

    public class Button : Selectable, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnSubmit(BaseEventData eventData) { Click(); }
        // Stand-in: a click (invokes onClick when the button is active and interactable).
        public void Click() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }

    // value is clamped to minValue..maxValue (rounded when wholeNumbers); a change invokes onValueChanged.
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float min = 0f, max = 1f, val;
        bool whole;

        float Clamp(float v) { v = Mathf.Clamp(v, min, max); return whole ? Mathf.Round(v) : v; }
        void Set(float v, bool notify)
        {
            v = Clamp(v);
            if (val == v) return;
            val = v;
            if (notify) onValueChanged.Invoke(v);
        }
        public float maxValue { get { return max; } set { if (max == value) return; max = value; Set(val, true); } }
        public virtual float value { get { return whole ? Mathf.Round(val) : val; } set { Set(value, true); } }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }
    public class GridLayoutGroup : LayoutGroup
    {
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get { return 1f; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal string m_Name; internal int m_BuildIndex; internal bool m_Loaded; internal int m_Handle;
        public string name { get { return m_Name ?? ""; } }
        public int buildIndex { get { return m_BuildIndex; } }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    // There are no scene files: BuildScenes is the build list (names by build index). Loading (Single) makes the scene
    // active, counts the load, and calls StandIn.Host.UnloadScene(), which destroys every object not kept with
    // DontDestroyOnLoad; the objects of the new scene are whatever the host/test builds next.
    public static class SceneManager
    {
        // Stand-in: the scenes in build order. Loading a name not in it appends it; loading an index past its end pads it
        // with "Scene <index>" names.
        public static List<string> BuildScenes = new List<string>();
        // Stand-in: how many scene loads were done, and the names loaded in order.
        public static int LoadCount;
        public static List<string> LoadedScenes = new List<string>();

        static Scene active = new Scene { m_Name = "", m_BuildIndex = -1, m_Loaded = true, m_Handle = 1 };
        static int nextHandle = 2;
        static SceneManager()
        {
            StandIn.Host.OnReset += () => { active = new Scene { m_Name = "", m_BuildIndex = -1, m_Loaded = true, m_Handle = 1 }; LoadCount = 0; LoadedScenes.Clear(); };
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            int i = BuildScenes.IndexOf(sceneName);
            if (i < 0) { BuildScenes.Add(sceneName); i = BuildScenes.Count - 1; }
            Load(sceneName, i, mode);
        }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded."); return; }
            while (BuildScenes.Count <= sceneBuildIndex) BuildScenes.Add("Scene " + BuildScenes.Count);
            Load(BuildScenes[sceneBuildIndex], sceneBuildIndex, mode);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }

        static void Load(string name, int index, LoadSceneMode mode)
        {
            var scene = new Scene { m_Name = name, m_BuildIndex = index, m_Loaded = true, m_Handle = nextHandle++ };
            LoadCount++;
            LoadedScenes.Add(name);
            if (mode == LoadSceneMode.Single)
            {
                var old = active;
                active = scene;
                StandIn.Host.UnloadScene();
                sceneUnloaded?.Invoke(old);
                activeSceneChanged?.Invoke(old, scene);
            }
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}

namespace UnityEngine.Audio
{
    // A table of exposed parameters: SetFloat stores (and returns true), GetFloat reads back whether it was stored.
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
