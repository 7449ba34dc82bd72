/*
 * Magnet power-up. Beginning shows the player's Magnet object, turns on its particles and keeps
 * its sound playing; ending reverses all three.
 */
using System;
using UnityEngine;

public class MagnetState : State
{
    #region Action

    /// <summary>
    /// 开始能力
    /// </summary>
    public override void beginState()
    {
        player.Magnet.SetActive(true);
        ParticleManager.Magnet(true);
        AudioManager.Keep(ResourceManager.SI_Magnet);
    }

    /// <summary>
    /// 结束能力
    /// </summary>
    public override void endState()
    {
        player.Magnet.SetActive(false);
        ParticleManager.Magnet(false);

        AudioManager.Stop(ResourceManager.SI_Magnet);
    }

    #endregion
}
