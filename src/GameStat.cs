/*
 * Collects end-of-run statistics. The constructor subscribes to static events from cars and from
 * the combo, item, spring-board and crossing triggers to keep counters, and it reads the speed and
 * duration of the first Racing task in TaskManager.Tasks. During the run, DetectSpeed tracks time
 * spent at or above that speed. StatisticsGame then reads score, gold, level and mileage. When
 * TryoutID is 0, it applies item bonuses, credits the gold and turns the counters into report
 * tasks for TaskManager.Notify. It raises StatsEvent either way.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 统计类
/// <description>
/// 用于记录游戏中发生的内容，用于统计结算
/// </description>
/// </summary>
public class GameStat
{
    private MotorControl control;
    /// <summary>
    /// Its z position is used as the mileage.
    /// </summary>
    private Transform playerTran;

    #region Interface

    public static StatsEvent StatsEvent;

    #endregion

    #region Basis

    public int Score;
    public int Gold;
    public int Level;
    public int Mileage;

    #endregion

    #region Task

    /// <summary>
    /// ComboCount counts combo events; ComboSingle keeps the largest combo count seen in one event.
    /// </summary>
    public int ComboCount;
    public int ComboSingle;
    public int RuinCount;

    /// <summary>
    /// Holds one entry per Item runtime type, whose times field counts the reports of that type.
    /// </summary>
    public List<Item> Items;

    /// <summary>
    /// Stays 0, as does LimitTime, when no Racing task exists.
    /// </summary>
    public float HighSpeed;

    public int LimitTime;
    /// <summary>
    /// Seconds accumulated at or above HighSpeed; see DetectSpeed.
    /// </summary>
    public float KeepTime;

    public int Spring;

    public int Train;
    #endregion

    public GameStat(MotorControl control)
    {
        this.control = control;
        playerTran = control.mTran;

        Items = new List<Item>();


        Car.ExplodeEvent += delegate(Transform sender, string msg)
        {
            // Counts every car explosion, whatever caused it.
            RuinCount++;
        };

        ComboTrigger.ComboEvent += delegate(GameObject sender, int combo, int score)
        {
            ComboCount++;
            if (combo > ComboSingle)
            {
                ComboSingle = combo;
            }
        };

        Item.ItemEvent += AddItem;

        SpringBoardTrigger.JumpEvent += delegate(GameObject gameObj, int msg)
        {
            Spring++;
        };

        CrossTrigger.CrossEvent += delegate(GameObject gameObj, int msg)
        {
            Train++;
        };

        // Only the first Racing task is read, because of the break.
        Task[] tasks = TaskManager.Tasks;
        foreach (Task task in tasks)
        {
            // 获取通行任务，得到限制MPH和限制时长
            if (task.taskType == TaskType.Racing)
            {
                Racing r = (Racing)task;
                HighSpeed = r.Speed;
                LimitTime = r.During;
                break;
            }
        }
    }

    public void StatisticsGame()
    {
        Player player = control.player;
        Score = player.score;
        Gold = player.gold;
        Level = RoadManager.Level;

        // The z coordinate is truncated to an int.
        Mileage = (int)playerTran.position.z;

        // Bonuses, gold crediting and task reports run only when TryoutID is 0.
        if (GameManager.TryoutID == 0)
        {
            if (ItemManager.GoldAddition)
            {
                // For example, Gold 250 with GoldCoeff 20 gives 250 + 50 = 300; any fraction is
                // truncated.
                Gold += (int)(Gold * (ItemManager.GoldCoeff / 100f));
            }
            if (ItemManager.ScoreAddition)
            {
                Score += (int)(Score * (ItemManager.ScoreCoeff / 100f));
            }
            //获得的金币在此进行结算
            Data.UsersInfo.Gold += Gold;

            // PlayTime, Mileage and GameScore are always reported; each other report is added only
            // when its counter is positive.
            List<Task> list = new List<Task>();
            list.Add(new PlayTime());
            list.Add(new Mileage(Mileage));
            list.Add(new GameScore(Score));
            if (Level > 0)
            {
                list.Add(new ArriveStation(Level));
            }
            if (ComboCount > 0)
            {
                // The false report carries the total number of combos; the true one below carries
                // the longest single combo.
                list.Add(new ComboTime(ComboCount, false));
            }
            if (ComboSingle > 0)
            {
                list.Add(new ComboTime(ComboSingle, true));
            }
            if (RuinCount > 0)
            {
                list.Add(new DestoryCar(RuinCount));
            }
            if (KeepTime > 0)
            {
                // Reports the threshold speed with KeepTime as the duration, at count 1.
                list.Add(new Racing(HighSpeed, KeepTime));
            }
            if (Spring > 0)
            {
                list.Add(new JumpSpring(Spring));
            }
            if (Train > 0)
            {
                list.Add(new CrossTrain(Train));
            }
            for (int i = 0; i < Items.Count; i++)
            {
                Item item = Items[i];
                list.Add(new ItemCollect(item));
            }

            // Tasks are reset first, then each report is passed to Notify in list order.
            TaskManager.ResetTasks();
            for (int i = 0, c = list.Count; i < c; i++)
            {
                TaskManager.Notify(list[i]);
            }
        }

        if (StatsEvent != null)
        {
            StatsEvent(this);
        }
    }

    /// <summary>
    /// Adds time while speed is at least HighSpeed. On slowing down, a streak shorter than
    /// LimitTime is discarded, while one that reached it is kept and later streaks add onto it. For
    /// example, with LimitTime 5, 3 s fast then slow gives 0, but 6 s fast then slow keeps 6.
    /// </summary>
    public void DetectSpeed(float speed, float time)
    {
        if (speed >= HighSpeed)
        {
            KeepTime += time;
        }
        else
        {
            if (KeepTime < LimitTime) { KeepTime = 0; }
        }
    }

    /// <summary>
    /// Merges by runtime type. The first instance of a type is stored with times set to 1, and
    /// later instances only increment the stored one's times.
    /// </summary>
    public void AddItem(Item item, Item.ItemType type)
    {
        bool isFind = false;
        for (int i = 0; i < Items.Count; i++)
        {
            Item existing = Items[i];
            if (existing.GetType() == item.GetType())
            {
                existing.times++;
                isFind = true;
                break;
            }
        }
        if (!isFind)
        {
            item.times = 1;
            Items.Add(item);
        }
    }

    /// <summary>
    /// Uses new, so this summary only hides object.ToString when called through a GameStat
    /// reference.
    /// </summary>
    public new string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("连击 " + ComboCount + "/" + ComboSingle + "\n");
        sb.Append("破坏 " + RuinCount + "\n");
        sb.Append("飙车 " + HighSpeed + " >> " + LimitTime + "/" + KeepTime.ToString("f1") + "\n");
        sb.Append("踏板 " + Spring + "\n");
        sb.Append("火车 " + Train + "\n");

        sb.Append("【道具】 " + Items.Count + "\n");
        for (int i = 0; i < Items.Count; i++)
        {
            Item item = Items[i];
            sb.Append(item.GetType().Name + " => " + item.times + " >> " + item.itemType + "\n");
        }
        return sb.ToString();
    }
}
