/*
 * Loads every prefab and sound the game uses from Resources folders into static fields once, then
 * loads saved data and the language table, and resolves string keys to prefabs. Init runs the
 * loaders behind the IsInitSetting guard and is also called from Awake. Each folder is loaded
 * whole with Resources.LoadAll; arrays keep the returned order, and single-object fields are
 * picked by their position in it. GetResource tries each key format in turn: plain names for
 * items, props and effects, Type_N for scene segments, keys with '>' for vehicles and keys with
 * '+' for showcase prefabs. Motor prefabs have their own lookup, GetMotor.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// Scene segment prefabs per area, indexed by GetScene with the key's number minus one.
    /// </summary>
    public static GameObject[] Tunnel;

    public static GameObject[] Village;
    public static GameObject[] Valley;
    public static GameObject[] Beach;
    public static GameObject[] Bridge;
    public static GameObject[] Pastoral;
    public static GameObject[] Universe;

    /// <summary>
    /// The Vice sets come from the second variant folders of Village and Valley and are reached
    /// with keys such as VillageVice_1.
    /// </summary>
    public static GameObject[] VillageVice;
    public static GameObject[] ValleyVice;


    /// <summary>
    /// Motor prefabs, reached by GetMotor with one-based keys like 3-.
    /// </summary>
    public static GameObject[] MotorBikes;

    /// <summary>
    /// Reached by GetRacerShow with one-based keys like 3+.
    /// </summary>
    public static GameObject[] MotorShows;


    /// <summary>
    /// Vehicle prefabs, reached by GetVehicle with the zero-based number after '&gt;'.
    /// </summary>
    public static GameObject[] VehiclesObj;

    #region Prop道具

    /// <summary>
    /// The props and items below are single prefabs, each set by its position in its folder's array
    /// and looked up by name through GetObject.
    /// </summary>
    public static GameObject StationObj;
    public static GameObject DashAreaObj;
    public static GameObject RoadBlockObj;
    public static GameObject SpringBoardObj;
    public static GameObject TrainObj;

    #endregion

    #region Item物品

    public static GameObject GoldObj;
    public static GameObject GoldBrickObj;
    public static GameObject GoldBrickSmallObj;
    public static GameObject GoldBrickBigObj;
    public static GameObject RandomItemObj;
    public static GameObject WarpGateObj;
    public static GameObject GateGoldObj;

    #endregion

    #region Effect特效

    public static GameObject PickupGoldEffObj;
    public static GameObject ExplodeEffObj;

    #endregion

    #region 资源名

    public const string Road = "Road";
    public const string Station = "Station";
    public const string Vehicle = "Vehicle";

    /// <summary>
    /// Name keys matched by the switch in GetObject; each selects one of the prefab fields above.
    /// </summary>
    public const string Gold = "Gold";
    public const string GoldBrick = "GoldBrick";
    public const string GoldBrickSmall = "GoldBrickSmall";
    public const string GoldBrickBig = "GoldBrickBig";
    public const string RandomItem = "RandomItem";
    public const string DashArea = "DashArea";
    public const string RoadBlock = "RoadBlock";
    public const string SpringBoard = "SpringBoard";

    public const string PickupGoldEff = "PickupGoldEff";
    public const string ExplodeEff = "ExplodeEff";


    public const string Train = "Train";
    public const string WarpGate = "WarpGate";
    public const string GateGold = "GateGold";

    #endregion

    #region UI

    public static GameObject Index;
    public static GameObject ShopItem;
    public static GameObject TaskItem;

    #endregion

    #region key符号绑定

    /// <summary>
    /// Separators that mark the key formats: GetScene splits on '_', GetVehicle on '&gt;', GetMotor
    /// on '-' and GetRacerShow on '+'.
    /// </summary>
    public const char Sign_Scene = '_';
    public const char Sign_Vehicle = '>';
    public const char Sign_Motor = '-';
    public const char Sign_MotorShow = '+';

    #endregion

    /// <summary>
    /// Set only after every Init loader has returned, so an exception in a loader leaves it false
    /// and the next Init starts again.
    /// </summary>
    public static bool IsInitSetting = false;

    #region sound

    /// <summary>
    /// Clips assigned by their position in their Sound folder in InitSound.
    /// </summary>
    public static AudioClip SI_Spray;
    public static AudioClip SI_RepelField;
    public static AudioClip SI_Turbo;
    public static AudioClip SI_ReserveFuel;
    public static AudioClip SI_Magnet;
    public static AudioClip SI_Eidolon;

    public static AudioClip SU_Menu;
    public static AudioClip SU_CountDown;
    public static AudioClip SU_GO;
    public static AudioClip SU_Swipe;
    public static AudioClip SU_UD;
    public static AudioClip SU_Btn;
    public static AudioClip SU_HighScore;
    public static AudioClip SU_Cheer;
    public static AudioClip SU_Score;
    public static AudioClip SU_Evolution;

    public static AudioClip SO_Item;
    public static AudioClip SO_Gold;
    public static AudioClip SO_Motor;
    public static AudioClip SO_Sidewipe;
    public static AudioClip SO_Pileup;
    public static AudioClip SO_Explode;
    public static AudioClip SO_Jump;
    public static AudioClip SO_Fall;
    public static AudioClip SO_Block;

    #endregion


    void Awake()
    {
        Init();
    }

    /// <summary>
    /// The flag is raised before Data.LoadData and Internation.LoadLanguage, so only the prefab and
    /// sound loading decides whether a later call repeats the work.
    /// </summary>
    public static void Init()
    {
        if (!IsInitSetting)
        {
            InitScene();
            InitVehicle();
            InitItem();
            InitProp();
            InitEffect();
            InitUI();
            InitSound();

            IsInitSetting = true;

            Data.LoadData();
            Internation.LoadLanguage();

            Logger.INFO("加载游戏配置");

        }
    }

    /// <summary>
    /// Each area gets its whole folder. Village and Valley keep their normal and vice variants in
    /// separate subfolders.
    /// </summary>
    private static void InitScene()
    {
        /* Road */
        Tunnel = LoadResource("Prefab/Scene/Tunnel");

        /*Village*/
        Village = LoadResource("Prefab/Scene/Village/Normal");

        /*Valley*/
        Valley = LoadResource("Prefab/Scene/Valley/Normal");

        /*Beach*/
        Beach = LoadResource("Prefab/Scene/Beach");

        /*Bridge*/
        Bridge = LoadResource("Prefab/Scene/Bridge");

        /*Pastoral*/
        Pastoral = LoadResource("Prefab/Scene/Pastoral");

        Universe = LoadResource("Prefab/Scene/Universe");
        /* ------------- */
        VillageVice = LoadResource("Prefab/Scene/Village/Vice");
        ValleyVice = LoadResource("Prefab/Scene/Valley/Vice");
    }
    //pic缩略图，用于代表这辆摩托车
    private static void InitVehicle()
    {
        /* Racing Pic icon */
        MotorBikes = LoadResource("Prefab/Motor");
        MotorShows = LoadResource("Prefab/MotorShow");
        VehiclesObj = LoadResource("Prefab/Vehicle");
    }

    /// <summary>
    /// Field order follows the array order from LoadAll, so adding, removing or renaming assets in
    /// Prefab/Items can shift every assignment. Fewer than seven assets throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static void InitItem()
    {
        GameObject[] objs = LoadResource("Prefab/Items");

        GateGoldObj = objs[0];
        GoldObj = objs[1];
        GoldBrickObj = objs[2];
        GoldBrickSmallObj = objs[3];
        GoldBrickBigObj = objs[4];
        RandomItemObj = objs[5];
        WarpGateObj = objs[6];
    }

    /// <summary>
    /// Uses the same positional rule as InitItem, with five props expected in Prefab/Props.
    /// </summary>
    private static void InitProp()
    {
        GameObject[] objs = LoadResource("Prefab/Props");

        DashAreaObj = objs[0];
        RoadBlockObj = objs[1];
        SpringBoardObj = objs[2];

        StationObj = objs[3];
        TrainObj = objs[4];
    }

    /// <summary>
    /// Only positions 1 and 4 of the folder are kept, so the folder needs at least five assets.
    /// </summary>
    private static void InitEffect()
    {
        GameObject[] objs = LoadResource("Prefab/Effect/Other");

        ExplodeEffObj = objs[1];

        PickupGoldEffObj = objs[4];
    }

    /// <summary>
    /// Needs at least three assets in Prefab/UI, stored by position.
    /// </summary>
    private static void InitUI()
    {
        GameObject[] objs = LoadResource("Prefab/UI");
        Index = objs[0];
        ShopItem = objs[1];
        TaskItem = objs[2];
    }

    /// <summary>
    /// Keeps the array length returned by LoadAll. An asset that is not a GameObject becomes a null
    /// entry through the as cast, so indexes stay aligned with the folder.
    /// </summary>
    private static GameObject[] LoadResource(string path)
    {
        Object[] objs = Resources.LoadAll(path);
        GameObject[] gameObjs = new GameObject[objs.Length];

        for (int i = 0, length = objs.Length; i < length; i++)
        {
            gameObjs[i] = objs[i] as GameObject;
        }
        return gameObjs;
    }

    /// <summary>
    /// Each folder must hold at least the number of clips read here: 6 item, 10 UI and 9 operation
    /// clips. Fewer makes the indexing throw.
    /// </summary>
    private static void InitSound()
    {
        AudioClip[] audio;
        audio = LoadSound("Sound/Item");
        SI_Spray = audio[0];
        SI_RepelField = audio[1];
        SI_Turbo = audio[2];
        SI_ReserveFuel = audio[3];
        SI_Magnet = audio[4];
        SI_Eidolon = audio[5];

        audio = LoadSound("Sound/UI");
        SU_Menu = audio[0];
        SU_CountDown = audio[1];
        SU_GO = audio[2];
        SU_Swipe = audio[3];
        SU_UD = audio[4];
        SU_Btn = audio[5];
        SU_HighScore = audio[6];
        SU_Cheer = audio[7];
        SU_Score = audio[8];
        SU_Evolution = audio[9];

        audio = LoadSound("Sound/Operation");
        SO_Item = audio[0];
        SO_Gold = audio[1];
        SO_Motor = audio[2];
        SO_Sidewipe = audio[3];
        SO_Pileup = audio[4];
        SO_Explode = audio[5];
        SO_Jump = audio[6];
        SO_Fall = audio[7];
        SO_Block = audio[8];
    }

    /// <summary>
    /// Works like LoadResource but casts to AudioClip; assets that are not clips become null.
    /// </summary>
    private static AudioClip[] LoadSound(string path)
    {
        Object[] objs = Resources.LoadAll(path);
        AudioClip[] audio = new AudioClip[objs.Length];

        for (int i = 0, length = objs.Length; i < length; i++)
        {
            audio[i] = objs[i] as AudioClip;
        }
        return audio;
    }

    #region 资源索引 关键字得到对象

    /// <summary>
    /// The resolvers run in order and the first non-null result wins, so name keys are tried before
    /// any parsing. Gold returns GoldObj at once. Village_2 falls through GetObject and returns
    /// Village[1] from GetScene. A key no resolver knows returns null.
    /// </summary>
    public static GameObject GetResource(string key)
    {
        GameObject res = null;

        res = res ?? ResourceManager.GetObject(key);
        res = res ?? ResourceManager.GetScene(key);
        res = res ?? ResourceManager.GetVehicle(key);
        res = res ?? ResourceManager.GetRacerShow(key);

        return res;
    }

    /// <summary>
    /// An unknown name leaves res null, so GetResource moves on to the next resolver.
    /// </summary>
    private static GameObject GetObject(string key)
    {
        GameObject res = null;

        switch (key)
        {
            case Gold:
                res = GoldObj;
                break;
            case GateGold:
                res = GateGoldObj;
                break;
            case GoldBrick:
                res = GoldBrickObj;
                break;
            case GoldBrickSmall:
                res = GoldBrickSmallObj;
                break;
            case GoldBrickBig:
                res = GoldBrickBigObj;
                break;
            case Station:
                res = StationObj;
                break;
            case ResourceManager.RandomItem:
                res = RandomItemObj;
                break;
            case DashArea:
                res = DashAreaObj;
                break;
            case RoadBlock:
                res = RoadBlockObj;
                break;
            case SpringBoard:
                res = SpringBoardObj;
                break;
            case PickupGoldEff:
                res = PickupGoldEffObj;
                break;
            case ExplodeEff:
                res = ExplodeEffObj;
                break;
            case Train:
                res = TrainObj;
                break;
            case ResourceManager.WarpGate:
                res = WarpGateObj;
                break;
        }

        return res;
    }
    static Dictionary<string, int> sceneCountPre;
    //Village_1 == "场景名;下标等于ID"
    static Dictionary<string, int> sceneCountLater;
    /// <summary>
    /// Keys without '_' return null. The part before '_' names the area, and the part after is a
    /// one-based number parsed with int.Parse, which throws on non-numeric text. Both switches run,
    /// and only Vice names match the second one: ValleyVice_3 passes the first switch through its
    /// default and returns ValleyVice[2].
    /// </summary>
    private static GameObject GetScene(string key)
    {
        GameObject res = null;

        if (key.Contains(Sign_Scene.ToString()))
        {
            string[] names = key.Split(Sign_Scene);

            string type = names[0];

            //ID下标
            int index = int.Parse(names[1]) - 1;

            //区分村庄
            switch (type)
            {
                case "Tunnel1":
                    res = Tunnel[index];
                    break;
                case "Village":
                    res = Village[index];
                    break;
                case "Valley":
                    res = Valley[index];
                    break;
                case "Beach":
                    res = Beach[index];
                    break;
                case "Bridge":
                    res = Bridge[index];
                    break;
                case "Universe":
                    res = Universe[index];
                    break;
                case "Pastoral":
                    res = Pastoral[index];
                    break;
                default:
                    break;
            }


            //--------------

            switch (type)
            {
                case "VillageVice":
                    res = VillageVice[index];
                    break;
                case "ValleyVice":
                    res = ValleyVice[index];
                    break;
                default:
                    break;
            }


        }
        return res;
    }

    /// <summary>
    /// Number of prefabs in an area's array, for bare area names without a number; unknown names
    /// give 0.
    /// </summary>
    public static int GetSceneLength(string key)
    {
        int length = 0;
        switch (key)
        {
            case "Village":
                
                length = Village.Length;
                break;
            case "Valley":
                length = Valley.Length;
                break;
            case "Beach":
                length = Beach.Length;
                break;
            case "Bridge":
                length = Bridge.Length;
                break;
            case "Universe":
                length = Universe.Length;
                break;
            case "Pastoral":
                length = Pastoral.Length;
                break;
            default:
                break;

        }
        switch (key)
        {
            case "VillageVice":
               
                length = VillageVice.Length;
                break;
            case "ValleyVice":
                length = ValleyVice.Length;
                break;
            default:
                break;

        }
        return length;
    }

    /// <summary>
    /// Uses the number after '&gt;' directly as a zero-based index, so a key ending in &gt;2
    /// returns VehiclesObj[2].
    /// </summary>
    private static GameObject GetVehicle(string key)
    {
        GameObject res = null;

        if (key.Contains(Sign_Vehicle.ToString()))
        {
            string[] name = key.Split(Sign_Vehicle);
            res = VehiclesObj[int.Parse(name[1])];
        }

        return res;
    }

    /// <summary>
    /// Uses the number before '+' minus one, so 3+ returns MotorShows[2].
    /// </summary>
    private static GameObject GetRacerShow(string key)
    {
        GameObject res = null;

        if (key.Contains(Sign_MotorShow.ToString()))
        {
            string[] name = key.Split(Sign_MotorShow);
            res = MotorShows[int.Parse(name[0]) - 1];
        }

        return res;
    }

    /// <summary>
    /// Public and outside the GetResource chain. The number before '-' minus one picks the motor,
    /// so 3- returns MotorBikes[2].
    /// </summary>
    public static GameObject GetMotor(string key)
    {
        GameObject res = null;

        if (key.Contains(Sign_Motor.ToString()))
        {
            string[] name = key.Split(Sign_Motor);
            res = MotorBikes[int.Parse(name[0]) - 1];
        }

        return res;
    }
    #endregion
}
