/*
 * Grants a PropellerState for 15 by default, or for the first dash-separated field of extra, and
 * plays the spray sound. It does this both when picked up on the track and when used from the
 * inventory.
 */
using UnityEngine;

public class Propeller : Item {
	float time;
	
	public override void InitItem() {
		BaseInit();
		itemType = ItemType.PickUp | ItemType.Manual;
		time = 15;
	}
	
	public override void InitItem(string extra) {
		BaseInit();
		string[] extras = extra.Split('-');
		time = float.Parse(extras[0]);
	}
	
	protected override void PickUpitem() {
		PropellerState state = player.gameObject.AddComponent<PropellerState>();
		state.initState(time, 0);
		AudioManager.Play(ResourceManager.SI_Spray);
		Logger.INFO("获得道具：推进器");
	}
	
	protected override void UsedItem() {
		PropellerState state = player.gameObject.AddComponent<PropellerState>();
		state.initState(time, 0);
		AudioManager.Play(ResourceManager.SI_Spray);
		Logger.INFO("获得道具：推进器");
	}
}
