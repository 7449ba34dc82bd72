/*
 * Each test opens a seeded Play in the menu and drives it by tapping UI paths, then checks labels,
 * visibility and the static managers to see what a refused or declined action left unchanged. The
 * tests use the path constants and Tap from MenuPlay. Tap asserts that the click found its target
 * and then runs 0.7 seconds. Each Play is disposed when its using block ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuPlay;

/// <summary>The menu screens' refusals and their other branches.</summary>
public class MenuBranchTests
{
    [Fact]
    public void TooLittleGoldSaysSoAndNoChangesNothing()
    {
        using (Play play = new Play(5).ToMenu())
        {
            play.Tap("MainUI/Main/StartWin/Motor");
            // The refused buy must leave bike 3 UnLock, not owned, and the gold prompt must close
            // on Ok before Back can be tapped.
            play.Tap(Bike + "BtnNext");
            play.Tap(Bike + "BuyMotor");
            Assert.Equal("Not enough gold!", Play.Text(Prompt));
            Assert.Equal(MotorData.MotorState.UnLock, MotorManager.GetMotor(3).State);
            play.Tap("MainUI/Main/Prompt/Ok");
            Assert.False(Play.Shown("MainUI/Main/Prompt"));
            play.Tap(Back);

            play.Tap("MainUI/Main/StartWin/Start");
            play.Tap(ShopRow + "Btn");
            Assert.Equal("Not enough gold!", Play.Text(Prompt));
            // A shop row count of 0 shows that the refused purchase added nothing.
            Assert.Equal("0", Play.Text(ShopRow + "Count/Num"));
            play.Tap("MainUI/Main/Prompt/Ok");
            play.Tap(Back);

            play.Tap("MainUI/Main/StartWin/Task");
            string task = Play.Text(DayRow + "Desc");
            play.Tap(DayRow + "Btn");
            Assert.Equal("Not enough gold!", Play.Text(Prompt));
            // Gold is set directly so the second change tap passes the gold check and opens the
            // confirm prompt. Answering No must keep the same task description in the first daily
            // row.
            Data.UsersInfo.Gold = 100;
            play.Tap(DayRow + "Btn");
            play.Tap("MainUI/Main/Prompt/No");
            Assert.Equal(task, Play.Text(DayRow + "Desc"));

            // Escape in the menu asks to quit. No must leave Engine.QuitRequested false, and gold
            // must still be the 100 set above.
            play.Do("key Escape");
            Assert.Equal("Quit the game?", Play.Text(Prompt));
            play.Tap("MainUI/Main/Prompt/No");
            Assert.False(Engine.QuitRequested);
            Assert.Equal(100, Data.UsersInfo.Gold);
        }
    }

    [Fact]
    public void ALockedBikeShowsItsTaskUntilItIsDoneAndThenCanBeBought()
    {
        using (Play play = new Play(31).ToMenu())
        {
            const string Lock = "MainUI/Main/MotorWin/AttWin/Lock/Task/";
            play.Tap("MainUI/Main/StartWin/Motor");
            // Two steps back from the starting bike reach Thunder, a locked bike whose lock task
            // shows progress 0/5 and hides the buy, tryout and start buttons.
            play.Tap(Bike + "BtnPrevious");
            play.Tap(Bike + "BtnPrevious");
            Assert.Equal("Thunder", Title());
            Assert.Equal("0/5", Play.Text(Lock + "Bar/Num"));
            Assert.Equal("Reach stage 5 in one run", Play.Text(Lock + "Desc"));
            Assert.False(Play.Shown(Bike + "BuyMotor") || Play.Shown(Bike + "Tryout") || Play.Shown(Bike + "Start"));
            // The stage 5 arrival completes the lock task through TaskManager alone. Stepping away
            // and back makes the screen show the change: the lock panel hides and the buy button
            // shows a price of 12000.
            TaskManager.Notify(new ArriveStation(5));
            play.Tap(Bike + "BtnNext");
            play.Tap(Bike + "BtnPrevious");
            Assert.False(Play.Shown("MainUI/Main/MotorWin/AttWin/Lock"));
            Assert.True(Play.Shown(Bike + "BuyMotor"));
            Assert.Equal("12000", Play.Text(Bike + "BuyMotor/Button/Gold"));
        }
    }

    [Fact]
    public void TheResetTimePassingInTheMenuRefillsTheDailyList()
    {
        using (Play play = new Play(13).ToMenu())
        {
            play.Tap("MainUI/Main/StartWin/Task");
            Task old = TaskManager.TasksDay[0];
            string[] before = TaskManager.TasksDay.Select(t => t.description).ToArray();
            old.isFinish = true;
            Assert.True(TaskManager.AcceptAward(TaskManager.TasksDay, old.ID));
            // The day key is set one tick before now and Timer.Minute is set to -1, so the reset
            // time has already passed. Running 1.1 seconds lets the menu refill the list, after
            // which the key lies in the future and no task is still received.
            Data.TaskDayInfo.Key = (Timer.Now.Ticks - 1).ToString();
            Timer.Minute = -1;
            play.Run(1.1f);
            Assert.True(long.Parse(Data.TaskDayInfo.Key) > Timer.Now.Ticks);
            Assert.All(TaskManager.TasksDay, t => Assert.False(t.isReceive));
            Assert.NotEqual(before, TaskManager.TasksDay.Select(t => t.description));
            Transform rows = Play.Object("MainUI/Main/TaskWin/Items/Day").transform;
            // Each of the six daily rows must show the change button again and the new
            // description, in the same order as TasksDay.
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal("Btn_Change", rows.GetChild(i).Find("Btn").GetComponent<UISprite>().spriteName);
                Assert.Equal(TaskManager.TasksDay[i].description, rows.GetChild(i).Find("Desc").GetComponent<UILabel>().text);
            }
        }
    }

    [Fact]
    public void TheSameLanguageOrANoKeepsTheLanguage()
    {
        using (Play play = new Play(32).ToMenu())
        {
            play.Tap("MainUI/Main/StartWin/Setting");
            // Picking English, the language already in use, shows no prompt. Picking Chinese opens
            // one, and No must keep the Menu scene, the stored English setting and the English
            // texts.
            play.Do("pick " + Option + "Language/Option English");
            Assert.False(Play.Shown("MainUI/Main/Prompt"));
            play.Do("pick " + Option + "Language/Option Chinese");
            play.Tap("MainUI/Main/Prompt/No");
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Equal((int)Internation.Language.English, Data.UsersInfo.Language);
            Assert.Equal("Not enough gold!", Internation.GetProperty("MoneyNotEnough"));
        }
    }
}
