/// <summary>
/// 强化车辆技能任务
/// </summary>
public class EvolutionCar : Task
{
    /// <summary>
    /// RacerClass.Null on a stored task acts as a wildcard in equal, matching events of any class.
    /// </summary>
    public RacerClass Class = 0;

    /// <summary>
    /// Sets taskType but leaves count at zero, unlike the RacerClass constructor, which makes an
    /// event worth one.
    /// </summary>
    public EvolutionCar(int c)
    {
        Class = (RacerClass)c;
        taskType = TaskType.EvolutionCar;
    }
    public EvolutionCar(RacerClass c)
    {
        Class = c;
        count = 1;
        taskType = TaskType.EvolutionCar;
    }

    public override bool equal(Task task)
    {
        // Only this task's Class is tested for Null, since TaskManager calls equal on the stored
        // task with the event as argument.
        return taskType == task.taskType && (Class == RacerClass.Null || Class == ((EvolutionCar)task).Class);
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
}
