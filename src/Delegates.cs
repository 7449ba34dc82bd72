using UnityEngine;

//返回
public delegate void BackEvent();

//开始
public delegate void BeginEvent();

//连击奖励
public delegate void ComboEvent(GameObject sender,int count, int score);

//连击隐藏
public delegate void ComboHide();

//连击显示
public delegate void ComboShow();

/// <summary>
/// 控制方向
/// </summary>
public enum ControlDirction
{
    /// <summary>
    /// Null is zero, so an unset direction means no direction.
    /// </summary>
    Null = 0,
    //向左
    Left,
    //向右
    Right
}

//车间穿越的积分
public delegate void CrossEvent(GameObject sender, int score);

//每天任务重置
public delegate void DayTaskReset();

//结束
public delegate void EndEvent();

//监听爆炸
public delegate void ExplodeEvent(Transform sender,string msg);

public enum FingerMethod
{
    //两者
    Both,
    //鼠标
    Mouse,
    //手指
    Touch
}

//游戏是否执行
public delegate void GamePlay(bool isPlay);

//数据发生变化类型
public enum HUDType
{
    Rise,
    Jump,
    Erasure,
    Scale
}

//加载主页面
public delegate void HomeEvent();


//物品类型
public delegate void ItemEvent(Item item,Item.ItemType type);

//跳跃记录
public delegate void JumpEvent(GameObject sender, int score);

//监听是否进入2.5D地图
public delegate void LevelChangeEvent(bool isEnter,LevelType level);

/// <summary>
/// Values are explicit so stored numbers keep their meaning; Universe, Tunnel and Null sit apart at
/// 98 to 100.
/// </summary>
public enum LevelType
{
    //村庄
    Village = 0,
    //河谷
    Valley = 1,
    //海岸
    Beach = 2,
    //大桥
    Bridge = 3,
    //牧场
    Pastoral = 4,
    //宇宙
    Universe = 98,
    //隧道
    Tunnel = 99,
    //未归属类型
    Null = 100
}

public enum MatType
{
    Normal,
    Eidolon
}

/// <summary>
/// Null is -1, so an unset MotorClass defaults to C, not Null.
/// </summary>
public enum MotorClass
{
    //C-F
    C = 0,
    //B-SS
    B = 1,
    //A-R
    A = 2,
    //S-SP
    S = 3,
    //未归属
    Null = -1
}

//手指没有触碰
public delegate void OnFingerLeave();

//手指作滑动或者拖拽
public delegate void OnFingerMove(float x, float y);

//手指滑动方法
public delegate void OnFingerSwipeEvent(int fingerIndex, SwipeDirection direction);

public delegate void OnItemChange(GameObject sender,int index);

public delegate void OverLineEvent(GameObject sender, string msg);

/// <summary>
/// 暂停
/// </summary>
public delegate void PauseEvent();

//拾取物品
public delegate void PickupItemEvent(Transform sender, string msg);

/// <summary>
/// Total borrows TaskType.PlayTime's value 1, so changing that member changes Total; Once is 2.
/// </summary>
public enum RecordMode
{
    /// <summary>
    /// 统计累计数值
    /// </summary>
    Total = TaskType.PlayTime,
    /// <summary>
    /// 统计搜一次最高数值
    /// </summary>
    Once = 2
}

/// <summary>
/// 恢复
/// </summary>
public delegate void ResumeEvent();

//获取游戏数据
public delegate void StatsEvent(GameStat stats);

public enum SwipeDirection
{
    /// <summary>
    /// Null is zero, so an unset swipe reads as no swipe.
    /// </summary>
    Null = 0,
    Up = 1,
    Down = 2,
    Left = 3,
    Right = 4
}

/// <summary>
/// Numbering starts at 1, so the default value 0 matches no task.
/// </summary>
public enum TaskType
{
    //游戏时长
    PlayTime = 1,
    //行驶里程(米)
    Mileage = 2,
    //获得积分(分)
    GameScore = 3,
    //访问车站(个)
    ArriveStation = 4,
    //收集物品组(组)
    ItemCollect = 5,
    //升级车辆(辆)
    UpgradeMotor = 6,
    //车辆进化(辆)
    EvolutionMotor = 7,
    //车辆数量(辆)
    MotorCount = 8,
    //破坏车辆(辆)
    DestoryCar = 9,
    //几连击(次)
    ComboTime = 10,
    //赛车(次)
    Racing = 11,
    //地面弹簧(个)
    JumpSpring = 12,
    //穿越车间(个)
    CrossTrain = 13,
}

//时间计时类型
public delegate void TimeEventHandler(object sender, Timer.Date args);

//监听是否进入传送门
public delegate void WarpGateEvent(bool isEnter);
