/// <summary>
/// 任务抽象类
/// </summary>
public abstract class Task
{
    public TaskType taskType;       // 任务类型
    public RecordMode recordMode;   // 记录模式

    public string RacerID;          // 赛车ID
    public int TimeLimt = 0;         // 天数限制

    public int ID;                  // 任务ID
    public int PreID;               // 前驱成就任务ID
    public string name;             // 任务名称
    public string description;      // 任务描述
    public int total;               // 总量
    public int count;               // 进度
    /// <summary>
    /// Set by finish and recomputed from count &gt;= total on load; once set, NotifyTask stops
    /// passing events to the task.
    /// </summary>
    public bool isFinish = false;   // 是否完成
    /// <summary>
    /// Set when AcceptAward pays the reward; a task can be claimed only while it is finished and
    /// not received.
    /// </summary>
    public bool isReceive = false;  // 是否完成奖励

    public Reward reward;           // 奖励
    public string lv;               // 等级星星

    public override string ToString()
    {
        return string.Format("【任务-{0}】 ID：{1}-{2} >> 名称：{3} >> 进度：{4}/{5} >> 模式：{6}",
            taskType, ID, PreID, name, count, total, recordMode);
    }

    /// <summary>
    /// TaskManager calls equal, then finish, on a stored task with the incoming event as argument;
    /// finish returns the new isFinish.
    /// </summary>
    public abstract bool equal(Task task);
    public abstract bool finish(Task task);
    public abstract string ToXML();
    public abstract void SetDescription(string desc);

}
