using UnityEngine;

/// <summary>
/// Serializable so instances appear inline in the owning component's Inspector.
/// </summary>
[System.Serializable]
public class BendingSegment
{
    public Transform firstTransform;
    public Transform lastTransform;
    public float bendingMultiplier = 0.6f;
    public float maxAngleDifference = 30;
    public float maxBendingAngle = 80;
    public float responsiveness = 5;
    public float thresholdAngleDifference;

    /// <summary>
    /// Internal fields are not serialized by Unity and start at defaults each load.
    /// </summary>
    internal float angleH;
    internal float angleV;
    internal Vector3 dirUp;
    internal Vector3 referenceLookDir;
    internal Vector3 referenceUpDir;
    internal int chainLength; // The number of transforms in this bending segment minus one = number of bones
    internal Quaternion[] origRotations;
}
