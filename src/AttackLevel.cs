/// <summary>
/// Three attack levels in order L00, L01 and L02, valued 0 to 2.
/// </summary>
public enum AttackLevel
{
    L00,
    L01,
    L02
}
