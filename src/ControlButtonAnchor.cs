/// <summary>
/// Screen side a control button is placed on.
/// </summary>
public enum ControlButtonAnchor {
	Left,
	Center,
	Right
}
