/*
 * Pickup item that grants the player a timed BumperState when collected.
 */
using UnityEngine;

public class Bumper : Item
{
	float time;
	float count;
	public override void InitItem()
	{
		BaseInit();
		itemType = ItemType.PickUp;
		time = 15.0f;
		count = 999;
		itemName = "Bumper";
	}

	public override void InitItem(string extra)
	{
		BaseInit();
		// Extra is a dash-separated duration and count, so "20-3" gives time 20 and count 3.
		string[] result = extra.Split('-');
		time = float.Parse(result[0]);
		count = float.Parse(result[1]);
	}
	protected override void PickUpitem()
	{
		BumperState state = player.gameObject.GetComponent<BumperState>();
		if (state == null){
			state = player.gameObject.AddComponent<BumperState>();
			state.initState(time, 0);
		}else{
			// A repeat pickup resets the existing state's duration rather than adding a second
			// component.
			state.during = time;
		}
		Logger.INFO("获得道具：护盾");
	}

	protected override void UsedItem()
	{
        
	}
	
	public override void Copy(Item item)
	{
	}   
}
