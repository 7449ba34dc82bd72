/*
 * Pickup item that grants the player a timed MagnetState when collected.
 */
using UnityEngine;

public class Magnet : Item
{
	float time;
	public override void InitItem()
	{
		BaseInit();
		itemType = ItemType.PickUp;
		time = 15.0f;
		itemName = "Magnet";
	}

	public override void InitItem(string extra)
	{
		BaseInit();
		string[] result = extra.Split('-');
		// Only the first dash-separated field is read, as the duration in the same units as time.
		time = float.Parse(result[0]);
	}

	protected override void PickUpitem()
	{
		MagnetState state = player.gameObject.GetComponent<MagnetState>();
		if (state == null){
			state = player.gameObject.AddComponent<MagnetState>();
			state.initState(time, 0);
		}else{
			// A repeat pickup resets the existing state's duration instead of adding another
			// component.
			state.during = time;
		}
		Logger.INFO("获得道具：磁铁");
	}

	protected override void UsedItem()
	{
        
	}

	public override void Copy(Item item)
	{
	}
}
