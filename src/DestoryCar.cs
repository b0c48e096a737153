/// <summary>
/// 摧毁车辆任务
/// </summary>
public class DestoryCar : Task
{
    public DestoryCar() { }
    /// <summary>
    /// Builds an event instance; its count is the number added to a matching stored task.
    /// </summary>
    public DestoryCar(int count)
    {
        taskType = TaskType.DestoryCar;
        this.count = count;
    }
    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }
    /// <summary>
    /// Progress may overshoot total: with total 10 and progress 9, an event of 3 leaves 12 and sets
    /// isFinish.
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
