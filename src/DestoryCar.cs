/// <summary>
/// 撞车
/// </summary>
public class DestoryCar : Task
{
    public DestoryCar()
    { }
    /// <summary>
    /// Report constructor; GameStat passes RuinCount, the number of car explosions.
    /// </summary>
    public DestoryCar(int count)
    {
        taskType = TaskType.DestoryCar;
        this.count = count;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }

    /// <summary>
    /// Adds the reported count to progress and marks the task finished once count reaches total.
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
