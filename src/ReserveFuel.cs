/// <summary>
/// Manual item whose use refuels the racer and plays the reserve fuel sound; picking it up does
/// nothing.
/// </summary>
public class ReserveFuel : Item {
	
	public override void InitItem() {
		BaseInit();
		itemType = ItemType.Manual;
	}
	
	public override void InitItem(string extra) {
		BaseInit();
	}

	protected override void PickUpitem() {
		// 无处理
	}

	protected override void UsedItem() {
		racer.Refuel();
		AudioManager.Play(ResourceManager.SI_ReserveFuel);
		Logger.INFO("使用道具：备用燃油");
	}
}
