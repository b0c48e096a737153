/*
 * Auto item that, when spent at race start, passes the racer's mass times Addition to SetDamp; the
 * default 1.5 with a mass of 2 gives 3.
 */
using System;

public class WeightAddition : Item {

	private float Addition; // 重量增加倍数(原1.5倍: Addition=1.5)

	public override void InitItem() {
		BaseInit();
		this.itemType = ItemType.Auto;
		this.Addition = 1.5F;
	}
	
	public override void InitItem(string extra) {
		BaseInit();
		string[] extras = extra.Split('-');
		this.Addition = float.Parse(extras[0]);
	}

	protected override void PickUpitem() {
		// 无处理
	}
	
	protected override void UsedItem() {
		racer.SetDamp(racer.Mass * Addition);
		Logger.INFO("自动道具：重力加成");
	}
}
