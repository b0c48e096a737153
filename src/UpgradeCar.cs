/// <summary>
/// 升级任务
/// </summary>
public class UpgradeCar : Task
{
    /// <summary>
    /// Sets count to 1 and taskType, so a fresh instance works as a one-upgrade event that equal
    /// matches against stored UpgradeCar tasks.
    /// </summary>
    public UpgradeCar()
    {
        count = 1;
        taskType = TaskType.UpgradeCar;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }
    /// <summary>
    /// Adds the event's count; with total 3 and progress 2, one such event finishes it.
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
    public override void SetDescription(string desc)
    {
        description = string.Format(desc, total);
    }

}
