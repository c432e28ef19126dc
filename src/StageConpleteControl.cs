/// <summary>
/// Holds one static float that any code can read or set; it has no logic.
/// </summary>
public static class StageConpleteControl
{
    public static float LevelWeCameFromTimeBonusThreshold;
}
