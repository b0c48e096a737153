/*
 * Loads the shop's gold and oilcan packs once and sells them for trophies, returning whether the
 * purchase went through along with a message.
 */
using UnityEngine;

public class MallManager : MonoBehaviour {
	
	/// <summary>
	/// 金币
	/// </summary>
	public static Goods[] Golds;
	
	/// <summary>
	/// 汽油
	/// </summary>
	public static Goods[] Oilcans;
	
	private void Start() {
		Init();
	}

	public static void Init() {
		// Golds doubles as the loaded flag, so repeated Init calls reload nothing.
		if(Golds == null) {
			Golds = Persistence.LoadGood(Goods.GoodType.Gold);
			Oilcans = Persistence.LoadGood(Goods.GoodType.Oilcan);
		}
	}

	/// <summary>
	/// 购买物品
	/// 
	/// 奖杯不足时无法购买
	/// </summary>
	public static BuyResult BuyGood(Goods.GoodType type, int id) {
		BuyResult result = new BuyResult();
		Goods[] goods = null;

		switch(type) {
			case Goods.GoodType.Gold:
				goods = Golds;
				break;
			case Goods.GoodType.Oilcan:
				goods = Oilcans;
				break;
		}

		Goods good = GetGoods(goods, id);
		Data.UserInfo userInfo = Data.UsersInfo;
		if(type == Goods.GoodType.Trophy) {
		} else if(userInfo.Trophy >= good.Cost) {
			userInfo.Trophy -= good.Cost;
			result.isBuy = true;
			if(type == Goods.GoodType.Gold) {
				userInfo.Gold += good.Count;
			} else if(type == Goods.GoodType.Oilcan) {
				userInfo.Oilcan += good.Count;
			}
		} else {
			// On a shortfall nothing changes, and the message comes from the localized
			// TokenNotEnough text.
			result.isBuy = false;
			result.message = Internation.GetProperty("TokenNotEnough");
		}

		return result;
	}
	
	/// <summary>
	/// 根据商品ID获取商品信息
	/// </summary>
	private static Goods GetGoods(Goods[] goods, int id) {
		Goods good = null;
		// Linear search that returns null when no pack has that ID.
		for(int i=0; i<goods.Length; i++) {
			if(goods[i].ID == id) {
				good = goods[i];
				break;
			}
		}
		return good;
	}

}
