/*
 * Auto item that, when spent at race start, adds Addition (10 by default, or the first
 * dash-separated field of extra) to ItemManager.ScoreCoeff.
 */
using System;

public class ScoreAddition : Item {

	private byte Addition; // 积分增加倍数(原2倍+10: Addition=10)

	public override void InitItem() {
		BaseInit();
		itemType = ItemType.Auto;
		Addition = 10;
	}
	
	public override void InitItem(string extra) {
		BaseInit();
		string[] extras = extra.Split('-');
		Addition = byte.Parse(extras[0]);
	}

	protected override void PickUpitem() {
		
	}
	
	protected override void UsedItem() {
		ItemManager.ScoreCoeff += Addition;
		Logger.INFO("自动道具：积分加成");
	}
}
