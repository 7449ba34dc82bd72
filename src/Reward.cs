using System;

/// <summary>
/// 奖励类
/// </summary>
public class Reward {

    /// <summary>
    /// 奖品名称
    /// </summary>
    public String ItemName;
    /// <summary>
    /// 奖品数量
    /// </summary>
    public int Count;

    /// <summary>
    /// 初始化奖品信息
    /// </summary>
    /// <param name="name">奖品名称</param>
    /// <param name="count">数量</param>
    public Reward(String name, int count) 
    {
        // Stores the name and count as given; neither is checked.
        this.ItemName = name;
        this.Count = count;
    }
}
