/*
 * Rear trigger that calls motorControl.DashActionNoCombo when an object enters it; leaving does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// 后面的检测器，检查道具
/// </summary>
public class DashTrigger : TriggerBase
{
    #region Trigger

    public override void InitTrigger()
    {
        Tags = new string[] { Tag.Player };
    }

    public override void Enter(GameObject obj)
    {
        motorControl.DashActionNoCombo();
    }

    public override void Exit(GameObject obj)
    {
    }

    #endregion
}
