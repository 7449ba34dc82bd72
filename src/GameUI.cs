/*
 * Builds and drives the in-race HUD: the constructor finds every widget under the given UI root,
 * wires button, finger and game-event callbacks, then starts the opening countdown. ShowUI is the
 * per-call refresh, copying speed, fuel, nitro, score, level, combo and warp-gate progress from
 * MotorControl, Player and RoadManager onto the widgets, then advancing the countdown and the
 * end-of-run item timer. Pause, resume and the guider popups coordinate through Time.timeScale,
 * the static CountdownTime and the static GamePlay callback. The static isStats flag stays false
 * while a reserve-fuel offer is pending at the end of a run.
 */
using UnityEngine;

public class GameUI
{
    #region Member

    /// <summary>
    /// Invoked with false when the game pauses and true when it resumes; a null value is skipped on
    /// both paths.
    /// </summary>
    public static GamePlay GamePlay = null;

    private Transform UI;
    private MainUI MainUI;

    private MotorControl control;
    private Player player;
    private Motor motor;
    private Transform playerTran;
    private RoadManager roadManager;

    /// <summary>
    /// Set true by Init; ShowUI does nothing until then.
    /// </summary>
    public bool Active = false;

    //<==============最下方
    private NumberAtlas MPHNum;
    private UISprite MPHScale;
    private Transform Inductor;
    private UISprite Oil;
    private UISprite NO2;
    private TweenColor NO2Tween;
    private GameObject NO2Switch;
    private UILabel ScoreLab;
    private UILabel GoldLab;
    private UIScrollBar LevelBar;
    private UILabel LevelNum;

    private UIPlayTween ComboTween;
    private NumberAtlas ComboNumber;

    private UISprite CountdownUI;
    /// <summary>
    /// Seconds left on the start countdown; ShowCountdown only runs while it is above zero, and
    /// ShowEndItem requires it to be exactly zero.
    /// </summary>
    public static float CountdownTime = 0f;
    /// <summary>
    /// Last whole second already announced by a sound, so each second plays its sound once.
    /// </summary>
    private int CountdownTimeTemp = 4;
    private const float CountdownDuring = 4f;

    private HUD HUD;
    private const string HUD_Score = "Score";
    private const string HUD_OverLine = "OverLine";
    private const string HUD_Item = "Item";

    /// <summary>
    /// Set by MotorControl.EndEvent; ShowEndItem clears it when the reserve-fuel offer times out.
    /// </summary>
    private bool isEnd = false;
    private GameObject EndItemBtn;
    private UISprite EndTimeUI;
    /// <summary>
    /// Seconds left on the reserve-fuel offer; it stays 0 when no reserve fuel is owned, so
    /// ShowEndItem never runs.
    /// </summary>
    private float EndTime;
    private const int ItemTime = 5;

    /// <summary>
    /// False while a reserve-fuel offer is pending, true once it is used, has expired or was never
    /// available.
    /// </summary>
    public static bool isStats = false;

    private GameObject MenuObj;
    private UISprite ControlSprite;
    /// <summary>
    /// Steering direction last sent to control.PhoneButton by FingerKeep.
    /// </summary>
    private ControlDirction dirc;
    private Transform Point;
    private Transform Target;
    /// <summary>
    /// Mirrors Data.UsersInfo.FingerControl; true means steering by finger, false means gravity.
    /// </summary>
    private bool isFingerControl = false;
    /// <summary>
    /// Whether the Finger button is currently held; FingerKeep ignores moves while it is false.
    /// </summary>
    private bool isFingerTouch = false;

    private GameObject Guider_Gravity;
    private GameObject Guider_Finger;

    private GameObject GateTime;
    private UISprite GateCircle;
    private UISprite Flash;
    private const int FlashTime = 3;

    /// <summary>
    /// Flash alpha over seconds: 0.9 at 0, full at 0.3, then fading to 0 at FlashTime (3).
    /// </summary>
    private AnimationCurve FlashCurve = new AnimationCurve(new Keyframe(0f, 0.9f), new Keyframe(0.3f, 1f), new Keyframe(FlashTime, 0f));

