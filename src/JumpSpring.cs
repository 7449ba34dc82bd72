/// <summary>
/// 站站跳
/// </summary>
public class JumpSpring : Task
{
    public JumpSpring()
    { }
    /// <summary>
    /// Report constructor; GameStat passes its Spring counter.
    /// </summary>
    public JumpSpring(int count)
    {
        taskType = TaskType.JumpSpring;
        this.count = count;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }

    /// <summary>
    /// Adds the reported jumps to progress and completes the task once count reaches total.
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
