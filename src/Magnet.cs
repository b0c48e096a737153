/*
 * Magnet pickup: adds a MagnetState to the player for 15 by default, or for the first
 * dash-separated field of the extra string.
 */
using UnityEngine;

public class Magnet : Item {
	
	float time;
	
	public override void InitItem() {
		BaseInit();
		itemType = ItemType.PickUp;
		time = 15;
	}
	
	public override void InitItem(string extra) {
		BaseInit();
		string[] extras = extra.Split('-');
		time = float.Parse(extras[0]);
	}
	
	protected override void PickUpitem() {
		MagnetState state = player.gameObject.AddComponent<MagnetState>();
		state.initState(time, 0);
		Logger.INFO("获得道具：磁铁");
	}
	
	protected override void UsedItem() {
		
	}
}
