/*
 * Combo task with two kinds, chosen by isContinuous. When false, reported combos add up across
 * reports. When true, only a single report that reaches total completes the task, because progress
 * is reset before each report is added. equal matches only tasks of the same kind.
 */
using UnityEngine;

/// <summary>
/// 连击次数
/// </summary>
public class ComboTime : Task
{
    public bool isContinuous;

    public ComboTime(bool isCon)
    {
        this.isContinuous = isCon;
    }

    public ComboTime(int count, bool isCon)
    {
        taskType = TaskType.ComboTime;
        this.count = count;
        this.isContinuous = isCon;
    }

    public override bool equal(Task task)
    {
        bool isEqual = false;
        // Because && short-circuits, the cast runs only after taskType matched.
        if (taskType == task.taskType && isContinuous == ((ComboTime)task).isContinuous)
        {
            isEqual = true;
        }
        return isEqual;
    }

    public override bool finish(Task task)
    {
        if (isContinuous)
        {
            // For example, with total 5, reports of 3 and then 4 leave progress at 4, not 7.
            count = 0;
        }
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
