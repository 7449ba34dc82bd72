/*
 * Manual item whose use refuels the bound motor and plays a sound. Collecting it does nothing.
 */
using UnityEngine;

/// <summary>
/// 备用燃油
/// </summary>
public class ReserveFuel : Item
{
	public override void InitItem()
	{
		BaseInit();
		itemType = ItemType.Manual;
        itemName = "ReserveFuel";
	}

	public override void InitItem(string extra)
	{
		// The extra string is ignored, and only the references are rebound.
		BaseInit();
	}


	protected override void PickUpitem(){}

	protected override void UsedItem()
	{
		// Acts on the motor captured by BaseInit, so the item must be bound to the current scene
		// first.
		motor.Refuel();
        AudioManager.Play(ResourceManager.SI_ReserveFuel);
		Logger.INFO("使用道具：备用燃油");
	}

	public override void Copy(Item item){}

}
