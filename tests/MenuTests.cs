/*
 * Drives the game's main menu through taps and typed commands, then checks the widgets and the
 * static game data after each step. Each test builds a Play with its own seed and runs it to the
 * Menu scene. Where a test disposes its Play, the save folder is deleted and any logged engine
 * error fails the test. The assertions show that the AddMoney message gives 20000 gold. Two tests
 * restart the game through Restart to check what was stored before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuPlay;

/// <summary>One test per menu job, played through the menu's own taps.</summary>
public class MenuTests
{
    [Fact]
    public void StartWindowOpensItsScreensBackReturnsGoldCountsAndTheBadgeShows()
    {
        using (Play play = new Play(2).ToMenu())
        {
            // Each row pairs a start-window button with the window it should open. The loop taps
            // the button, checks that the window replaced StartWin, then taps Back and checks the
            // swap is undone, so every row starts from the same state.
            string[,] screens = { { "Start", "ShopWin" }, { "Motor", "MotorWin/AttWin" }, { "Task", "TaskWin" } };
            for (int i = 0; i < 3; i++)
            {
                play.Tap("MainUI/Main/StartWin/" + screens[i, 0]);
                Assert.True(Play.Shown("MainUI/Main/" + screens[i, 1]), screens[i, 1]);
                Assert.False(Play.Shown("MainUI/Main/StartWin"));
                play.Tap(Back);
                Assert.False(Play.Shown("MainUI/Main/" + screens[i, 1]), screens[i, 1]);
                Assert.True(Play.Shown("MainUI/Main/StartWin"));
            }
            // The settings window closes by a tap on its own background rather than through Back.
            play.Tap("MainUI/Main/StartWin/Setting");
            Assert.True(Play.Shown("MainUI/Main/Option"));
            play.Tap("MainUI/Main/Option/Bg");
            Assert.False(Play.Shown("MainUI/Main/Option"));

            // The badge is checked hidden before any purchase, so its showing at the end follows
            // from the buy.
            Assert.False(Play.Shown(Badge));
            // Gold counts up on the screen where it changes.
            play.Do("send MainUI AddMoney");
            play.Do("click MainUI/Main/StartWin/Motor");
            play.Run(0.1f);
            // A tenth of a second after the gold jumps, the label still shows a value in between,
            // so the count-up is animated; three seconds later it must read the full 20000.
            Assert.InRange(int.Parse(Play.Text(GoldLabel)), 1, 19999);
            play.Run(3);
            Assert.Equal("20000", Play.Text(GoldLabel));
            // Next from the opening bike reaches Coyote, whose price of 3000 brings 20000 down to
            // 17000. Right after the tap the label is still counting down, so it lies strictly
            // between the two.
            play.Tap(Bike + "BtnNext");
            play.Tap(Bike + "BuyMotor");
            Assert.InRange(int.Parse(Play.Text(GoldLabel)), 17001, 19999);
            play.Run(3);
            Assert.Equal("17000", Play.Text(GoldLabel));
            play.Tap(Back);
            Assert.True(Play.Shown(Badge));
        }
    }

    [Fact]
    public void BikesStepBuyAndTryOut()
    {
        using (Play play = new Play(4).ToMenu())
        {
            play.Do("send MainUI AddMoney");
            play.Tap("MainUI/Main/StartWin/Motor");
            // The shop opens on Sparrow. Stepping back from it lands on Phoenix and turns the
            // showcase camera to the MotorShow11 model.
            Assert.Equal("Sparrow", Title());
            play.Tap(Bike + "BtnPrevious");
            Assert.Equal("Phoenix", Title());
            Assert.StartsWith("MotorShow11", ShowCamera.Target.name);
            // Two steps forward from Phoenix pass Sparrow and reach Coyote.
            play.Tap(Bike + "BtnNext");
            play.Tap(Bike + "BtnNext");
            Assert.Equal("Coyote", Title());
            Assert.StartsWith("MotorShow03", ShowCamera.Target.name);
            // Buying takes 3000 from the 20000 and swaps the BuyMotor button for Modify.
            play.Tap(Bike + "BuyMotor");
            Assert.Equal(17000, Data.UsersInfo.Gold);
            Assert.Equal(MotorData.MotorState.Own, MotorManager.GetMotor(3).State);
            Assert.True(Play.Shown(Bike + "Modify") && !Play.Shown(Bike + "BuyMotor"));

            play.Tap(Bike + "BtnNext");
            Assert.Equal("Cobra", Title());
            // Cobra is tried without being owned. Tryout switches to the Shop layout, and Start
            // loads the Game scene with bike ID 5, while Data.MotorsInfo keeps the bought Coyote,
            // ID 3.
            play.Tap(Bike + "Tryout");
            Assert.Equal("Shop", UIControl.UIC.Layout);
            play.Tap(Bike + "Start");
            Assert.Equal("Game", Application.loadedLevelName);
            Assert.Equal(5, MotorControl.Self.motor.Data.ID);
            Assert.Equal(3, Data.MotorsInfo.ID);
        }
    }

    [Fact]
    public void UpgradeRaisesOneLevelForItsPriceAndEvolvingPutsTheEvolvedBikeInItsSlot()
    {
        using (Play play = new Play(7).ToMenu())
        {
            play.Do("send MainUI AddMoney");
            play.Tap("MainUI/Main/StartWin/Motor");
            // Modify opens the MotorLv layout for Sparrow, ID 1, whose first acceleration level
            // costs 100.
            play.Tap(Bike + "Modify");
            Assert.Equal("MotorLv", UIControl.UIC.Layout);
            Assert.Equal("100", Play.Text(Lv + "Acc/Btn/Button/Gold"));
            // One tap raises only the acceleration level, the first field of the level string,
            // takes 100 from 20000 and raises the next price to 200.
            play.Tap(Lv + "Acc/Btn");
            MotorData sparrow = MotorManager.GetMotor(1);
            Assert.Equal("1-0-0-0", sparrow.GetLvStr());
            Assert.Equal(19900, Data.UsersInfo.Gold);
            Assert.Equal("200", Play.Text(Lv + "Acc/Btn/Button/Gold"));
            // Evolution stays hidden until every attribute has reached its maximum.
            Assert.False(Play.Shown(Bike + "Evolution"));
            // Each attribute's button is tapped until its Btn_Max sign replaces it. The gold check
            // after the loop shows each attribute cost 1500 in all, leaving 20000 - 4500 = 15500.
            foreach (string att in new[] { "Acc", "MaxSpeed", "Oil" })
            {
                while (Play.Shown(Lv + att + "/Btn")) play.Tap(Lv + att + "/Btn");
                Assert.True(Play.Shown(Lv + att + "/Btn_Max"));
            }
            Assert.Equal(20000 - 3 * 1500, Data.UsersInfo.Gold);
            // Evolving costs 5000, leaving 10500. It puts the evolved bike, Falcon with ID 2, into
            // Sparrow's slot at index 0 and into Data.MotorsInfo, and turns the showcase camera to
            // its model.
            Assert.Equal("5000", Play.Text(Bike + "Evolution/Button/Gold"));
            play.Tap(Bike + "Evolution");
            Assert.Equal(20000 - 3 * 1500 - 5000, Data.UsersInfo.Gold);
            Assert.Equal(2, MotorManager.Motors[0].ID);
            Assert.Equal(2, Data.MotorsInfo.ID);
            Assert.Equal("Falcon", Title());
            Assert.StartsWith("MotorShow02", ShowCamera.Target.name);
            // Back from the upgrade layout returns to the attribute window, still showing Falcon.
            play.Tap(Back);
            Assert.True(Play.Shown("MainUI/Main/MotorWin/AttWin"));
            Assert.Equal("Falcon", Title());
        }
    }

    [Fact]
    public void BuyingAnItemRaisesItsCountForItsPrice()
    {
        using (Play play = new Play(8).ToMenu())
        {
            play.Tap("MainUI/Main/StartWin/Start");
            // The shop's scroll view holds four item rows, and the first one is Reserve Fuel.
            Assert.Equal(4, Play.Object("MainUI/Main/ShopWin/Items/ScrollView").transform.childCount);
            Assert.Equal("Reserve Fuel", Play.Text(ShopRow + "Name"));
            // The second row is addressed by putting #2 after (Clone) in the first row's path.
            string row2 = ShopRow.Replace("(Clone)/", "(Clone)#2/");
            Assert.Equal("400", Play.Text(row2 + "Btn/Gold"));
            play.Do("send MainUI AddMoney");
            // Buying the 400-gold second row, Inductor, takes 20000 to 19600 and raises only that
            // row's count; no prompt opens for the purchase.
            play.Tap(row2 + "Btn");
            Assert.Equal("1", Play.Text(row2 + "Count/Num"));
            Assert.Equal("0", Play.Text(ShopRow + "Count/Num"));
            Assert.Equal(19600, Data.UsersInfo.Gold);
            Assert.Equal(1, ItemManager.GetItem("Inductor").count);
            Assert.False(Play.Shown("MainUI/Main/Prompt"));
        }
    }

    [Fact]
    public void TasksPayOnceMoveOnRefreshForAHundredAndRenewAfterTheResetTime()
    {
        // Buying Coyote before opening the tasks brings the gold to 17000 and makes the new-motor
        // task ready to claim.
        Play play = new Play(14).ToMenu();
        play.Do("send MainUI AddMoney");
        play.Tap("MainUI/Main/StartWin/Motor");
        play.Tap(Bike + "BtnNext");
        play.Tap(Bike + "BuyMotor");
        play.Tap(Back);
        play.Tap("MainUI/Main/StartWin/Task");
        play.Tap("MainUI/Main/TaskWin/Tabs/TabTask");
        Assert.Equal("Get 1 new motor(s)", Play.Text(TaskRow + "Desc"));
        Assert.Equal("Btn_Get", Play.Sprite(TaskRow + "Btn").spriteName);
        // The second tap on the same button pays nothing more. Only one reward of 500 is added,
        // giving 17500, and task 33 has given way to task 34, counted once but not finished.
        play.Tap(TaskRow + "Btn");
        play.Tap(TaskRow + "Btn");
        Assert.Equal(17500, Data.UsersInfo.Gold);
        Assert.Contains(TaskManager.Tasks, t => t.ID == 34 && t.count == 1 && !t.isFinish);
        Assert.DoesNotContain(TaskManager.Tasks, t => t.ID == 33);

        play.Tap("MainUI/Main/TaskWin/Tabs/TabDay");
        string before = Play.Text(DayRow + "Desc");
        // The daily IDs are taken before the refresh so the test can show that exactly one of them
        // changes.
        int[] ids = TaskManager.TasksDay.Select(t => t.ID).ToArray();
        // The refresh asks first and charges nothing until Yes. It then takes 100, from 17500 to
        // 17400, and swaps one daily task for a new one.
        play.Tap(DayRow + "Btn");
        Assert.Equal("Spend 100 gold to change this task?", Play.Text(Prompt));
        Assert.Equal(17500, Data.UsersInfo.Gold);
        play.Tap(Yes);
        Assert.Equal(17400, Data.UsersInfo.Gold);
        Assert.NotEqual(before, Play.Text(DayRow + "Desc"));
        Assert.Single(TaskManager.TasksDay, t => !ids.Contains(t.ID));

        // Progress and a claimed flag are set on two daily tasks, and the reset key is put one
        // tick before now, so the reset time has passed when the game starts again.
        TaskManager.TasksDay[0].count = 1;
        TaskManager.TasksDay[1].isReceive = true;
        Data.TaskDayInfo.Key = (Timer.Now.Ticks - 1).ToString();
        Data.SaveData();
        // After the restart the key lies past the current time, and every daily task starts over
        // with no progress and no claim, covering six different task types.
        using (play = Restart(play, 12))
        {
            Assert.True(long.Parse(Data.TaskDayInfo.Key) > Timer.Now.Ticks);
            Assert.All(TaskManager.TasksDay, t => Assert.True(t.count == 0 && !t.isReceive));
            Assert.Equal(6, TaskManager.TasksDay.Select(t => t.taskType).Distinct().Count());
        }
    }

    [Fact]
    public void OptionsSwitchTheSavedSettingsAndAudioAndChineseReloadsInChinese()
    {
        using (Play play = new Play(20).ToMenu())
        {
            play.Tap("MainUI/Main/StartWin/Setting");
            // Each option is switched through its Off button. With Sound and BGM off, every
            // AudioSource on AudioManager and the main camera's source are muted, and the Sound On
            // button is dimmed to an alpha of 0.01.
            foreach (string option in new[] { "Sound", "BGM", "Shadow" }) play.Tap(Option + option + "/Off");
            Assert.All(Play.Object("AudioManager").GetComponents<AudioSource>(), s => Assert.True(s.mute));
            Assert.True(Camera.main.GetComponent<AudioSource>().mute);
            Assert.Equal(0.01f, Play.Sprite(Option + "Sound/On").alpha);
            // After the window closes by its background, the values read through Saved show all
            // three options off.
            play.Tap(Option + "Bg");
            Data.UserInfo saved = Saved(play).UsersInfo;
            Assert.False(saved.Sound || saved.BGM || saved.Shadow);
            play.Tap("MainUI/Main/StartWin/Setting");
            // Switching Sound and BGM back on unmutes the same sources, while Shadow stays off for
            // the check at the end.
            play.Tap(Option + "Sound/On");
            play.Tap(Option + "BGM/On");
            Assert.All(Play.Object("AudioManager").GetComponents<AudioSource>(), s => Assert.False(s.mute));
            Assert.False(Camera.main.GetComponent<AudioSource>().mute);

            // Picking Chinese asks to restart. After Yes the game loads again, so ToMenu runs it
            // to the menu a second time.
            play.Do("pick " + Option + "Language/Option Chinese");
            Assert.Equal("The game restarts to change the language. Continue?", Play.Text(Prompt));
            play.Tap(Yes);
            play.ToMenu();
            // The chosen language and the Sound switch read back after the reload, the task prompt
            // text is now in Chinese, and the language list shows Chinese.
            Assert.Equal((int)Internation.Language.Chinese, Saved(play).UsersInfo.Language);
            Assert.True(Saved(play).UsersInfo.Sound);
            Assert.Equal("每日任务于每天2:00更新。", Play.Text("MainUI/Main/TaskWin/Prompt/Desc"));
            Assert.Equal("Chinese", Play.Object(Option + "Language/Option").GetComponent<UIPopupList>().value);
            // With Shadow still off, loading the Game scene leaves the Sun light casting no
            // shadows.
            play.Do("load Game");
            Assert.Equal(LightShadows.None, Play.Object("Sun").GetComponent<Light>().shadows);
        }
    }

    [Fact]
    public void ProgressSurvivesANewStartTheBackKeySavesAndQuitsAndResetStartsANewPlayer()
    {
        Play play = new Play(22).ToMenu();
        play.Do("send MainUI AddMoney");
        // Progress is made through the managers directly. From 20000, Coyote costs 3000 and the
        // task 33 award adds 500, so the 16950 read after the restart means the upgrade and item 7
        // took 550 together.
        MotorManager.BuyMotor(3);
        MotorManager.UpgradeMotor(3, 2);
        ItemManager.BuyItem(7);
        TaskManager.AcceptAward(TaskManager.Tasks, 33);
        int[] days = TaskManager.TasksDay.Select(t => t.ID).ToArray();
        // The pause command runs before the restart, and all the progress must read back after it.
        play.Do("pause");
        using (play = Restart(play, 23))
        {
            Assert.Equal("16950", Play.Text(GoldLabel));
            Assert.Equal(MotorData.MotorState.Own, MotorManager.GetMotor(3).State);
            Assert.Equal("0-1-0-0", MotorManager.GetMotor(3).GetLvStr());
            Assert.Equal(1, ItemManager.GetItem(7).count);
            Assert.Contains(TaskManager.Tasks, t => t.ID == 34 && t.count == 1);
            // The daily task list must come back with the same IDs in the same order.
            Assert.Equal(days, TaskManager.TasksDay.Select(t => t.ID));

            Data.UsersInfo.Gold = 5;
            // The gold was changed in memory only, so the stored value of 5 after the quit prompt
            // shows that quitting through Escape saves.
            play.Do("key Escape");
            Assert.Equal("Quit the game?", Play.Text(Prompt));
            play.Tap(Yes);
            Assert.True(Engine.QuitRequested);
            Assert.Equal(5, Saved(play).UsersInfo.Gold);

            // ClearData asks first. After Yes the game restarts, so ToMenu runs it to the menu
            // again, and the gold, the bike and the item are back to a new player's values.
            play.Do("send MainUI ClearData");
            Assert.Equal("All progress will be erased and the game restarted. Continue?", Play.Text(Prompt));
            play.Tap(Yes);
            play.ToMenu();
            Assert.Equal("0", Play.Text(GoldLabel));
            Assert.Equal(MotorData.MotorState.UnLock, MotorManager.GetMotor(3).State);
            Assert.Equal(0, ItemManager.GetItem(7).count);
        }
    }

    [Fact]
    public void DraggingTurnsTheBikeLettingGoSpinsItOnAndATapInTheShopOpensItsAttributes()
    {
        using (Play play = new Play(30).ToMenu())
        {
            // The shop's bike display is turned by drags, and its angle is read from the model
            // that ShowCamera targets.
            play.Tap("MainUI/Main/StartWin/Start");
            Transform bike = ShowCamera.Target;
            float y = bike.eulerAngles.y;
            // A drag of 20 turns the bike by -20 degrees at once. Holding it for a second keeps
            // that angle, so the spin starts only on release.
            play.Do("drag " + Bike + "Display 20 0");
            Assert.Equal(Mathf.Repeat(y - 20, 360), bike.eulerAngles.y, 2);
            play.Run(1);
            Assert.Equal(Mathf.Repeat(y - 20, 360), bike.eulerAngles.y, 2);
            // After release the bike spins on in the same direction. One second later it is 80 to
            // 110 degrees past the dragged angle, and a second after that it rests 105 to 115
            // degrees below the start.
            play.Do("dragend " + Bike + "Display");
            play.Run(1);
            Assert.InRange(Mathf.DeltaAngle(y - 20, bike.eulerAngles.y), -110, -80);
            play.Run(1);
            Assert.InRange(Mathf.DeltaAngle(y - 120, bike.eulerAngles.y), 5, 15);
            y = bike.eulerAngles.y;
            // A 40 drag released at once spins farther than the 20 drag did, ending 230 to 240
            // degrees below where it started.
            play.Do("drag " + Bike + "Display 40 0");
            play.Do("dragend " + Bike + "Display");
            play.Run(0.3f);
            Assert.InRange(Mathf.DeltaAngle(y - 40, bike.eulerAngles.y), -120, -60);
            play.Run(0.7f);
            Assert.InRange(Mathf.DeltaAngle(y - 240, bike.eulerAngles.y), 0, 10);
            // A tap without a drag opens the attribute window in the MotorAtt layout.
            play.Tap(Bike + "Display");
            Assert.Equal("MotorAtt", UIControl.UIC.Layout);
            Assert.True(Play.Shown("MainUI/Main/MotorWin/AttWin"));
        }
    }
}
