/*
 * A moving mystery box that, when picked up, grants one of the real power-ups by calling that
 * item's PickUp, then reports the choice through PickupItemEvent with the player transform and the
 * item's class name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomItem : Item {
	
	public static PickupItemEvent PickupItemEvent;
	
	/// <summary>
	/// Shared by all instances and set true by each instance's InitItem. While it is true and the
	/// player has no states, the pickup grants Propeller, the last entry in Items.
	/// </summary>
	private static bool isFirst;

	/// <summary>
	/// Cumulative thresholds for Items against a roll of 0 to 99: 0–30 gives Bumper, 31–60 Eidolon,
	/// 61–85 Magnet, 86–95 RepelField and 96–99 Propeller.
	/// </summary>
	private static int[] Changes = new int[] {30, 60, 85, 95, 100};
	private static string[] Items = new string[] {
		"Bumper", "Eidolon", "Magnet", "RepelField", "Propeller"
	};

	private const int RotateSpeed = 90;
	private const int MoveSpeed = 15;
	
	#region Message

	private void LateUpdate() {
		if(mTran) {
			float deltaTime = Time.deltaTime;
			// 持续旋转
			mTran.Rotate(Vector3.up * RotateSpeed * deltaTime);
			// Translate works in local space, so turning at 90°/s while moving 15 units/s traces a
			// circle with a radius of about 9.5.
			mTran.Translate(Vector3.forward * MoveSpeed * deltaTime);
		}
	}

	#endregion
	public override void InitItem() {
		BaseInit();
		itemType = ItemType.PickUp;
		isFirst = true;
	}
	
	public override void InitItem(string extra) {
		// 无特殊处理
	}
	
	protected override void PickUpitem() {
		List<State> stateList = player.states;
		int stateCount = stateList.Count;
		Item item = null;
		
		if(isFirst && stateCount == 0) {
			isFirst = false;
			item = ItemManager.GetItem(Items[Items.Length - 1]);
		
		} else if(stateCount == 0) {
			item = RandomGet();
			
		} else {
			bool isRandom = true;
			for(int i=0; i<stateCount; i++) {
				State state = stateList[i];
				// If any of these states is already active, only Magnet or Bumper can be granted,
				// each with a 50% chance.
				if(state is PropellerState || state is EidolonState ||
				   state is RepelState     || state is TurboState) {
					isRandom = false;
					break;
				}
			}
			if(isRandom) {
				item = RandomGet();
			} else {
				item = PseudoRandomItem();
			}
		}

		item.PickUp();
		if(PickupItemEvent != null) {
			PickupItemEvent(playerControl.transform, item.GetType().Name);
		}
		AudioManager.Play(ResourceManager.SO_Item);
	}
	
	/// <summary>
	/// 根据概率随机获取一个道具
	/// </summary>
	private Item RandomGet() {
		Item item = null;
		int value = UnityEngine.Random.Range(0, 100);
		for(int i=0; i<Changes.Length; i++) {
			if(value <= Changes[i]) {
				item = ItemManager.GetItem(Items[i]);
				break;
			}
		}
		return item;
	}
	
	/// <summary>
	/// 在两个道具中随机获取一个
	/// </summary>
	private Item PseudoRandomItem() {
		Item item = null;
		int value = UnityEngine.Random.Range(0, 2);
		if(value == 0) {
			item = ItemManager.GetItem("Magnet");
		} else {
			item = ItemManager.GetItem("Bumper");
		}
		return item;
	}
	
	protected override void UsedItem() {
		
	}
}
