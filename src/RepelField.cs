/*
 * Pickup item that grants the player a timed RepelState when collected.
 */
using UnityEngine;

public class RepelField : Item
{
	float time;
	public override void InitItem()
	{
		BaseInit();
		itemType = ItemType.PickUp;
		time = 15.0f;
		itemName = "RepelField";
	}

	public override void InitItem(string extra)
	{
		BaseInit();
		string[] result = extra.Split('-');
		// Only the first dash-separated field is read, as the duration.
		time = float.Parse(result[0]);
	}

	protected override void PickUpitem()
	{
		RepelState state = player.gameObject.GetComponent<RepelState>();
		if (state == null){
			state = player.gameObject.AddComponent<RepelState>();
			state.initState(time, 0);
		}else{
			// A repeat pickup resets the existing state's duration instead of adding another
			// component.
			state.during = time;
		}
		Logger.INFO("获得道具：斥力场");
	}

	protected override void UsedItem(){}

	public override void Copy(Item item)
	{
	}


}