    #endregion

    #region Unity回调

    /// <summary>
    /// Order matters: Init must run first because every later step reads UI or control, and
    /// BackGame runs last because it uses MenuObj and CountdownUI found by InitButton and
    /// InitOther.
    /// </summary>
    public GameUI(Transform ui, MainUI mainUI)
    {
        Init(ui, mainUI);
        InitStateBar();
        InitCombo();
        InitButton();
        InitGuider();
        InitHUD();
        InitOther();
        InitDebugTool();

        // GameUI is not a MonoBehaviour, so its coroutines run on the MainUI component.
        mainUI.StartCoroutine(ShowItemNotices());//执行大厅里面购买的道具提示
        BackGame();
    }

    private void Init(Transform ui, MainUI mainUI)
    {
        UI = ui;
        this.MainUI = mainUI;

        // Caches the singletons once; later reads of player, motor and playerTran go through these
        // copies.
        control = MotorControl.Self;
        player = control.player;
        motor = control.motor;
        playerTran = control.mTran;
        roadManager = RoadManager.Self;

        Active = true;
    }

    private void InitStateBar()
    {
        MPHNum = UI.Find("DashBoard/MPH").GetComponent<NumberAtlas>();
        MPHScale = UI.Find("DashBoard/Scale").GetComponent<UISprite>();
        Inductor = UI.Find("DashBoard/Inductor");
        Oil = UI.Find("Oil/Bar").GetComponent<UISprite>();
        NO2 = UI.Find("NO2/Bar").GetComponent<UISprite>();
        NO2Tween = UI.Find("NO2/Bar").GetComponent<TweenColor>();

        ScoreLab = UI.Find("Score/Score").GetComponent<UILabel>();
        GoldLab = UI.Find("Score/Gold").GetComponent<UILabel>();
        LevelBar = UI.Find("Level").GetComponent<UIScrollBar>();
        LevelNum = UI.Find("Level/Num").GetComponent<UILabel>();
    }

    private void InitCombo()
    {
        ComboTween = UI.Find("Combo").GetComponent<UIPlayTween>();
        ComboNumber = UI.Find("Combo/Number").GetComponent<NumberAtlas>();
        // Static MotorControl events play the combo panel's show and hide tweens.
        MotorControl.ShowCombo += () => UIController.Show(ComboTween);
        MotorControl.HideCombo += () => UIController.Hide(ComboTween);
    }

    private void InitButton()
    {
        Point = UI.Find("Finger/Point");
        Target = UI.Find("Finger/Target");
        // Anchors the Target marker to the bike's transform, so finger offsets are measured
        // against the bike.
        HUD.Follow(Target, playerTran);

        // Finger moves and releases reach FingerKeep and FigerLeave.
        FingerMove.OnFingerMove = FingerKeep;
        FingerMove.OnFingerLeave = FigerLeave;

        NO2Switch = UI.Find("Buttons/NO2Switch/Icon").gameObject;

        //Speed Up
        UIEventListener.Get(UI.Find("Buttons/Finger").gameObject).onPress = delegate(GameObject sender, bool state)
        {
            // The touch state is always recorded for FingerKeep; only in gravity mode does holding
            // the button drive the nitro.
            isFingerTouch = state;
            if (!isFingerControl)
            {
                NO2Switch.SetActive(state);
                control.SpeedUpAction(state);
            }
        };

        //NO2 Button
        UIEventListener.Get(UI.Find("Buttons/NO2Switch").gameObject).onClick = delegate
        {
            // Nitro cannot be toggled while starting, tumbling or braking; otherwise the icon is
            // flipped and its new state is passed as on or off.
            if (control.MainAction != Action.BeginRun && control.MainAction != Action.Tumble && control.MainAction != Action.Brake)
            {
                NO2Switch.SetActive(!NO2Switch.activeSelf);
                control.SpeedUpAction(NO2Switch.activeSelf);
            }
        };

        //Pause
        UIEventListener.Get(UI.Find("Buttons/Pause").gameObject).onClick = delegate { PauseGame(); };

        //SwitchControlMethod
        ControlSprite = UI.Find("Buttons/Control").GetComponent<UISprite>();
        // The saved preference picks the initial mode and its icon.
        isFingerControl = Data.UsersInfo.FingerControl;
        ControlSprite.spriteName = isFingerControl ? "Control_Finger" : "Control_Gravity";
        UIEventListener.Get(ControlSprite.gameObject).onClick = delegate { SwitchControlMethod(); };

        //Menu
        MenuObj = UI.Find("Menu").gameObject;
        UIEventListener.Get(UI.Find("Menu/MenuBtn/Continue").gameObject).onClick = delegate(GameObject sender)
        {
            // Continue restarts the 4-second countdown instead of resuming at once.
            UIControl.AnimationCallBack(sender, () => BackGame());
        };

        UIEventListener.Get(UI.Find("Menu/MenuBtn/Reset").gameObject).onClick = delegate(GameObject sender)
        {
            UIControl.AnimationCallBack(sender, () => PlayAgain());
        };

        UIEventListener.Get(UI.Find("Menu/MenuBtn/Exit").gameObject).onClick = delegate(GameObject sender)
        {
            UIControl.AnimationCallBack(sender, () => ExitMenu());
        };

        //ScoreBoard
        UIEventListener.Get(UI.Find("ScoreBoard/Reset").gameObject).onClick = delegate(GameObject sender)
        {
            UIControl.AnimationCallBack(sender, () => PlayAgain());
        };

        UIEventListener.Get(UI.Find("ScoreBoard/Exit").gameObject).onClick = delegate(GameObject sender)
        {
            UIControl.AnimationCallBack(sender, () => ExitMenu());
        };
    }

