/// <summary>
/// What a monitor gives when broken: bits, energy or a shield.
/// </summary>
public enum MonitorType
{
	Ring,
	Energy,
	Shield
}
