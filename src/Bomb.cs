/// <summary>
/// Bomb pickup: always shows an explosion and plays the bomb sound. When the player's IsTriggerBomb
/// check holds, it also scales speed by Damp (100 becomes 20) and runs the flash action.
/// </summary>
public class Bomb : Item {
	
	private const float Damp = 0.2f; // 当已触发TriggerBomb时启用的减幅系数
	
	public override void InitItem() {
		BaseInit();
		this.itemType = ItemType.PickUp;
	}
	
	public override void InitItem(string extra) {
		// 无特殊属性.
	}
	
	protected override void PickUpitem() {
		if (player.IsTriggerBomb()) {
			playerControl.speed *= Damp;
			playerControl.FlashAction();
		}
		ParticleManager.ExplodeRacer(playerControl.gameObject);
		AudioManager.Play(ResourceManager.SS_Bomb);
		Logger.INFO("获得道具：炸弹");
	}
	
	protected override void UsedItem() {

	}
}
