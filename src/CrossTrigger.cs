/*
 * Railway-crossing trigger. When an object leaves it, the player gains a fixed 2000 points and
 * CrossEvent is raised; GameStat counts each CrossEvent as one train crossing.
 */
using System;
using UnityEngine;

/// <summary>
/// 闯铁路
/// </summary>
public class CrossTrigger : TriggerBase
{
    public static CrossEvent CrossEvent;
    private const int Score = 2000;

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
        // Crossing while tumbling neither scores nor is reported.
        if (motorControl.MainAction != Action.Tumble)
        {
            player.score += Score;
            // Handlers receive the object that left and the points awarded.
            if (CrossEvent != null)
                CrossEvent(obj, Score);
        }
    }

    #endregion
}