    //UI调试用组件
    private void InitDebugTool()
    {
        // Clicking the Score element shows or hides this hidden debug panel; the panel is
        // deactivated at the end of this method.
        var Tween = UI.Find("Buttons/HideButtons").GetComponent<UIPlayTween>();
        UIEventListener.Get(UI.Find(HUD_Score).gameObject).onClick = delegate
        {
            if (Tween.gameObject.activeSelf)
            {
                UIController.Hide(Tween);
            }
            else
            {
                UIController.Show(Tween);
            }
        };

        //Item
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Bumper").gameObject).onClick = delegate { ItemManager.UseFreeItem("Bumper"); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Magnet").gameObject).onClick = delegate { ItemManager.UseFreeItem("Magnet"); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Propeller").gameObject).onClick = delegate { ItemManager.UseFreeItem("Propeller"); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Eidolon").gameObject).onClick = delegate { ItemManager.UseFreeItem("Eidolon"); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/RepelField").gameObject).onClick = delegate { ItemManager.UseFreeItem("RepelField"); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/ReserveFuel").gameObject).onClick = delegate { ItemManager.UseFreeItem("ReserveFuel"); };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/EndlessOil").gameObject).onClick = delegate
        {
            // Flips the motor's fuel limit; the background turns green when the limit is off.
            motor.isLimitOil = !motor.isLimitOil;
            UI.Find("Buttons/HideButtons/EndlessOil/Bg").GetComponent<UISprite>().color = motor.isLimitOil ? ColorTool.Gray : ColorTool.Green;
        };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/EndlessNO2").gameObject).onClick = delegate
        {
            motor.isLimitNO2 = !motor.isLimitNO2;
            UI.Find("Buttons/HideButtons/EndlessNO2/Bg").GetComponent<UISprite>().color = motor.isLimitNO2 ? ColorTool.Gray : ColorTool.Green;
        };

        //结束游戏
        UIEventListener.Get(UI.Find("Buttons/HideButtons/EndGame").gameObject).onClick = delegate
        {
            // Forces the motor's fuel limit on and sets its runTime to 2.
            motor.isLimitOil = true;
            motor.runTime = 2f;
        };

        //设置阴影
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Shadow").gameObject).onClick = delegate
        {
            var light = GameObject.Find("Sun").GetComponent<Light>();
            // Toggles the Sun light between no shadows and hard shadows; the background is green
            // while shadows are on.
            light.shadows = light.shadows == LightShadows.None ? LightShadows.Hard : LightShadows.None;
            UI.Find("Buttons/HideButtons/Shadow/Bg").GetComponent<UISprite>().color = light.shadows == LightShadows.None ? ColorTool.Gray : ColorTool.Green;
        };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/Fog").gameObject).onClick = delegate
        {
            // Turns the GlobalFog component on the main camera on or off.
            var fog = Camera.main.GetComponent<GlobalFog>();
            fog.enabled = !fog.enabled;
            UI.Find("Buttons/HideButtons/Fog/Bg").GetComponent<UISprite>().color = fog.enabled ? ColorTool.Green : ColorTool.Gray;
        };

        //Tumble
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Tumble").gameObject).onClick = delegate { control.TumbleAction(); };

        //Warp Gate
        UIEventListener.Get(UI.Find("Buttons/HideButtons/WarpGate").gameObject).onClick = delegate { ItemManager.UseFreeItem("WarpGate"); };

        //Scene
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Scene/Null").gameObject).onClick = delegate { ChoiseLevel(LevelType.Null); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Scene/Village").gameObject).onClick = delegate { ChoiseLevel(LevelType.Village); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Scene/Valley").gameObject).onClick = delegate { ChoiseLevel(LevelType.Valley); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Scene/Beach").gameObject).onClick = delegate { ChoiseLevel(LevelType.Beach); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Scene/Bridge").gameObject).onClick = delegate { ChoiseLevel(LevelType.Bridge); };
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Scene/Pastoral").gameObject).onClick = delegate { ChoiseLevel(LevelType.Pastoral); };
        // Starts with the Null scene selected so exactly one scene button is green.
        ChoiseLevel(LevelType.Null);

        //Road
        UIEventListener.Get(UI.Find("Buttons/HideButtons/Road/OpenGold").gameObject).onClick = delegate
        {
            // Each road toggle flips a RoadManager flag; green means on, gray means off.
            RoadManager.Self.OpenGold = !RoadManager.Self.OpenGold;
            UI.Find("Buttons/HideButtons/Road/OpenGold/Bg").GetComponent<UISprite>().color = RoadManager.Self.OpenGold ? ColorTool.Green : ColorTool.Gray;
        };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/Road/OpenItem").gameObject).onClick = delegate
        {
            RoadManager.Self.OpenItem = !RoadManager.Self.OpenItem;
            UI.Find("Buttons/HideButtons/Road/OpenItem/Bg").GetComponent<UISprite>().color = RoadManager.Self.OpenItem ? ColorTool.Green : ColorTool.Gray;
        };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/Road/OpenDashArea").gameObject).onClick = delegate
        {
            RoadManager.Self.OpenDashArea = !RoadManager.Self.OpenDashArea;
            UI.Find("Buttons/HideButtons/Road/OpenDashArea/Bg").GetComponent<UISprite>().color = RoadManager.Self.OpenDashArea ? ColorTool.Green : ColorTool.Gray;
        };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/Road/OpenVehicle").gameObject).onClick = delegate
        {
            RoadManager.Self.OpenVehicle = !RoadManager.Self.OpenVehicle;
            UI.Find("Buttons/HideButtons/Road/OpenVehicle/Bg").GetComponent<UISprite>().color = RoadManager.Self.OpenVehicle ? ColorTool.Green : ColorTool.Gray;
        };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/Road/OpenBlock").gameObject).onClick = delegate
        {
            RoadManager.Self.OpenBlock = !RoadManager.Self.OpenBlock;
            UI.Find("Buttons/HideButtons/Road/OpenBlock/Bg").GetComponent<UISprite>().color = RoadManager.Self.OpenBlock ? ColorTool.Green : ColorTool.Gray;
        };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/Road/OpenSpringBoard").gameObject).onClick = delegate
        {
            RoadManager.Self.OpenSpringBoard = !RoadManager.Self.OpenSpringBoard;
            UI.Find("Buttons/HideButtons/Road/OpenSpringBoard/Bg").GetComponent<UISprite>().color = RoadManager.Self.OpenSpringBoard ? ColorTool.Green : ColorTool.Gray;
        };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/Road/OpenVice").gameObject).onClick = delegate
        {
            RoadManager.Self.OpenVice = !RoadManager.Self.OpenVice;
            UI.Find("Buttons/HideButtons/Road/OpenVice/Bg").GetComponent<UISprite>().color = RoadManager.Self.OpenVice ? ColorTool.Green : ColorTool.Gray;
        };

        UIEventListener.Get(UI.Find("Buttons/HideButtons/Road/OpenGate").gameObject).onClick = delegate
        {
            RoadManager.Self.OpenGate = !RoadManager.Self.OpenGate;
            UI.Find("Buttons/HideButtons/Road/OpenGate/Bg").GetComponent<UISprite>().color = RoadManager.Self.OpenGate ? ColorTool.Green : ColorTool.Gray;
        };

        Tween.gameObject.SetActive(false);
    }

    private void InitGuider()
    {
        Guider_Gravity = UI.Find("Guider/Gravity").gameObject;
        Guider_Finger = UI.Find("Guider/Finger").gameObject;

        UIEventListener.Get(UI.Find("Guider/Gravity/Bg").gameObject).onClick = delegate
        {
            // Dismissing either guider calls ResumeGame, which undoes the timeScale 0 set when the
            // guider was shown.
            Guider_Gravity.SetActive(false);
            ResumeGame();
        };

        UIEventListener.Get(UI.Find("Guider/Finger/Bg").gameObject).onClick = delegate
        {
            Guider_Finger.SetActive(false);
            ResumeGame();
        };
    }

    private void InitOther()
    {
        CountdownUI = UI.Find("Countdown").GetComponent<UISprite>();
        EndItemBtn = UI.Find("Buttons/EndItem").gameObject;
        EndItemBtn.SetActive(false);

        // Reserve fuel owned: the run's stats wait, with isStats false, until the 5-second offer
        // is used or expires.
        if (ItemManager.ReserveFuel)//没有使用过的话。
        {
            isStats = false;
            EndTime = ItemTime;
            EndTimeUI = UI.Find("Buttons/EndItem/Time").GetComponent<UISprite>();
            UIEventListener.Get(EndItemBtn).onClick = delegate
            {
                // Using the item sets EndTime to 0, which stops ShowEndItem, then hides the button
                // and releases the stats.
                ItemManager.ReserveFuelItem.Used();
                EndTime = 0f;
                EndItemBtn.SetActive(false);
                isStats = true;
            };
        }
        else
        {
            isStats = true;
        }

        // Found by a global scene path rather than under UI, so the flash sprite lives under
        // MainUI/Main.
        Flash = GameObject.Find("MainUI/Main/Flash").GetComponent<UISprite>();
        GateTime = UI.Find("GateTime").gameObject;
        GateCircle = GateTime.transform.Find("Time").GetComponent<UISprite>();
        GateTime.SetActive(false);

        // The gate handler flashes the screen on both entry and exit.
        MotorControl.WarpGateEvent += WarpGateEvent;
        MotorControl.EndEvent += () => isEnd = true;
    }

    private void InitHUD()
    {
        this.HUD = UI.Find("HUD").GetComponent<HUD>();

        ComboTrigger.ComboEvent += (gameObj, combo, score) =>
        {
            // Combo, car-explosion and pickup text float at the object that fired the event;
            // over-line, jump and cross text float at the bike.
            this.HUD.Display(gameObj.transform, HUDType.Rise, HUD_Score, "+ " + score);

            AudioManager.Play(ResourceManager.SU_UD);
        };

        StationTrigger.OverLineEvent += (gameObj, msg) =>
        {
            this.HUD.Display(control.mTran, HUDType.Rise, HUD_OverLine, ("+ " + msg));
        };

        Car.ExplodeEvent += (target, msg) =>
        {
            this.HUD.Display(target, HUDType.Rise, HUD_Score, "+ " + msg);
        };

        RandomItem.PickupItemEvent += (target, msg) =>
        {
            // Pickups use the Scale style and pass an extra true flag, unlike the rising score
            // texts.
            this.HUD.Display(target, HUDType.Scale, HUD_Item, msg, true);
        };

        SpringBoardTrigger.JumpEvent += (gameObj, msg) =>
        {
            this.HUD.Display(control.mTran, HUDType.Rise, HUD_Score, "+ " + msg);
        };

        CrossTrigger.CrossEvent += (gameObj, msg) =>
        {
            this.HUD.Display(control.mTran, HUDType.Rise, HUD_Score, "+ " + msg);
        };
    }

    //显示UI
    public void ShowUI()
    {
        if (!Active)
        {
            return;
        }

        //速度计
        MPHNum.SetNumber(control.MPH);
        // Speed as a share of the motor's limit; at half the limit the fill is 0.5 and the needle
        // rotates to 90 degrees on z.
        MPHScale.fillAmount = control.speed / motor.limitSpeed;
        Inductor.rotation = Quaternion.Euler(0, 180, MPHScale.fillAmount * 180);

        //状态条
        Oil.fillAmount = motor.GetOilTime();
        NO2.fillAmount = motor.GetNO2Time();
        // A full nitro bar pulses through its TweenColor; when it drops below full, the color is
        // reset to white and the pulse stops.
        if (NO2.fillAmount == 1)
        {
            NO2Tween.enabled = true;
        }
        else if (NO2Tween.enabled)
        {
            NO2.color = ColorTool.White;
            NO2Tween.enabled = false;
        }

        // A bar at or below 0.005 counts as empty and turns the nitro icon off.
        if (NO2.fillAmount <= 0.005f)
        {
            NO2Switch.SetActive(false);
        }

        if (control.MainAction == Action.Tumble)
        {
            NO2Switch.SetActive(false);
        }

        ScoreLab.text = player.score.ToString();
        GoldLab.text = player.gold.ToString();

        // The level bar and number are frozen while the warp gate is open.
        if (!RoadManager.OpenWarpGate)
        {
            LevelBar.value = roadManager.GetLevelPrecent();
            LevelNum.text = RoadManager.Level.ToString();
        }

        // A count of zero leaves the last combo number on screen rather than showing 0.
        if (control.comboCount > 0)
        {
            ComboNumber.SetNumber(control.comboCount);
        }

        if (GateTime.activeSelf)
        {
            // Warp gate progress is elapsed time over total time; for example 1.5 of 3 seconds
            // fills half the circle.
            GateCircle.fillAmount = player.travel.during / player.travel.duringTime;
        }

        ShowCountdown();
        ShowEndItem();
    }

    #endregion

    private System.Collections.IEnumerator ShowItemNotices()
    {
        // WaitForSeconds uses scaled time, so a pause or guider that sets timeScale to 0 delays
        // these notices.
        yield return new WaitForSeconds(0.5f);
        UIPlayTween[] Tweens = new UIPlayTween[3];
        // Notices are numbered compactly: owning only Gold and Score additions uses Notice1 and
        // Notice2, stored in slots 1 and 2.
        int NoticeIndex = 0;
        if (ItemManager.Inductor)
        {
            Tweens[0] = ShowItemNotice(++NoticeIndex, ItemManager.InductorItem);
        }
        if (ItemManager.GoldAddition)
        {
            Tweens[1] = ShowItemNotice(++NoticeIndex, ItemManager.GoldAdditionItem);
        }
        if (ItemManager.ScoreAddition)
        {
            Tweens[2] = ShowItemNotice(++NoticeIndex, ItemManager.ScoreAdditionItem);
        }
        for (int i = 0, imax = Tweens.Length; i < imax; i++)
        {
            if (Tweens[i] != null)
            {
                UIController.Show(Tweens[i]);
            }
        }
        // All shown notices stay up for 3 seconds, then hide together.
        yield return new WaitForSeconds(3f);
        for (int i = 0, imax = Tweens.Length; i < imax; i++)
        {
            if (Tweens[i] != null)
            {
                UIController.Hide(Tweens[i]);
            }
        }
    }

    private UIPlayTween ShowItemNotice(int index, Item item)
    {
        // Fills notice slot index with the item's Up_ icon and description, and also turns on the
        // matching States slot icon, which stays visible.
        Transform notice = UI.Find("ItemNotices/Notice" + index);
        notice.Find("Icon").GetComponent<UISprite>().spriteName = "Up_" + item.itemName;
        notice.Find("Text").GetComponent<UILabel>().text = item.description;

        UISprite state = UI.Find("States/State" + index).GetComponent<UISprite>();
        state.spriteName = "Up_" + item.itemName;
        state.gameObject.SetActive(true);

        return notice.GetComponent<UIPlayTween>();
    }

    //展示倒计时
    public void ShowCountdown()
    {
        if (CountdownTime > 0)
        {
            // Uses NGUI's unscaled RealTime delta, so the countdown runs even while timeScale is 0
            // after a pause.
            CountdownTime -= RealTime.deltaTime;
            // The fractional part drives a shrink per digit: at 2.7 seconds the scale is 0.7 and
            // the sprite is count_2.
            float scale = CountdownTime - (int)CountdownTime;//倒计时的数字缩放动画
            CountdownUI.transform.localScale = new Vector3(scale, scale, scale);
            CountdownUI.spriteName = "count_" + (int)(CountdownTime);

            // On the first game, the gravity guider appears and time freezes until it is
            // dismissed; otherwise play resumes at once.
            if (CountdownTime < 0)
            {
                if (Data.UsersInfo.IsFirstGame)
                {
                    Guider_Gravity.SetActive(true);
                    Data.UsersInfo.IsFirstGame = false;
                    Time.timeScale = 0;
                }
                else
                {
                    ResumeGame();
                }
            }

            // Trace from 4: when 3.98 is reached, Temp becomes 3 and the countdown sound plays;
            // when 0.99 is reached, Temp becomes 0 and GO plays.
            if (CountdownTimeTemp > CountdownTime)
            {
                CountdownTimeTemp = (int)(CountdownTime);
                AudioManager.Play(CountdownTimeTemp > 0 ? ResourceManager.SU_CountDown : ResourceManager.SU_GO);
            }
        }
    }

    //展示保留道具时间
    private void ShowEndItem()
    {
        // Runs only after the run ends, with no countdown active and the offer still open; it uses
        // scaled time, unlike the countdown.
        if (isEnd && CountdownTime == 0 && EndTime > 0)
        {
            EndTime -= Time.deltaTime;
            // Remaining share of the 5-second offer; 2.5 seconds left fills half.
            EndTimeUI.fillAmount = EndTime / ItemTime;
            isEnd = EndTime > 0;
            EndItemBtn.SetActive(isEnd);
            isStats = !isEnd;
        }
    }

    //恢复游戏
    private void ResumeGame()
    {
        CountdownUI.gameObject.SetActive(false);
        Time.timeScale = 1;
        // Zeroing the countdown stops ShowCountdown and satisfies ShowEndItem's CountdownTime == 0
        // check.
        CountdownTime = 0;

        if (GamePlay != null)
        {
            GamePlay(true);
        }
    }

    //菜单==============================

    private void BackGame()
    {
        // Restarts a full 4-second countdown; ResumeGame is reached when it passes zero.
        CountdownTime = CountdownDuring;
        CountdownTimeTemp = (int)CountdownDuring;
        MenuObj.SetActive(false);
        CountdownUI.gameObject.SetActive(true);
    }

    //重玩==============
    private void PlayAgain()
    {
        // timeScale is global and survives the scene load, so it is reset first in case the game
        // was paused.
        Time.timeScale = 1;
        Application.LoadLevel("Game");
    }

    //退出===========
    private void ExitMenu()
    {
        Time.timeScale = 1;
        // The tryout ID is cleared before returning to the menu scene.
        GameManager.TryoutID = 0;
        Application.LoadLevel("Menu");
    }

    //暂停==========
    public void PauseGame()
    {
        // Pausing is allowed only while moving and not braking; zeroing CountdownTime cancels any
        // countdown in progress.
        if (control.speed > 0)
        {
            if (control.MainAction != Action.Brake)
            {
                CountdownTime = 0;
                Time.timeScale = 0;
                MenuObj.SetActive(true);
                if (GamePlay != null)
                {
                    GamePlay(false);
                }
            }
        }
    }

    private void ChoiseLevel(LevelType level)
    {
        // Sets the level RoadManager aims for, then grays every Scene child and greens the
        // selected one; child names must match the LevelType's name.
        RoadManager.DestineLevel = level;

        Transform scene = UI.Find("Buttons/HideButtons/Scene");
        for (int i = 0, imax = scene.childCount; i < imax; i++)
        {
            scene.GetChild(i).Find("Bg").GetComponent<UISprite>().color = ColorTool.Gray;
        }

        scene.Find(level + "/Bg").GetComponent<UISprite>().color = ColorTool.Green;
    }

    //切换操作
    private void SwitchControlMethod()
    {
        // The saved preference and the cached flag are toggled together.
        isFingerControl = Data.UsersInfo.FingerControl = !Data.UsersInfo.FingerControl;
        ControlSprite.spriteName = isFingerControl ? "Control_Finger" : "Control_Gravity";
        // A slide is triggered on every switch unless the bike is tumbling.
        if (control.MainAction != Action.Tumble)
        {
            control.SlideAction();
        }

        // The first switch ever shows the finger guider and freezes time until its background is
        // clicked.
        if (Data.UsersInfo.IsFirstSwitch)
        {
            Guider_Finger.SetActive(true);
            Data.UsersInfo.IsFirstSwitch = false;
            Time.timeScale = 0;
        }
    }

    //手指操作的时候 保持不动 persist
    private void FingerKeep(float x, float y)
    {
        // Outside finger mode, when the button is not held, or while tumbling or braking, the
        // point marker is hidden and no steering is sent.
        if (!isFingerControl || !isFingerTouch || control.MainAction == Action.Tumble || control.MainAction == Action.Brake)
        {
            if (Point.gameObject.activeSelf)
            {
                Point.gameObject.SetActive(false);
            }
            return;
        }

        if (!Point.gameObject.activeSelf)
        {
            Point.gameObject.SetActive(true);
        }
        Point.localPosition = new Vector3(x, y, 0);
        // Horizontal distance from the finger to the bike marker; for example, Target at 0 and a
        // finger at -100 give 100, while a finger at 30 gives -30.
        float xOffset = Target.localPosition.x - Point.localPosition.x;

        // Offsets under 60 units are a dead zone, so the -30 example sends Null and the bike goes
        // straight.
        const float MinFingerOffset = 60f;
        if (Mathf.Abs(xOffset) >= MinFingerOffset)
        {
            // The target sits at the bike. A finger to its left gives a positive offset, so it
            // steers Left; a finger to its right steers Right.
            ControlDirction d = xOffset > 0 ? ControlDirction.Left : ControlDirction.Right;
            if (dirc != d)
            {
                // Null is sent first so the old direction is released before the new one is
                // pressed.
                control.PhoneButton(ControlDirction.Null);
                dirc = d;
            }
            control.PhoneButton(d);
        }
        else
        {
            dirc = ControlDirction.Null;
            control.PhoneButton(dirc);
        }
    }

    //手指离开 leave
    private void FigerLeave()
    {
        if (!isFingerControl)
        {
            return;
        }

        // Lifting the finger hides the marker and sends Null to stop steering.
        Point.gameObject.SetActive(false);
        dirc = ControlDirction.Null;
        if (control.MainAction != Action.Tumble || control.MainAction == Action.Brake)
        {
            control.PhoneButton(dirc);
        }
    }

    private void WarpGateEvent(bool isEnter)
    {
        MainUI.StartCoroutine(FlashEffect());
        // The gate timer circle is shown on entry and hidden on exit.
        GateTime.SetActive(isEnter);
    }

    private System.Collections.IEnumerator FlashEffect()
    {
        float time = 0;
        // Alpha follows FlashCurve until 3 seconds of scaled time have passed; a frozen timeScale
        // holds the flash at its current alpha.
        while (time <= FlashTime)
        {
            Flash.alpha = FlashCurve.Evaluate(time);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
    }
}
