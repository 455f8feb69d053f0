/// <summary>
/// Ground kind of a level segment.
/// </summary>
public enum LevelSegmentGroundType {
}
