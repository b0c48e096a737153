/// <summary>
/// 分数任务
/// </summary>
public class Score : Task
{
    public Score() { }
    /// <summary>
    /// Event instance whose count is the number of points it adds toward total.
    /// </summary>
    public Score(int count)
    {
        taskType = TaskType.Score;
        this.count = count;
    }
    /// <summary>
    /// Every Score task matches every other.
    /// </summary>
    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }
    /// <summary>
    /// Progress can exceed total: total 1000, progress 800 and an event of 500 leave 1300,
    /// finished.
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
