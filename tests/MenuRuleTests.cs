/*
 * Checks the menu's rules by calling MotorManager, TaskManager, ItemManager, Timer and the save
 * code directly, on a seeded Play opened in the menu. Each test reads the results back both from
 * the managers and from Data's records, which those calls update as they go. Two tests change the
 * state or the save file, then start again on the same save folder through MenuPlay.Restart. The
 * save file is read back through MenuPlay.Saved. Prices, task IDs and counts in the asserts are
 * the values the game's data yields for these seeds.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuPlay;

/// <summary>
/// Checks the gates that MotorManager applies on ownership, levels and gold, and how
/// Data.MotorsInfo follows each successful purchase.
/// </summary>
public class MenuMotorRuleTests
{
    [Fact]
    public void BuyUpgradeAndEvolveRefuseLockedMaxedAndUnaffordableBikes()
    {
        using (Play play = new Play(40).ToMenu())
        {
            // Bikes 9, 5 and 1 get null rather than a BuyResult; only bike 3 reaches the gold
            // check.
            Assert.Null(MotorManager.BuyMotor(9));
            Assert.Null(MotorManager.BuyMotor(5));
            Assert.Null(MotorManager.BuyMotor(1));
            // With 2999 gold the buy of bike 3 is refused with a message and the state stays
            // UnLock. With exactly 3000 it succeeds and gold ends at 0, so the price is 3000.
            Data.UsersInfo.Gold = 2999;
            BuyResult poor = MotorManager.BuyMotor(3);
            Assert.False(poor.isBuy);
            Assert.Equal("Not enough gold!", poor.message);
            Assert.Equal(MotorData.MotorState.UnLock, MotorManager.GetMotor(3).State);
            Data.UsersInfo.Gold = 3000;
            Assert.True(MotorManager.BuyMotor(3).isBuy);
            Assert.Equal(0, Data.UsersInfo.Gold);
            // States follows IDs by index, and the IDs read 2, 3, 5, 7, 9, 11 after the evolution
            // below, so index 1 is bike 3.
            Assert.Equal((int)MotorData.MotorState.Own, Data.MotorsInfo.States[1]);

            MotorData sparrow = MotorManager.GetMotor(1);
            // At 0 gold the third attribute's upgrade is refused, which returns a result rather
            // than null.
            Assert.False(MotorManager.UpgradeMotor(1, 3).isBuy);
            // With levels 5-5-4, attributes 1 and 2 give null and cost nothing. The third costs
            // exactly 500, turns the save string into 5-5-5-0 and counts once for task 29.
            sparrow.SetLvStr("5-5-4");
            Data.UsersInfo.Gold = 500;
            Assert.Null(MotorManager.UpgradeMotor(1, 1));
            Assert.Null(MotorManager.UpgradeMotor(1, 2));
            Assert.Equal(500, Data.UsersInfo.Gold);
            Assert.False(MotorManager.CanEvolve(sparrow));
            Assert.True(MotorManager.UpgradeMotor(1, 3).isBuy);
            Assert.Equal(0, Data.UsersInfo.Gold);
            Assert.Equal("5-5-5-0", Data.MotorsInfo.Lvs[0]);
            Assert.Equal(1, TaskManager.Tasks.Single(t => t.ID == 29).count);

            // Evolution becomes possible only once all three levels are 5. At 0 gold it is refused
            // and bike 1 stays first. At 5000 gold it spends all 5000, puts ID 2 in place of 1,
            // selects bike 2 and finishes task 31.
            Assert.True(MotorManager.CanEvolve(sparrow));
            Assert.False(MotorManager.EvolutionMotor(sparrow).isBuy);
            Assert.Equal(1, MotorManager.Motors[0].ID);
            Data.UsersInfo.Gold = 5000;
            Assert.True(MotorManager.EvolutionMotor(sparrow).isBuy);
            Assert.Equal(new[] { 2, 3, 5, 7, 9, 11 }, Data.MotorsInfo.IDs);
            Assert.Equal(2, Data.MotorsInfo.ID);
            Assert.Equal(0, Data.UsersInfo.Gold);
            Assert.True(TaskManager.Tasks.Single(t => t.ID == 31).isFinish);
        }
    }

    [Fact]
    public void SteppingTheLineupSkipsUnownedBikesAndWrapsAtBothEnds()
    {
        using (Play play = new Play(41).ToMenu())
        {
            MotorManager.GetMotor(7).State = MotorData.MotorState.Own;
            // With bike 7 made owned, owned-only steps go to 7, then forward past 9 and 11 to wrap
            // to 1, then back from 1 to 7, skipping the unowned bikes in between.
            int[] own = { 7, 1, 7 };
            int[] steps = { 1, 1, -1 };
            for (int i = 0; i < 3; i++)
            {
                MotorManager.ChangeMotorIndex(steps[i], true);
                Assert.Equal(own[i], Data.MotorsInfo.ID);
            }
            // Without the owned filter the step goes to the next bike in the 1, 3, 5, 7, 9, 11
            // order: 7 to 9, 11 forward to 1, and 1 back to 11.
            MotorManager.ChangeMotorIndex(1, false);
            Assert.Equal(9, Data.MotorsInfo.ID);
            Data.MotorsInfo.ID = 11;
            MotorManager.ChangeMotorIndex(1, false);
            Assert.Equal(1, Data.MotorsInfo.ID);
            MotorManager.ChangeMotorIndex(-1, false);
            Assert.Equal(11, Data.MotorsInfo.ID);
        }
    }

    [Fact]
    public void ANewStartSavedOnAnUnownedBikeOpensTheShopOnTheFirstOwnedOne()
    {
        Play play = new Play(49).ToMenu();
        // The money sent to MainUI pays for bike 3. The selection is then set to bike 5, which was
        // not bought, and pause comes before Restart, as in the save test below, which reads
        // Data.xml after a pause.
        play.Do("send MainUI AddMoney");
        MotorManager.BuyMotor(3);
        Data.MotorsInfo.ID = 5;
        play.Do("pause");
        using (play = Restart(play))
        {
            // Start with an unowned bike selected opens the Shop layout on Sparrow, bike 1,
            // instead of starting a run.
            play.Tap("MainUI/Main/StartWin/Start");
            Assert.Equal("Shop", UIControl.UIC.Layout);
            Assert.Equal("Sparrow", Title());
        }
    }
}

public class MenuTaskRuleTests
{
    /// <summary>
    /// Finds a task in the current Tasks list by ID; Single throws if the ID is missing or appears
    /// twice.
    /// </summary>
    static Task Achievement(int id)
    {
        return TaskManager.Tasks.Single(t => t.ID == id);
    }

    [Fact]
    public void OnceTasksCountOneEventTotalTasksAddAndResetsClearOnlyOnceProgress()
    {
        using (Play play = new Play(42).ToMenu())
        {
            // Two 3000 scores leave task 7 at 3000 and unfinished, not 6000. Later, a 6000 score
            // followed by a 10 leaves it at 6000, so lower results do not reduce it.
            TaskManager.Notify(new GameScore(3000));
            TaskManager.Notify(new GameScore(3000));
            Assert.Equal(3000, Achievement(7).count);
            Assert.False(Achievement(7).isFinish);
            // Mileage adds up: two 6000 events finish task 4 and bring the first bike task to
            // 12000.
            TaskManager.Notify(new Mileage(6000));
            TaskManager.Notify(new Mileage(6000));
            Assert.True(Achievement(4).isFinish);
            Assert.Equal(12000, TaskManager.TasksMotor[0].count);
            // After this stage 2 arrival, ResetTasks sets task 10 to 0 but keeps 6000 on task 7
            // and 12000 on task 4.
            TaskManager.Notify(new ArriveStation(2));
            TaskManager.Notify(new GameScore(6000));
            TaskManager.Notify(new GameScore(10));
            Assert.Equal(6000, Achievement(7).count);
            TaskManager.ResetTasks();
            Assert.Equal(0, Achievement(10).count);
            Assert.Equal(6000, Achievement(7).count);
            Assert.Equal(12000, Achievement(4).count);
        }
    }

    [Fact]
    public void ClaimingPaysOnceAndTheChainCarriesProgressExceptRacingAndOnce()
    {
        using (Play play = new Play(43).ToMenu())
        {
            // Task 1 is finished by hand. Task 4 can't be claimed, tasks 1 to 3 each claim once
            // and a second claim of 3 fails, and the rewards total 700 gold and 3 ReserveFuel.
            Achievement(1).count = 50;
            Achievement(1).isFinish = true;
            Assert.False(TaskManager.AcceptAward(TaskManager.Tasks, 4));
            for (int id = 1; id <= 3; id++)
            {
                Assert.True(TaskManager.AcceptAward(TaskManager.Tasks, id));
            }
            Assert.False(TaskManager.AcceptAward(TaskManager.Tasks, 3));
            Assert.Equal(700, Data.UsersInfo.Gold);
            Assert.Equal(3, ItemManager.GetItem("ReserveFuel").count);
            Assert.True(Achievement(3).isReceive);

            // After claiming 4, 7 and 19, the next links differ: mileage task 5 starts at the
            // carried 12000, while 8 after the score task and 20 after the racing task start at 0.
            TaskManager.Notify(new Mileage(12000));
            TaskManager.Notify(new GameScore(6000));
            TaskManager.Notify(new Racing(50f, 6f));
            foreach (int id in new[] { 4, 7, 19 }) TaskManager.AcceptAward(TaskManager.Tasks, id);
            Assert.Equal(12000, Achievement(5).count);
            Assert.Equal(0, Achievement(8).count);
            Assert.Equal(0, Achievement(20).count);

            // A claimed daily task stays the same object in its slot; claiming does not draw a
            // replacement.
            Task day = TaskManager.TasksDay[2];
            day.count = day.total;
            day.isFinish = true;
            Assert.True(TaskManager.AcceptAward(TaskManager.TasksDay, day.ID));
            Assert.Same(day, TaskManager.TasksDay[2]);
        }
    }

    [Fact]
    public void RefreshingKeepsReceivedAndFinishedTasksAndDrawsOtherTypes()
    {
        using (Play play = new Play(44).ToMenu())
        {
            // days is the TasksDay array itself, and FreshTask writes its draws into the array it
            // is given.
            Task[] days = TaskManager.TasksDay;
            Assert.Equal(6, days.Select(t => t.taskType).Distinct().Count());
            Task received = days[0], finished = days[1];
            received.isFinish = received.isReceive = true;
            finished.isFinish = true;
            // Tasks that an earlier day finished and received keep those marks in the config list.
            foreach (Task old in TaskManager.TasksDayAll.Except(days)) old.isFinish = old.isReceive = true;
            // Ten full refreshes keep the received and finished tasks in slots 0 and 1 and fill
            // the other four with tasks that have no progress. The six types stay distinct, and
            // Data.TaskDayInfo.IDs matches the list each time.
            for (int i = 0; i < 10; i++)
            {
                TaskManager.FreshTask(Data.TaskDayInfo, TaskManager.TasksDayAll, days);
                Assert.Same(received, days[0]);
                Assert.Same(finished, days[1]);
                Assert.Equal(6, days.Select(t => t.taskType).Distinct().Count());
                Assert.All(days.Skip(2), t => Assert.True(t.count == 0 && !t.isFinish && !t.isReceive));
                Assert.Equal(days.Select(t => t.ID), Data.TaskDayInfo.IDs);
            }

            TaskType[] kept = days.Skip(1).Select(t => t.taskType).ToArray();
            foreach (Task old in TaskManager.TasksDayAll.Except(days)) old.isFinish = old.isReceive = true;
            // Twenty refreshes of slot 0 alone, each after giving it progress, must return the
            // task now in slot 0. Its type must differ from the old one and from the other five
            // slots, and it must have no progress.
            for (int i = 0; i < 20; i++)
            {
                TaskType old = days[0].taskType;
                days[0].count = 1;
                Task task = TaskManager.FreshTask(Data.TaskDayInfo, TaskManager.TasksDayAll, days, days[0]);
                Assert.Same(task, days[0]);
                Assert.DoesNotContain(task.taskType, kept.Append(old));
                Assert.True(task.count == 0 && !task.isFinish && !task.isReceive);
            }
        }
    }

    [Fact]
    public void TaskClassesMatchTheirOwnKindAndFinishByTheirRule()
    {
        using (Play play = new Play(45).ToMenu())
        {
            Func<int, Task> all = id => TaskManager.TasksAll.Single(t => t.ID == id);
            // Task 15 matches ComboTime only when the flag is true, and task 13 only when it is
            // false. Task 15 does not finish on 6 or 4 and shows the latest value, 4, then
            // finishes on 12. Task 13 does not finish on 12 alone but does after a further 8.
            Task single = all(15), combos = all(13);
            Assert.True(single.equal(new ComboTime(4, true)));
            Assert.False(single.equal(new ComboTime(4, false)));
            Assert.False(combos.equal(new ComboTime(4, true)));
            Assert.False(single.finish(new ComboTime(6, true)));
            Assert.False(single.finish(new ComboTime(4, true)));
            Assert.Equal(4, single.count);
            Assert.True(single.finish(new ComboTime(12, true)));
            Assert.False(combos.finish(new ComboTime(12, false)));
            Assert.True(combos.finish(new ComboTime(8, false)));

            // Each class-bound task matches only its own class: 31 evolving to S, 33 a class C
            // count, 35 class A but not B.
            Assert.True(all(31).equal(new EvolutionMotor(MotorClass.S)));
            Assert.True(all(33).equal(new MotorCount(MotorClass.C)));
            Assert.True(all(35).equal(new MotorCount(MotorClass.A)));
            Assert.False(all(35).equal(new MotorCount(MotorClass.B)));

            Task racing = all(19);
            // Racing(41, 5) matches task 19, while (40, 60) and (60, 4) do not.
            Assert.True(racing.equal(new Racing(41f, 5f)));
            Assert.False(racing.equal(new Racing(40f, 60f)));
            Assert.False(racing.equal(new Racing(60f, 4f)));

            Task pickMagnet = all(26), useFuel = all(28);
            Assert.True(pickMagnet.equal(new ItemCollect(ItemManager.GetItem("Magnet"))));
            Assert.False(pickMagnet.equal(new ItemCollect(ItemManager.GetItem("Bumper"))));
            Assert.True(useFuel.equal(new ItemCollect(ItemManager.GetItem("ReserveFuel"))));
            // An ItemCollect built with the extra 2 argument and typed ItemCollect does not match
            // the magnet task. An Inductor event defaults to Used mode.
            Assert.False(pickMagnet.equal(new ItemCollect(2, ItemManager.GetItem("Magnet")) { taskType = TaskType.ItemCollect }));
            Assert.Equal(ItemCollect.Mode.Used, new ItemCollect(ItemManager.GetItem("Inductor")).mode);
        }
    }
}

public class MenuItemDataRuleTests
{
    [Fact]
    public void AutoItemsAreUsedOncePerRaceAndFreeItemsLeaveTheCount()
    {
        using (Play play = new Play(46).ToMenu())
        {
            play.Do("send MainUI AddMoney");
            // The expected 18400 is 20000 less the prices 200, 400, 500 and 500 of items 6 to 9.
            foreach (int id in new[] { 6, 7, 8, 9 }) Assert.True(ItemManager.BuyItem(id));
            Assert.Equal(20000 - 200 - 400 - 500 - 500, Data.UsersInfo.Gold);
            // Loading Game and running 0.1 seconds uses the bought items: items 7, 8 and 9 drop to
            // 0 and item 6 stays at 1. Their flags turn on, ComboDistance becomes 15 and both
            // coefficients become 25.
            play.Do("load Game");
            play.Run(0.1f);
            Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { 6, 7, 8, 9 }.Select(id => ItemManager.GetItem(id).count));
            Assert.True(ItemManager.ReserveFuel && ItemManager.Inductor && ItemManager.GoldAddition && ItemManager.ScoreAddition);
            Assert.Equal(15, ComboTrigger.ComboDistance);
            Assert.Equal(25, ItemManager.GoldCoeff);
            Assert.Equal(25, ItemManager.ScoreCoeff);

            // Free use leaves the stored counts as they were, ReserveFuel at 1 and Propeller at 0,
            // yet still puts a PropellerState on the player.
            ItemManager.UseFreeItem("ReserveFuel");
            ItemManager.UseFreeItem("Propeller");
            Assert.Equal(1, ItemManager.GetItem("ReserveFuel").count);
            Assert.Equal(0, ItemManager.GetItem("Propeller").count);
            Assert.NotNull(MotorControl.Self.player.GetComponent<PropellerState>());

            // A second race with nothing bought turns the flags off, ComboDistance returns to 10
            // and both coefficients to 0, so the items act only for the race that used them.
            play.Do("load Game");
            play.Run(0.1f);
            Assert.False(ItemManager.Inductor || ItemManager.GoldAddition || ItemManager.ScoreAddition);
            Assert.Equal(10, ComboTrigger.ComboDistance);
            Assert.Equal(0, ItemManager.GoldCoeff + ItemManager.ScoreCoeff);
        }
    }

    [Fact]
    public void ASaveWithFewerBikesAndTasksGetsTheNewOnesAndKeepsItsProgress()
    {
        Play play = new Play(47).ToMenu();
        Data.SaveData();
        // The real save is read back and cut down to two bikes, two tasks, one bike task and one
        // item, each with progress the restart must keep, then written out again.
        Data.Records old = Saved(play);
        old.UsersInfo.Gold = 1234;
        old.MotorsInfo = new Data.MotorInfo { ID = 2, IDs = new[] { 2, 3 }, States = new[] { 3, 3 }, Lvs = new[] { "1-2-3-0", "0-0-4-0" } };
        old.TasksInfo = new Data.TaskInfo { IDs = new[] { 2, 5 }, Counts = new[] { 7, 20000 }, Recs = new[] { false, false } };
        old.TaskMotorInfo = new Data.TaskInfo { IDs = new[] { 201 }, Counts = new[] { 900 }, Recs = new[] { false } };
        old.ItemsInfo = new Data.ItemInfo { IDs = new[] { 6 }, Counts = new[] { 4 } };
        Persistence.WriteDataFile(old);
        using (play = Restart(play))
        {
            // After the restart the lists are filled to the full set. There are six bikes, with
            // bike 2's levels and bike 3's owned state kept. The 16 tasks start with the saved 2
            // and 5 and their counts, then the new task 7 at 0. The bike task holding 900 is bike
            // 5's Task, and item 6 still counts 4.
            Assert.Equal(1234, Data.UsersInfo.Gold);
            Assert.Equal(new[] { 2, 3, 5, 7, 9, 11 }, MotorManager.Motors.Select(m => m.ID));
            Assert.Equal("1-2-3-0", MotorManager.GetMotor(2).GetLvStr());
            Assert.Equal(MotorData.MotorState.Own, MotorManager.GetMotor(3).State);
            Assert.Equal(16, TaskManager.Tasks.Length);
            Assert.Equal(new[] { 2, 5, 7 }, TaskManager.Tasks.Take(3).Select(t => t.ID));
            Assert.Equal(new[] { 7, 20000, 0 }, TaskManager.Tasks.Take(3).Select(t => t.count));
            Assert.Equal(new[] { 900, 0, 0 }, TaskManager.TasksMotor.Select(t => t.count));
            Assert.Same(TaskManager.TasksMotor[0], MotorManager.GetMotor(5).Task);
            Assert.Equal(4, ItemManager.GetItem(6).count);
            // Pausing writes the save again, now with all six bikes and ten items.
            play.Do("pause");
            Data.Records saved = Saved(play);
            Assert.Equal(6, saved.MotorsInfo.IDs.Length);
            Assert.Equal(10, saved.ItemsInfo.IDs.Length);
        }
    }

    [Fact]
    public void TimerGivesTheNextDayAndRemainingTimeTexts()
    {
        using (Play play = new Play(48).ToMenu())
        {
            DateTime now = DateTime.Now;
            // Numbers the weekdays 1 for Monday to 7 for Sunday, the numbering GetTimeSpan takes.
            int today = now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
            // Asking for today's weekday at 02:00 gives that time one week ahead, not today,
            // whatever the current hour.
            DateTime week = new DateTime(Timer.GetTimeSpan(today, 2, 0, 0));
            Assert.Equal(now.Date.AddDays(7).AddHours(2), week);
            // The next weekday number, wrapping 7 to 1.
            int tomorrow = today % 7 + 1;
            Assert.Equal(now.Date.AddDays(1).AddHours(2), new DateTime(Timer.GetTimeSpan(tomorrow, 2, 0, 0)));
            Assert.Equal(now.Date.AddDays(1).AddHours(2), new DateTime(Timer.GetTimeSpan(Timer.Tomorrow, 2, 0, 0)));
            // The daily key holds tomorrow at 02:00, in ticks.
            Assert.Equal(now.Date.AddDays(1).AddHours(2).Ticks, long.Parse(Data.TaskDayInfo.Key));

            // Both take seconds: 125 is 2 × 60 + 5, giving 02:05, and 3725 is 3600 + 2 × 60 + 5,
            // giving 01:02:05.
            Assert.Equal("00:09", Timer.RemainMinute(9));
            Assert.Equal("02:05", Timer.RemainMinute(125));
            Assert.Equal("01:02:05", Timer.RemainHour(3725));
            Assert.Equal("10:00:00", Timer.RemainHour(36000));
            // The difference ignores direction: 90 seconds ahead and 90 seconds behind both read
            // 01:30.
            Assert.Equal("01:30", Timer.TimeDifferenceText(Timer.Now + TimeSpan.FromSeconds(90)));
            Assert.Equal("01:30", Timer.TimeDifferenceText(Timer.Now - TimeSpan.FromSeconds(90)));
            TimeSpan left = Timer.Tomorrow - Timer.Now;
            // With no argument the text counts down to Timer.Tomorrow, formatted as HH:mm:ss after
            // a fixed Chinese prefix.
            Assert.Equal("剩余时间: " + new DateTime(left.Ticks).ToString("HH:mm:ss"), Timer.TimeDifferenceText());
        }
    }
}
