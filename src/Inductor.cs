/*
 * Auto item whose use widens the combo trigger distance by a percentage.
 */
using UnityEngine;

public class Inductor : Item
{
	byte distance;
	public override void InitItem()
	{
		BaseInit();
		itemType = ItemType.Auto;
		distance = 50;
		itemName = "Inductor";
	}

	public override void InitItem(string extra)
	{
		BaseInit();
		string[] result = extra.Split('-');
		distance = byte.Parse(result[0]);
	}

	protected override void PickUpitem(){}

	protected override void UsedItem()
	{
		// Scales the default by 1 + distance/100. With distance 50 and a default of 20 this gives
		// (int)(20 * 1.5) = 30.
		ComboTrigger.ComboDistance = (int)(ComboTrigger.DefaultDistance * (distance / 100.0f + 1));
		Logger.INFO("自动道具：感应器");
	}

	public override void Copy(Item item){}
}
