/// <summary>
/// 进化骏马
/// </summary>
public class EvolutionMotor : Task
{
    /// <summary>
    /// The motor class this task targets. MotorClass.Null on the receiving side of equal acts as a
    /// wildcard.
    /// </summary>
    public MotorClass Class;

    /// <summary>
    /// Casts a stored class number and leaves count at zero. The MotorClass overload sets count to
    /// 1, so each report from it adds one.
    /// </summary>
    public EvolutionMotor(int c)
    {
        Class = (MotorClass)c;
        taskType = TaskType.EvolutionMotor;
    }

    public EvolutionMotor(MotorClass c)
    {
        Class = c;
        count = 1;
        taskType = TaskType.EvolutionMotor;
    }

    public override bool equal(Task task)
    {
        bool isEqual = false;
        if (taskType == task.taskType)
        {
            EvolutionMotor other = (EvolutionMotor)task;
            // The match is one-way: a Null-class task accepts any class, but a specific class
            // matches only the same class. So a.equal(b) can differ from b.equal(a).
            if (Class == MotorClass.Null || Class == other.Class)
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
        description = string.Format(desc, total);
    }
}
