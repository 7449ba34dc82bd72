/*
 * Mystery pickup that drifts and spins, then hands the player another item's pickup effect when
 * collected. The choice uses weighted odds, and the first pickup with no active states after an
 * init always gives Propeller. While Propeller, Eidolon or Repel is active, only Magnet or Bumper
 * can come out. It raises PickupItemEvent with the chosen type name.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomItem : Item
{
	public static PickupItemEvent PickupItemEvent;
	/// <summary>
	/// Cumulative thresholds for r from 0 to 99. 0-30 gives Bumper, 31-60 Eidolon, 61-85 Magnet,
	/// 86-95 RepelField and 96-99 Propeller.
	/// </summary>
	static int[] Changes = {30,60,85,95,100};
	static string[] Items = {"Bumper","Eidolon","Magnet","RepelField","Propeller"};

	/// <summary>
	/// This is static and set on every InitItem, so it is shared by all RandomItem objects.
	/// </summary>
	private static bool isFirst = false;
	//用于随机道具的旋转
	private const int RotateSpeed = 60;
	private const int MoveSpeed = 15;
	/// <summary>
	/// Turns 60 degrees per second about world up and advances 15 units per second along world
	/// forward.
	/// </summary>
	void LateUpdate()
	{
		if (mTran){
			float del = Time.deltaTime;
			mTran.Rotate(Vector3.up * RotateSpeed * del, Space.World);
			mTran.Translate(Vector3.forward * MoveSpeed * del, Space.World);
		}
	}

	public override void InitItem()
	{
		BaseInit();
		itemType = ItemType.PickUp;
		isFirst = true;
		itemName = "RandomItem";
	}
	public override void InitItem(string extra){}
	protected override void PickUpitem()
	{
		// Nothing is given while the bike is tumbling.
		if (motorControl.MainAction == Action.Tumble) {
			return;
		}
		List<State> states = player.states;
		int stateCount = states.Count;
		Item item = null;
		if (isFirst && stateCount == 0) 
		{
			isFirst = false;
			// The last entry of Items is Propeller, which is guaranteed on the first pickup.
			item = ItemManager.GetItem(Items[Items.Length-1]);
		}
		else if (stateCount == 0) 
		{
			item = RandomGet();
		}
		else{
			bool canGetAny = true;
			for (int i = 0; i < stateCount; i++) {
				State state = states[i];
				// One active Propeller, Eidolon or Repel state is enough to restrict the roll to
				// Magnet or Bumper.
				if (state is PropellerState || state is EidolonState || state is RepelState) {
					canGetAny = false;
					break;
				}
			}
			if (canGetAny) {
				item = RandomGet();
			}else{
				item = PseudoRandomItem();
			}
		}
		item.PickUp();
		// Listeners get the bike's transform and the chosen class name, for example "Magnet".
		if (PickupItemEvent != null) PickupItemEvent(motorControl.transform, item.GetType().Name);
		AudioManager.Play(ResourceManager.SO_Item);
	}

	Item RandomGet()
	{
		Item item = null;
		// The integer overload excludes 100, so the final threshold of 100 always catches r.
		int r = Random.Range(0,100);
		for (int i = 0; i < Changes.Length;i++ ) {
			if (r<=Changes[i]) {
				item = ItemManager.GetItem(Items[i]);
				break;
			}
		}
		return item;
	}

	Item PseudoRandomItem()
	{
		Item item = null;
		// Range(0, 2) yields 0 or 1, so each of the two items has a 50% chance.
		if (Random.Range(0, 2) == 0) {
			item = ItemManager.GetItem("Magnet");
		}else{
			item = ItemManager.GetItem("Bumper");
		}
		return item;
	}
	
	protected override void UsedItem(){}

	public override void Copy(Item item){}
}
