/// <summary>
/// 到达站点
/// </summary>
public class ArriveStation : Task
{
    /// <summary>
    /// Leaves taskType and count at their default values.
    /// </summary>
    public ArriveStation()
    { }
    /// <summary>
    /// Report constructor; GameStat passes RoadManager.Level as the number of stations reached.
    /// </summary>
    public ArriveStation(int count)
    {
        taskType = TaskType.ArriveStation;
        this.count = count;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;

    }

    /// <summary>
    /// Adds the reported count to progress. For example, count 3 with total 5 and a report of 2
    /// gives 5, which completes the task. Nothing here clears isFinish afterwards.
    /// </summary>
    public override bool finish(Task task)
    {
        this.count += task.count;
        if (this.count >= total)
        {
            isFinish = true;
        }
        return isFinish;
    }

    public override string ToString()
    {
        return base.ToString();
    }

    public override string ToXML()
    {
        return null;
    }

    public override void SetDescription(string desc)
    {
        // Only total fills the template, as {0}.
        description = string.Format(desc, total);
    }
}
