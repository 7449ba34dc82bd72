/// <summary>
/// 升级骏马
/// </summary>
public class UpgradeMotor : Task
{
    /// <summary>
    /// count is 1, so each report adds one.
    /// </summary>
    public UpgradeMotor()
    {
        count = 1;
        taskType = TaskType.UpgradeMotor;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }

    /// <summary>
    /// Adds the reported upgrades to progress and completes the task once count reaches total.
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
