/// <summary>
/// StageRotation's Axis maps forward to Vector3.forward and any other value to Vector3.right.
/// </summary>
public enum TransformDirection
{
    forward,
    right
}
