/*
 * Gold pickup: adds this item's own count to the player's gold, then plays the gold effect and
 * sound.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Gold : Item {
	
	public override void InitItem() {
		BaseInit();
		itemType = ItemType.PickUp;
	}
	
	public override void InitItem(string extra) {
		// 无特殊属性.
	}
	
	protected override void PickUpitem() {
		player.gold += count;
		
		ParticleManager.PickupGold(gameObject);
		AudioManager.Play(ResourceManager.SO_Gold);
	}

	protected override void UsedItem() {

	}
}
