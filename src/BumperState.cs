/*
 * Activates the player's bumper with bumperCount set from coefficient cast to a byte, and keeps a
 * sound playing; endState clears all three.
 */
using UnityEngine;

public class BumperState : State
{

	public override void beginState()
	{
		player.bumperCount=(byte)coefficient;
		player.Bumper.SetActive(true);
		AudioManager.Keep(ResourceManager.SI_Eidolon);
	}
	
	public override void endState()
	{
		player.bumperCount=0;
		player.Bumper.SetActive(false);
		AudioManager.Stop(ResourceManager.SI_Eidolon);
	}
}
