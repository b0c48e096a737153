/// <summary>
/// 躲避或撞落石任务
/// </summary>
public class RockFall : Task
{
    /// <summary>
    /// Avoid and Hit tasks are tracked separately, because equal needs the same method.
    /// </summary>
    private Method method;

    /// <summary>
    /// Casts by value and sets no taskType, so that field keeps TaskType's default.
    /// </summary>
    public RockFall(int method)
    {
        this.method = (Method)method;
    }
    /// <summary>
    /// Event instance carrying the amount and the method to match.
    /// </summary>
    public RockFall(int count, Method method)
    {
        taskType = TaskType.RockFall;
        this.count = count;
        this.method = method;
    }
    public override bool equal(Task task)
    {
        return taskType == task.taskType && method == ((RockFall)task).method;
    }
    /// <summary>
    /// Progress accumulates, so total 4 finishes after events of 1 and 3.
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

    public enum Method
    {
        Avoid,
        Hit
    }
}
