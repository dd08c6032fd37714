/*
 * Schedules AI tasks on each update under priority and mutex rules. AddTask registers entries,
 * each with its registration index. executingMask, read through each entry's TaskBit, and the
 * executingTasks list both record which entries are running. UpdateTasks first decides for every
 * entry in registration order whether it stops, keeps running or starts. Only then does it call
 * OnStart on the new entries and OnPause on all running ones.
 */
using System.Collections.Generic;

public class TaskManager {
    private List<TaskEntry> tasks;
    private List<TaskEntry> executingTasks;
    private int executingMask;
    private int taskCount;
    private List<TaskEntry> startedTasks = new List<TaskEntry>();

    public TaskManager() {
        tasks = new List<TaskEntry>();
        executingTasks = new List<TaskEntry>();
        executingMask = 0;
        taskCount = 0;
    }

    public void AddTask(int _i1, EntityAiTask _eai) {
        // Once 32 tasks are registered, any further call throws.
        if (taskCount > 31) {
            throw new System.Exception("Too many task types!");
        }
        tasks.Add(new TaskEntry(_i1, _eai, taskCount++));
    }

    public void UpdateTasks() {
        startedTasks.Clear();
        foreach (TaskEntry entry in tasks) {
            bool isExecuting = (executingMask & entry.TaskBit) != 0;
            if (isExecuting) {
                // A running task keeps running while CanRun and CanContinue both hold. Otherwise
                // it is stopped, and in the same pass it may start again if CanStart holds.
                if (CanRun(entry) && entry.Task.CanContinue()) {
                    continue;
                }
                entry.Task.OnStop();
                executingTasks.Remove(entry);
                executingMask &= ~entry.TaskBit;
            }
            if (CanRun(entry) && entry.Task.CanStart()) {
                startedTasks.Add(entry);
                executingTasks.Add(entry);
                executingMask |= entry.TaskBit;
            }
        }
        foreach (TaskEntry entry in startedTasks) {
            entry.Task.OnStart();
        }
        // OnPause is called on every running task on every update, including tasks started in this
        // one.
        foreach (TaskEntry entry in executingTasks) {
            entry.Task.OnPause();
        }
    }

    /// <summary>
    /// The mask changes during the pass, so each entry sees the decisions already made for earlier
    /// entries. Compared with an entry of higher Priority value, this one is blocked only by a
    /// running, non-interruptible entry. Otherwise it is blocked by any running entry that is not
    /// compatible with it.
    /// </summary>
    private bool CanRun(TaskEntry entry) {
        foreach (TaskEntry other in tasks) {
            if (other == entry) {
                continue;
            }

            bool otherExecuting = (executingMask & other.TaskBit) != 0;
            if (entry.Priority < other.Priority) {
                if (otherExecuting && !other.Task.IsInterruptible()) {
                    return false;
                }
            } else if (otherExecuting && !AreCompatible(entry, other)) {
                return false;
            }
        }
        return true;
    }

    private bool AreCompatible(TaskEntry first, TaskEntry second) {
        // Tasks conflict when their MutexBits share any bit; for example, 1 and 3 share bit 1.
        return (first.Task.MutexBits & second.Task.MutexBits) == 0;
    }

    public List<TaskEntry> GetExecutingTasks() {
        return executingTasks;
    }
}
