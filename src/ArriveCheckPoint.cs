/// <summary>
/// 到达路滩任务
/// </summary>
public class ArriveCheckPoint : Task
{
    public ArriveCheckPoint() { }
    /// <summary>
    /// Builds an event instance whose count is the amount finish adds to a matching stored task.
    /// </summary>
    public ArriveCheckPoint(int count)
    {
        taskType = TaskType.ArriveCheckPoint;
        this.count = count;
    }
    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }
    /// <summary>
    /// Accumulates the event's count: with total 5 and progress 3, an event of 2 reaches 5 and sets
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
