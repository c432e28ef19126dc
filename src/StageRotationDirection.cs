/// <summary>
/// Six choices for a stage turn, numbered 0 to 5 in declared order.
/// </summary>
public enum StageRotationDirection
{
    Left90,
    Right90,
    Forward90,
    Back90,
    Flip180,
    Reset0
}
