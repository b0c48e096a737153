/*
 * Trophy pickup: adds one to the saved trophy count, which MallManager spends, and plays the gold
 * pickup effect and sound.
 */
using UnityEngine;

public class Trophy : Item {
	
	public override void InitItem() {
		BaseInit();
		itemType = ItemType.PickUp;
	}
	
	public override void InitItem(string extra) {
		// 无特殊属性.
	}
	
	protected override void PickUpitem() {
		Data.UsersInfo.Trophy++;
		
		ParticleManager.PickupGold(gameObject);
		AudioManager.Play(ResourceManager.SO_Gold);
		Logger.INFO("获得道具：奖杯");
	}

	protected override void UsedItem() {

	}
}
