/// <summary>
/// Static flag, shared across scripts, that records whether the player holds a shield.
/// </summary>
public static class Monitors_Interactions
{
    public static bool HasShield;
}
