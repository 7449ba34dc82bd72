/*
 * Station line. The first time an object enters it after InitTrigger, the player gains 5000 times
 * the road level, the motor is refuelled, OverLineEvent is raised with the points as text, and a
 * sound plays. isOver blocks repeats.
 */
using UnityEngine;

public class StationTrigger : TriggerBase
{
    public static OverLineEvent OverLineEvent;
    private const int ScoreStation = 5000;

    public bool isOver;

    #region Trigger

    public override void InitTrigger()
    {
        Tags = new string[] { Tag.Player };
        isOver = false;
    }

    public override void Enter(GameObject obj)
    {
        if (!isOver)
        {
            isOver = true;
            // For example, level 3 gives 15000 points.
            player.score += ScoreStation * RoadManager.Level;
            // 站点加油
            motor.Refuel();
            if (OverLineEvent != null)
            {
                OverLineEvent(gameObject, ScoreStation + " x " + RoadManager.Level);
            }

            AudioManager.Play(ResourceManager.SU_Evolution);
        }
    }

    public override void Exit(GameObject obj)
    {
    }

    #endregion
}
