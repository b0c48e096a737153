/*
 * Counts matching racer events by class, where a stored task with RacerClass.Null matches events
 * of every class, and fills its description with the total and, when the template asks for it, the
 * class.
 */
using System;

/// <summary>
/// 购买赛车任务
/// </summary>
public class RacerCount : Task
{
    public RacerClass Class;

    public RacerCount(RacerClass c)
    {
        Class = c;
        count = 1;
        taskType = TaskType.RacerCount;
    }
    /// <summary>
    /// Leaves count at zero; the RacerClass constructor builds the event worth one.
    /// </summary>
    public RacerCount(int c)
    {
        Class = (RacerClass)c;
        taskType = TaskType.RacerCount;
    }
    public override bool equal(Task task)
    {
        return taskType == task.taskType && (Class == RacerClass.Null || Class == ((RacerCount)task).Class);
    }
    public override bool finish(Task task)
    {
        this.count += task.count;
        if (count >= this.total)
        {
            this.isFinish = true;
        }
        return this.isFinish;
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
        // Passes Class only when the template contains {1}; the enum is formatted by its name.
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
