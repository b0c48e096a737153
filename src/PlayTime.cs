/// <summary>
/// 玩游戏任务
/// </summary>
public class PlayTime : Task
{
    /// <summary>
    /// Sets taskType, so a fresh instance matches stored PlayTime tasks in equal.
    /// </summary>
    public PlayTime()
    {
        taskType = TaskType.PlayTime;
    }

    public override bool equal(Task task)
    {
        return taskType == task.taskType;
    }

    /// <summary>
    /// Ignores the event's count and adds exactly one per matching event; total 3 finishes on the
    /// third.
    /// </summary>
    public override bool finish(Task task)
    {
        count++;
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
