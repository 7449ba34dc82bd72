/*
 * Item that grants the player a timed PropellerState and plays a spray sound when collected.
 */
using UnityEngine;

public class Propeller : Item
{
	float time;
	public override void InitItem()
	{
		BaseInit();
		// The combined value 3 is not Auto, so ItemManager flags this item without spending it at
		// run start.
		itemType = ItemType.PickUp |  ItemType.Manual;
		time = 15.0f;
		itemName = "Propeller";
	}
	
	public override void InitItem(string extra)
	{
		BaseInit();
		string[] result = extra.Split('-');
		time = float.Parse(result[0]);
	}
	
	protected override void PickUpitem()
	{
		PropellerState state = player.gameObject.GetComponent<PropellerState>();
		if (state == null){
			state = player.gameObject.AddComponent<PropellerState>();
			state.initState(time, 0);
		}else{
			// A repeat pickup resets the existing state's duration instead of adding another
			// component.
			state.during = time;
		}
		// The sound plays on every pickup, including refreshes.
		AudioManager.Play(ResourceManager.SI_Spray);
		Logger.INFO("获得道具：推进器");
	}
	protected override void UsedItem()
	{
	}

	public override void Copy(Item item)
	{
	}
}
