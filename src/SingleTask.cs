/// <summary>
/// A delegate for a task that takes no arguments and returns nothing.
/// </summary>
public delegate void SingleTask();
