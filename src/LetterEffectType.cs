/// <summary>
/// Five letter effect kinds valued 0 to 4, with Null last.
/// </summary>
public enum LetterEffectType
{
    Sin,
    Shake,
    Cos,
    SinCos,
    Null
}
