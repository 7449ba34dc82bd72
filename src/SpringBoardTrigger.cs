/*
 * Spring board. When an object leaves it, the motor is marked off the ground, the player gains 500
 * points, the jump sound plays, and JumpEvent is raised, which GameStat counts.
 */
using UnityEngine;

/// <summary>
/// 弹跳板
/// </summary>
public class SpringBoardTrigger : TriggerBase
{
    public static JumpEvent JumpEvent;

    private const int Score = 500;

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
        motorControl.standGround = false;
        player.score += Score;
        AudioManager.Play(ResourceManager.SO_Jump);
        if (JumpEvent != null)
            JumpEvent(obj, Score);
    }

    #endregion
}
