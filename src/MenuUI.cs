/*
 * Sets up the menu scene. It finds the Main root, builds the shared layout controller and one
 * object per menu screen, and shows the Start layout. PhoneListener's back event is hooked to an
 * exit prompt and its pause event to saving data. Each frame Update lets the start, shop and task
 * screens refresh themselves. When the mask animation ends, CallBackEnter fills the motor window
 * according to the current layout.
 */
using System;
using UnityEngine;
/**
 * 菜单UI
 */
public class MenuUI : MonoBehaviour
{
    private Transform UI;
    private UIControl UIC;

    public StartUI StartUI;
    public MotorUI MotorUI;
    public ShopUI ShopUI;
    public TaskUI TaskUI;
    public PromptUI Prompt;
    public OptionUI OptionUI;

    private UIPlayTween Mask; //难度遮罩

    void Start()
    {
        // Time.timeScale is global and survives scene loads. At 0, Time.deltaTime would be 0 and
        // the gold counter in StartUI would never advance.
        Time.timeScale = 1;

        UI = transform.Find("Main"); //UI
        Mask = UI.Find("MotorWin/Button/Mask").GetComponent<UIPlayTween>();


        // Created ahead of the screens; StartUI takes its controller from the static UIControl.UIC
        // rather than from this field.
        UIC = new UIControl(UI, this); //UI控制器
		
        // 初始化各个界面
        StartUI = new StartUI(UI.Find("StartWin"), this);
        MotorUI = new MotorUI(UI.Find("MotorWin"), this);
        ShopUI = new ShopUI(UI.Find("ShopWin"), this);
        TaskUI = new TaskUI(UI.Find("TaskWin"), this);
        Prompt = new PromptUI(UI.Find("Prompt")); //提示框初始化
        OptionUI = new OptionUI(UI.Find("Option")); //设置界面

        UIC.SetLayout(UIControl.UILayout.Start); //初始界面布局

        //后退按键
        PhoneListener.BackEvent+=delegate
        {
            //提示退出游戏
            PromptUI.Choise(Internation.GetProperty("ExitGame"), ExitGame);
        };

        //切出游戏
        PhoneListener.PauseEvent += delegate
        {
            Data.SaveData(); //保存数据
            Timer.GC(); //内存回收
        };
    }

    void Update()
    {
        //这些界面是通过标志位判断
        StartUI.ShowUI(); //主界面
        // MotorUI is not polled here; it is filled from CallBackEnter instead. Each ShowUI checks
        // its own window's active flag.
        ShopUI.ShowUI(); //商店
        TaskUI.ShowUI(); //任务
    }

    /**
     * 难度遮罩播放回调，遮罩动画结束时调用
     */
    public void CallBackEnter()
    {
        // Only the MotorAtt, MotorLv and Shop layouts fill content; any other layout just hides
        // the mask.
        if (UIC.Layout == UIControl.UILayout.MotorAtt)
        {
            MotorUI.ShowMotorAtt(); //显示
        }
        else if (UIC.Layout == UIControl.UILayout.MotorLv)
        {
            MotorUI.ShowLvAtt(); //显示
        }
        else if (UIC.Layout == UIControl.UILayout.Shop)
        {
            MotorUI.ShowMotorTitle(); //显示
        }
        MaskShow(false);
    }

    /**
     * 难度遮罩播放回调，遮罩动画结束时调用
     * @param target
     */
    public void CallBackExit(GameObject target)
    {
        target.SetActive(false);
    }


    /**
     * 遮罩播放
     * @param isShow
     */
    public void MaskShow(bool isShow)
    {
        if (isShow)
        {
            UIController.Show(Mask); //显示
        }
        else
        {
            UIController.Hide(Mask);
        }
    }

    /**
     * 设置界面
     * @param isSwitch
     */
    public void SwitchOption(bool isSwitch)
    {
        OptionUI.Switch(isSwitch);
    }

    /**
     * 清理数据
     */
    public void ClearData()
    {
        //设定提示信息
        PromptUI.Choise(Internation.GetProperty("NoticeResetGame2"), NoticeResetGame);
    }

    /**
     * 重设回调
     * @param isReset
     */

    public void NoticeResetGame(bool isReset)
    {
        if (isReset)
        {
            // The data file is deleted and the setting flag cleared before the Load scene reloads.
            Persistence.DeleteDataFile();
            ResourceManager.IsInitSetting = false;
            Application.LoadLevel("Load");
        }
    }

    /**
     * 提示退出游戏
     */

    public void ExitGame(bool isColse)
    {
        if (isColse)
        {
            // Same save and cleanup as the pause handler, done before Application.Quit ends the
            // app.
            Data.SaveData(); //保存数据
            Timer.GC(); //内存回收
            Application.Quit(); //退出
        }
    }

    /// <summary>
    /// 测试平衡性，添加钱
    /// </summary>
    public void AddMoney()
    {
        Data.UsersInfo.Gold += 20000;
    }
}
