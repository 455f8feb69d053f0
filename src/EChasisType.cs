/// <summary>
/// Chassis bit flags; All sets every bit so it matches any mask.
/// </summary>
[System.Flags]
public enum EChasisType : byte {
	Four = 1,
	Six = 2,
	Helicopter = 4,
	All = 0xFF
}
