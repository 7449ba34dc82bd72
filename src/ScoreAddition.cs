/*
 * Auto item whose use sets the global score coefficient to its Addition value.
 */
using UnityEngine;

public class ScoreAddition : Item
{
	byte Addition;
	public override void InitItem()
	{
		BaseInit();
		itemType = ItemType.Auto;
		Addition = 10;
		itemName = "ScoreAddition";
	}

	public override void InitItem(string extra)
	{
		BaseInit();
		string[] result = extra.Split('-');
		// The first dash-separated field must parse as a byte (0 to 255).
		Addition = byte.Parse(result[0]);
	}

	protected override void PickUpitem(){}

	protected override void UsedItem()
	{
		// This assigns rather than adds, so repeated uses leave the coefficient at Addition.
		ItemManager.ScoreCoeff = Addition;
		Logger.INFO("自动道具：积分加成");
	}

	public override void Copy(Item item){}
}
