// Stand-in for Unity Standard Assets (image effects, cinematic effects, utility scripts): empty effect components; only the timed destructor does work.
#pragma warning disable

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : UnityEngine.MonoBehaviour { }

    public class DepthOfField : PostEffectsBase { }

    public class DepthOfFieldDeprecated : PostEffectsBase { }
}

namespace UnityStandardAssets.CinematicEffects
{
    public class Bloom : UnityEngine.MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    // Destroys its GameObject m_TimeOut seconds (scaled time) after it starts; optionally detaches the children first.
    public class TimedObjectDestructor : UnityEngine.MonoBehaviour
    {
        public float m_TimeOut = 1.0f;
        public bool m_DetachChildren = false;

        private void Awake() { Invoke("DestroyNow", m_TimeOut); }

        private void DestroyNow()
        {
            if (m_DetachChildren) transform.DetachChildren();
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
