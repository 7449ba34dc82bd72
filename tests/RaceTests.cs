/*
 * Drives the racing scene through a Play session: it clicks, presses, tilts and touches UI objects
 * by path under MainUI/Main, advances game time with Run, and then checks the bike, road, player
 * and HUD state. Each test owns its session in a using block, so the session is disposed when the
 * test ends. Most tests start through Race.Start; the first builds its session and loads the race
 * itself. Many checks compare a game field with what the HUD shows. Time passes only through Run,
 * though some clicks and presses are checked right after Do with no Run between.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The race's jobs, one short test each, played through the Game scene.</summary>
public class RaceTests
{
    /// <summary>
    /// Every UI path in these tests is built on this prefix, so a move of the HUD root needs a
    /// change here only.
    /// </summary>
    const string Main = "MainUI/Main/";

    /// <summary>
    /// Rebuilds the speed as the dashboard shows it by walking the MPH object's children in order
    /// and joining the sprite names of the active ones, with "num_" removed. For example, active
    /// children with sprites num_4 and num_2 give "42", and no active children give "". The child
    /// order must match the digit order for the match against MPH to hold.
    /// </summary>
    static string Mph()
    {
        Transform digits = Play.Object(Main + "DashBoard/MPH").transform;
        string text = "";
        for (int i = 0; i < digits.childCount; i++)
        {
            // Inactive children are skipped, so hidden digit slots add nothing to the text.
            if (digits.GetChild(i).gameObject.activeSelf) text += digits.GetChild(i).GetComponent<UISprite>().spriteName.Replace("num_", "");
        }
        return text;
    }

    [Fact]
    public void CountdownGuideSteeringBoostAndDashboard()
    {
        // Unlike the other tests, this one goes to the menu and then loads the race by hand, so
        // the countdown and the first-race guides are still there to check.
        using (Play play = new Play(20).ToMenu())
        {
            Race.Load(play);
            // Two seconds in, the countdown is showing and the bike is still in BeginRun, not Run.
            play.Run(2);
            Assert.True(Play.Shown(Main + "Countdown"));
            Assert.Equal(Action.BeginRun, Race.Bike.MainAction);
            play.Run(3);
            // The first race's tilt guide holds time until it is tapped.
            Assert.True(Play.Shown(Main + "Guider/Gravity"));
            float z = Race.Z;
            play.Run(1);
            Assert.Equal(z, Race.Z);
            play.Do("click " + Main + "Guider/Gravity/Bg");
            play.Run(1);
            Assert.False(Play.Shown(Main + "Guider/Gravity"));
            Assert.False(Play.Shown(Main + "Countdown"));
            // Once the guide is tapped, the countdown has ended and the bike has moved. The
            // following checks tie each HUD readout to its game value.
            Assert.True(Race.Z > z);
            Assert.Equal(Race.Bike.MPH.ToString(), Mph());
            // Riding burns fuel, so the oil bar is already below full.
            Assert.True(Play.Sprite(Main + "Oil/Bar").fillAmount < 1);
            Assert.Equal(Race.Bike.player.score.ToString(), Play.Text(Main + "Score/Score"));
            Assert.True(Race.Bike.player.score > 0);

            // A 0.5 tilt held for 0.3 s must carry the bike past x = 1. The tilt is then set back
            // to 0 so that no steering carries into the boost checks.
            play.Do("tilt 0.5");
            play.Run(0.3f);
            Assert.True(Race.Bike.mTran.position.x > 1);
            play.Do("tilt 0");
            play.Run(0.5f);

            // Each click on the switch changes the action at once, with no Run needed. Two clicks
            // bring the bike back to Run, so the held-finger boost starts from a known action.
            play.Do("click " + Main + "Buttons/NO2Switch");
            Assert.Equal(Action.SpeedUp, Race.Bike.MainAction);
            play.Do("click " + Main + "Buttons/NO2Switch");
            Assert.Equal(Action.Run, Race.Bike.MainAction);

            // Boost while the finger button is held: NO2 burns and the icon shows.
            float speed = Race.Bike.speed;
            play.Do("press " + Main + "Buttons/Finger on");
            play.Run(1);
            Assert.Equal(Action.SpeedUp, Race.Bike.MainAction);
            Assert.True(Play.Shown(Main + "Buttons/NO2Switch/Icon"));
            Assert.True(Play.Sprite(Main + "NO2/Bar").fillAmount < 1);
            // One second of boost must add more than 3 to the speed.
            Assert.True(Race.Bike.speed > speed + 3);
            play.Do("press " + Main + "Buttons/Finger off");
            Assert.Equal(Action.Run, Race.Bike.MainAction);

            // Finger steering: the first switch shows its guide; a touch left of the bike steers left.
            play.Do("click " + Main + "Buttons/Control");
            // The control button's sprite name shows that finger steering is now the mode.
            Assert.Equal("Control_Finger", Play.Sprite(Main + "Buttons/Control").spriteName);
            Assert.True(Play.Shown(Main + "Guider/Finger"));
            play.Do("click " + Main + "Guider/Finger/Bg");
            play.Run(1);
            float x = Race.Bike.mTran.position.x;
            play.Do("press " + Main + "Buttons/Finger on");
            play.Do("touch 100 300");
            play.Run(0.3f);
            Assert.True(Race.Bike.mTran.position.x < x - 1);
            Assert.True(Play.Shown(Main + "Finger/Point"));
            // Lifting the touch and the finger button hides the touch point within 0.1 s.
            play.Do("untouch");
            play.Do("press " + Main + "Buttons/Finger off");
            play.Run(0.1f);
            Assert.False(Play.Shown(Main + "Finger/Point"));
            x = Race.Bike.mTran.position.x;
            play.Do("press " + Main + "Buttons/Finger on");
            // A touch at x 1200 lies to the right of the bike, so the bike must move more than 1
            // to the right.
            play.Do("touch 1200 300");
            play.Run(0.3f);
            Assert.True(Race.Bike.mTran.position.x > x + 1);
        }
    }

    [Fact]
    public void RoadKeepsAheadChangesLevelThroughATunnelAndPlacesThings()
    {
        // These are the road piece names whose active copies are mapped by z. The second array
        // lists the pickups and obstacles the ride must meet ahead of the bike.
        string[] segments = { "Tunnel1_1", "Tunnel1_2", "Tunnel1_3", "Valley_1", "Valley_2", "Valley_3", "ValleyVice_1", "ValleyVice_2", "Beach_1", "Beach_2" };
        string[] things = { "Gold", "RandomItem", "RoadBlock", "DashArea", "SpringBoard" };
        using (Play play = Race.Start(1, null, false))
        {
            Assert.Equal(LevelType.Valley, RoadManager.Self.LevelCurrent);
            // The debug panel is opened by tapping the score, and Beach is picked as the level
            // that follows.
            play.Do("key Q");
            play.Do("click " + Main + "Score");
            play.Do("click " + Main + "Buttons/HideButtons/Scene/Beach");
            // Maps each road piece's z to its name. A piece found later at the same z replaces the
            // earlier entry.
            Dictionary<float, string> road = new Dictionary<float, string>();
            HashSet<string> seen = new HashSet<string>();
            // Rides ahead in 300-unit steps. The loop stops once six kinds are seen (the five
            // things plus Vehicle) or once z passes 6000.
            for (int z = 300; seen.Count < 6 && z <= 6000; z += 300)
            {
                Race.Ride(z);
                play.Run(0.6f);
                float front = 0;
                foreach (string key in segments)
                {
                    foreach (GameObject go in Race.Active(key))
                    {
                        road[go.transform.position.z] = key;
                        front = System.Math.Max(front, go.transform.position.z);
                    }
                }
                // At every step, the road must already reach at least 250 units past the bike.
                Assert.True(front >= Race.Z + 250, "the road ends at " + front + " with the bike at " + Race.Z);
                foreach (string key in things)
                {
                    // A thing counts as seen only when an active copy lies ahead of the bike.
                    if (Race.Active(key).Exists(go => go.transform.position.z > Race.Z)) seen.Add(key);
                }
                if (PoolManager.GetAllVehicle().Count > 0) seen.Add("Vehicle");
                // At z 1200, a station must be waiting at z 1500, where the level ends.
                if (z == 1200) Assert.Contains(Race.Active("Station"), station => station.transform.position.z == 1500);
                // Once the bike reaches 1500, the level counter reads 2.
                if (z == 1500) Assert.Equal("2", Play.Text(Main + "Level/Num"));
            }
            Assert.Equal(new HashSet<string>(things) { "Vehicle" }, seen);

            // Past the level's end at 1500 comes a tunnel: entrance, eight middles, exit, then the chosen level.
            float tunnel = 0;
            // tunnel ends up holding the z of a Tunnel1_1 entry found in the map.
            foreach (KeyValuePair<float, string> piece in road) if (piece.Value == "Tunnel1_1") tunnel = piece.Key;
            Assert.True(tunnel > 1500);
            // The pieces are 50 apart. With the entrance at t, the middles sit at t+50 through
            // t+400, the exit at t+450, and Beach_1 at t+500.
            for (int i = 1; i <= 8; i++) Assert.Equal("Tunnel1_2", road[tunnel + 50 * i]);
            Assert.Equal("Tunnel1_3", road[tunnel + 450]);
            Assert.Equal("Beach_1", road[tunnel + 500]);
            Assert.Equal(LevelType.Beach, RoadManager.Self.LevelCurrent);
        }
    }

    [Fact]
    public void CoinDashComboStationItemBlockAndCrash()
    {
        using (Play play = Race.Start(3))
        {
            Player player = Race.Bike.player;
            Race.Put("Gold", 0, 10);
            play.Run(1);
            // Riding into the coin adds exactly one to player.gold, and the gold label shows the
            // same.
            Assert.Equal(1, player.gold);
            Assert.Equal("1", Play.Text(Main + "Score/Gold"));

            Race.Put("DashArea", 0, 10);
            play.Run(1);
            Assert.Equal(Action.Dash, Race.Bike.MainAction);

            // Passing a car in the next lane: a combo, shown, and another dash.
            Vehicle car = Race.Car(0, 15);
            play.Run(3);
            Assert.True(Race.Z > car.mTran.position.z);
            // Passing the car leaves the bike ahead of it with a combo count of 1.
            Assert.Equal(1, Race.Bike.comboCount);
            Assert.True(Play.Shown(Main + "Combo"));
            Assert.Equal("num_1", Play.Sprite(Main + "Combo/Number/0").spriteName);

            // A station pays 5000 x level and refuels.
            int score = player.score;
            Race.Put("Station", 0, 20);
            play.Run(1);
            // The check uses >= because riding also adds score during the second.
            Assert.True(player.score >= score + 5000);
            Assert.True(Play.Sprite(Main + "Oil/Bar").fillAmount > 0.99f);

            // The first random item is a propeller: the sweeper rides in front for the item's 15 s.
            Race.Put("RandomItem", 0, 20);
            play.Run(3);
            Assert.True(player.Sweeper.activeSelf);
            Assert.Equal(Action.Spray, Race.Bike.MainAction);
            // The item ends the combo: the count drops to 0 and the combo display is hidden.
            Assert.Equal(0, Race.Bike.comboCount);
            Assert.False(Play.Shown(Main + "Combo"));
            play.Run(15);
            // After 15 more seconds, the sweeper is gone.
            Assert.False(player.Sweeper.activeSelf);

            GameObject block = Race.Put("RoadBlock", 0, 15);
            float speed = Race.Bike.speed;
            while (Race.Bike.speed > speed * 0.8f && Race.Z < block.transform.position.z + 5) play.Run(0.02f);
            Assert.True(Race.Bike.speed < speed * 0.75f);

            // A car ahead in the lane: the bike tumbles, then is set back on the road.
            Race.Car(1, 15);
            play.Run(2);
            Assert.Equal(Action.Tumble, Race.Bike.MainAction);
            play.Run(4);
            Assert.Equal(Action.Run, Race.Bike.MainAction);
            // Once recovered, the bike is back at x = 0.
            Assert.Equal(0f, Race.Bike.mTran.position.x);
            // Back on the bike, the rider's bones follow the bike, not the crash's push.
            Transform spine = Race.Bike.mTran.Find("MotorBody/Man/Bip002");
            Vector3 pose = spine.localPosition;
            play.Run(1);
            Assert.Equal(pose, spine.localPosition);
        }
    }

    [Fact]
    public void WarpGateTakesTheBikeToTheUniverseForItsTimeAndBack()
    {
        using (Play play = Race.Start(4))
        {
            play.Do("key Q");
            // The gate's z is kept so the return point can be checked against it.
            float gate = Race.Put("WarpGate", 0, 15).transform.position.z;
            while (!RoadManager.OpenWarpGate) play.Run(0.02f);
            float start = Time.time;
            play.Run(1);
            // Inside the warp, the bike rides far back at Z below -99000, among several universe
            // pieces.
            Assert.True(Race.Z < -99000);
            Assert.True(Play.Shown(Main + "GateTime"));
            Assert.True(Race.Active("Universe_1").Count + Race.Active("Universe_2").Count > 3);
            while (RoadManager.OpenWarpGate) play.Run(0.02f);
            // The warp lasts 30 s, give or take 0.1, measured from the moment the gate opened.
            Assert.InRange(Time.time - start, 29.9f, 30.1f);
            // The bike comes back within 2 units of the gate.
            Assert.InRange(Race.Z, gate - 2, gate + 2);
            Assert.False(Play.Shown(Main + "GateTime"));
        }
    }

    /// <summary>
    /// Scans TaskManager.Tasks in order, skips null entries, and returns the first task of the
    /// given type, or null if none matches. The callers read count straight away, so a missing task
    /// would throw.
    /// </summary>
    static Task TaskOf(TaskType type)
    {
        foreach (Task task in TaskManager.Tasks) if (task != null && task.taskType == type) return task;
        return null;
    }

    [Fact]
    public void FuelOutOffersReserveFuelThenBrakesCountsUpKeepsTheBestAndPays()
    {
        // Before the race, the setup gives the player exactly one reserve fuel, so the first
        // fuel-out offers it.
        using (Play play = Race.Start(5, () => ItemManager.GetItem("ReserveFuel").count = 1))
        {
            Race.Put("Gold", 0, 10);
            play.Run(1);
            // Key T sets runTime to 2, as the debug test shows, so fuel runs out inside the next
            // 2.5 s.
            play.Do("key T");
            play.Run(2.5f);
            Assert.Equal(Action.Brake, Race.Bike.MainAction);
            Assert.True(Play.Shown(Main + "Buttons/EndItem"));
            // A fill between 0.5 and 0.99 means the offer's timer has started but not run out.
            Assert.InRange(Play.Sprite(Main + "Buttons/EndItem/Time").fillAmount, 0.5f, 0.99f);
            play.Do("click " + Main + "Buttons/EndItem");
            play.Run(0.1f);
            Assert.False(Play.Shown(Main + "Buttons/EndItem"));
            Assert.Equal(Action.Run, Race.Bike.MainAction);
            // Taking the offer uses up the reserve and puts the bike back in Run.
            Assert.Equal(0, ItemManager.GetItem("ReserveFuel").count);

            // Out of fuel again, with no reserve left: brake to a stop, then the board counts up.
            play.Do("key T");
            // Within 5.3 s the fuel runs out and the bike brakes to a full stop. No offer shows
            // this time, and the board is not yet up.
            play.Run(5.3f);
            Assert.False(Play.Shown(Main + "Buttons/EndItem"));
            Assert.Equal(0f, Race.Bike.speed);
            Assert.False(Play.Shown(Main + "ScoreBoard"));
            play.Run(1);
            int score = Race.Bike.player.score;
            Assert.True(Play.Shown(Main + "ScoreBoard"));
            // While counting up, the board shows a score strictly between 0 and the final score.
            Assert.InRange(int.Parse(Play.Text(Main + "ScoreBoard/Board/Score")), 1, score - 1);
            play.Run(2.5f);
            // After 2.5 s more, the count has reached the player's score.
            Assert.Equal(score.ToString(), Play.Text(Main + "ScoreBoard/Board/Score"));
            Assert.Equal("1", Play.Text(Main + "ScoreBoard/Board/Gold"));
            Assert.True(Play.Shown(Main + "ScoreBoard/Board/HighScoreIcon"));
            Assert.False(Play.Shown(Main + "ScoreBoard/Board/GameOver"));
            Assert.True(Play.Shown(Main + "ScoreBoard/Reset"));

            // The finished race counts as one play, and the mileage task matches the bike's
            // mileage.
            Assert.Equal(1, TaskOf(TaskType.PlayTime).count);
            Assert.Equal(Race.Bike.Stat.Mileage, TaskOf(TaskType.Mileage).count);
            Assert.True(Race.Bike.Stat.Mileage > 100);
            // A pause after the game has ended does not open the menu.
            play.Do("pause");
            Assert.False(Play.Shown(Main + "Menu"));
            // The data file read back holds the new high score and the one coin.
            Data.Records saved = Persistence.ReadDataFile<Data.Records>();
            Assert.Equal(score, saved.UsersInfo.HighScore);
            Assert.Equal(1, saved.UsersInfo.Gold);
        }
    }

    [Fact]
    public void PauseContinueResetExitAndSendingTheAppAway()
    {
        using (Play play = Race.Start(6))
        {
            play.Do("click " + Main + "Buttons/Pause");
            Assert.True(Play.Shown(Main + "Menu"));
            float z = Race.Z;
            play.Run(1);
            // While paused, the bike does not move.
            Assert.Equal(z, Race.Z);

            // Continue counts down again before the race goes on.
            play.Do("click " + Main + "Menu/MenuBtn/Continue");
            Assert.False(Play.Shown(Main + "Menu"));
            Assert.True(Play.Shown(Main + "Countdown"));
            // For the first 3 s after Continue the bike stays still. By 4.2 s the countdown is
            // gone and the bike is moving.
            play.Run(3);
            Assert.Equal(z, Race.Z);
            play.Run(1.2f);
            Assert.False(Play.Shown(Main + "Countdown"));
            Assert.True(Race.Z > z);

            play.Do("pause");
            Assert.True(Play.Shown(Main + "Menu"));
            // Pausing sets the time scale to 0, and the Reset click must bring it back to 1.
            Assert.Equal(0f, Time.timeScale);
            play.Do("resume");
            play.Do("click " + Main + "Menu/MenuBtn/Reset");
            play.Run(0.1f);
            Assert.Equal(1f, Time.timeScale);
            // Reset puts the bike back near the start and counts down again.
            Assert.True(Race.Z < 5);
            Assert.True(Play.Shown(Main + "Countdown"));
            play.Run(4.5f);
            // After a reset, the tilt guide does not show again, and the bike is past 20 within
            // 4.5 s.
            Assert.False(Play.Shown(Main + "Guider/Gravity"));
            Assert.True(Race.Z > 20);

            play.Do("click " + Main + "Buttons/Pause");
            play.Do("click " + Main + "Menu/MenuBtn/Exit");
            play.Run(1);
            // Exit loads the Menu scene with the time scale back at 1.
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void DebugKeysPanelsButtonsAndSpeedSlider()
    {
        using (Play play = Race.Start(12))
        {
            MotorControl bike = Race.Bike;
            Motor motor = bike.motor;
            play.Do("key F1");
            // Each debug panel is checked by a button caption in the gui dump. A second F2 leaves
            // no GUI drawn at all.
            Assert.Contains("Button: 主动作: Run", play.Do("gui"));
            play.Do("key F2");
            Assert.Contains("Button: ===任务统计===", play.Do("gui"));
            play.Do("key F2");
            Assert.Empty(Engine.Gui);

            play.Do("key R");
            // Key R makes the bike tumble, and the test gives it 5 s to recover.
            Assert.Equal(Action.Tumble, bike.MainAction);
            play.Run(5);
            play.Do("key Tab");
            // Tab switches the camera distance between Normal and Far.
            Assert.Equal(CameraControl.DistanceMode.Normal, CameraControl.distanceType);
            play.Do("key Tab");
            Assert.Equal(CameraControl.DistanceMode.Far, CameraControl.distanceType);

            play.Do("key Q");
            float oil = motor.runTime;
            play.Do("key E");
            play.Do("press " + Main + "Buttons/Finger on");
            play.Run(1);
            // With Q and E on, a second of boost burns neither fuel nor NO2, and NO2 stays at 100.
            Assert.Equal(oil, motor.runTime);
            Assert.Equal(100f, motor.NO2);
            play.Do("press " + Main + "Buttons/Finger off");
            play.Do("key Q");
            play.Do("key E");
            play.Do("key T");
            // Key T sets runTime to exactly 2, and Alpha6 raises it above 20.
            Assert.Equal(2f, motor.runTime);
            play.Do("key Alpha6");
            Assert.True(motor.runTime > 20);

            Player player = bike.player;
            play.Do("key Alpha1");
            play.Do("key Alpha2");
            play.Do("key Alpha4");
            play.Do("key Alpha5");
            // Alpha1, 2, 4 and 5 switch on four states, and Alpha3 adds the sweeper, for five
            // states in all.
            Assert.True(player.Bumper.activeSelf && player.Magnet.activeSelf && player.Eidolon && player.RepelField.activeSelf);
            play.Do("key Alpha3");
            Assert.True(player.Sweeper.activeSelf);
            Assert.Equal(5, player.states.Count);

            // The debug panel opens on a tap on the score.
            play.Do("click " + Main + "Score");
            Assert.True(Play.Shown(Main + "Buttons/HideButtons"));
            play.Do("click " + Main + "Buttons/HideButtons/Shadow");
            // The Shadow and Fog buttons turn off the sun's shadows and the main camera's fog.
            Assert.Equal(LightShadows.None, GameObject.Find("Sun").GetComponent<Light>().shadows);
            play.Do("click " + Main + "Buttons/HideButtons/Fog");
            Assert.False(Camera.main.GetComponent<GlobalFog>().enabled);
            play.Do("click " + Main + "Buttons/HideButtons/Road/OpenVehicle");
            Assert.True(RoadManager.Self.OpenVehicle);
            play.Do("pick " + Main + "Buttons/HideButtons/GameSpeed 0");
            play.Run(1);
            play.Do("pick " + Main + "Buttons/HideButtons/GameSpeed 1");
            // Moving the game-speed slider from 0 to 1 sets the time scale to 3, and the label
            // reads "3.00".
            Assert.Equal(3f, Time.timeScale);
            Assert.Equal("3.00", Play.Text(Main + "Buttons/HideButtons/GameSpeed/Label"));
            // Over 30 frames, the FPS readout must never contain NaN.
            for (int i = 0; i < 30; i++)
            {
                Engine.Frame();
                Assert.DoesNotContain("NaN", Play.Text(Main + "Buttons/HideButtons/FPS"));
            }
            Assert.StartsWith("FPS:", Play.Text(Main + "Buttons/HideButtons/FPS"));
            play.Do("click " + Main + "Buttons/HideButtons/WarpGate");
            Assert.True(RoadManager.OpenWarpGate);
            // Opening the warp gate leaves TravelState as the only kind of state on the player.
            Assert.Empty(player.states.FindAll(state => !(state is TravelState)));
            play.Do("click " + Main + "Buttons/HideButtons/EndGame");
            // End Game cuts runTime to 2 and sets the oil limit.
            Assert.Equal(2f, motor.runTime);
            Assert.True(motor.isLimitOil);
        }
    }
}
