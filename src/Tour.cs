/// <summary>
/// Two shared static fields; TourType starts as FullTour, the enum's zero value.
/// </summary>
public static class Tour
{
    public static bool InTour;
    public static TourLevelType TourType;
}
