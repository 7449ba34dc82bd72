/*
 * Sweeper collider: road blocks go to FlickRoadBlock and vehicles are made to explode.
 */
using UnityEngine;
/// <summary>
/// 安全气囊的碰撞器
/// </summary>
public class SweeperTrigger : TriggerBase
{
    #region Trigger

    public override void InitTrigger()
    {
        Tags = new string[] { Tag.Vehicle, Tag.RoadBlock };
    }

    public override void Enter(GameObject obj)
    {
        string tag = obj.tag;
        if (tag == Tag.RoadBlock)
        {
            // 障碍物引爆
            motorControl.FlickRoadBlock(obj);
        }
        if (tag == Tag.Vehicle)
        {
            // 碰车
            Car car = obj.GetComponent<Car>();
            // Expects every Vehicle-tagged object to carry a Car component.
            car.ExplodeAction();
        }
    }

    public override void Exit(GameObject obj)
    {
    }

    #endregion
}
