/// <summary>
/// 路程任务
/// </summary>
public class Mileage : Task
{
    public Mileage() { }
    /// <summary>
    /// Event instance carrying the distance that finish adds to a stored Mileage task.
    /// </summary>
    public Mileage(int count)
    {
        taskType = TaskType.Mileage;
        this.count = count;
    }
    /// <summary>
    /// Any two Mileage tasks match; there is no further key.
    /// </summary>
    public override bool equal(Task task)
    {
        return taskType == task.taskType;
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
        // Integer division by 1000 truncates, so a total of 2500 is shown as 2.
        description = string.Format(desc, total / 1000);
    }
}
