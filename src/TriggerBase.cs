/*
 * Base for trigger volumes. Start caches the motor controller's objects and then calls
 * InitTrigger, after which collider events whose tag is in Tags go to Enter or Exit.
 */
using UnityEngine;

public abstract class TriggerBase : MonoBehaviour {
	protected MotorControl motorControl;
	protected Player player;
	protected Motor motor;
	protected Vehicle vehicle;
	
	protected string[] Tags;
	
	public abstract void InitTrigger();
	public abstract void Enter(GameObject obj);
	public abstract void Exit(GameObject obj);
	
	void Start()
	{
		motorControl = MotorControl.Self;
		player = motorControl.player;
		motor = motorControl.motor;
       if (transform.parent != null && transform.parent.name == "Area") {
            // Vehicle is set only when the parent is named Area, and it is read from the
            // grandparent.
            vehicle = vehicle ?? transform.parent.parent.GetComponent<Vehicle>();
        }
		InitTrigger();
	}

	void OnTriggerEnter(Collider other)
	{
		// Tags stays null until InitTrigger sets it, so events that arrive before Start are
		// dropped.
		if (Tags == null) {
			return;
		}
		
		string tag = other.tag;
		for (int i = 0; i < Tags.Length; i++) {
			if (tag == Tags[i]) {
				Enter(other.gameObject);
				// Breaking here stops a tag listed twice from calling Enter twice.
				break;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{	
		if (Tags == null) {
			return;
		}

		string tag = other.tag;
		for (int i = 0; i < Tags.Length; i++) {
			if (tag == Tags[i]) {
				Exit(other.gameObject);
				break;
			}
		}
	}

 }
