/*
 * Builds the shop list once from ItemManager.GetSellItems, one prefab row per item stacked
 * downward. It keeps each row's count label so that ShowUI can refresh the counts while the shop
 * is visible. Buy buttons call BuyItem, which plays the row animation and a sound on success, or
 * shows a not-enough-money prompt.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopUI {

	private Transform UI;
	private GameObject mObj;
	private Transform ScrollView;
	
	private List<Item> Items;
	private UILabel[] ItemsCount;
	
	private const int InitY = 56;
	private const int Height = 72;
	
	public ShopUI(Transform ui) {
		UI = ui;
		mObj = UI.gameObject;
		
		ScrollView = UI.Find("Items/ScrollView");
		Items = ItemManager.GetSellItems();
		ItemsCount = new UILabel[Items.Count];
		
		for (int i=0; i<Items.Count; i++)
		{
			// item and Anim are declared inside the loop body, so each Buy closure captures its
			// own row's values.
			Item item = Items[i];
			
			GameObject row = UnityEngine.Object.Instantiate(ResourceManager.ShopItem) as GameObject;
			row.transform.parent = ScrollView;
			row.transform.localScale = new Vector3(1, 1, 1);
			row.transform.localPosition = new Vector3(0, InitY-i*Height, 0);
			
			Transform ItemUI = row.transform;
			ItemsCount[i] = ItemUI.Find("Count").GetComponent<UILabel>();
			ItemsCount[i].text = item.count.ToString();
			ItemUI.Find("ItemIcon").GetComponent<UISprite>().spriteName = item.itemName;
			ItemUI.Find("Name").GetComponent<UILabel>().text = item.display;
			ItemUI.Find("Price").GetComponent<UILabel>().text = item.gold.ToString();
			ItemUI.Find("Description").GetComponent<UILabel>().text = item.description;
			GameObject BtnBuy = ItemUI.Find("BuyBtn").gameObject;
			UIAnimation Anim = ItemUI.Find("Anim").GetComponent<UIAnimation>();
			
			UIEventListener.Get(BtnBuy).onClick = delegate (GameObject sender) {
				BuyItem(item, Anim);
			};
		}
	}
	
	public void ShowUI()
	{
		if (mObj.activeSelf)
		{		
			// Relies on Items and ItemsCount having the same order and length, as set up in the
			// constructor.
			for (int i=0; i<Items.Count; i++)
			{
				ItemsCount[i].text = Items[i].count.ToString();
			}
		}
	}
	
	private void BuyItem(Item item, UIAnimation Anim)
	{
		// A false result from BuyItem is always reported as not enough money.
		if (ItemManager.BuyItem(item.ID))
		{
			Anim.Play();
			AudioManager.Play(ResourceManager.SU_Btn);
		}
		else
		{
			PromptUI.Show(Internation.GetProperty("MoneyNotEnough"));
		}
	}
}
