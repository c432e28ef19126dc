/// <summary>
/// Holds one static flag that any code can read or set; it has no logic.
/// </summary>
public static class StageMusicControl
{
    public static bool PlayVoxTrack;
}
