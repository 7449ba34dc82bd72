/*
 * Runs the main menu screen. Its buttons switch layouts through the shared UIControl, open
 * settings or call the Android bridge, and the state bar's back button returns to the previous
 * layout. While the start window is hidden, each frame moves the gold label toward
 * Data.UsersInfo.Gold. It also shows the task icon when either the daily or the main task list
 * passes TaskManager.CheckTask.
 */
using UnityEngine;
/**
 * 开始界面
 */
public class StartUI
{
    private Transform UI;
    private GameObject mObj; //物体本身
    private MenuUI MenuUI;
    private UIControl UIC;

    private GameObject NoticeTask; //提示图标

    private UILabel GoldLab; //金币文本
    private float AddDuring = 0; //金币增加的间隔时间
    private int GoldNum = 0; //增加中途的数量
    const float AdditionRate = 0.05f; //金币增加的间隔
    /// <summary>
    /// The label changes at most once every AdditionRate seconds, about 20 times a second. Each
    /// change moves it by a share of AdditionStep * Time.deltaTime of the remaining gap.
    /// </summary>
    const float AdditionStep = 10; //增加速度

    /**
	 * 构造
	 * @param ui
	 * @param menuUI
	 */

    public StartUI(Transform ui, MenuUI menuUI)
    {
        UI = ui; //加载界面
        mObj = UI.gameObject; //本身
        MenuUI = menuUI; //主菜单ui
        UIC = UIControl.UIC;

        GameObject StartBtn = UI.Find("Start").gameObject;
        GameObject MotorBtn = UI.Find("Motor").gameObject;
        GameObject TaskBtn = UI.Find("Task").gameObject;
        GameObject MoreGameBtn = UI.Find("MoreGame").gameObject;
        GameObject SetBtn = UI.Find("Setting").gameObject;
        NoticeTask = UI.Find("Task/Notice").gameObject;

        // 开始游戏
        UIEventListener.Get(StartBtn).onClick = delegate(GameObject sender)
        {
            GameManager.TryoutID = 0; //商店为正常模式
            UIC.SetLayout(UIControl.UILayout.Shop);
        };

        // 摩托车
        UIEventListener.Get(MotorBtn).onClick = delegate(GameObject sender) { UIC.SetLayout(UIControl.UILayout.MotorAtt); };

        // 任务
        UIEventListener.Get(TaskBtn).onClick = delegate(GameObject sender) { UIC.SetLayout(UIControl.UILayout.Task); };

        // 跳转
        UIEventListener.Get(MoreGameBtn).onClick = delegate(GameObject sender) { AndroidAPI.Invoke("ShowMoreGame"); };

        //设置 加载option中代码
        UIEventListener.Get(SetBtn).onClick = delegate(GameObject sender) { MenuUI.SwitchOption(true); };

        //退出主界面
        Transform StateBar = UI.parent.Find("StateBar");
        // The back button sits in the StateBar beside this window. The layout goes back through
        // UIControl.AnimationCallBack.
        UIEventListener.Get(StateBar.Find("Btn_Back").gameObject).onClick = delegate(GameObject sender)
        {
            UIControl.AnimationCallBack(sender, delegate() { BackUILayout(); });
        };

        //金币显示初始化
        GoldLab = StateBar.Find("Gold").GetComponent<UILabel>();
        // Starting from the saved total means no count-up plays when the menu opens.
        GoldNum = Data.UsersInfo.Gold;
        GoldLab.text = GoldNum.ToString();

        TaskNotice(); //任务提示
    }

    /**
	 * 显示
	 */
    public void ShowUI()
    {
        if (mObj.activeSelf == false)
        {
            //金币增加的时间值
            AddDuring -= Time.deltaTime;
            if (AddDuring <= 0)
            {
                // Reset to the full interval rather than added to it, so time left over from a
                // long frame is dropped.
                AddDuring = AdditionRate;
                if (GoldNum != Data.UsersInfo.Gold)
                {
                    AddtionGold(); //增加金币
                }
            }
            TaskNotice(); //任务提示
        }
    }

    /**
	 * 增加金币效果
	 */
    private void AddtionGold()
    {
        float gold = GoldNum;
        float real = Data.UsersInfo.Gold;
        gold = Mathf.Lerp(gold, real, AdditionStep * Time.deltaTime); //插值
        // Mathf.Lerp clamps t to 1, so with a deltaTime of 0.016 the step is 0.16 of the gap: 1000
        // toward 21000 gives 4200. The int cast truncates, so 20999 toward 21000 gives 20999.16
        // and would stay at 20999. When MathD.isEqual(GoldNum, gold, 2) holds, the real total is
        // used instead.
        if (MathD.isEqual(GoldNum, gold, 2))
        {
            gold = real; //最终值
        }
        GoldNum = (int) gold;
        GoldLab.text = GoldNum.ToString();
    }

    /**
	 * 退出上界面
	 */
    private void BackUILayout()
    {
        UIC.BackLastLayout();
    }

    /**
	 * 任务提示
	 */
    private void TaskNotice()
    {
        bool isOk = TaskManager.CheckTask(TaskManager.TasksDay); //判断是否有可领取的奖励
        if (isOk == false)
        {
            isOk = TaskManager.CheckTask(TaskManager.Tasks); //判断是否有可领取的奖励
        }
        NoticeTask.SetActive(isOk);
    }
}
