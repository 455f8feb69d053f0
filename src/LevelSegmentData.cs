/*
 * Holds an immutable pair of ground type and task type for a level segment; the one-argument
 * constructor sets the task type to None.
 */
using UnityEngine;

public class LevelSegmentData
{
	private LevelSegmentGroundType groundType;
	private LevelSegmentTaskType taskType;	
	
	public LevelSegmentData(LevelSegmentGroundType groundType)
	{
		this.groundType = groundType;
		this.taskType = LevelSegmentTaskType.None;
	}
	
	public LevelSegmentData(LevelSegmentGroundType groundType, LevelSegmentTaskType taskType)
	{
		this.groundType = groundType;
		this.taskType = taskType;
	}
	
	// Properties
	public LevelSegmentGroundType GroundType { get { return groundType; } }
	public LevelSegmentTaskType TaskType { get { return taskType; } }
}
