using System;

[Serializable]
public class Mission
{
    public TaskType task;
    public float progress;

    /// <summary>
    /// Adds to every mission of that task that the MissionManager holds.
    /// </summary>
    public static void Progress(TaskType task, float amount)
    {
        if (MissionManager.Instance == null)
        {
            return;
        }

        foreach (Mission mission in MissionManager.Instance.missions)
        {
            if (mission.task == task)
            {
                mission.progress += amount;
            }
        }
    }
}
