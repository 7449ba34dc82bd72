/*
 * Rear detector behind a vehicle. When the player leaves it, and the vehicle is not spraying,
 * exploding or tumbling, and DashAction returns true, the player earns a level- and combo-scaled
 * score and some NO2, and ComboEvent is raised. The ignore flag allows this once per enable.
 */
using System;
using UnityEngine;

/// <summary>
/// 尾部检测器，检查连击
/// </summary>
public class ComboTrigger : TriggerBase
{
    public static ComboEvent ComboEvent;
    /// <summary>
    /// InitTrigger reads this as the collider length along x.
    /// </summary>
    public static int ComboDistance;

    bool ignore;

    public const int ScoreCombo = 100;
    private const int NO2Addtion = 10;
    public const int DefaultDistance = 10;

    #region Trigger

    /// <summary>
    /// 重新初始化碰撞体
    /// </summary>
    public override void InitTrigger()
    {
        Tags = new string[] { Tag.Player };
        BoxCollider col = GetComponent<BoxCollider>();
        col.size = new Vector3(ComboDistance, 2, 2);
        // The +x edge stays at DefaultDistance/2. With ComboDistance 20, the centre is at -5 and
        // the box spans -15 to 5.
        col.center = new Vector3((DefaultDistance - ComboDistance) / 2f, 1, 0);
    }

    /// <summary>
    /// 进入
    /// </summary>
    public override void Enter(GameObject obj)
    {
    }

    /// <summary>
    /// 离开
    /// </summary>
    public override void Exit(GameObject obj)
    {
        if (ignore) return;
        if (vehicle.MainAction != Action.Spray
            && vehicle.MainAction != Action.Explode
            && vehicle.MainAction != Action.Tumble
            && motorControl.DashAction())
        {
            // For example, level 2 and comboCount 3 give 100*2*3 = 600.
            int score = ScoreCombo * RoadManager.Level * motorControl.comboCount;
            player.score += score;
            motor.RestoreNo2(NO2Addtion);
            if (ComboEvent != null)
            {
                ComboEvent(transform.parent.parent.gameObject, motorControl.comboCount, score);
            }
            // Stays set until OnEnable runs.
            ignore = true;
        }
    }

    private void OnEnable()
    {
        ignore = false;
    }

    #endregion
}
