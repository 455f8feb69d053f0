/// <summary>
/// Legacy part library categories, in build order.
/// </summary>
public enum VehicleElementCategory {
	Bottom,
	Wheel,
	Front,
	Back
}
