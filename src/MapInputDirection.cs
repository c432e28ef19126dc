/// <summary>
/// Three input direction mappings, Right, UpDown and RightLeft, valued 0 to 2.
/// </summary>
public enum MapInputDirection
{
    Right,
    UpDown,
    RightLeft
}
