/*
 * Pickup item that grants the player a timed EidolonState when collected.
 */
using UnityEngine;

public class Eidolon : Item
{
	float time;
	public override void InitItem()
	{
		BaseInit();
		itemType = ItemType.PickUp;
		time = 15.0f;
		itemName = "Eidolon";
	}
	
	public override void InitItem(string extra)
	{
		BaseInit();
		// Only the first dash-separated field is read, as the duration, so "20-5" gives time 20.
		string[] result = extra.Split('-');
		time = float.Parse(result[0]);
	}
	
	protected override void PickUpitem()
	{
		EidolonState state = player.gameObject.GetComponent<EidolonState>();
		if (state == null){
			state = player.gameObject.AddComponent<EidolonState>();
			state.initState(time, 0);
		}else{
			// A repeat pickup resets the existing state's duration instead of adding another
			// component.
			state.during = time;
		}
		Logger.INFO("获得道具：隐身");
	}
	
	protected override void UsedItem()
	{
        
	}

	public override void Copy(Item item)
	{
	}
}
