using UnityEngine;

/// <summary>
/// Race-side helpers: a running race, the bike, and pooled road things put in front of it the
/// way RoadManager places them.
/// </summary>
public static class Race
{
    static readonly string[] Things =
    {
        "Gold", "GoldBrick", "GoldBrickSmall", "GoldBrickBig", "RandomItem", "RoadBlock", "DashArea",
        "SpringBoard", "WarpGate", "Vehicle>0", "Vehicle>1", "Vehicle>2", "Vehicle>3"
    };

    public static MotorControl Bike { get { return MotorControl.Self; } }

    public static float Z { get { return Bike.mTran.position.z; } }

    /// <summary>From the menu into the Game scene's first frames, the road cleared of the things
    /// the start placed (cars from behind would pass the bike in the countdown). Statics that
    /// outlive a race are reset first; setup runs in the menu before the start.</summary>
    public static void Load(Play play, System.Action setup = null, bool clear = true)
    {
        RoadManager.JamTime = 0;
        GameManager.TryoutID = 0;
        if (setup != null) setup();
        play.Do("click MainUI/Main/StartWin/Start");
        play.Do("click MainUI/Main/MotorWin/Button/Start");
        while (Application.loadedLevelName != "Game" || RoadManager.Self == null || MotorControl.Self == null) Engine.Frame();
        Engine.Frame();
        if (clear) Clear();
    }

    /// <summary>From the first frame into a running race, the first race's guide tapped away.</summary>
    public static Play Start(int seed, System.Action setup = null, bool clear = true)
    {
        Play play = new Play(seed).ToMenu();
        Load(play, setup, clear);
        play.Run(4.5f);
        if (Play.Shown("MainUI/Main/Guider/Gravity")) play.Do("click MainUI/Main/Guider/Gravity/Bg");
        play.Run(0.5f);
        return play;
    }

    /// <summary>Stops the road from placing things and puts away the ones already placed.</summary>
    public static void Clear()
    {
        RoadManager road = RoadManager.Self;
        road.OpenGold = road.OpenItem = road.OpenBlock = road.OpenDashArea = false;
        road.OpenSpringBoard = road.OpenVehicle = road.OpenGate = false;
        foreach (string key in Things)
        {
            foreach (GameObject go in PoolManager.GetActiveObjects(key)) go.SetActive(false);
        }
    }

    /// <summary>A pooled thing at lane x, that far ahead of the bike.</summary>
    public static GameObject Put(string key, float x, float ahead)
    {
        GameObject go = PoolManager.GetObject(key);
        go.transform.position = new Vector3(x, 0.2f, Z + ahead);
        go.transform.rotation = Quaternion.identity;
        go.SetActive(true);
        return go;
    }

    /// <summary>Moves the bike ahead to z, as if it had ridden there.</summary>
    public static void Ride(float z)
    {
        Bike.mTran.position = new Vector3(0, 0.5f, z);
    }

    /// <summary>The pooled things of that key that are out on the road.</summary>
    public static System.Collections.Generic.List<GameObject> Active(string key)
    {
        return PoolManager.GetActiveObjects(key);
    }

    /// <summary>The texts the HUD is floating now.</summary>
    public static System.Collections.Generic.List<string> Hud()
    {
        System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
        foreach (UILabel label in Play.Object("MainUI/Main/HUD").GetComponentsInChildren<UILabel>())
        {
            if (label.gameObject.activeSelf) texts.Add(label.text);
        }
        return texts;
    }

    /// <summary>A car in lane way (0, 1, 2) that far ahead, as RoadManager starts one.</summary>
    public static Vehicle Car(int way, float ahead)
    {
        Vehicle car = PoolManager.GetObject("Vehicle>0").GetComponent<Vehicle>();
        car.Init(way, (int)(Z + ahead));
        return car;
    }
}
