/*
 * Base for timed power-up components. initState wires up the player references, records duration
 * and coefficient, adds the state to player.states and calls beginState. Update then counts down;
 * at expiry it calls endState, removes the state and destroys the component. A duration of 0 makes
 * the state limitless, so Update never expires it. SiteClearing either explodes or deactivates
 * every pooled vehicle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 状态类
/// <description>
/// 用于记录玩家获得的道具加成
/// </description>
/// </summary>
public abstract class State : MonoBehaviour
{
    protected Player player;
    protected MotorControl motorControl;
    protected Motor motor;
    /// <summary>
    /// duringTime holds the full duration and becomes 0 on expiry; during is the countdown.
    /// </summary>
    public float duringTime;
    public float during;
    public float coefficient;
    public bool limitless;

    #region Base

    /// <summary>
    /// 开始能力
    /// </summary>
    public abstract void beginState();

    /// <summary>
    /// 结束能力
    /// </summary>
    public abstract void endState();

    #endregion

    #region Interface

    private void Update()
    {
        // Before initState runs, duringTime is 0, so nothing counts down.
        if (duringTime > 0 && !limitless)
        {
            during -= Time.deltaTime;
            if (during < 0)
            {
                // Zeroing duringTime stops this branch from running again during Destroy's 0.1 s
                // delay.
                duringTime = 0;
                endState();
                player.states.Remove(this);
                Destroy(this, 0.1f);
            }
        }
    }

    #endregion

    #region Function

    /// <summary>
    /// 初始化状态
    /// </summary>
    /// <param name="d">状态持续时间</param>
    /// <param name="c">状态系数</param>
    public virtual void initState(float d, float c)
    {
        motorControl = MotorControl.Self;
        player = motorControl.player;
        motor = motorControl.motor;

        duringTime = during = d;
        coefficient = c;
        if (d == 0)
        {
            limitless = true;
        }
        player.states.Add(this);

        // 开始能力
        beginState();
    }

    #region Package

    /// <summary>
    /// 场地清理
    /// </summary>
    /// <param name="isExplode">是否爆炸掉面包车</param>
    public static void SiteClearing(bool isExplode)
    {
        if (isExplode)
        {
            ParticleManager.Shockwave();
        }
        List<GameObject> Vehcs = PoolManager.GetAllVehicle();
        for (int i = 0, c = Vehcs.Count; i < c; i++)
        {
            if (isExplode)
            {
                Car car = Vehcs[i].GetComponent<Car>();
                // Skips cars already exploding; continue keeps exploded cars active.
                if (car.MainAction != Action.Explode)
                {
                    car.ExplodeAction();
                }
                continue;
            }
            // In non-explode mode each vehicle is simply deactivated.
            Vehcs[i].SetActive(false);
        }
    }


    #endregion

    #endregion
}
