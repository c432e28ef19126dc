/// <summary>
/// Static flags shared across scripts; BossFightBehaviour sets LevelOver when its fight ends.
/// </summary>
public static class LevelProgressControl
{
    public static bool LevelOver;
    public static bool HasResetToCheckPoint;
}
