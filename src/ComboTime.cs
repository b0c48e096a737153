/// <summary>
/// 悬空连击任务
/// </summary>
public class ComboTime : Task
{
    /// <summary>
    /// When true, each matching event replaces progress instead of adding to it, so a single
    /// event's count must reach total.
    /// </summary>
    public bool isContinuous;

    public ComboTime(bool isCon)
    {
        isContinuous = isCon;
    }
    public ComboTime(int count, bool isCon)
    {
        taskType = TaskType.ComboTime;
        this.count = count;
        this.isContinuous = isCon;
    }
    public override bool equal(Task task)
    {
        // Continuous and cumulative combo tasks never match each other.
        return taskType == task.taskType && isContinuous == ((ComboTime)task).isContinuous;
    }
    public override bool finish(Task task)
    {
        // With total 5, events of 3 then 4 leave 4 when continuous, but 7 and finished otherwise.
        if (isContinuous)
        {
            this.count = 0;
        }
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
        description = string.Format(desc, total);
    }
}
