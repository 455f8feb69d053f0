/// <summary>
/// Vehicle control buttons; None (0) means no control.
/// </summary>
public enum ControlButtonType {
	None = 0,
	Drive,
	Jump,
	Hover,
	Speaker,
	Turbo
}
