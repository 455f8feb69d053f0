/// <summary>
/// Legacy vehicle element slots.
/// </summary>
public enum VehicleElementType {
	Bottom,
	Wheels,
	Front,
	Back
}
