/*
 * Shows daily and main tasks in two tabs. Each tab has a fixed pool of TaskItemUI rows, one per
 * task slot, created on the first fill and reused afterward. Rows are filled in status order:
 * claimable first, then unfinished, then claimed. An unfinished daily task can be swapped for gold
 * after confirmation, and claiming a finished task re-sorts its list. The daily-reset event
 * refills the daily rows.
 */
using System;
using UnityEngine;
/**
 *任务界面
 */
public class TaskUI
{
    private const string KeyDay = "Day";
    private const string KeyTask = "Task";
    private Transform UI; //UI
    private GameObject mObj;
    private MenuUI MenuUI;
    private TabUI Tab; //分页器
    private TaskItemUI[] TaskDayUIs; //任务列表UI
    private TaskItemUI[] TaskUIs; // 任务列表UI
    private GameObject NoticeDay; //每日提示图标
    private GameObject NoticeWeek; //每周提示图标
    private GameObject NoticeTask; //提示图标

    const int InitY = 330; //滚动列表初始高
    /// <summary>
    /// Slot i sits at y = InitY - i * Height, so slots 0, 1 and 2 sit at 330, 170 and 10. Slot
    /// positions never change; sorting changes which task each slot shows.
    /// </summary>
    const int Height = 160; //每次滚动高

    /**
	 * 构造
	 * @param ui
	 * @param menuUI
	 */

    public TaskUI(Transform ui, MenuUI menuUI)
    {
        UI = ui;
        mObj = UI.gameObject;
        MenuUI = menuUI;

        //各对象
        GameObject PanelDay = UI.Find("Items/Day").gameObject;
        GameObject PanelTask = UI.Find("Items/Task").gameObject;
        GameObject ScrollDay = UI.Find("ScrollBar/ScrollDay").gameObject;
        GameObject ScrollTask = UI.Find("ScrollBar/ScrollTask").gameObject;
        Transform TabDay = UI.Find("Tabs/TabDay");
        Transform TabTask = UI.Find("Tabs/TabTask");
        NoticeDay = TabDay.Find("Notice").gameObject;
        NoticeTask = TabTask.Find("Notice").gameObject;

        //分页
        Tab = new TabUI();
        Tab.AddTab(KeyDay, TabDay, new GameObject[] { PanelDay, ScrollDay });
        Tab.AddTab(KeyTask, TabTask, new GameObject[] { PanelTask, ScrollTask });
        Tab.ChoiseTab(KeyDay);

        //任务初始化
        TaskDayUIs = new TaskItemUI[TaskManager.TasksDay.Length];
        // InitTaskPanel reads UIs[i] for every task, so each row array must be at least as long as
        // its task array.
        TaskUIs = new TaskItemUI[TaskManager.Tasks.Length];
        InitTaskPanel(TaskManager.TasksDay, PanelDay.transform, TaskDayUIs);
        InitTaskPanel(TaskManager.Tasks, PanelTask.transform, TaskUIs);
        UI.Find("Prompt/Desc").GetComponent<UILabel>().text = Internation.GetProperty("TipTask"); //任务开启条件

        //每日刷新重新填充
        TaskManager.DayTaskReset += delegate
        {
            // On a daily reset every row already exists, so InitTaskPanel takes the
            // ResetTaskItemUI path and then re-sorts.
            InitTaskPanel(TaskManager.TasksDay, PanelDay.transform, TaskDayUIs);
        };
    }

    /**
	 * 任务面板初始化
	 * @param tasks
	 * @param ScrollView
	 * @param UIs
	 */
    private void InitTaskPanel(Task[] tasks, Transform ScrollView, TaskItemUI[] UIs)
    {
        for (int i = 0; i < tasks.Length; i++)
        {
            TaskItemUI ui = UIs[i];
            // A null slot means the row has not been made yet: the prefab is instantiated under
            // the panel and wrapped in a new TaskItemUI.
            if (ui == null)
            {
                GameObject obj = UnityEngine.Object.Instantiate(ResourceManager.TaskItem) as GameObject;
                obj.transform.parent = ScrollView;
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.transform.localPosition = new Vector3(-8, InitY - i * Height, 0);
                //创建任务项
                UIs[i] = new TaskItemUI(obj, tasks, i, this, UIs);
            }
            else
            {
                ui.ResetTaskItemUI(tasks, i); //初始化UI
            }
        }

        //任务排序
        SortTaskList(tasks, UIs);
    }

