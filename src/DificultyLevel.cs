/// <summary>
/// Six difficulty levels, Casual through Challange, valued 0 to 5 in order.
/// </summary>
public enum DificultyLevel
{
    Casual,
    Easy,
    Normal,
    Hard,
    Harder,
    Challange
}
