/// <summary>
/// Static stage-loading state shared across scripts: a loaded flag and three stage names.
/// </summary>
public static class LoadingScreenControl
{
    public static bool StageLoaded;
    public static string StageName1;
    public static string StageName2;
    public static string StageName3;
}
