/*
 * When an object leaves, the vehicle changes lane with probability swapChange percent. Range(0,
 * 100) yields 0 to 99, so swapChange 30 succeeds on 30 values.
 */
using System;
using UnityEngine;
/// <summary>
/// 换道
/// </summary>
public class SwapRoadTrigger : TriggerBase
{
    #region Trigger

    public override void InitTrigger()
    {
        Tags = new string[] { Tag.Player };
    }

    public override void Enter(GameObject obj)
    {
    }

    public override void Exit(GameObject obj)
    {
        int swap = UnityEngine.Random.Range(0, 100);
        if (swap < vehicle.swapChange)
        {
            vehicle.SwapRoad();
        }
    }

    #endregion
}
