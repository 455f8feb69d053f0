/// <summary>
/// Steps of the legacy build menu.
/// </summary>
public enum BuildSceneState {
	Init,
	ChooseElement,
	AttachElement
}
