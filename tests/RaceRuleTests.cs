/*
 * Checks race rules by starting real races through Race.Start and driving them with typed keys,
 * taps and tilts. Race helpers place pooled road objects ahead of the bike or move the bike along
 * the road. Assertions read the bike, its GameStat and Player, RoadManager, the HUD and the stored
 * data. The tests show what their key shortcuts do: T empties the fuel, Alpha6 refuels, R starts a
 * tumble, Alpha1 makes the bike invincible and Alpha2 gives the magnet. Each test disposes its
 * Play at the end.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the race's jobs rest on: payout, speed hold, level bounds, the bike's
/// speed, fuel, NO2, brake and tumble, and the triggers' scores.</summary>
public class RaceRuleTests
{
    const string Main = "MainUI/Main/";

    /// <summary>
    /// Returns the first non-null task of that type in TaskManager.Tasks, or null when none
    /// matches.
    /// </summary>
    static Task TaskOf(TaskType type)
    {
        foreach (Task task in TaskManager.Tasks) if (task != null && task.taskType == type) return task;
        return null;
    }

    /// <summary>Fuel out with T, then the stop and the board's count-up.</summary>
    static void End(Play play)
    {
        // T empties the fuel. Nine seconds cover the stop and the score count-up, after which the
        // board must show the bike's final score.
        play.Do("key T");
        play.Run(9);
        Assert.Equal(Race.Bike.Stat.Score.ToString(), Play.Text(Main + "ScoreBoard/Board/Score"));
    }

    [Fact]
    public void PayoutAddsTheGoldAndScoreAdditionsOnlyOutsideATryout()
    {
        // The setup runs in the menu before the start, so both additions are in stock for the
        // first race. They show as the first two state icons, and the gold addition's stock is
        // used up at the start.
        using (Play play = Race.Start(14, () =>
        {
            ItemManager.GetItem("GoldAddition").count = 1;
            ItemManager.GetItem("ScoreAddition").count = 1;
        }))
        {
            Assert.Equal("Up_GoldAddition", Play.Sprite(Main + "States/State1").spriteName);
            Assert.Equal("Up_ScoreAddition", Play.Sprite(Main + "States/State2").spriteName);
            Assert.Equal(0, ItemManager.GetItem("GoldAddition").count);
            // A big gold brick placed ten ahead is picked up within a second.
            Race.Put("GoldBrickBig", 0, 10);
            play.Run(1);
            End(play);
            // The score addition adds a quarter of the raw score with integer division: a raw 1003
            // becomes 1003 + 250 = 1253.
            int raw = Race.Bike.player.score;
            Assert.Equal(raw + raw / 4, Race.Bike.Stat.Score);
            // With no gold before the race, the 25 gold earned is all the player has, on the board
            // and in the data.
            Assert.Equal(25, Race.Bike.Stat.Gold);
            Assert.Equal("25", Play.Text(Main + "ScoreBoard/Board/Gold"));
            Assert.Equal(25, Data.UsersInfo.Gold);
            int best = Data.UsersInfo.HighScore;

            // A tryout of another bike from the board's Reset: no payout, no task moves, and a
            // score under the best leaves the best and shows game over.
            GameManager.TryoutID = 3;
            // Reset restarts the race with the tryout bike. The road is cleared once the new race
            // has begun, and the countdown runs out before the coin is placed.
            play.Do("click " + Main + "ScoreBoard/Reset");
            play.Run(0.1f);
            Race.Clear();
            play.Run(4.4f);
            Assert.Equal("Coyote", Race.Bike.motor.Data.Name);
            Race.Put("Gold", 0, 10);
            play.Run(0.5f);
            End(play);
            // The single coin counts 1 in the race but is not paid out, and the play-time task
            // stays at the count from the first race.
            Assert.Equal(1, Race.Bike.Stat.Gold);
            Assert.Equal(25, Data.UsersInfo.Gold);
            Assert.Equal(1, TaskOf(TaskType.PlayTime).count);
            Assert.Equal(best, Data.UsersInfo.HighScore);
            Assert.True(Play.Shown(Main + "ScoreBoard/Board/GameOver"));
            Assert.False(Play.Shown(Main + "ScoreBoard/Board/HighScoreIcon"));
            // Leaving through Exit sets the tryout ID back to 0.
            play.Do("click " + Main + "ScoreBoard/Exit");
            play.Run(0.5f);
            Assert.Equal(0, GameManager.TryoutID);
        }
    }

    [Fact]
    public void SpeedHoldCountsOnlyAtTheTaskSpeedAndKeepsOncePastItsTime()
    {
        using (Play play = Race.Start(20))
        {
            GameStat stat = Race.Bike.Stat;
            // The task speed is 41 and the limit is 5 seconds. Three seconds at 50 followed by a
            // drop to 40 resets the hold to 0, because the run stayed under 5 seconds.
            Assert.Equal(41f, stat.HighSpeed);
            Assert.Equal(5, stat.LimitTime);
            stat.DetectSpeed(50, 3);
            stat.DetectSpeed(40, 0.1f);
            Assert.Equal(0f, stat.KeepTime);
            // A speed of exactly 41 counts. Then 2 + 4 = 6 seconds at 41 and 45 pass the limit, so
            // the 6 is kept when the speed drops to 10.
            stat.DetectSpeed(41, 2);
            stat.DetectSpeed(45, 4);
            stat.DetectSpeed(10, 0.1f);
            Assert.Equal(6f, stat.KeepTime);
            // StatisticsGame turns that kept time into a finished Racing task.
            stat.StatisticsGame();
            Assert.True(TaskOf(TaskType.Racing).isFinish);
        }
    }

    [Fact]
    public void LevelBoundsAndTheSameNextLevelNeedsNoTunnel()
    {
        using (Play play = Race.Start(22))
        {
            RoadManager road = RoadManager.Self;
            // The race starts on the bridge level. The clicks on Score and on the hidden Bridge
            // scene button come before Q and the rides.
            Assert.Equal(LevelType.Bridge, road.LevelCurrent);
            play.Do("click " + Main + "Score");
            play.Do("click " + Main + "Buttons/HideButtons/Scene/Bridge");
            play.Do("key Q");
            // At 1200 the bike is on level 1, bounds 0 to 1500, and the progress is its position
            // over the 1500 length.
            Race.Ride(1200);
            play.Run(0.6f);
            Assert.Equal(1, RoadManager.Level);
            Assert.Equal("0-1500", road.GetLevelStr());
            Assert.Equal(Race.Z / 1500, road.GetLevelPrecent(), 4);

            // 2362.5 is the middle of level 2, which runs from 1500 to 3225 with a length of 1725.
            // Progress is measured from the level's start, and the Level scroll bar matches it to
            // two decimals.
            Race.Ride(2362.5f);
            play.Run(0.6f);
            Assert.Equal(2, RoadManager.Level);
            Assert.Equal((Race.Z - 1500) / 1725, road.GetLevelPrecent(), 4);
            Assert.Equal(road.GetLevelPrecent(), Play.Object(Main + "Level").GetComponent<UIScrollBar>().value, 2);
            Assert.Equal("2", Play.Text(Main + "Level/Num"));
            // The next level is again a bridge, so no tunnel piece is placed for the change.
            Assert.Equal(LevelType.Bridge, road.LevelCurrent);
            Assert.Empty(Race.Active("Tunnel1_1"));

            // A jump over a whole level lands in the level of the new place.
            Race.Ride(5300);
            play.Run(0.6f);
            // The ride from level 2 to 5300 skips level 3 and lands in level 4, bounds 5208 to
            // 7488.
            Assert.Equal(4, RoadManager.Level);
            Assert.Equal("5208-7488", road.GetLevelStr());
        }
    }

    [Fact]
    public void FuelNo2BrakeAndTumbleRules()
    {
        using (Play play = Race.Start(24))
        {
            MotorControl bike = Race.Bike;
            Motor motor = bike.motor;
            // Refuels cap at a full tank.
            play.Do("key Alpha6");
            // Two refuels in a row still leave runTime at maxTime.
            play.Do("key Alpha6");
            Assert.Equal(motor.maxTime, motor.runTime);

            // Boost burns 10 NO2 a second and falls back to running when the tank is empty.
            play.Do("press " + Main + "Buttons/Finger on");
            // With the finger held, the boost lasts past 9.5 seconds but is over by 10.5, with
            // less than 1 NO2 left and the NO2 icon hidden.
            play.Run(9.5f);
            Assert.Equal(Action.SpeedUp, bike.MainAction);
            play.Run(1);
            Assert.Equal(Action.Run, bike.MainAction);
            Assert.True(motor.NO2 < 1);
            Assert.False(Play.Shown(Main + "Buttons/NO2Switch/Icon"));
            play.Do("press " + Main + "Buttons/Finger off");

            // Out of fuel the bike brakes at a steady rate, with no pause or boost; fuel back, it rides on.
            play.Do("key T");
            play.Run(2.1f);
            Assert.Equal(Action.Brake, bike.MainAction);
            // One more second of braking leaves between 60 and 70 percent of the speed.
            float speed = bike.speed;
            play.Run(1);
            Assert.InRange(bike.speed, speed * 0.6f, speed * 0.7f);
            // Pause and the NO2 switch do nothing while out of fuel: the menu stays hidden and the
            // NO2 icon does not come on.
            play.Do("click " + Main + "Buttons/Pause");
            play.Do("click " + Main + "Buttons/NO2Switch");
            Assert.False(Play.Shown(Main + "Menu"));
            Assert.False(Play.Shown(Main + "Buttons/NO2Switch/Icon"));
            play.Do("key Alpha6");
            play.Run(0.1f);
            Assert.Equal(Action.Run, bike.MainAction);

            // Fuel running out in a tumble: the refuel goes back to the tumble, which then resets.
            play.Do("key R");
            // The fuel runs out during the tumble and the bike brakes. A refuel returns it to
            // Tumble, which ends in Run within three seconds.
            play.Do("key T");
            play.Run(2.5f);
            Assert.Equal(Action.Brake, bike.MainAction);
            play.Do("key Alpha6");
            play.Run(0.1f);
            Assert.Equal(Action.Tumble, bike.MainAction);
            play.Run(3);
            Assert.Equal(Action.Run, bike.MainAction);

            // No tumble while invincible: a bumper blows the car up instead.
            play.Do("key Alpha1");
            play.Do("key R");
            Assert.Equal(Action.Run, bike.MainAction);
            // A car placed three ahead in lane 1 hits the invincible bike and explodes, while the
            // bike keeps running.
            Vehicle car = Race.Car(1, 3);
            play.Run(1);
            Assert.Equal(Action.Explode, car.MainAction);
            Assert.Equal(Action.Run, bike.MainAction);
        }
    }

    [Fact]
    public void TriggerScoresAtLevelTwo()
    {
        using (Play play = Race.Start(4))
        {
            play.Do("key Q");
            // Q and a ride to 1600 put the race on level 2, which the scores below multiply by.
            // The road is cleared before the test places its own objects about a hundred ahead.
            Race.Ride(1600);
            play.Run(0.6f);
            Race.Clear();
            Assert.Equal(2, RoadManager.Level);
            Player player = Race.Bike.player;
            GameObject bike = Race.Bike.gameObject;
            GameObject station = Race.Put("Station", 0, 100);
            Vehicle car = Race.Car(0, 100);
            Vehicle other = Race.Car(2, 100);
            GameObject spring = Race.Put("SpringBoard", 4, 100);
            GameObject crossing = Race.Put("Village_2", 0, 150);
            play.Run(0.02f);

            int score = player.score;
            // Entering the station twice adds 5000 x 2 in all, and the HUD shows it as "+ 5000 x
            // 2".
            station.transform.Find("Station").GetComponent<StationTrigger>().Enter(bike);
            station.transform.Find("Station").GetComponent<StationTrigger>().Enter(bike);
            Assert.Equal(score + 5000 * 2, player.score);
            Assert.Contains("+ 5000 x 2", Race.Hud());

            // A combo pays 100 x level x combo, and its dash 100 x combo.
            score = player.score;
            // The first combo at level 2 pays 100 x 2 x 1 + 100 x 1 = 300. The second raises the
            // combo to 2 and pays 100 x 2 x 2 + 100 x 2 = 600, and the HUD shows the 400 combo
            // part.
            car.transform.Find("Area/Combo").GetComponent<ComboTrigger>().Exit(bike);
            Assert.Equal(score + 100 * 2 * 1 + 100 * 1, player.score);
            other.transform.Find("Area/Combo").GetComponent<ComboTrigger>().Exit(bike);
            Assert.Equal(score + 100 * 2 * 1 + 100 * 1 + 100 * 2 * 2 + 100 * 2, player.score);
            Assert.Contains("+ 400", Race.Hud());

            score = player.score;
            // An exploding car pays 100 x level, 200 here, and counts one ruin.
            car.ExplodeAction();
            Assert.Equal(score + 100 * 2, player.score);
            Assert.Equal(1, Race.Bike.Stat.RuinCount);

            // A jump and a crossing score, are shown and are counted for their tasks.
            score = player.score;
            // The spring board pays 500 and lifts the bike off the ground, and the crossing pays
            // 2000; each adds one to its own stat.
            spring.GetComponent<SpringBoardTrigger>().Exit(bike);
            crossing.transform.Find("Crossing/CrossTrigger").GetComponent<CrossTrigger>().Exit(bike);
            Assert.Equal(score + 500 + 2000, player.score);
            Assert.Contains("+ 500", Race.Hud());
            Assert.Contains("+ 2000", Race.Hud());
            Assert.False(Race.Bike.standGround);
            Assert.Equal(1, Race.Bike.Stat.Spring);
            Assert.Equal(1, Race.Bike.Stat.Train);
        }
    }

    [Fact]
    public void ControlsOnlyActWhereTheGameLetsThem()
    {
        using (Play play = Race.Start(11))
        {
            MotorControl bike = Race.Bike;
            play.Do("click " + Main + "Buttons/Control");
            play.Do("click " + Main + "Guider/Finger/Bg");
            // In finger mode the finger button steers only; a touch within 60 of the bike does not.
            float target = 640 + Play.Object(Main + "Finger/Target").transform.localPosition.x;
            // The touch x is the finger target's local x shifted by 640. A touch 40 past it is
            // inside the 60 dead zone, while one 100 past it moves the bike right of x = 1.
            play.Do("press " + Main + "Buttons/Finger on");
            play.Do("touch " + (int)(target + 40) + " 300");
            play.Run(0.5f);
            // With the finger button held, the bike still runs rather than boosting, because in
            // finger mode the button only steers.
            Assert.Equal(Action.Run, bike.MainAction);
            Assert.Equal(0f, bike.mTran.position.x);
            play.Do("touch " + (int)(target + 100) + " 300");
            play.Run(0.3f);
            Assert.True(bike.mTran.position.x > 1);
            play.Do("untouch");
            play.Do("press " + Main + "Buttons/Finger off");

            // A second switch goes back to tilt without a guide or a stop.
            play.Do("click " + Main + "Buttons/Control");
            Assert.Equal("Control_Gravity", Play.Sprite(Main + "Buttons/Control").spriteName);
            Assert.False(Play.Shown(Main + "Guider/Finger"));
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void RandomItemGivesAPropellerFirstThenOnlyMagnetOrBumperBesideIt()
    {
        using (Play play = Race.Start(12))
        {
            Player player = Race.Bike.player;
            play.Run(3);
            // Three seconds in, the first pickup is taken and goes inactive, giving a single
            // Propeller state named on the HUD.
            GameObject item = Race.Put("RandomItem", 0, 10);
            play.Run(2);
            Assert.False(item.activeSelf);
            Assert.IsType<PropellerState>(Assert.Single(player.states));
            Assert.Contains("Propeller", Race.Hud());
            // A second pickup while the propeller runs adds a bumper or a magnet as the second
            // state.
            Race.Put("RandomItem", 0, 20);
            play.Run(1);
            Assert.Equal(2, player.states.Count);
            Assert.True(player.states[1] is BumperState || player.states[1] is MagnetState);

            // Once the power-ups are over, a pickup draws from all five.
            play.Run(15);
            // After 15 more seconds all states have ended, and a pickup gives a single state
            // again.
            Assert.Empty(player.states);
            Race.Put("RandomItem", 0, 20);
            play.Run(1);
            Assert.Single(player.states);
        }
    }

    [Fact]
    public void EffectsShowOnlyWithTheirItemAndTheMagnetPaysEveryCoinItPulls()
    {
        using (Play play = Race.Start(14))
        {
            Transform effects = Race.Bike.mTran.Find("Effect");
            // No child under Effect is active before any item, and the failure message names the
            // child.
            for (int i = 0; i < effects.childCount; i++) Assert.False(effects.GetChild(i).gameObject.activeSelf, effects.GetChild(i).name);
            // Alpha2 gives the magnet and shows its effect. With the finger held, five coins are
            // placed at x 4, from 30 to 50 ahead, and all five are pulled in and paid.
            play.Do("key Alpha2");
            Assert.True(effects.Find("MagnetEff").gameObject.activeSelf);
            play.Do("press " + Main + "Buttons/Finger on");
            play.Run(2);
            for (int i = 0; i < 5; i++) Race.Put("Gold", 4, 30 + 5 * i);
            play.Run(3);
            Assert.Equal(5, Race.Bike.player.gold);
        }
    }

    [Fact]
    public void ReserveFuelOfferRunsOutAfterFiveSecondsAndTheBoardOpens()
    {
        // One reserve fuel is put in stock in the menu before the start.
        using (Play play = Race.Start(6, () => ItemManager.GetItem("ReserveFuel").count = 1))
        {
            play.Do("key T");
            // 5.3 seconds after the fuel runs out the bike has stopped, and the reserve fuel offer
            // shows with its timer sprite 25 to 45 percent full.
            play.Run(5.3f);
            Assert.Equal(0f, Race.Bike.speed);
            Assert.True(Play.Shown(Main + "Buttons/EndItem"));
            Assert.InRange(Play.Sprite(Main + "Buttons/EndItem/Time").fillAmount, 0.25f, 0.45f);
            play.Run(1);
            Assert.True(Play.Shown(Main + "Buttons/EndItem"));
            Assert.False(Play.Shown(Main + "ScoreBoard"));
            // The offer disappears between 6.3 and 7.8 seconds and the score board opens, with the
            // unused reserve fuel still in stock.
            play.Run(1.5f);
            Assert.False(Play.Shown(Main + "Buttons/EndItem"));
            Assert.True(Play.Shown(Main + "ScoreBoard"));
            Assert.Equal(1, ItemManager.GetItem("ReserveFuel").count);
        }
    }

    [Fact]
    public void WallRubSlowsToTheRestartSpeedUnlessShieldedAndADashLeadsIntoAHeldBoost()
    {
        using (Play play = Race.Start(14))
        {
            MotorControl bike = Race.Bike;
            GameObject rub = bike.transform.Find("Effect/RubEffR").gameObject;
            // Tilting right for three seconds rubs the bike along the wall: the extra action is
            // Sidewipe, the right rub effect shows, and the speed is held at startSpeed to one
            // decimal.
            play.Do("tilt 0.6");
            play.Run(3);
            Assert.Equal(Action.Sidewipe, bike.ExtraAction);
            Assert.True(rub.activeSelf);
            Assert.Equal(bike.motor.startSpeed, bike.speed, 1);
            // Invincibility lets the bike speed past startSpeed + 2 while still on the wall.
            // Tilting back left for half a second ends the rub and hides the effect.
            play.Do("key Alpha1");
            play.Run(1);
            Assert.True(bike.speed > bike.motor.startSpeed + 2);
            play.Do("tilt -0.6");
            play.Run(0.5f);
            Assert.Equal(Action.Null, bike.ExtraAction);
            Assert.False(rub.activeSelf);
            play.Do("tilt 0");

            // A dash area placed five ahead at the bike's own x starts a Dash. With the finger
            // held, the bike goes on into SpeedUp within 3.5 more seconds.
            play.Do("press " + Main + "Buttons/Finger on");
            Race.Put("DashArea", bike.mTran.position.x, 5);
            play.Run(1);
            Assert.Equal(Action.Dash, bike.MainAction);
            play.Run(3.5f);
            Assert.Equal(Action.SpeedUp, bike.MainAction);
        }
    }
}
