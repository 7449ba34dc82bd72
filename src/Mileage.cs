/// <summary>
/// 行驶里程任务
/// </summary>
public class Mileage : Task
{
    public Mileage()
    { }
    /// <summary>
    /// Report constructor; GameStat passes the player's z distance.
    /// </summary>
    public Mileage(int count)
    {
        taskType = TaskType.Mileage;
        this.count = count;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }

    /// <summary>
    /// Adds the reported distance to progress and completes the task once count reaches total.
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
        // Integer division by 1000, so a total of 2500 displays as 2.
        description = string.Format(desc, total / 1000);
    }
}
