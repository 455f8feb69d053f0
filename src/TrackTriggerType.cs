/// <summary>
/// Action a track trigger runs when a vehicle part enters it.
/// </summary>
public enum TrackTriggerType {
	Goal,
	StartAnimation,
	StopCar,
	Method
}
