/// <summary>
/// 任务基类
/// </summary>
public abstract class Task
{
    // 任务类型
    public TaskType taskType;
    // 记录模式
    public RecordMode recordMode;
    // 骏马ID
    public string MotorID;
    // 任务时限
    public int TimeLimt;

    // 任务ID
    public int ID;
    // 前置任务ID
    public int PreID;
    // 任务名
    public string name;
    // 任务描述
    public string description;
    // 任务总进度
    public int total;
    // 当前进度
    public int count;
    // 是否完成
    public bool isFinish;
    // 是否领取
    public bool isReceive;
    // 任务奖励
    public Reward reward;
    // 当前骏马等级
    public string lv;

    /// <summary>
    /// 判断2个对象是否相等
    /// <param name="task">当前传进来的任务</param>
    /// </summary>
    public abstract bool equal(Task task);

    /// <summary>
    /// 判断该任务是否完成
    /// <param name="task">当前传进来的任务</param>
    /// </summary>
    public abstract bool finish(Task task);

    /// <summary>
    /// 返回该类型的XML
    /// </summary>
    public abstract string ToXML();

    /// <summary>
    /// 设置任务描述
    /// </summary>
    public abstract void SetDescription(string desc);

    /// <summary>
    /// Hides object.ToString instead of overriding it, so this text appears only through a Task
    /// reference.
    /// </summary>
    public virtual new string ToString()
    {
        return string.Format("【任务-{0}】 ID：{1}-{2} >> 名称：{3} >> 进度：{4}/{5} >> 模式：{6}", taskType, ID, PreID, name, count, total, recordMode);
    }
}
