/// <summary>
/// 飙车任务
/// </summary>
public class Racing : Task
{
    public int MPH;
    public int Speed;
    public int During;

    /// <summary>
    /// Report constructor: speed and time are truncated to ints, count is 1, and MPH stays 0.
    /// </summary>
    public Racing(float speed, float time)
    {
        taskType = TaskType.Racing;
        Speed = (int)speed;
        During = (int)time;
        count = 1;
    }

    /// <summary>
    /// Built from MPH; Speed is MPH divided by MathD.Hour, truncated, and count stays 0.
    /// </summary>
    public Racing(int s, int d)
    {
        taskType = TaskType.Racing;
        MPH = s;
        Speed = (int)(MPH / MathD.Hour);
        During = d;
    }

    public override bool equal(Task task)
    {
        bool isEqual = false;
        if (taskType == task.taskType)
        {
            Racing other = (Racing)task;
            // Matches when the report reaches both this task's Speed and During. For example, a
            // 30/10 task matches a 35/12 report but not 35/8.
            if (other.Speed >= Speed && other.During >= During)
            {
                isEqual = true;
            }
        }
        return isEqual;
    }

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
        // {0} is the duration and {1} is MPH.
        description = string.Format(desc, During, MPH);
    }
}