    /**
     * 排序并填充任务列表
     * @param tasks
     * @param UIs
     */
    private void SortTaskList(Task[] tasks, TaskItemUI[] UIs)
    {
        // Starts at -1 and is raised before each use, so the first filled slot is 0. The three
        // passes split tasks by isFinish and isReceive so each task lands in exactly one pass, and
        // slots 0 to tasks.Length - 1 are each filled once. For example, with A unfinished, B
        // finished but unclaimed and C claimed, the slots show B, A, C.
        int index = -1; //序号
        //完成可签收
        for (int i = 0; i < tasks.Length; i++)
        {
            Task task = tasks[i];
            if ((task.isFinish) && (task.isReceive == false))
            {
                index++;
                UIs[index].ShowUI(task);
            }
        }
        //未完成
        for (int i = 0; i < tasks.Length; i++)
        {
            Task task = tasks[i];
            if (task.isFinish == false)
            {
                index++;
                UIs[index].ShowUI(task);
            }
        }
        //已完成并签收
        for (int i = 0; i < tasks.Length; i++)
        {
            Task task = tasks[i];
            if ((task.isFinish) && (task.isReceive))
            {
                index++;
                UIs[index].ShowUI(task);
            }
        }
    }

    /**
     * 打开任务界面时按当前进度重新填充
     */
    public void Refresh()
    {
        SortTaskList(TaskManager.TasksDay, TaskDayUIs);
        SortTaskList(TaskManager.Tasks, TaskUIs);
    }

    /**
	 * 显示
	 */
    public void ShowUI()
    {
        if (mObj.activeSelf)
        {
            // 当前任务界面
            NoticeDay.SetActive(TaskManager.CheckTask(TaskManager.TasksDay));
            // Checked every frame while the window is active, so both tab icons follow task
            // progress.
            NoticeTask.SetActive(TaskManager.CheckTask(TaskManager.Tasks));
        }
    }

    /**
	 * 任务
	 */

    public class TaskItemUI
    {
        /// <summary>
        /// Gold charged to swap a daily task. FreshTask needs at least this much before asking: 100
        /// passes, 99 shows the not-enough-money message.
        /// </summary>
        const int FreshCost = 100; //玩家刷新消费
        TaskUI TaskUI;
        private GameObject ItemUI;
        private Transform UI;
        /// <summary>
        /// The row array this row belongs to, passed back to SortTaskList after a claim.
        /// </summary>
        private TaskItemUI[] UIs;
        /// <summary>
        /// ShowUI compares this reference with TaskManager.Tasks and TaskManager.TasksDay to choose
        /// the button for an unfinished task.
        /// </summary>
        private Task[] Tasks; //各任务列表
        private UISprite ItemIcon; //道具图标
        private UISprite TaskLevel; //任务等级
        private GameObject CountS; //显示S数量
        private GameObject CountM; //显示M数量
        private UILabel CountSLab; //S数量label
        private UILabel CountMLab; //M数量label
        private UILabel Description; //描述
        private UISprite Progress; //进度条
        private UILabel ProgressNum; //进度条数值
        private UISprite Btn; //领取按钮
        private GameObject Ok; //已完成图标

        /**
         *	构造
         * @param ItemUI
         * @param tasks
         */

        public TaskItemUI(GameObject ItemUI, Task[] tasks, int index, TaskUI TaskUI, TaskItemUI[] UIs)
        {
            this.TaskUI = TaskUI;
            this.UIs = UIs;
            Tasks = tasks;
            Init(ItemUI, tasks, index);
        }

        public void ResetTaskItemUI(Task[] tasks, int index)
        {
            Tasks = tasks;
            // Keeps the row's existing object and looks up its child widgets again; only the task
            // list binding changes.
            Init(ItemUI, tasks, index);
        }

        private void Init(GameObject ItemUI, Task[] tasks, int index)
        {
            this.ItemUI = ItemUI;
            UI = ItemUI.transform;

            ItemIcon = UI.Find("Item/Icon").GetComponent<UISprite>();
            TaskLevel = UI.Find("Item").GetComponent<UISprite>();
            CountS = UI.Find("CountS").gameObject;
            CountM = UI.Find("CountM").gameObject;
            CountSLab = UI.Find("CountS/Num").GetComponent<UILabel>();
            CountMLab = UI.Find("CountM/Num").GetComponent<UILabel>();
            Description = UI.Find("Desc").GetComponent<UILabel>();
            Progress = UI.Find("Progress/Bar").GetComponent<UISprite>();
            ProgressNum = UI.Find("Progress/Num").GetComponent<UILabel>();
            Btn = UI.Find("Btn").GetComponent<UISprite>();
            Ok = UI.Find("Ok").gameObject;
        }


