/*
 * Bumper pickup: adds a BumperState to the player, passing time 0 and count 1 by default; the
 * extra string is read as dash-separated fields.
 */
using UnityEngine;

public class Bumper : Item {
	float time;// 时间
	float count;// 次数
	
	public override void InitItem() {
		BaseInit();
		itemType = ItemType.PickUp;
		time = 0;
		count = 1;
	}
	
	public override void InitItem(string extra) {
		BaseInit();
		string[] extras = extra.Split('-');
		time = float.Parse(extras[0]);
		count = float.Parse(extras[1]);
	}
	
	protected override void PickUpitem() {
		BumperState state = player.gameObject.AddComponent<BumperState>();
		state.initState(time, count);
		Logger.INFO("获得道具：保险杠");
	}
	
	protected override void UsedItem() {
		
	}
}
