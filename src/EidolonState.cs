/*
 * Sets the player's Eidolon flag, makes the physics ignore Player collisions with the Vehicle and
 * RoadBlock layers, swaps the motor material and keeps a sound playing. endState undoes each of
 * these steps in the same order.
 */
using UnityEngine;

public class EidolonState : State
{
    public EidolonState ()
    {
    }

    public override void beginState ()
    {
        player.Eidolon = true;
        Constraint.IgnoreLayer (Layer.Player, Layer.Vehicle);
        Constraint.IgnoreLayer (Layer.Player, Layer.RoadBlock);
        motor.SetMaterial (MatType.Eidolon);
        AudioManager.Keep (ResourceManager.SI_Eidolon);
    }

    public override void endState ()
    {
        player.Eidolon = false;
        Constraint.AttendLayer (Layer.Player, Layer.Vehicle);
        Constraint.AttendLayer (Layer.Player, Layer.RoadBlock);
        motor.SetMaterial (MatType.Normal);
        AudioManager.Stop (ResourceManager.SI_Eidolon);

    }
}
