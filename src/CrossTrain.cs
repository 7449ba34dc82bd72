/// <summary>
/// 闯道
/// </summary>
public class CrossTrain : Task
{
    public CrossTrain()
    { }
    /// <summary>
    /// Report constructor; GameStat passes its Train counter.
    /// </summary>
    public CrossTrain(int count)
    {
        taskType = TaskType.CrossTrain;
        this.count = count;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;

    }

    /// <summary>
    /// Adds the reported crossings to progress. The task completes once count reaches total, and
    /// nothing here clears isFinish.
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
        // total fills {0}.
        description = string.Format(desc, total);
    }
}
