/// <summary>
/// 竞速任务
/// </summary>
public class MotorRacing : Task
{
    /// <summary>
    /// Set only by the two-integer constructor and used just for the description.
    /// </summary>
    public int MPH;
    public int Speed;
    public int During;

    /// <summary>
    /// Event instance from a measured speed and duration, both truncated to integers; count 1 makes
    /// each qualifying run add one.
    /// </summary>
    public MotorRacing(float speed, float time)
    {
        taskType = TaskType.MotorRacing;
        this.Speed = (int)speed;
        this.During = (int)time;
        count = 1;
    }
    public MotorRacing(int s, int d)
    {
        this.MPH = s;
        // Speed is MPH divided by MathD.Hour and truncated; equal compares it with the event's
        // Speed.
        this.Speed = (int)(MPH / MathD.Hour);
        this.During = d;
    }

    public override bool equal(Task task)
    {
        bool match = false;
        if (taskType == task.taskType)
        {
            MotorRacing t = (MotorRacing)task;
            // The event must meet both thresholds: a requirement of Speed 50 and During 10 matches
            // an event of 55 and 12, but not 55 and 9.
            if (t.Speed >= Speed && t.During >= During) match = true;
        }
        return match;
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
        description = string.Format(desc, During, MPH);
    }
}
