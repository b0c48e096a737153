/*
 * RepelField pickup: adds a RepelState to the player for 15 seconds by default, or for the first
 * dash-separated field of the extra string.
 */
using UnityEngine;

public class RepelField : Item {
	
	float time;
	
	public override void InitItem() {
		BaseInit();
		itemType = ItemType.PickUp;
		time = 15;// 15秒
	}
	
	public override void InitItem(string extra) {
		BaseInit();
		string[] extras = extra.Split('-');
		time = float.Parse(extras[0]);
	}
	
	protected override void PickUpitem() {
		RepelState state = player.gameObject.AddComponent<RepelState>();
		state.initState(time, 0);
		Logger.INFO("获得道具：斥力场");
	}
	
	protected override void UsedItem() {
		
	}
}