        /**
         * 填充任务数据
         * @param task
         */
        public void ShowUI(Task task)
        {
            //描述
            Description.text = task.description;

            //进度条
            Progress.fillAmount = (float) task.count/task.total;
            // The fill and this label use the same count and total. Count 3 of total 10 gives fill
            // 0.3 and text 3/10, and the float cast keeps the fill fractional.
            ProgressNum.text = task.count + "/" + task.total;
            //按钮状态 
            if (task.isFinish == false)
            {
                Btn.gameObject.SetActive(true);
                Ok.SetActive(false);
                Progress.color = ColorTool.White;
                // Rows are reused, so each branch assigns onClick rather than adding to it. Here
                // that replaces the previous task's handler with one that does nothing.
                if (Tasks == TaskManager.Tasks)
                {
                    Btn.spriteName = "Btn_Change2";
                    UIEventListener.Get(Btn.gameObject).onClick = delegate(GameObject sender) { };
                }
                else if (Tasks == TaskManager.TasksDay)
                {
                    Btn.spriteName = "Btn_Change";
                    //刷新任务
                    UIEventListener.Get(Btn.gameObject).onClick = delegate(GameObject sender)
                    {
                        UIControl.AnimationCallBack(sender, delegate()
                        {
                            // The click goes through UIControl.AnimationCallBack to the gold check
                            // and confirm prompt. Only a confirmed choice reaches the second
                            // overload.
                            FreshTask(sender, delegate(bool isChoise)
                            {
                                if (isChoise) //确认刷新
                                {
                                    // Uses the task captured when ShowUI last ran for this row,
                                    // which is the task being replaced.
                                    FreshTask(Data.TaskDayInfo, TaskManager.TasksDayAll, TaskManager.TasksDay, task);
                                }
                            });
                        });
                    };
                }
            }
            else if (task.isReceive == false)
            {
                Btn.gameObject.SetActive(true);
                Ok.SetActive(false);
                Btn.spriteName = "Btn_Get";
                Progress.color = ColorTool.Green;
                //领取奖励
                UIEventListener.Get(Btn.gameObject).onClick = delegate(GameObject sender)
                {
                    UIControl.AnimationCallBack(sender, delegate() { AcceptAward(task); });
                };
            }
            else
            {
                // Claimed tasks hide the button; its old handler stays attached, but the button is
                // inactive.
                Btn.gameObject.SetActive(false);
                Ok.SetActive(true);
                Progress.color = ColorTool.Green;
            }

            //道具
            if (task.reward.ItemName == "Gold")
            {
                CountS.SetActive(false);
                // Gold rewards use the CountM label; every other item uses the CountS label.
                CountM.SetActive(true);
                CountMLab.text = task.reward.Count.ToString();
            }
            else
            {
                CountS.SetActive(true);
                CountM.SetActive(false);
                CountSLab.text = task.reward.Count.ToString();
            }

            //图标
            TaskLevel.spriteName = "Task_" + task.lv;
            ItemIcon.spriteName = "Shop_" + task.reward.ItemName;
        }

        /**
         * 领取任务奖励
         * @param task
         */
        private void AcceptAward(Task task)
        {
            //领取任务奖励
            if (TaskManager.AcceptAward(Tasks, task.ID))
            {
                // A successful claim re-sorts the whole list, moving this task into the claimed
                // group at the end.
                TaskUI.SortTaskList(Tasks, UIs);
            }
        }

        /**
         * 刷新任务
         * @param button
         * @param callback
         */
        private void FreshTask(GameObject button, Action<bool> callback)
        {
            //消费足够
            if (Data.UsersInfo.Gold >= FreshCost)
            {
                PromptUI.Choise(Internation.GetProperty("FreshTask"), callback);
            }
            else
            {
                PromptUI.Show(Internation.GetProperty("MoneyNotEnough"));
            }
        }

        /**
         * 刷新任务
         * @param taskInfo
         * @param all
         * @param tasks
         * @param task
         */
        private void FreshTask(Data.TaskInfo taskInfo, Task[] all, Task[] tasks, Task task)
        {
            Data.UsersInfo.Gold -= FreshCost; //消耗金币
            // The gold is taken only after confirmation. The returned task is drawn into this same
            // row without re-sorting the list.
            ShowUI(TaskManager.FreshTask(taskInfo, all, tasks, task)); //刷新任务
            AudioManager.Play(ResourceManager.SU_Swipe);
        }
    }
}
