// Stand-in for TextMesh Pro (a third-party text-rendering package): text components that only hold their text and style.
#pragma warning disable

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.MonoBehaviour
    {
        protected string m_text = string.Empty;
        public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public void ForceMeshUpdate() { }
    }

    public class TextMeshPro : TMP_Text { }
}
