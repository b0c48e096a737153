/*
 * Eidolon pickup: adds an EidolonState to the player for 15 by default, or for the first
 * dash-separated field of the extra string.
 */
using UnityEngine;

public class Eidolon : Item {
	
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
		EidolonState state = player.gameObject.AddComponent<EidolonState>();
		state.initState(time, 0);
		Logger.INFO("获得道具：隐身");
	}
	
	protected override void UsedItem() {
		
	}
}
