/// <summary>
/// How a flying vehicle part handles.
/// </summary>
public enum VehicleFlightType {
	Plane,
	Helicopter
}
