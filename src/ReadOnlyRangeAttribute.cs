/*
 * Inspector attribute that holds a min and max float range for a drawer.
 */
using UnityEngine;

public class ReadOnlyRangeAttribute : PropertyAttribute
{
    public float min;
    public float max;

    public ReadOnlyRangeAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
