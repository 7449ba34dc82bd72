/*
 * Task counting acquired motors, optionally of one class. The MotorClass constructor builds a
 * report worth one; the int constructor casts a stored class number and leaves count at zero.
 * equal lets a Null-class task match any class, and the description can include the class.
 */
using System;

/// <summary>
/// 获得骏马任务
/// </summary>
public class MotorCount : Task
{
    public MotorClass Class;

    public MotorCount(MotorClass c)
    {
        Class = c;
        count = 1;
        taskType = TaskType.MotorCount;
    }

    public MotorCount(int c)
    {
        Class = (MotorClass)c;
        taskType = TaskType.MotorCount;
    }

    public override bool equal(Task task)
    {
        bool isEqual = false;
        if (taskType == task.taskType)
        {
            MotorCount other = (MotorCount)task;
            // One-way match: Null on this side accepts any class.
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
        // Class is passed only when the template has a {1} placeholder, and it is formatted by its
        // enum name.
        if (desc.IndexOf("{1}") >= 0)
        {
            description = string.Format(desc, total, Class);
        }
        else
        {
            description = string.Format(desc, total);
        }
    }
}
