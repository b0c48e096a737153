/*
 * Builds the mall screen, with one tab per goods group (oilcans and gold), and turns a buy click
 * into a purchase request. The constructor registers each tab with a TabUI and fills its panel
 * with one instantiated goods card per item. It then opens the oilcan tab. ShowTab switches the
 * tab and the main layout to the mall. BuyGood hands the purchase to MallManager and shows either
 * an animation or the returned message.
 */
using UnityEngine;

public class MallUI
{
	private Transform UI;
	private GameObject Gold;
	
	private TabUI tabUI;
	
	private const int InitX = -252;
	private const int Width = 168;
	private const int InitY = -43;
	
	public MallUI(Transform ui)
	{
		UI = ui;
		tabUI = new TabUI();

		InitTab(ui.Find("TabOilcan"), ui.Find("Oilcan").gameObject, MallManager.Oilcans);
		InitTab(ui.Find("TabGold"), ui.Find("Gold").gameObject, MallManager.Golds);
		
		tabUI.ChoiseTab("TabOilcan");
	}
	
	/// <summary>
	/// Cards are placed in one row from left to right: card i sits at x = InitX + Width * i, so i =
	/// 0 is at -252 and i = 2 is at 84, all at y = -43.
	/// </summary>
	private void InitTab(Transform TabBtn, GameObject Panel, Goods[] goods)
	{
		tabUI.AddTab(TabBtn.gameObject.name, TabBtn, Panel);

		for(int i = 0; i < goods.Length; i++)
		{
			// Copying goods[i] into a per-iteration local lets each click handler capture its own
			// item; the for-loop variable i is shared by all iterations and would not work.
			Goods good = goods[i];
			GameObject gbGood = GameObject.Instantiate(ResourceManager.Good) as GameObject;
			gbGood.transform.parent = Panel.transform;
			gbGood.transform.localScale = new Vector3(1, 1, 1);
			gbGood.transform.localPosition = new Vector3(InitX + (Width * i), InitY, 0);
			
			Transform trGood = gbGood.transform;
			// Sprites are found by panel name and one-based index, for example "Oilcan1" for the
			// first oilcan card.
			trGood.Find("Good").GetComponent<UISprite>().spriteName = Panel.name + (i + 1);
			// A positive Price is shown with the money icon and the price. Otherwise the trophy
			// icon is shown with Cost.
			trGood.Find("MoneyIcon").GetComponent<UISprite>().spriteName = good.Price > 0 ? "MoneyIcon" : "Trophy";
			trGood.Find("Count").GetComponent<UILabel>().text = good.Count.ToString();
			trGood.Find("Money").GetComponent<UILabel>().text = good.Price > 0 ? good.Price.ToString() : good.Cost.ToString();
			GameObject BuyBtn = trGood.Find("BuyBtn").gameObject;
			UIAnimation anim = trGood.Find("Anim").GetComponent<UIAnimation>();
			UIEventListener.Get(BuyBtn).onClick = (o) => BuyGood(good, anim);
		}
	}
	
	public void ShowTab(string tabName)
	{
		tabUI.ChoiseTab(tabName);
		UIControl.UIC.SetLayout(UIControl.UILayout.Mall);
	}
	
	private void BuyGood(Goods good, UIAnimation anim)
	{
		BuyResult result = MallManager.BuyGood(good.Type, good.ID);
		// On success the card's own animation plays with a button sound. On failure only the
		// message from MallManager is shown.
		if(result.isBuy)
		{
			anim.Play();
			AudioManager.Play(ResourceManager.SU_Btn);
		}
		else
		{
			PromptUI.Show(result.message);
		}
	}
}
