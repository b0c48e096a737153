/// <summary>
/// 胜利任务
/// </summary>
public class Victory : Task
{
    public Victory() { }
    /// <summary>
    /// Event instance whose count is added to matching stored Victory tasks.
    /// </summary>
    public Victory(int count)
    {
        taskType = TaskType.Victory;
        this.count = count;
    }
    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }
    /// <summary>
    /// NotifyTask skips finished tasks, so progress stops growing through Notify once isFinish is
    /// set.
    /// </summary>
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
    /// <summary>
    /// {0} receives total.
    /// </summary>
    public override void SetDescription(string desc)
    {
        description = string.Format(desc, total);
    }
}
