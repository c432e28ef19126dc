// Stand-in for Unity UI (uGUI), EventSystem, UnityEvents, SceneManager and AudioMixer: components that keep what scripts set; nothing is laid out or drawn, scenes are names in a build list, a mixer is a table of floats.
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    // Only so a script's `using UnityEngine.Events;` finds the namespace.
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    // current is the most recently enabled EventSystem (the previous one again when that is disabled).
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static EventSystem() { StandIn.Host.OnReset += () => { systems.Clear(); current = null; }; }
        public static EventSystem current { get; set; }

        GameObject selected;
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

        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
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
    public class Selectable : UIBehaviour
    {
        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es != null) es.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
    }

    // value is clamped to 0..maxValue.
    public class Slider : Selectable
    {
        float max = 1f, val;
        public float maxValue { get { return max; } set { max = value; val = Mathf.Clamp(val, 0f, max); } }
        public virtual float value { get { return val; } set { val = Mathf.Clamp(value, 0f, max); } }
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
    // active, records its name, and calls StandIn.Host.UnloadScene(), which destroys every object not kept with
    // DontDestroyOnLoad; the objects of the new scene are whatever the host/test builds next.
    public static class SceneManager
    {
        // Stand-in: the scenes in build order. Loading a name not in it appends it; loading an index past its end pads it
        // with "Scene <index>" names.
        public static List<string> BuildScenes = new List<string>();
        // Stand-in: the names loaded in order.
        public static List<string> LoadedScenes = new List<string>();

        static Scene active = new Scene { m_Name = "", m_BuildIndex = -1, m_Loaded = true, m_Handle = 1 };
        static int nextHandle = 2;
        static SceneManager()
        {
            StandIn.Host.OnReset += () => { active = new Scene { m_Name = "", m_BuildIndex = -1, m_Loaded = true, m_Handle = 1 }; LoadedScenes.Clear(); };
        }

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
            LoadedScenes.Add(name);
            if (mode == LoadSceneMode.Single)
            {
                active = scene;
                StandIn.Host.UnloadScene();
            }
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
