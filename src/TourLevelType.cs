/// <summary>
/// Three level types, numbered 0 to 2, with FullTour as the default value.
/// </summary>
public enum TourLevelType
{
    FullTour,
    BossOnly,
    StageOnly
}
