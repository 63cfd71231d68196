/// <summary>
/// Names product editions with explicit numeric values one through five.
/// </summary>
public enum TVVersion {
	GeneralVersion	= 1,			// General edition
	MidevelVersion	= 2,
	ZenbenoTelecomVersion	= 3,
	MelritraVersion	= 4,
	SyriDorVersion	= 5
}
