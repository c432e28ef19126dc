/*
 * Applies this object's fog gradient and material to the referenced atmospheric scattering object
 * and its sibling fog components. It runs from both OnEnable and Start, so the first activation
 * applies it twice.
 */
using UnityEngine;

public class AtmoLocalSet : MonoBehaviour
{
    public Gradient FogGradient;
    public Material Mat;
    public AtmosphericScattering Atmo;
    private AtmosphericScatteringDeferred Def;
    private SF_FogEditor SimpleFog;
    public bool DefAtmoEnabled = true;
    public bool SimpleAtmoEnabled;

    void OnEnable()
    {
        Do();
    }
    void Start()
    {
        Do();
    }
    void Do()
    {
        // The whole method is skipped when Atmo is null.
        if (Atmo != null)
        {
            // Components missing from Atmo's object leave any earlier cached references in place.
            if (Atmo.GetComponent<AtmosphericScatteringDeferred>() != null)
            {
                Def = Atmo.GetComponent<AtmosphericScatteringDeferred>();
            }
            if (Atmo.GetComponent<SF_FogEditor>() != null)
            {
                SimpleFog = Atmo.GetComponent<SF_FogEditor>();
            }
            Atmo.enabled = DefAtmoEnabled;
            if (Def != null)
            {
                Def.enabled = DefAtmoEnabled;
            }
            Atmo.worldRayleighColorRamp = FogGradient;
            Atmo.OnValidate();
            if (SimpleFog != null)
            {
                SimpleFog.FogMaterial = Mat;
            }
        }
    }
}
