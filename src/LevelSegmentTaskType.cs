/// <summary>
/// Task placed on a level segment; None (0) means no task.
/// </summary>
public enum LevelSegmentTaskType {
	None = 0,
	Goal
}
