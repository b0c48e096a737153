/*
 * Holds the achievement, daily, weekly and racer task lists as static arrays, restores their
 * progress from Data's saved TaskInfo records and routes gameplay events to them. Init loads four
 * pools from Persistence once and builds each live list from references into the pools, so
 * progress set through one is seen through both. Achievements begin with the tasks whose PreID is
 * 0 and advance along PreID chains when rewards are claimed; daily and weekly lists hold six
 * random tasks of distinct types, redrawn once their stored tick key has passed, which Start
 * checks every minute through Timer.MinuteEvent.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务管理器
/// </summary>
public class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Live achievement list in saved-ID order; AcceptAward may replace a slot with its successor
    /// task.
    /// </summary>
    public static Task[] Tasks;
    public static Task[] TasksDay;
    public static Task[] TasksWeek;
    /// <summary>
    /// Serves as both pool and live list; saved progress is restored into these objects by
    /// position.
    /// </summary>
    public static Task[] TasksRacer;

    /// <summary>
    /// Full pools from Persistence; a non-null TasksAll marks the manager as loaded.
    /// </summary>
    public static Task[] TasksAll;
    public static Task[] TasksDayAll;
    public static Task[] TasksWeekAll;

    /// <summary>
    /// Size of the daily and weekly lists; each pool needs at least six tasks of distinct types for
    /// the redraw loops in RandowTask and FreshTask to end.
    /// </summary>
    private const byte TaskCount = 6;



    private const int WeekDay = 1;
    private const int Hour = 2;

    #region 任务初始化

    /// <summary>
    /// Init must come first, since CheckDuring parses the keys that LoadTasksDay and LoadTasksWeek
    /// store.
    /// </summary>
    void Start()
    {
        Init();
        Timer.MinuteEvent += CheckDuring;
    }
    /// <summary>
    /// Guarded on TasksAll, so later calls do nothing until Clear; pools load before the lists, and
    /// racer linking reads RacerManager.RacerAll.
    /// </summary>
    public static void Init()
    {
        if (TasksAll == null)
        {
            TasksAll = Persistence.LoadTasks("Tasks");
            TasksDayAll = Persistence.LoadTasks("TasksDay");
            TasksWeekAll = Persistence.LoadTasks("TasksWeek");
            TasksRacer = Persistence.LoadTasks("TasksRacer");

            LoadTasks();
            LoadTasksDay();
            LoadTasksWeek();
            LoadTasksRacer();
        }
    }
    void CheckDuring(object sender, Timer.Date args)
    {
        // Keys are tick counts stored as strings; once now passes one, the matching list is
        // redrawn.
        if (Timer.Now.Ticks > long.Parse(Data.TaskDayInfo.Key))
        {
            ResetTasksDay();
        }
        if (Timer.Now.Ticks > long.Parse(Data.TaskWeekInfo.Key))
        {
            ResetTasksWeek();
        }
    }
    /// <summary>
    /// Achievement roots are the tasks with PreID 0.
    /// </summary>
    private static void LoadTasks()
    {
        List<Task> tasks = new List<Task>();
        for (int i = 0, len = TasksAll.Length; i < len; i++)
        {
            Task task = TasksAll[i];
            if (task.PreID == 0) tasks.Add(task);
        }

        Data.TaskInfo taskInfo = Data.TasksInfo;
        if (taskInfo == null)
        {
            Data.TasksInfo = taskInfo = new Data.TaskInfo(null, tasks);
            Logger.INFO("成就任务>>生成");
        }
        else if (taskInfo.IDs.Length < tasks.Count)
        {
            // A save holding fewer IDs than there are roots is extended through Update; a save
            // with as many or more is used as it stands.
            taskInfo.Update(tasks.ToArray());
            Logger.INFO("成就任务>>更新");
        }

        // An ID missing from TasksAll leaves its slot null, which NotifyTask, ResetOnce and
        // CheckTask skip.
        int count = taskInfo.IDs.Length;
        Tasks = new Task[count];
        for (int i = 0; i < count; i++)
        {
            int id = taskInfo.IDs[i];
            for (int j = 0; j < TasksAll.Length; j++)
            {
                Task task = TasksAll[j];
                if (id == task.ID)
                {
                    task.count = taskInfo.Counts[i];
                    // isFinish is recomputed rather than saved: count 7 against total 10 restores
                    // as unfinished.
                    task.isFinish = task.count >= task.total;
                    task.isReceive = taskInfo.Recs[i];
                    Tasks[i] = task;
                }
            }
        }
    }
    /// <summary>
    /// Loads the six daily tasks, drawing a fresh set when there is no save or its key has passed,
    /// and stores the resulting record back into Data.
    /// </summary>
    private static void LoadTasksDay()
    {
        Data.TaskInfo taskInfo = Data.TaskDayInfo;
        TasksDay = new Task[TaskCount];

        if (taskInfo == null)
        {
            // RandowTask fills TasksDay and returns its record; the key check below still runs on
            // it.
            taskInfo = RandowTask(Timer.GetTimeSpan(Timer.Tomorrow, Hour).ToString(), TasksDayAll, TasksDay);
            Logger.INFO("每日任务>>生成");
        }

        if (Timer.Now.Ticks < long.Parse(taskInfo.Key))
        {
            for (int i = 0; i < TaskCount; i++)
            {
                int id = taskInfo.IDs[i];
                for (int j = 0; j < TasksDayAll.Length; j++)
                {
                    Task task = TasksDayAll[j];
                    if (id == task.ID)
                    {
                        task.count = taskInfo.Counts[i];
                        task.isFinish = task.count >= task.total;
                        task.isReceive = taskInfo.Recs[i];
                        TasksDay[i] = task;
                    }
                }
            }
            Logger.INFO("每日任务>>加载");
        }
        else
        {
            taskInfo = RandowTask(Timer.GetTimeSpan(Timer.Tomorrow, Hour).ToString(), TasksDayAll, TasksDay);
            Logger.INFO("每日任务>>重置");
        }

        Data.TaskDayInfo = taskInfo;
    }
    /// <summary>
    /// Same flow as the daily list, with the weekly pool and WeekDay passed for the key.
    /// </summary>
    private static void LoadTasksWeek()
    {
        Data.TaskInfo taskInfo = Data.TaskWeekInfo;
        TasksWeek = new Task[TaskCount];

        if (taskInfo == null)
        {
            taskInfo = RandowTask(Timer.GetTimeSpan(WeekDay, Hour).ToString(), TasksWeekAll, TasksWeek);
            Logger.INFO("每周任务>>生成");
        }

        if (Timer.Now.Ticks < long.Parse(taskInfo.Key))
        {
            for (int i = 0; i < TaskCount; i++)
            {
                int id = taskInfo.IDs[i];
                for (int j = 0; j < TasksWeekAll.Length; j++)
                {
                    Task task = TasksWeekAll[j];
                    if (id == task.ID)
                    {
                        task.count = taskInfo.Counts[i];
                        task.isFinish = task.count >= task.total;
                        task.isReceive = taskInfo.Recs[i];
                        TasksWeek[i] = task;
                    }
                }
            }
            Logger.INFO("每周任务>>加载");
        }
        else
        {
            taskInfo = RandowTask(Timer.GetTimeSpan(WeekDay, Hour).ToString(), TasksWeekAll, TasksWeek);
            Logger.INFO("每周任务>>重置");
        }

        Data.TaskWeekInfo = taskInfo;
    }
    /// <summary>
    /// Racer tasks keep their pool order, and saved counts and flags are matched to them by
    /// position, not by ID.
    /// </summary>
    private static void LoadTasksRacer()
    {
        Data.TaskInfo taskInfo = Data.TaskRacerInfo;

        if (taskInfo == null)
        {
            Data.TaskRacerInfo = taskInfo = new Data.TaskInfo(null, TasksRacer);
            Logger.INFO("赛车任务>>生成");
        }

        int count = TasksRacer.Length;
        // A grown pool extends the save through Update before the loop reads Counts and Recs.
        if (count > taskInfo.Counts.Length) taskInfo.Update(TasksRacer);
        for (int i = 0; i < count; i++)
        {
            Task task = TasksRacer[i];
            task.count = taskInfo.Counts[i];
            task.isFinish = task.count >= task.total;
            task.isReceive = taskInfo.Recs[i];
        }
        Logger.INFO("赛车任务>>加载");

        Data.TaskRacerInfo = taskInfo;

        // Links each racer with a nonzero TaskID to the first racer task carrying that ID; racers
        // with TaskID 0 are skipped.
        foreach (RacerData racerData in RacerManager.RacerAll)
        {
            if (racerData.TaskID == 0) continue;
            for (int i = 0; i < TasksRacer.Length; i++)
            {
                if (racerData.TaskID == TasksRacer[i].ID)
                {
                    racerData.Task = TasksRacer[i];
                    break;
                }
            }
        }

        Logger.INFO("赛车任务>>关联");
    }
    private static void ResetTasksDay()
    {
        Data.TaskInfo taskInfo = Data.TaskDayInfo;

        if (Timer.Now.Ticks > long.Parse(taskInfo.Key))
        {
            taskInfo = RandowTask(Timer.GetTimeSpan(Timer.Tomorrow, Hour).ToString(), TasksDayAll, TasksDay);
            Data.TaskDayInfo = taskInfo;
            Logger.INFO("每日任务>>重置");
        }
    }
    private static void ResetTasksWeek()
    {
        Data.TaskInfo taskInfo = Data.TaskWeekInfo;

        if (Timer.Now.Ticks > long.Parse(taskInfo.Key))
        {
            taskInfo = RandowTask(Timer.GetTimeSpan(WeekDay, Hour).ToString(), TasksWeekAll, TasksWeek);
            Data.TaskWeekInfo = taskInfo;
            Logger.INFO("每周任务>>重置");
        }
    }

    #endregion

    #region 任务操作

    /// <summary>
    /// 随机取任务
    /// </summary>
    /// <param name="key">任务信息键值</param>
    /// <param name="pool">随机目标数组</param>
    /// <param name="picked">随机任务存放</param>
    /// <returns>任务信息类</returns>
    private static Data.TaskInfo RandowTask(string key, Task[] pool, Task[] picked)
    {
        // Draws TaskCount tasks with distinct pool indices and distinct types, clears their
        // progress on the shared pool objects and wraps them with the key. Integer Random.Range
        // excludes max, so every index is valid. Example: if the first pick is a Score task, later
        // draws repeat until they hit neither that index nor any Score task.
        List<int> usedIndexes = new List<int>();
        List<TaskType> usedTypes = new List<TaskType>();
        int max = pool.Length;
        // Drawn once before the loop; each later slot starts from the previous pick, which is
        // already used, so the while loop always redraws at least once.
        int index = UnityEngine.Random.Range(0, max);
        TaskType type = pool[index].taskType;

        for (int i = 0; i < TaskCount; i++)
        {
            while (usedTypes.Contains(type) || usedIndexes.Contains(index))
            {
                index = UnityEngine.Random.Range(0, max);
                type = pool[index].taskType;
            }

            usedIndexes.Add(index);
            usedTypes.Add(type);
            Task task = pool[index];
            task.count = 0;
            task.isFinish = false;
            task.isReceive = false;
            picked[i] = task;
        }

        return new Data.TaskInfo(key, picked);
    }
    /// <summary>
    /// 刷新任务
    /// </summary>
    /// <param name="taskInfo">保存数据对象</param>
    /// <param name="pool">需要刷新的随机任务</param>
    /// <param name="picked">刷新结果任务</param>
    public static void FreshTask(Data.TaskInfo taskInfo, Task[] pool, Task[] picked)
    {
        // Finished tasks, claimed or not, stay, and their indices and types are reserved so
        // replacements never duplicate them.
        List<int> usedIndexes = new List<int>();
        List<TaskType> usedTypes = new List<TaskType>();
        // Empty slots reserve nothing, and neither does a finished task whose ID is absent from
        // pool.
        for (int i = 0; i < TaskCount; i++)
        {
            Task task = picked[i];
            if (task != null && task.isFinish)
            {
                for (int j = 0, len = pool.Length; j < len; j++)
                {
                    if (pool[j].ID == task.ID)
                    {
                        usedIndexes.Add(j);
                        usedTypes.Add(task.taskType);
                    }
                }
            }
        }

        // Example: with two finished slots, four slots are redrawn from entries whose index and
        // type differ from those two and from each other.
        int max = pool.Length;
        int index = UnityEngine.Random.Range(0, max);
        TaskType type = pool[index].taskType;

        for (int i = 0; i < TaskCount; i++)
        {
            // Only unfinished or empty slots are replaced; finished but unclaimed tasks are kept.
            if (picked[i] != null && picked[i].isFinish) continue;

            while (usedTypes.Contains(type) || usedIndexes.Contains(index))
            {
                index = UnityEngine.Random.Range(0, max);
                type = pool[index].taskType;
            }

            usedIndexes.Add(index);
            usedTypes.Add(type);
            picked[i] = pool[index];
            picked[i].count = 0;
            picked[i].isFinish = false;
            picked[i].isReceive = false;
        }

        taskInfo.Synchronize(picked);

        // The logged number includes kept finished tasks as well as new draws, so it can exceed
        // the number actually replaced.
        Logger.INFO("任务刷新 [" + usedIndexes.Count + "] 个");
    }
    /// <summary>
    /// 通知所有任务
    /// </summary>
    public static void Notify(Task task)
    {
        // One event can advance tasks in all four lists: a Score event of 500 adds 500 to every
        // unfinished Score task it matches.
        NotifyTask(task, Tasks);
        NotifyTask(task, TasksDay);
        NotifyTask(task, TasksWeek);
        NotifyTask(task, TasksRacer);
    }
    private static void NotifyTask(Task task, Task[] tasks)
    {
        for (int i = 0; i < tasks.Length; i++)
        {
            Task targetTask = tasks[i];
            if (targetTask == null) continue;
            if (!targetTask.isFinish && isMatchTask(targetTask, task))
            {
                targetTask.isFinish = targetTask.finish(task);
            }
        }
    }
    /// <summary>
    /// Called with the stored task first and the event second; the type check runs first so the
    /// casts inside each equal override cannot fail.
    /// </summary>
    private static bool isMatchTask(Task task, Task targetTask)
    {
        return task.GetType() == targetTask.GetType() && task.equal(targetTask);
    }

    /// <summary>
    /// 重置任务
    /// </summary>
    public static void ResetTasks()
    {
        // Racer tasks are left out and keep their progress.
        ResetOnce(Tasks);
        ResetOnce(TasksDay);
        ResetOnce(TasksWeek);
    }
    private static void ResetOnce(Task[] tasks)
    {
        for (int i = 0, len = tasks.Length; i < len; i++)
        {
            Task task = tasks[i];
            // Unfinished Once tasks lose their progress; finished tasks keep theirs, as do tasks
            // with any other record mode.
            if (task != null && !task.isFinish && task.recordMode == RecordMode.Once)
            {
                task.count = 0;
            }
        }
    }

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    /// <param name="tasks">来源任务</param>
    /// <param name="id">指向任务ID</param>
    /// <returns>成功与否</returns>
    public static bool AcceptAward(Task[] tasks, int id)
    {
        // Returns false when no task with that ID is finished and unclaimed, including when its
        // reward was already taken.
        bool accepted = false;

        for (int i = 0; i < tasks.Length; i++)
        {
            Task task = tasks[i];
            if (task != null && task.ID == id && task.isFinish && !task.isReceive)
            {
                // Gold, Trophy and Oilcan go straight into the user's counters; any other item
                // name is handed to ItemManager.AddItem.
                Reward reward = task.reward;
                Data.UserInfo user = Data.UsersInfo;
                // 道具发放
                if (reward.ItemName == "Gold")
                {
                    user.Gold += reward.Count;
                }
                else if (reward.ItemName == "Trophy")
                {
                    user.Trophy += reward.Count;
                }
                else if (reward.ItemName == "Oilcan")
                {
                    user.Oilcan += reward.Count;
                }
                else
                {
                    ItemManager.AddItem(reward);
                }

                task.isReceive = true;
                accepted = true;

                // Reference comparison: only the achievement array chains to a successor, and when
                // none exists the claimed task stays in its slot.
                if (tasks == Tasks)
                {
                    Task nextTask = NextTask(task);
                    if (nextTask != null)
                        tasks[i] = nextTask;
                }
                // Stops at the first match, so a duplicated ID is paid once per call.
                break;
            }
        }

        return accepted;
    }
    private static Task NextTask(Task task)
    {
        // Takes the first task in TasksAll whose PreID is the claimed ID and carries the claimed
        // progress over, except that MotorRacing and Once successors start at zero. Example: a
        // claimed count of 1200 makes a successor with total 1000 finished at once, while one with
        // total 5000 shows 1200/5000.
        Task nextTask = null;
        for (int i = 0; i < TasksAll.Length; i++)
        {
            Task temp = TasksAll[i];
            if (temp.PreID == task.ID)
            {
                nextTask = temp;
                nextTask.count = task.count;
                if (nextTask.taskType == TaskType.MotorRacing) nextTask.count = 0;
                if (nextTask.recordMode == RecordMode.Once) nextTask.count = 0;
                nextTask.isFinish = nextTask.count >= nextTask.total;
                break;
            }
        }
        return nextTask;
    }

    /// <summary>
    /// 领取提示
    /// </summary>
    public static bool AwardNotice()
    {
        // Short-circuits in the order daily, weekly, achievements; racer tasks are not checked.
        return CheckTask(TasksDay) || CheckTask(TasksWeek) || CheckTask(Tasks);
    }
    public static bool CheckTask(Task[] tasks)
    {
        Task task = null;
        // Null slots are skipped; an empty array gives false.
        for (int i = 0; i < tasks.Length; i++)
        {
            task = tasks[i];
            if (task != null && task.isFinish && !task.isReceive)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// 输出任务列表
    /// </summary>
    public static void PrintTaskList()
    {
        foreach (Task task in Tasks)
            Debug.Log("【正常】" + task.ToString());
        foreach (Task task in TasksDay)
            Debug.Log("【每日】" + task.ToString());
        foreach (Task task in TasksWeek)
            Debug.Log("【每周】" + task.ToString());
        foreach (Task task in TasksRacer)
            Debug.Log("【赛车】" + task.ToString());
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public static void Clear()
    {
        // Nulling TasksAll lets the next Init reload everything from Persistence.
        TasksAll = null;
        TasksDayAll = null;
        TasksWeekAll = null;

        Tasks = null;
        TasksDay = null;
        TasksWeek = null;
        TasksRacer = null;
    }

}
