/*
 * Repel-field power-up. It shows the RepelField, its particles and loops its sound, and sets
 * JamTime 4 s before the state ends. Ending hides them, explodes all vehicles and stops the sound.
 */
using System;
using UnityEngine;

public class RepelState : State
{
    #region Action

    /// <summary>
    /// 开始能力
    /// </summary>
    public override void beginState()
    {
        player.RepelField.SetActive(true);
        ParticleManager.RepelField(true);

        RoadManager.JamTime = Time.time + (duringTime - 4f);
        AudioManager.Keep(ResourceManager.SI_RepelField);
    }

    /// <summary>
    /// 结束能力
    /// </summary>
    public override void endState()
    {
        player.RepelField.SetActive(false);
        ParticleManager.RepelField(false);

        SiteClearing(true);

        AudioManager.Stop(ResourceManager.SI_RepelField);
    }

    #endregion
}
