/// <summary>
/// 分数任务
/// </summary>
public class GameScore : Task
{
    public GameScore()
    { }
    /// <summary>
    /// Report constructor; GameStat passes the final Score, after any score bonus.
    /// </summary>
    public GameScore(int count)
    {
        taskType = TaskType.GameScore;
        this.count = count;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }

    /// <summary>
    /// Adds the reported score to progress and completes the task once count reaches total.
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
