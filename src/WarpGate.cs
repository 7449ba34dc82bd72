/*
 * Pickup that ends all the player's states and starts a timed TravelState. It also shifts the gate
 * materials by a random side offset that is shared with that state. Copy carries its type, name
 * and duration onto another WarpGate.
 */
using UnityEngine;

public class WarpGate : Item
{
	float time;

	public Material[] GateMaters;
	public override void InitItem()
	{
		BaseInit();
		// The fixed ID 10 lets CopyItem match this scene object with the loaded WarpGate.
		ID = 10;
		itemType = ItemType.PickUp;
		time = 30.0f;
		itemName = "WarpGate";
	}

	public override void InitItem(string extra)
	{
		BaseInit();
		string[] result = extra.Split('-');
		time = float.Parse(result[0]);
	}

	protected override void PickUpitem()
	{
		if (motorControl.MainAction == Action.Tumble) 
			return;
		// All current states end before travel begins, so no other power-up carries into it.
		player.EndState();
		TravelState state = player.gameObject.AddComponent<TravelState>();
		state.initState(time, 0);
		if (GateMaters != null) {
			// One offset of -14 or 14 is chosen per pickup, and every material and the state use
			// that same value.
			int offset = Random.Range(0,2)==0 ? -14:14;
			for (int j = 0, count = GateMaters.Length; j < count; j++) {
				GateMaters[j].SetVector("_QOffset", new Vector4(offset, 0, 0, 0));
			}
			state.SetGate(GateMaters, offset);
		}
		Logger.INFO("获得道具：时空门");
	}

	protected override void UsedItem(){}

	public override void Copy(Item item)
	{
		// Writes this item's values into the target, so the target must be a WarpGate or the cast
		// below throws.
		item.itemType = itemType;
		item.itemName = itemName;
		((WarpGate)item).time = time;
	}
}
