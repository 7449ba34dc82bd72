/*
 * Coin pickup that adds its count to the player's gold, then plays a particle effect and sound.
 */
using UnityEngine;

public class Gold : Item
{
	public override void InitItem()
	{
		BaseInit();
		itemType = ItemType.PickUp;
		itemName = "Gold";
	}
	public override void InitItem(string extra){}
	protected override void PickUpitem()
	{
		// Adds the raw count. GoldCoeff is not applied here.
		player.gold += count;//必须是金币应当有的,只能直接加
		ParticleManager.PickupGold(gameObject);
		AudioManager.Play(ResourceManager.SO_Gold);
	}
	
	protected override void UsedItem(){}

	public override void Copy(Item item){}
}
