/*
 * Auto item that, when spent at race start, sets the combo trigger distance to 10 × (1 +
 * distance/100), so the default of 50 gives 15.
 */
using System;

public class Inductor : Item {

	private byte distance; // Combo触发距离.

	public override void InitItem() {
		BaseInit();
		itemType = ItemType.Auto;
		distance = 50;
	}
	
	public override void InitItem(string extra) {
		BaseInit();
		string[] extras = extra.Split('-');
		distance = byte.Parse(extras[0]);
	}
	
	protected override void PickUpitem() {
		
	}
	
	protected override void UsedItem() {
		ComboTrigger.ComboDistance = (int)(ComboTrigger.DefaultDistance * (distance / 100F + 1));
		Logger.INFO("自动道具：感应器");
	}
}
