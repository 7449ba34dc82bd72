/*
 * Holds the player's task lists and moves their progress. Init loads three configs once: TasksAll
 * and TasksDayAll serve as pools, while TasksMotor is used directly as the motor task list.
 * LoadTasks, LoadTasksDay and LoadTasksMotor then rebuild Tasks, TasksDay and TasksMotor from the
 * saved Data.TasksInfo, TaskDayInfo and TaskMotorInfo. LoadTasksMotor also links motor tasks to
 * MotorManager.MotorAll, which must already be loaded. Game events reach matching unfinished tasks
 * through Notify, AcceptAward pays rewards and advances achievement chains, and a minute timer
 * replaces the six daily tasks once the saved tick key has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskManager : MonoBehaviour
{
    #region 任务处理

    /// <see cref="日有隔天任务托管"></see>
    public static DayTaskReset DayTaskReset;

    /// <see cref="成就任务"></see>
    public static Task[] Tasks;
    /// <see cref="每日任务"></see>
    public static Task[] TasksDay;
    /// <see cref="摩托车任务"></see>
    /// <remarks>
    /// 数量就是拥有的摩托车数量
    /// </remarks>
    public static Task[] TasksMotor;



    /// <summary>
    /// 任务类型 数量
    /// </summary>
    private const byte TaskCount = 6;

    #region 时间检擦
    /// <see cref="WeekDay"></see>
    private const int WeekDay = 1;
    /// <see cref="Hour"></see>
    private const int Hour = 2;
    #endregion

    #endregion

    //所有基层
    public static Task[] TasksAll;
    /// <summary>
    /// Pools loaded from config. The player lists are built from entries of these pools, and each
    /// entry goes into a list as the same object.
    /// </summary>
    public static Task[] TasksDayAll;

    /// <summary>
    /// Registers CheckDuring on Timer.MinuteEvent, so daily expiry is checked on each minute event.
    /// </summary>
    void Start()
    {
        Init();

        Timer.MinuteEvent += new TimeEventHandler(CheckDuring);
    }

    /// <summary>
    /// A null TasksAll is the load flag, which Clear resets; when it is null, the three Load steps
    /// run in order.
    /// </summary>
    public static void Init()
    {
        if (TasksAll == null)
        {
            #region Global
            TasksAll = Persistence.LoadTasks("Tasks");
            TasksDayAll = Persistence.LoadTasks("TasksDay");

            TasksMotor = Persistence.LoadTasks("TasksMotor");
            #endregion

            LoadTasks();

            LoadTasksDay();

            LoadTasksMotor();
        }
    }

    /// <summary>
    /// The saved key is a tick count, and once Timer.Now passes it the daily set is redrawn.
    /// </summary>
    private void CheckDuring(object sender, Timer.Date args)
    {
        //resetTasks
        if (Timer.Now.Ticks > long.Parse(Data.TaskDayInfo.Key))
        {
            ResetTasksDay();
        }
    }

    /// <remarks>
    /// 生成新的每日任务
    /// </remarks>
    /// <param name="key"></param>
    /// <param name="TasksPool"></param>
    /// <param name="TasksExc"></param>
    /// <returns></returns>
    static Data.TaskInfo RandowTask(string key, Task[] TasksPool, Task[] TasksExc)
    {
        // Fills every slot of TasksExc with a pool task whose pool index and task type are both
        // new to this draw, resets its progress and wraps the list in a TaskInfo under key. The
        // pool object itself is reset and placed in the list, so the list and the pool share it.
        List<int> listID = new List<int>();
        List<TaskType> listType = new List<TaskType>();

        int count = TasksPool.Length;
        int rIndex = UnityEngine.Random.Range(0, count);
        TaskType rType = TasksPool[rIndex].taskType;

        // Each pick is unique by both index and task type, so TasksPool needs at least TaskCount
        // distinct types or the inner loop never ends.
        for (int i = 0; i < TaskCount; i++)
        {
            for (; listType.Contains(rType) || listID.Contains(rIndex); rType = TasksPool[rIndex].taskType)
            {
                rIndex = UnityEngine.Random.Range(0, count);
            }

            listID.Add(rIndex);
            listType.Add(rType);

            Task taskNew = TasksPool[rIndex];
            //隔天重置
            taskNew.count = 0;
            taskNew.isFinish = false;
            taskNew.isReceive = false;

            TasksExc[i] = taskNew;
        }

        return new Data.TaskInfo(key, TasksExc);
    }

    private static void LoadTasks()
    {
        // Chain roots, the tasks with PreID 0, seed a new save. A save with fewer IDs than roots
        // is updated; otherwise its IDs are used as they are.
        List<Task> list = new List<Task>();
        for (int i = 0; i < TasksAll.Length; i++)
        {
            Task task = TasksAll[i];
            if (task.PreID == 0)
            {
                list.Add(task);
            }
        }

        Data.TaskInfo taskInfo = Data.TasksInfo;
        if (taskInfo == null)
        {
            Data.TasksInfo = taskInfo = new Data.TaskInfo(null, list);
            Logger.INFO("成就任务>>生成");
        }
        else if (taskInfo.IDs.Length < list.Count)
        {
            taskInfo.Update(list.ToArray());
            Logger.INFO("成就任务>>更新");
        }

        // isFinish is recomputed by comparing the saved count with total, while the received flag
        // comes from the save.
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
                    task.isFinish = task.count >= task.total;
                    task.isReceive = taskInfo.Recs[i];
                    Tasks[i] = task;
                }
            }
        }
    }

    /// <summary>
    /// 每日任务表本地查询
    /// </summary>
    static void LoadTasksDay()
    {

        // TasksDay is always a fresh array of TaskCount slots. A missing save gets a new draw
        // keyed to Timer.GetTimeSpan(Timer.Tomorrow, Hour, 0, 0). A save whose key is still ahead
        // of Timer.Now is restored by ID, and an expired one is replaced by a new draw.
        Data.TaskInfo taskInfo = Data.TaskDayInfo;

        TasksDay = new Task[TaskCount];
        if (taskInfo == null)
        {
            //生成随机任务
            taskInfo = RandowTask((Timer.GetTimeSpan(Timer.Tomorrow, Hour, 0, 0).ToString()), TasksDayAll, TasksDay);
            Logger.INFO("每日任务>>生成");
        }

        if (Timer.Now.Ticks < long.Parse(taskInfo.Key))
        {
            //查询本地的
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
            //生成新的
            taskInfo = RandowTask((Timer.GetTimeSpan(Timer.Tomorrow, Hour, 0, 0).ToString()), TasksDayAll, TasksDay);
            Logger.INFO("每日任务>>重置");
        }

        Data.TaskDayInfo = taskInfo;
    }

    /// <remarks>
    /// 摩托车任务管理
    /// </remarks>

    /// <summary>
    /// <para>查询本地的和加载当前摩托车String</para>
    /// <para>本地与配置对比。数量值区别有新的就生成/重置配置。没有更新数据。</para>
    /// </summary>
    static void LoadTasksMotor()
    {
        // Progress is matched by position, not ID: slot i of the saved counts and flags goes to
        // TasksMotor[i], so the config order must stay stable. When the config has more tasks than
        // the save, Update extends the save first.
        Data.TaskInfo taskInfo = Data.TaskMotorInfo;

        if (taskInfo == null)
        {
            Data.TaskMotorInfo = taskInfo = new Data.TaskInfo(null, TasksMotor);
            Logger.INFO("赛车任务>>生成");
        }

        int length = TasksMotor.Length;

        if (length > taskInfo.Counts.Length)
        {
            taskInfo.Update(TasksMotor);
        }
        for (int i = 0; i < length; i++)
        {
            Task task = TasksMotor[i];

            task.count = taskInfo.Counts[i];
            task.isFinish = task.count >= task.total;
            task.isReceive = taskInfo.Recs[i];
            TasksMotor[i] = task;
        }

        Logger.INFO("赛车任务>>加载");

        Data.TaskMotorInfo = taskInfo;

        //关联
        foreach (MotorData motorData in MotorManager.MotorAll)
        {
            // Motors with TaskID 0 have no task. Other motors get the TasksMotor entry with that
            // ID, or none if no ID matches.
            if (motorData.TaskID == 0)
            {
                continue;
            }

            for (int j = 0; j < TasksMotor.Length; j++)
            {
                if (motorData.TaskID == TasksMotor[j].ID)
                {
                    motorData.Task = TasksMotor[j];
                    break;
                }
            }
        }

        Logger.INFO("赛车任务>>关联");
    }


    private static void ResetTasksDay()
    {
        #region 数据层面
        // Checks the expiry again, then redraws into the same TasksDay array, stores the new info
        // and raises DayTaskReset for listeners.
        Data.TaskInfo taskInfo = Data.TaskDayInfo;

        if (Timer.Now.Ticks > long.Parse(taskInfo.Key))
        {
            //生成新的
            taskInfo = RandowTask((Timer.GetTimeSpan(Timer.Tomorrow, Hour, 0, 0).ToString()), TasksDayAll, TasksDay);
            Data.TaskDayInfo = taskInfo;

            Logger.INFO("每日任务>>重置");

            if (DayTaskReset != null)
            {
                DayTaskReset.Invoke();
            }
        }
        #endregion
    }

    /// <see cref="刷新所有的任务"></see>
    public static void FreshTask(Data.TaskInfo taskInfo, Task[] TasksPool, Task[] TasksExc)
    {
        // Keeps finished slots and redraws every unfinished one. With 2 finished tasks, 4 slots
        // are redrawn and the log reports 6, since listID holds both the kept and the new picks.
        // The pool needs enough unused task types or a draw never ends. The result is written to
        // taskInfo through Synchronize.
        List<int> listID = new List<int>();
        List<TaskType> listType = new List<TaskType>();
        //成就不空 要领取旧的id 跳过
        for (int i = 0; i < TaskCount; i++)
        {
            Task item = TasksExc[i];
            #region 保留已完成的
            // Finished tasks, received or not, keep their slots and block reuse of their index and
            // type in the new draw.
            if (item.isFinish)
            {
                for (int j = 0, length = TasksPool.Length; j < length; j++)
                {
                    if (TasksPool[j].ID == item.ID)
                    {
                        listID.Add(j);
                        listType.Add(item.taskType);
                    }
                }
            }
            #endregion
        }

        int count = TasksPool.Length;

        int rIndex = UnityEngine.Random.Range(0, count);
        TaskType rType = TasksPool[rIndex].taskType;

        //随机生成新的任务[未领取的]
        for (int i = 0; i < TaskCount; i++)
        {
            if (!TasksExc[i].isFinish)
            {
                for (; listType.Contains(rType) || listID.Contains(rIndex); rType = TasksPool[rIndex].taskType)
                {
                    rIndex = UnityEngine.Random.Range(0, count);
                }

                listID.Add(rIndex);
                listType.Add(rType);

                TasksExc[i] = TasksPool[rIndex];
                TasksExc[i].count = 0;
                TasksExc[i].isFinish = false;
                TasksExc[i].isReceive = false;

            }
        }

        taskInfo.Synchronize(TasksExc);

        Logger.INFO("任务刷新 [" + listID.Count + "] 个");
    }


    /// <see cref="fresh()"></see>
    /// <returns>新的任务</returns>
    public static Task FreshTask(Data.TaskInfo taskInfo, Task[] TasksPool, Task[] TasksExc, Task task)
    {
        // Replaces one task in TasksExc and returns the new one. All six current tasks, including
        // the one being replaced, block their pool index and type, so the new task differs in type
        // from every task on the list.
        List<int> listID = new List<int>();
        List<TaskType> listType = new List<TaskType>();
        for (int i = 0; i < TaskCount; i++)
        {
            Task item = TasksExc[i];
            #region 保留列表上的任务
            // Every task on the list, the refreshed one included, blocks its index and type.
            for (int j = 0, length = TasksPool.Length; j < length; j++)
            {
                if (TasksPool[j].ID == item.ID)
                {
                    listID.Add(j);
                    listType.Add(item.taskType);
                }
            }
            #endregion
        }

        //换新的任务
        int index = 0;
        // Finds the slot by ==. If task is not on the list, index stays 0 and slot 0 is replaced.
        for (int i = 0; i < TaskCount; i++)
        {
            if (TasksExc[i] == task)
            {
                index = i;
                break;
            }
        }

        int count = TasksPool.Length;
        int rIndex = UnityEngine.Random.Range(0, count);
        // Needs a type unused by the tasks on the list, or the loop never ends.
        for (TaskType rType = TasksPool[rIndex].taskType; listType.Contains(rType) || listID.Contains(rIndex); rType = TasksPool[rIndex].taskType)
        {
            rIndex = UnityEngine.Random.Range(0, count);
        }
        TasksExc[index] = TasksPool[rIndex];
        TasksExc[index].count = 0;
        TasksExc[index].isFinish = false;
        TasksExc[index].isReceive = false;

        Logger.INFO("任务指定刷新 " + index + " >> " + rIndex);

        return TasksExc[index];
    }

    /// <summary>
    /// <para>根据所有任务 每次都只执行未完成的</para>
    /// </summary>
    public static void Notify(Task task)
    {
        // The same event goes to all three lists, and any matching unfinished task counts it.
        NotifyTask(task, Tasks);
        NotifyTask(task, TasksDay);
        NotifyTask(task, TasksMotor);
    }

    /// <summary>
    /// Null slots and finished tasks are skipped. A task matches when both have the same runtime
    /// type and equal returns true. finish then applies the event and returns the new finished
    /// state. Once tasks drop their count to 0 first, so only this event counts toward total.
    /// </summary>
    private static void NotifyTask(Task task, Task[] tasks)
    {
        for (int i = 0; i < tasks.Length; i++)
        {
            Task item = tasks[i];
            if (item == null)
            {
                continue;
            }

            if (!item.isFinish)
            {
                if (isMatchTask(item, task))
                {
                    if (item.recordMode == RecordMode.Once)
                    {
                        item.count = 0;//次数只记一次
                    }

                    item.isFinish = item.finish(task);
                }
            }
        }
    }

    private static bool isMatchTask(Task task, Task targetTask)
    {
        return task.GetType() == targetTask.GetType() && task.equal(targetTask);
    }

    /**
     * 每局游戏结束,重置任务
     */
    public static void ResetTasks()
    {
        // Runs between rounds: unfinished Once tasks in the achievement and daily lists lose their
        // progress, and motor tasks are left as they are.
        ResetOnce(Tasks);
        ResetOnce(TasksDay);
    }
    private static void ResetOnce(Task[] tasks)
    {
        for (int i = tasks.Length, j = 0; j < i; j++)
        {
            Task task = tasks[j];
            if (!task.isFinish && task.recordMode == RecordMode.Once)
            {
                task.count = 0;
            }
        }
    }

    //领奖 + 奖励
    public static bool AcceptAward(Task[] tasks, int id)
    {
        // Pays the first task with this ID that is finished and not yet received, then stops. Gold
        // rewards go straight to Data.UsersInfo and other rewards to ItemManager.AddItem. Only for
        // the achievement list, recognized by its reference being Tasks, the slot is then replaced
        // by the next task in the chain when one exists. Returns false when nothing was paid.
        bool isAccept = false;
        for (int i = 0; i < tasks.Length; i++)
        {
            Task task = tasks[i];
            //没有领取才能领取
            if (task.ID == id && task.isFinish && !task.isReceive)
            {
                Reward reward = task.reward;
                Data.UserInfo userInfo = Data.UsersInfo;
                if (reward.ItemName == "Gold")
                {
                    userInfo.Gold += reward.Count;
                }
                else
                {
                    ItemManager.AddItem(reward);
                }

                

                task.isReceive = true;
                isAccept = true;

                if (tasks == Tasks)
                {
                    Task newTask = NextTask(task);
                    if (newTask != null)
                    {
                        tasks[i] = newTask;
                    }

                }

                break;
            }
        }

        return isAccept;
    }
    /// <summary>
    /// Takes the first TasksAll entry whose PreID is this task's ID and carries the count over,
    /// except for Racing and Once tasks, which start at 0. isFinish is recomputed, so a carried
    /// count can finish the next task at once: a count of 50 against a total of 30 makes it
    /// finished. Returns null at the end of a chain.
    /// </summary>
    private static Task NextTask(Task task)
    {
        Task nextTask = null;

        for (int i = 0; i < TasksAll.Length; i++)
        {
            Task item = TasksAll[i];
            if (item.PreID == task.ID)
            {
                nextTask = item;

                nextTask.count = task.count;//统计上来继续接着统计
                //竞速类任务不继承进度
                if (nextTask.taskType == TaskType.Racing)
                {
                    nextTask.count = 0;
                }
                //单次记录的任务不继承进度
                if (nextTask.recordMode == RecordMode.Once)
                {
                    nextTask.count = 0;
                }

                nextTask.isFinish = nextTask.count >= nextTask.total;

                break;
            }
        }

        return nextTask;
    }

    #region ===【提醒】===
    /// <summary>
    /// 检测输出收获 领奖通知
    /// </summary>
    public static bool AwardNotice()
    {
        // Daily tasks are checked first, and achievements only when no daily task is waiting;
        // motor tasks are not checked.
        bool isPresent = CheckTask(TasksDay);

        //一次只有一批次任务
        if (!isPresent)
        {
            isPresent = CheckTask(Tasks);
        }

        return isPresent;
    }

    /// <summary>
    /// Returns true as soon as any task is finished but not yet received.
    /// </summary>
    public static bool CheckTask(Task[] tasks)
    {
        Task task = null;
        for (int i = 0; i < tasks.Length; i++)
        {
            task = tasks[i];
            if (task.isFinish && !task.isReceive)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// 打印
    /// </summary>
    public static void PrintTaskList()
    {
        foreach (var item in Tasks)
        {
            Debug.Log("【正常】" + item.ToString());
        }
        foreach (var item in TasksDay)
        {
            Debug.Log("【每日】" + item.ToString());
        }
        foreach (var item in TasksMotor)
        {
            Debug.Log("【摩托】" + item.ToString());
        }
    }

    /// <summary>
    /// Drops all loaded lists so that Init reloads them; the saved Data infos are not touched here.
    /// </summary>
    public static void Clear()
    {
        TasksAll = null;
        TasksDayAll = null;

        Tasks = null;
        TasksDay = null;
        TasksMotor = null;
    }
}
