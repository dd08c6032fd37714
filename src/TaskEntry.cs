/// <summary>
/// A task in a task manager: its priority (smaller ranks higher), the task and the bit its index
/// sets in the mask of running tasks.
/// </summary>
public class TaskEntry
{
	public TaskEntry(int _priority, EntityAiTask _task, int _index)
	{
		this.Priority = _priority;
		this.Task = _task;
		this.TaskBit = 1 << _index;
	}

	public int Priority;

	public EntityAiTask Task;

	public int TaskBit;
}
