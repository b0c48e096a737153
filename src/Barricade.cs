/// <summary>
/// 躲避或撞障碍物任务
/// </summary>
public class Barricade : Task
{
    /// <summary>
    /// Avoid or Hit; equal matches only instances with the same value.
    /// </summary>
    private Method method;

    /// <summary>
    /// Converts the integer by value (0 Avoid, 1 Hit) and sets neither taskType nor count.
    /// </summary>
    public Barricade(int method)
    {
        this.method = (Method)method;
    }
    public Barricade(int count, Method method)
    {
        taskType = TaskType.Barricade;
        this.count = count;
        this.method = method;
    }
    public override bool equal(Task task)
    {
        // The cast succeeds because TaskManager's isMatchTask checks that both objects share a
        // runtime type before calling equal.
        return taskType == task.taskType && method == ((Barricade)task).method;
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
        description = string.Format(desc, total);
    }

    public enum Method
    {
        Avoid,
        Hit
    }
}
