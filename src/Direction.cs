/// <summary>
/// The three axes x, y and z, valued 0, 1 and 2.
/// </summary>
public enum Direction
{
    x,
    y,
    z
}
