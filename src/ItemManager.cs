/*
 * Holds the static item table loaded from persistence and the race bonuses drawn from it. Start
 * loads the items, copies the saved counts onto them by ID, and resets every static flag,
 * coefficient and the combo distance. Only in the Racer scene does it then apply Auto items. The
 * other methods are static helpers that find items by name or ID and change counts, writing each
 * new count back through Data.ItemsInfo.Synchronize.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour {
	
	public static Item[] Items;
	public static Item PropellerItem;
	public static Item ReserveFuelItem;
	public static Item InductorItem;
	public static Item WeightAdditionItem;
	public static Item ScoreAdditionItem;
	
	public static bool Propeller;
	public static bool ReserveFuel;
	public static bool Inductor;
	public static bool WeightAddition;
	public static bool ScoreAddition;

	/// <summary>
	/// 积分加成
	/// </summary>
	public static int ScoreCoeff;
	
	/// <summary>
	/// 金币加成
	/// </summary>
	public static int GoldCoeff;
	
	#region Message

	private void Start() {
		LoadItemInfo();
		// Static fields outlive scene loads, so they are cleared before AutoUseItem fills them
		// again for this race.
		ScoreAdditionItem = null;
		WeightAdditionItem = null;
		InductorItem = null;
		ReserveFuelItem = null;
		PropellerItem = null;
		
		ScoreAddition = WeightAddition = Inductor = ReserveFuel = Propeller = false;
		
		// These are reset before Auto items add to them, so a ScoreAddition adds its bonus from
		// zero each race.
		ScoreCoeff = GoldCoeff = 0;
		ComboTrigger.ComboDistance = ComboTrigger.DefaultDistance;
		if(Application.loadedLevelName == "Racer") {
			AutoUseItem();
		}
	}

	#endregion
	
	#region ItemInfo
	
	/// <summary>
	/// 加载道具信息
	/// </summary>
	private static void LoadItemInfo() {
		Items = Persistence.LoadItems();
		Data.ItemInfo itemInfo = Data.ItemsInfo;
		if(itemInfo == null) {
			Data.ItemsInfo = itemInfo = new Data.ItemInfo(Items);
		}
		
		int count = itemInfo.IDs.Length;
		for(int i=0; i<count; i++) {
			int id = itemInfo.IDs[i];
			for(int j=0; j<Items.Length; j++) {
				Item item = Items[j];
				if(id == item.ID) {
					item.count = itemInfo.Counts[i];
				}
			}
		}
	}
	
	/// <summary>
	/// 使用自动使用道具
	/// </summary>
	private static void AutoUseItem() {
		int count = Items.Length;
		for(int i=0; i<count; i++) {
			Item item = Items[i];
			if(item.count <= 0) {
				continue;
			}
			// Auto items are spent at race start: Used applies the effect and takes one from the
			// held count.
			if(item.itemType == Item.ItemType.Auto) {
				item.Used();
				if(item is Inductor) {
					InductorItem = item;
					Inductor = true;
				} else if(item is WeightAddition) {
					WeightAdditionItem = item;
					WeightAddition = true;
				} else if(item is ScoreAddition) {
					ScoreAdditionItem = item;
					ScoreAddition = true;
				}
			} else {
				if(item is Propeller) {
					PropellerItem = item;
					Propeller = true;
				} else if(item is ReserveFuel) {
					ReserveFuelItem = item;
					ReserveFuel = true;
				}
			}
		}
	}
	
	/// <summary>
	/// 获取道具
	/// </summary>
	public static Item GetItem(string itemName) {
		Item item = null;
		for(int i=0; i<Items.Length; i++) {
			if(Items[i].itemName == itemName) {
				item = Items[i];
				break;
			}
		}
		return item;
	}
	
	/// <summary>
	/// 使用指定的道具
	/// </summary>
	public static void UseItem(string itemName) {
		Item item = null;
		for(int i=0; i<Items.Length; i++) {
			item = Items[i];
			// The first item with that name and a positive count is used; if none matches, nothing
			// happens.
			if(item.itemName == itemName && item.count > 0) {
				item.Used();
				break;
			}
		}
	}
	
	public static Item GetItem(int id) {
		Item item = null;
		for(int i=0; i<Items.Length; i++) {
			if(Items[i].ID == id) {
				item = Items[i];
				break;
			}
		}
		return item;
	}
	/// <summary>
	/// 购买道具
	/// </summary>
	/// <param name="id">道具ID</param>
	/// <returns>购买是否成功</returns>
	public static bool BuyItem(int id) {
		bool isBuy = false;
		Item item = GetItem(id);
		Data.UserInfo userInfo = Data.UsersInfo;
		// For example, 120 gold and a price of 100 leave 20 gold and one more item; with too
		// little gold nothing changes and false is returned.
		if(userInfo.Gold >= item.gold) {
			isBuy = true; // 購買成功
			userInfo.Gold -= item.gold;
			item.count ++;
			Data.ItemsInfo.Synchronize(id, item.count);
		}
		return isBuy;
	}
	
	/// <summary>
	/// 增加道具(用于抽奖增加道具)
	/// </summary>
	public static void AddItem(Reward reward) {
		Item item = GetItem(reward.ItemName);
		item.count += reward.Count;
		Data.ItemsInfo.Synchronize(item.ID, item.count);
	}
	
	/// <summary>
	/// 获取所有可出售的商品信息
	/// </summary>
	public static List<Item> GetSellItems() {
		List<Item> list = new List<Item>();
		for(int i=0; i < Items.Length; i++) {
			Item item = Items[i];
			// A zero price keeps an item out of the shop list.
			if(item.gold > 0) {
				list.Add(item);
			}
		}
		return list;
	}
	
	/// <summary>
	/// 使用免费道具, 数量+1
	/// </summary>
	public static void UseFreeItem(string itemName) {
		Item item = GetItem(itemName);
		// Raising the count first lets Used pass its count check; Used then takes the item back,
		// so the held count ends unchanged while both the pickup and use effects run.
		item.count++;
		item.PickUp();
		item.Used();
	}

	#endregion
}
