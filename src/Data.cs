/*
 * Holds the saved game in static fields and moves it to and from one Records object through
 * Persistence. LoadData copies a read Records into the fields, or gives a first run a fresh
 * UserInfo and leaves the other records null. SaveData first copies the live task lists and item
 * counts from TaskManager and ItemManager into their records, then writes all six. MotorInfo,
 * TaskInfo and ItemInfo store parallel arrays indexed alike, and their Update and Synchronize
 * methods rebuild or extend those arrays from game objects.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家存档数据
/// 各记录为空表示新玩家,由各管理器生成
/// </summary>
public class Data
{
    #region 存档记录

    public static UserInfo UsersInfo;
    public static MotorInfo MotorsInfo;
    /// <see cref="成就任务"></see>
    public static TaskInfo TasksInfo;
    /// <see cref="每日任务"></see>
    public static TaskInfo TaskDayInfo;
    /// <see cref="摩托车任务"></see>
    public static TaskInfo TaskMotorInfo;
    public static ItemInfo ItemsInfo;

    #endregion

    #region 读取保存

    /// <summary>
    /// 读取存档;没有存档就是新玩家,只生成用户信息,其余记录为空
    /// </summary>
    public static void LoadData()
    {
        // A null result is treated as no save, so a new player starts with the default settings.
        Records records = Persistence.ReadDataFile<Records>();
        if (records == null)
        {
            records = new Records();
            records.UsersInfo = new UserInfo();
        }

        // Each load replaces every field, including the ones whose records are null.
        UsersInfo = records.UsersInfo;
        MotorsInfo = records.MotorsInfo;
        TasksInfo = records.TasksInfo;
        TaskDayInfo = records.TaskDayInfo;
        TaskMotorInfo = records.TaskMotorInfo;
        ItemsInfo = records.ItemsInfo;
    }

    /// <summary>
    /// 保存存档;先把已加载的任务和道具同步到记录中
    /// </summary>
    public static void SaveData()
    {
        // Each list is synced only if its manager has loaded it. The matching record must then be
        // non-null, because Synchronize is called on it directly.
        if (TaskManager.Tasks != null)
        {
            TasksInfo.Synchronize(TaskManager.Tasks);
        }
        if (TaskManager.TasksDay != null)
        {
            TaskDayInfo.Synchronize(TaskManager.TasksDay);
        }
        if (TaskManager.TasksMotor != null)
        {
            TaskMotorInfo.Synchronize(TaskManager.TasksMotor);
        }
        if (ItemManager.Items != null)
        {
            // Item counts are synced one at a time, so items missing from the save are appended.
            for (int i = 0; i < ItemManager.Items.Length; i++)
            {
                Item item = ItemManager.Items[i];
                ItemsInfo.Synchronize(item.ID, item.count);
            }
        }

        Records records = new Records();
        records.UsersInfo = UsersInfo;
        records.MotorsInfo = MotorsInfo;
        records.TasksInfo = TasksInfo;
        records.TaskDayInfo = TaskDayInfo;
        records.TaskMotorInfo = TaskMotorInfo;
        records.ItemsInfo = ItemsInfo;
        Persistence.WriteDataFile(records);
    }

    #endregion

    #region 记录类

    /// <summary>
    /// 存档文件的内容
    /// </summary>
    public class Records
    {
        public UserInfo UsersInfo;
        public MotorInfo MotorsInfo;
        public TaskInfo TasksInfo;
        public TaskInfo TaskDayInfo;
        public TaskInfo TaskMotorInfo;
        public ItemInfo ItemsInfo;
    }

    /// <summary>
    /// 用户信息和设置
    /// </summary>
    public class UserInfo
    {
        public int Gold;
        public int HighScore;
        //手指操作,否则重力感应
        public bool FingerControl;
        public bool Sound;
        public bool BGM;
        public bool Shadow;
        //新手引导
        public bool IsFirstGame;
        public bool IsFirstSwitch;
        //Internation.Language
        public int Language;

        /// <summary>
        /// 新玩家的默认设置
        /// </summary>
        public UserInfo()
        {
            Gold = 0;
            HighScore = 0;
            FingerControl = false;
            Sound = true;
            BGM = true;
            Shadow = true;
            IsFirstGame = true;
            IsFirstSwitch = true;
            // Language is stored as the int value of Internation.Language.
            Language = (int)Internation.Language.English;
        }
    }

    /// <summary>
    /// 摩托车阵容:IDs、States、Lvs 下标一一对应
    /// </summary>
    public class MotorInfo
    {
        //当前选中的摩托车
        public int ID;
        /// <summary>
        /// States holds each MotorState as an int, and Lvs holds the level text from GetLvStr.
        /// </summary>
        public int[] IDs;
        public int[] States;
        public string[] Lvs;

        public MotorInfo()
        {
        }

        /// <summary>
        /// 由基础摩托车生成,选中第一辆已拥有的
        /// </summary>
        public MotorInfo(List<MotorData> motors)
        {
            // If no bike is owned, ID stays 0.
            Synchronize(motors.ToArray());
            for (int i = 0; i < motors.Count; i++)
            {
                if (motors[i].State == MotorData.MotorState.Own)
                {
                    ID = motors[i].ID;
                    break;
                }
            }
        }

        /// <summary>
        /// 添加配置中新增的基础摩托车,保留已存的(已存的可能是进化后的)
        /// </summary>
        public void Update(MotorData[] baseMotors)
        {
            // Works on copies of the saved arrays, so saved bikes keep their state and level and
            // new ones are appended.
            List<int> ids = new List<int>(IDs);
            List<int> states = new List<int>(States);
            List<string> lvs = new List<string>(Lvs);
            for (int i = 0; i < baseMotors.Length; i++)
            {
                MotorData motor = baseMotors[i];
                // A configured bike is skipped if its ID or its NextID is already saved. For
                // example, base bike 1 with NextID 2 is not re-added when the save holds 2. Only
                // the direct NextID is checked.
                if (!ids.Contains(motor.ID) && !ids.Contains(motor.NextID))
                {
                    ids.Add(motor.ID);
                    states.Add((int)motor.State);
                    lvs.Add(motor.GetLvStr());
                }
            }
            IDs = ids.ToArray();
            States = states.ToArray();
            Lvs = lvs.ToArray();
        }

        /// <summary>
        /// 同步阵容
        /// </summary>
        public void Synchronize(MotorData[] lineup)
        {
            // Replaces all three arrays, so bikes missing from lineup are dropped.
            int count = lineup.Length;
            IDs = new int[count];
            States = new int[count];
            Lvs = new string[count];
            for (int i = 0; i < count; i++)
            {
                IDs[i] = lineup[i].ID;
                States[i] = (int)lineup[i].State;
                Lvs[i] = lineup[i].GetLvStr();
            }
        }
    }

    /// <summary>
    /// 任务进度:IDs、Counts、Recs 下标一一对应
    /// </summary>
    public class TaskInfo
    {
        //每日任务的重置时间(Ticks),其他任务为空
        public string Key;
        public int[] IDs;
        public int[] Counts;
        //是否已领取
        public bool[] Recs;

        public TaskInfo()
        {
        }

        public TaskInfo(string key, List<Task> tasks) : this(key, tasks.ToArray())
        {
        }

        public TaskInfo(string key, Task[] tasks)
        {
            Key = key;
            Synchronize(tasks);
        }

        /// <summary>
        /// 添加配置中新增的任务,保留已存的(成就任务已存的可能是链中后续的任务)
        /// </summary>
        public void Update(Task[] tasks)
        {
            // Works on copies of the saved arrays, so saved tasks keep their counts and claim
            // flags, and new tasks are appended with their configured values.
            List<int> ids = new List<int>(IDs);
            List<int> counts = new List<int>(Counts);
            List<bool> recs = new List<bool>(Recs);
            for (int i = 0; i < tasks.Length; i++)
            {
                Task task = tasks[i];
                bool isSaved = false;
                for (int j = 0; j < IDs.Length; j++)
                {
                    // A configured task counts as saved if any saved ID leads back to it through
                    // PreID.
                    if (InChain(IDs[j], task.ID))
                    {
                        isSaved = true;
                        break;
                    }
                }
                if (!isSaved)
                {
                    ids.Add(task.ID);
                    counts.Add(task.count);
                    recs.Add(task.isReceive);
                }
            }
            IDs = ids.ToArray();
            Counts = counts.ToArray();
            Recs = recs.ToArray();
        }

        /// <summary>
        /// 沿前置任务回溯,判断任务是否在以headID开头的链中
        /// </summary>
        private static bool InChain(int id, int headID)
        {
            // Walks from id back through each task's PreID in TaskManager.TasksAll until it
            // reaches headID or finds no task with the current ID. For example, saved 103 with
            // PreID 102 and 102 with PreID 101, checked against head 101, visits 103, 102 and 101
            // and returns true. An ID missing from TasksAll ends the walk with false unless it
            // equals headID.
            Task[] all = TaskManager.TasksAll;
            bool isFind = true;
            while (id != headID && isFind)
            {
                isFind = false;
                for (int i = 0; i < all.Length; i++)
                {
                    if (all[i].ID == id)
                    {
                        id = all[i].PreID;
                        isFind = true;
                        break;
                    }
                }
            }
            return id == headID;
        }

        /// <summary>
        /// 同步任务进度
        /// </summary>
        public void Synchronize(Task[] tasks)
        {
            // Rewrites the three arrays from tasks, keeping the same order.
            int count = tasks.Length;
            IDs = new int[count];
            Counts = new int[count];
            Recs = new bool[count];
            for (int i = 0; i < count; i++)
            {
                IDs[i] = tasks[i].ID;
                Counts[i] = tasks[i].count;
                Recs[i] = tasks[i].isReceive;
            }
        }
    }

    /// <summary>
    /// 道具数量:IDs、Counts 下标一一对应
    /// </summary>
    public class ItemInfo
    {
        public int[] IDs;
        public int[] Counts;

        public ItemInfo()
        {
        }

        public ItemInfo(Item[] items)
        {
            int count = items.Length;
            IDs = new int[count];
            Counts = new int[count];
            for (int i = 0; i < count; i++)
            {
                IDs[i] = items[i].ID;
                Counts[i] = items[i].count;
            }
        }

        /// <summary>
        /// 同步道具数量;存档中没有的道具就添加
        /// </summary>
        public void Synchronize(int id, int count)
        {
            // IndexOf gives -1 for an ID not yet saved, and both arrays then grow by one. For
            // example, IDs [1, 2] with id 5 become [1, 2, 5], and the count is written at index 2.
            int index = Array.IndexOf(IDs, id);
            if (index < 0)
            {
                index = IDs.Length;
                Array.Resize(ref IDs, index + 1);
                Array.Resize(ref Counts, index + 1);
                IDs[index] = id;
            }
            Counts[index] = count;
        }
    }

    #endregion
}
