// Stand-in for Unity's Atmospheric Scattering sample (a sky/fog image effect): components holding their settings, without rendering.
#pragma warning disable

public class AtmosphericScattering : UnityEngine.MonoBehaviour
{
    public UnityEngine.Gradient worldRayleighColorRamp;

    // The real script re-applies its settings to the shaders here; there is nothing to apply without rendering.
    public void OnValidate() { }
}

public class AtmosphericScatteringDeferred : UnityEngine.MonoBehaviour
{
}
