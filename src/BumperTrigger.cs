/*
 * Front-bumper collider for road blocks and vehicles. A road block is passed to
 * motorControl.FlickRoadBlock, and a vehicle is made to explode.
 */
using UnityEngine;

/// <summary>
/// 前杠的碰撞器
/// </summary>
public class BumperTrigger : TriggerBase
{
    #region Trigger

    public override void InitTrigger()
    {
        // These are the two tags that Enter tells apart.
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
        else if (tag == Tag.Vehicle)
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
