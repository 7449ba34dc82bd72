/*
 * Defines what each of the four scenes contains, plus the script order, for Boot to register.
 * AddScenes maps each scene name used by load to its builder method. The builders create manager
 * objects with their scripts, a tagged main camera, placed marker objects, and UI roots whose
 * deeper children are reached through At and made hidden at start through Hide. Widgets feeds
 * Boot's look-up rule, and SetOrder fixes which scripts update first. At, Place and Hide are also
 * used by the prefab builders.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes, as the Unity project's scene files would hold them. The scripts make the rest of each
/// scene's objects on first look-up, so only scripts, tags, cameras, start-hidden objects and the
/// objects the scripts count or place are set here.
/// </summary>
public static partial class Host
{
    /// <summary>The NGUI widget types that a look-up adds, as the scene's widgets would be there.</summary>
    static readonly Type[] Widgets =
    {
        typeof(UIWidget), typeof(UILabel), typeof(UISprite), typeof(UISlider), typeof(UIScrollBar),
        typeof(UIPopupList), typeof(UIPlayTween), typeof(TweenColor), typeof(UIEventListener)
    };

    /// <summary>The project's script execution order.</summary>
    static void SetOrder()
    {
        // The eight managers get -8 to -1 in list order. DelegateManager therefore comes first,
        // and all eight come before scripts with an order of 0 or more.
        Type[] order =
        {
            typeof(DelegateManager), typeof(GameManager), typeof(Timer), typeof(MotorControl),
            typeof(RoadManager), typeof(MotorManager), typeof(ItemManager), typeof(TaskManager)
        };
        for (int i = 0; i < order.Length; i++) Engine.SetOrder(order[i], i - order.Length);
        // The camera follows after the scripts that move the bike and the coins it carries.
        Engine.SetOrder(typeof(CameraControl), 5);
        // Both UI scripts share 10, which puts them after CameraControl's 5.
        Engine.SetOrder(typeof(MainUI), 10);
        Engine.SetOrder(typeof(MenuUI), 10);
    }

    static void AddScenes()
    {
        Engine.AddScene("Load", LoadScene);
        Engine.AddScene("Menu", MenuScene);
        Engine.AddScene("Game", GameScene);
        Engine.AddScene("Test", TestScene);
    }

    static void LoadScene()
    {
        // The loading scene holds only the loading UI and a Timer.
        new GameObject("LoadUI").AddComponent<LoadUI>();
        new GameObject("Timer").AddComponent<Timer>();
    }

    static void MenuScene()
    {
        GameObject manager = new GameObject("Manager");
        manager.AddComponent<DelegateManager>();
        manager.AddComponent<Timer>();
        manager.AddComponent<MotorManager>();
        manager.AddComponent<TaskManager>();
        manager.AddComponent<ItemManager>();
        manager.AddComponent<PhoneListener>();

        // The menu camera starts at the same spot as the Att marker: 1.5 up and 6 back.
        MainCamera(new Vector3(0, 1.5f, -6)).AddComponent<ShowCamera>();
        GameObject angles = new GameObject("Angles");
        Place(angles, "Att", new Vector3(0, 1.5f, -6), new Vector3(8, 0, 0));
        Place(angles, "Lv", new Vector3(-1.5f, 1.2f, -4.5f), new Vector3(10, 20, 0));
        GameObject point = new GameObject("Point");
        Place(point, "Right", new Vector3(6, 0, 0), Vector3.zero);
        Place(point, "Center", Vector3.zero, Vector3.zero);
        Place(point, "Left", new Vector3(-6, 0, 0), Vector3.zero);
        // Only the LevelUP effect under Scene is set up; the Scene root gets nothing else here.
        At(new GameObject("Scene"), "LevelUP").AddComponent<ParticleSystem>();

        GameObject ui = new GameObject("MainUI");
        ui.AddComponent<MenuUI>();
        foreach (string att in new[] { "Acc", "MaxSpeed", "Oil" })
        {
            At(ui, "Main/MotorWin/LvUpWin/" + att + "/Btn_Max/Ani").AddComponent<UIAnimation>();
        }
        // The language popup lists the names of Internation.Language in enum order.
        At(ui, "Main/Option/Language/Option").AddComponent<UIPopupList>().items.AddRange(Enum.GetNames(typeof(Internation.Language)));
        Hide(ui, "Main/Option");
    }

    static void GameScene()
    {
        GameObject manager = new GameObject("Manager");
        manager.AddComponent<DelegateManager>();
        manager.AddComponent<GameManager>();
        manager.AddComponent<RoadManager>();
        manager.AddComponent<ItemManager>();
        manager.AddComponent<TaskManager>();
        manager.AddComponent<Timer>();
        manager.AddComponent<ParticleManager>();
        manager.AddComponent<FrameNumber>().FrameRate = 50;
        manager.AddComponent<PhoneListener>();
        manager.AddComponent<FingerMove>();

        GameObject camera = MainCamera(new Vector3(0, 5, -10));
        CameraControl control = camera.AddComponent<CameraControl>();
        control.isScale = true;
        control.NormalSky = new Material("NormalSky");
        control.UniverseSky = new Material("UniverseSky");
        camera.AddComponent<Skybox>();
        camera.AddComponent<GlobalFog>();
        new GameObject("Sun").AddComponent<Light>();

        GameObject ui = new GameObject("MainUI");
        MainUI main = ui.AddComponent<MainUI>();
        At(ui, "Main/HUD").AddComponent<HUD>();
        At(ui, "Main/DashBoard/MPH").AddComponent<NumberAtlas>();
        At(ui, "Main/Combo/Number").AddComponent<NumberAtlas>();
        UISlider speed = At(ui, "Main/Buttons/HideButtons/GameSpeed").AddComponent<UISlider>();
        // The speed slider starts at one third and is wired to ChangeGameSpeed only afterwards, so
        // setting the start value does not pass through this delegate.
        speed.value = 1 / 3f;
        EventDelegate.Add(speed.onChange, main.ChangeGameSpeed);
        // ScoreBoard's Reset and Exit are hidden as well, so they stay hidden when ScoreBoard
        // itself is shown, because each keeps its own active flag.
        Hide(ui, "Main/Guider/Gravity", "Main/Guider/Finger", "Main/Menu", "Main/Combo", "Main/Finger/Point",
             "Main/Buttons/NO2Switch/Icon",
             "Main/ScoreBoard", "Main/ScoreBoard/Reset", "Main/ScoreBoard/Exit",
             "Main/ItemNotices/Notice1", "Main/ItemNotices/Notice2", "Main/ItemNotices/Notice3",
             "Main/States/State1", "Main/States/State2", "Main/States/State3");
    }

    static void TestScene()
    {
        GameObject test = new GameObject("Test");
        test.AddComponent<Test>();
        test.AddComponent<SampleInfo>();
    }

    static GameObject MainCamera(Vector3 position)
    {
        GameObject camera = new GameObject("Main Camera");
        // The MainCamera tag lets Camera.main find this camera, and AudioManager.LoadOption mutes
        // this camera's AudioSource according to the BGM setting.
        camera.tag = "MainCamera";
        camera.transform.position = position;
        camera.AddComponent<Camera>();
        AudioSource music = camera.AddComponent<AudioSource>();
        // The background music loops and starts as soon as the scene is built.
        music.loop = true;
        music.Play();
        return camera;
    }

    /// <summary>The object at a path under root; the engine makes the missing ones.</summary>
    static GameObject At(GameObject root, string path)
    {
        return root.transform.Find(path).gameObject;
    }

    static void Place(GameObject root, string path, Vector3 position, Vector3 euler)
    {
        // Position and angles are set relative to the child's parent.
        Transform t = At(root, path).transform;
        t.localPosition = position;
        t.localEulerAngles = euler;
    }

    static void Hide(GameObject root, params string[] paths)
    {
        foreach (string path in paths) At(root, path).SetActive(false);
    }
}
