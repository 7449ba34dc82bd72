/*
 * Pushes the player sideways while touching a wall, unless tumbling.
 */
using UnityEngine;

public class WallTrigger : TriggerBase {

	public override void InitTrigger ()
	{
		Tags = new string[] {Tag.Player};
	}

	public override void Enter (GameObject obj)
	{
		if (motorControl.MainAction != Action.Tumble) {
			// Above x 4 the direction is 1, otherwise -1, so 4 itself gives -1.
			motorControl.SidewipeAction(motorControl.mTran.position.x > 4 ? 1 : -1);
		}
	}
	
	public override void Exit (GameObject obj)
	{
		if (motorControl.MainAction != Action.Tumble) {
			motorControl.SidewipeAction(0);
		}
	}	
}
