/// <summary>
/// 飞跃车任务
/// </summary>
public class LeapCar : Task
{
    public LeapCar() { }
    /// <summary>
    /// Event instance whose count is added to a matching stored LeapCar task.
    /// </summary>
    public LeapCar(int count)
    {
        taskType = TaskType.LeapCar;
        this.count = count;
    }
    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }
    /// <summary>
    /// Progress accumulates across events; with total 3, three events of count 1 set isFinish.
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
