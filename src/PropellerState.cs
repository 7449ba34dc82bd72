/*
 * Spray power-up. It starts the motor's spray for duringTime, shows the Sweeper and spray
 * particles, and sets JamTime. Ending hides them and explodes every vehicle.
 */
using System;
using UnityEngine;

public class PropellerState : State
{
    #region Action

    /// <summary>
    /// 开始能力
    /// </summary>
    public override void beginState()
    {
        motorControl.SprayAction(duringTime);
        player.Sweeper.SetActive(true);
        ParticleManager.Spray(true);

        // Set 4 s before the state ends; duringTime 10 at time 100 gives 106.
        RoadManager.JamTime = Time.time + (duringTime - 4f);
    }

    /// <summary>
    /// 结束能力
    /// </summary>
    public override void endState()
    {
        player.Sweeper.SetActive(false);
        ParticleManager.Spray(false);

        SiteClearing(true);
    }

    #endregion
}
