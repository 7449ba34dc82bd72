/*
 * Holds the player's run totals and active item states, plus the child objects that show
 * protective effects. Init must run before the other methods, because it creates the state list
 * and looks up the effect objects. Callers query it for invincibility and whether a train may
 * trigger, and EndState cancels every active state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	public int score = 0;
	public int gold = 0;
	public int bumperCount = 0;

	public TravelState	travel = null; 	//时空门状态
	
	public List<State> states;
	[HideInInspector]
	public GameObject Bumper;
	[HideInInspector]
	public GameObject Sweeper;
	[HideInInspector]
	public GameObject RepelField;
	[HideInInspector]
	public GameObject Magnet;
	[HideInInspector]
	public bool Eidolon;
	
	/// <summary>
	/// Expects a child named "Item" with Bumper, Sweeper, RepelField and Magnet children, and Find
	/// returns null when one is missing.
	/// </summary>
	public void Init() {
		states = new List<State>();
		Transform item = transform.Find("Item");
		Bumper = item.Find("Bumper").gameObject;
		Sweeper = item.Find("Sweeper").gameObject;
		RepelField = item.Find("RepelField").gameObject;
		Magnet = item.Find("Magnet").gameObject;
	}

	//判断是否触发火车场景
	public bool IsTriggerTrain() {
		bool ret = true;
		for (int i = 0; i < states.Count; i++) {
			State state = states[i];
			if (state is BumperState || state is PropellerState || state is RepelState) {
				ret = false;
				break;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Each state is ended before the list is cleared, so none is left registered after its end.
	/// </summary>
	public void EndState(){
		for(int i=0; i<states.Count; i++){
			State state = states[i];
            state.endState();
		}
		states.Clear();
	}
	
	/// <summary>
	/// Active shield objects or the Eidolon flag make the player invincible. The Magnet object does
	/// not.
	/// </summary>
	public bool IsInvincible() {
		return Bumper.activeSelf || Sweeper.activeSelf || RepelField.activeSelf || Eidolon;
	}
}
