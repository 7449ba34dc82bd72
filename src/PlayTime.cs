/// <summary>
/// 游戏次数
/// </summary>
public class PlayTime : Task
{
    /// <summary>
    /// count is not set here.
    /// </summary>
    public PlayTime()
    {
        taskType = TaskType.PlayTime;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }

    /// <summary>
    /// Ignores the incoming count and adds one per call, so each reported game counts once.
    /// </summary>
    public override bool finish(Task task)
    {
        count++;
        if (count >= total)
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
