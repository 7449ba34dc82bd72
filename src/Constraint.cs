/*
 * Adds or clears rigidbody constraint flags without touching other flags, and turns physics
 * collisions between two named layers off or on.
 */
using UnityEngine;

public class Constraint {
	/* 物体约束 */
	public static void Freeze(Rigidbody rigid, RigidbodyConstraints cons){
		if (rigid)
        {
            // OR sets the given flags and AND NOT clears them; Unity's bool check skips a missing
            // rigidbody.
            rigid.constraints = (rigid.constraints | cons);
        }
	}
	public static void UnFreeze(Rigidbody rigid, RigidbodyConstraints cons){
		if(rigid){
			rigid.constraints = rigid.constraints & ~cons;
		}
	}	
	/* 层级隔离 */
	public static void IgnoreLayer(string layer1, string layer2){
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer(layer1), 
		                             LayerMask.NameToLayer(layer2),true);
	}
	public static void AttendLayer(string layer1, string layer2){
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer(layer1), 
		                             LayerMask.NameToLayer(layer2),false);
	}
}
