using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>Menu-side helpers: a new start on the same save, the save file, the bike on show.</summary>
static class MenuPlay
{
    public const string Bike = "MainUI/Main/MotorWin/Button/";
    public const string GoldLabel = "MainUI/Main/StateBar/Gold";
    public const string Prompt = "MainUI/Main/Prompt/Desc";
    public const string Yes = "MainUI/Main/Prompt/Yes";
    public const string Back = "MainUI/Main/StateBar/Btn_Back";
    public const string Badge = "MainUI/Main/StartWin/Task/Notice";
    public const string Lv = "MainUI/Main/MotorWin/LvUpWin/";
    public const string Option = "MainUI/Main/Option/";
    public const string ShopRow = "MainUI/Main/ShopWin/Items/ScrollView/ShopItem(Clone)/";
    public const string DayRow = "MainUI/Main/TaskWin/Items/Day/TaskItem(Clone)/";
    public const string TaskRow = "MainUI/Main/TaskWin/Items/Task/TaskItem(Clone)/";

    /// <summary>Starts the game again on the same save folder, into the menu.</summary>
    public static Play Restart(Play play, int seed = 1)
    {
        Assert.Empty(Engine.Errors);
        return new Play(seed, play.SaveFolder).ToMenu();
    }

    public static Data.Records Saved(Play play)
    {
        using (FileStream stream = File.OpenRead(Path.Combine(play.SaveFolder, "Data.xml")))
        {
            return (Data.Records)new XmlSerializer(typeof(Data.Records)).Deserialize(stream);
        }
    }

    public static string Title()
    {
        return Play.Text("MainUI/Main/MotorWin/Title/Name");
    }

    /// <summary>Taps and lets the menu's tweens and counters run a moment.</summary>
    public static void Tap(this Play play, string path)
    {
        string said = play.Do("click " + path);
        Assert.True(said.Length == 0, said);
        play.Run(0.7f);
    }
}
