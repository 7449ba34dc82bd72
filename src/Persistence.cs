/*
 * Reads the game's XML tables from Resources/Config into motor, task and item arrays, and saves,
 * loads or deletes one XML save file through XmlSerializer. Each table loader parses an
 * XmlDocument via LoadConfig and builds one object per matching child of the root, in document
 * order. Descriptions pass through Internation.GetProperty, so the language must be loaded before
 * LoadTasks and LoadItems or raw keys are kept. Numeric attributes go through Parse, which throws
 * when an attribute is absent or not a number.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 读取配置表(Resources/Config),读写存档文件
/// </summary>
public class Persistence
{
    //存档文件名
    private const string DataFile = "Data.xml";

    #region 配置表

    /// <summary>
    /// 所有摩托车(包括进化后的),每辆六级参数
    /// </summary>
    public static MotorData[] LoadMotors()
    {
        // A bare name in SelectNodes matches only direct Motor children of the root, not deeper
        // ones.
        XmlNodeList nodes = LoadConfig("Motors").DocumentElement.SelectNodes("Motor");
        MotorData[] motors = new MotorData[nodes.Count];
        for (int i = 0; i < nodes.Count; i++)
        {
            XmlElement node = (XmlElement)nodes[i];
            MotorData motor = new MotorData(node.GetAttribute("ID"), node.GetAttribute("PreID"),
                node.GetAttribute("NextID"), node.GetAttribute("TaskID"), node.GetAttribute("Name"),
                node.GetAttribute("Description"), node.GetAttribute("Class"), node.GetAttribute("State"),
                node.GetAttribute("Sort"), int.Parse(node.GetAttribute("Gold")), int.Parse(node.GetAttribute("GoldEvo")));

            XmlNodeList lvNodes = node.SelectNodes("Lv");
            // Each motor gets as many levels as it has Lv children, ordered by document position
            // rather than by the Level attribute.
            motor.Lvs = new MotorData.LvData[lvNodes.Count];
            for (int j = 0; j < lvNodes.Count; j++)
            {
                XmlElement lvNode = (XmlElement)lvNodes[j];
                // Level is parsed as a byte (0 to 255) and Mass below as a ushort, so larger
                // values throw OverflowException.
                MotorData.LvData lv = new MotorData.LvData(byte.Parse(lvNode.GetAttribute("Level")),
                    int.Parse(lvNode.GetAttribute("Gold")), lvNode.GetAttribute("UpSpeed"),
                    lvNode.GetAttribute("TopSpeed"), lvNode.GetAttribute("Oil"));
                lv.Mass = ushort.Parse(lvNode.GetAttribute("Mass"));
                motor.Lvs[j] = lv;
            }
            motors[i] = motor;
        }
        return motors;
    }

    /// <summary>
    /// 任务表:Tasks(成就)、TasksDay(每日)、TasksMotor(摩托车)
    /// </summary>
    public static Task[] LoadTasks(string name)
    {
        XmlNodeList nodes = LoadConfig(name).DocumentElement.SelectNodes("Task");
        Task[] tasks = new Task[nodes.Count];
        for (int i = 0; i < nodes.Count; i++)
        {
            XmlElement node = (XmlElement)nodes[i];
            // The Type and Mode attributes must spell enum member names exactly, or Enum.Parse
            // throws.
            TaskType type = (TaskType)Enum.Parse(typeof(TaskType), node.GetAttribute("Type"));
            Task task = CreateTask(type, node);
            task.ID = int.Parse(node.GetAttribute("ID"));
            task.PreID = int.Parse(node.GetAttribute("PreID"));
            task.taskType = type;
            task.recordMode = (RecordMode)Enum.Parse(typeof(RecordMode), node.GetAttribute("Mode"));
            task.total = int.Parse(node.GetAttribute("Total"));
            // Progress always starts at 0 in a freshly loaded table.
            task.count = 0;
            task.reward = new Reward(node.GetAttribute("Reward"), int.Parse(node.GetAttribute("Count")));
            task.lv = node.GetAttribute("Lv");
            task.SetDescription(Internation.GetProperty(node.GetAttribute("Desc")));
            tasks[i] = task;
        }
        return tasks;
    }

    /// <summary>
    /// 按任务类型创建任务
    /// </summary>
    private static Task CreateTask(TaskType type, XmlElement node)
    {
        // Stays null for a TaskType with no case below; LoadTasks sets fields on the result
        // straight away, so every Type used in the tables needs a case here.
        Task task = null;
        switch (type)
        {
            case TaskType.PlayTime:
                task = new PlayTime();
                break;
            case TaskType.Mileage:
                task = new Mileage();
                break;
            case TaskType.GameScore:
                task = new GameScore();
                break;
            case TaskType.ArriveStation:
                task = new ArriveStation();
                break;
            case TaskType.ItemCollect:
                //道具此时还未加载,单独创建
                ItemCollect.Mode mode = (ItemCollect.Mode)Enum.Parse(typeof(ItemCollect.Mode), node.GetAttribute("ItemMode"));
                // The item comes from ItemManager.GetItemRef by the Item attribute, and the mode
                // is passed as its int value.
                task = new ItemCollect((int)mode, ItemManager.GetItemRef(node.GetAttribute("Item")));
                break;
            case TaskType.UpgradeMotor:
                task = new UpgradeMotor();
                break;
            case TaskType.EvolutionMotor:
                task = new EvolutionMotor((int)ParseClass(node));
                break;
            case TaskType.MotorCount:
                task = new MotorCount((int)ParseClass(node));
                break;
            case TaskType.DestoryCar:
                task = new DestoryCar();
                break;
            case TaskType.ComboTime:
                task = new ComboTime(bool.Parse(node.GetAttribute("Continuous")));
                break;
            case TaskType.Racing:
                task = new Racing(int.Parse(node.GetAttribute("MPH")), int.Parse(node.GetAttribute("During")));
                break;
            case TaskType.JumpSpring:
                task = new JumpSpring();
                break;
            case TaskType.CrossTrain:
                task = new CrossTrain();
                break;
        }
        return task;
    }

    private static MotorClass ParseClass(XmlElement node)
    {
        return (MotorClass)Enum.Parse(typeof(MotorClass), node.GetAttribute("Class"));
    }

    /// <summary>
    /// 道具表
    /// </summary>
    public static Item[] LoadItems()
    {
        XmlNodeList nodes = LoadConfig("Items").DocumentElement.SelectNodes("Item");
        Item[] items = new Item[nodes.Count];
        for (int i = 0; i < nodes.Count; i++)
        {
            XmlElement node = (XmlElement)nodes[i];
            // One Item per row, chosen by the Type attribute; the parameterless InitItem runs
            // first, then the overload with the row's Extra string.
            Item item = ItemManager.GetItemRef(node.GetAttribute("Type"));
            item.InitItem();
            item.InitItem(node.GetAttribute("Extra"));
            item.ID = int.Parse(node.GetAttribute("ID"));
            item.count = int.Parse(node.GetAttribute("Count"));
            item.gold = int.Parse(node.GetAttribute("Gold"));
            item.description = Internation.GetProperty(node.GetAttribute("Desc"));
            items[i] = item;
        }
        return items;
    }

    private static XmlDocument LoadConfig(string name)
    {
        XmlDocument doc = new XmlDocument();
        // The name becomes a path under Resources, so "Motors" loads Config/Motors; Resources.Load
        // returns null for a missing asset.
        doc.LoadXml(Resources.Load<TextAsset>("Config/" + name).text);
        return doc;
    }

    #endregion

    #region 存档文件

    private static string GetDataPath()
    {
        // Always the same file under persistentDataPath, so there is a single save slot.
        return Path.Combine(Application.persistentDataPath, DataFile);
    }

    /// <summary>
    /// 读取存档,没有存档返回空
    /// </summary>
    public static T ReadDataFile<T>() where T : class
    {
        string path = GetDataPath();
        // A first run has no file, and callers get null instead of an exception; a file that is
        // not valid XML for T still throws from Deserialize.
        if (!File.Exists(path))
        {
            return null;
        }
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (FileStream stream = File.OpenRead(path))
        {
            return (T)serializer.Deserialize(stream);
        }
    }

    /// <summary>
    /// 写入存档
    /// </summary>
    public static void WriteDataFile<T>(T data)
    {
        // Makes the folder if needed and does nothing when it exists; File.Create then truncates
        // any earlier save before writing.
        Directory.CreateDirectory(Application.persistentDataPath);
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (FileStream stream = File.Create(GetDataPath()))
        {
            serializer.Serialize(stream, data);
        }
    }

    /// <summary>
    /// 删除存档(重置游戏)
    /// </summary>
    public static void DeleteDataFile()
    {
        string path = GetDataPath();
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    #endregion
}
