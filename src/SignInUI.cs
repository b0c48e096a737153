/*
 * Builds the seven-day sign-in window. The constructor looks up seven day slots, then calls
 * SignInManager.SignIn. Only when that returns true does it grant the award, fill every slot and
 * show the window. Closing the window hides it, saves data and plays a click sound.
 */
using UnityEngine;

public class SignInUI 
{
	private Transform UI;
	private UIPlayTween Tween;
	private GameObject OkBtn;
	
	private SignInItem[] Items;
	
	public SignInUI(Transform ui) 
	{
		UI = ui;
		Tween = UI.GetComponent<UIPlayTween>();
		OkBtn = UI.Find("SignInBg/Ok").gameObject;
		
		UIEventListener.Get(OkBtn).onClick = delegate (GameObject sender) 
		{
			CloseWindow();
		};
		
		Items = new SignInItem[7];
		for (int i=0, length=Items.Length; i<length; i++)
		{
			// Slot objects are named Day1 to Day7, and slot i gets day i+1.
			Items[i] = new SignInItem(UI.Find("SignInBg/Day"+(i+1)), i);
		}
		
		if (SignInManager.SignIn()) 
		{
			SignInManager.AcceptAward();		
			for (int i=0, length=Items.Length; i<length; i++)
			{
				Items[i].Show();
			}
			
			UIController.ShowLayer(Tween);
		}
	}
	
	private void CloseWindow() 
	{
		UIController.HideLayer(Tween);
		Data.SaveData();
		AudioManager.Play(ResourceManager.SU_Btn);
	}
	
	public class SignInItem
	{
		public int Day;
		public Transform Item;
		public UISprite ItemIcon;
		public UILabel Count;
		public GameObject Complete;
		public GameObject Glow;
		
		public SignInItem(Transform ui, int day)
		{
			Item = ui;
			Day = day + 1;
			ItemIcon = Item.Find("Item/Item").GetComponent<UISprite>();
			Count = Item.Find("Item/Count").GetComponent<UILabel>();
			Complete = Item.Find("Complete").gameObject;
			Glow = Item.Find("Glow").gameObject;
		}
		
		public void Show()
		{
			// Day is one-based, so Day 1 reads SignInRewards[0].
			Reward reward = SignInManager.SignInRewards[Day - 1];
			ItemIcon.spriteName = reward.ItemName;
			Count.text = "x " + reward.Count;
			
			// The current SignInDay glows, earlier days show Complete, and later days show
			// neither. With SignInDay 3, days 1–2 are complete, day 3 glows and days 4–7 are
			// plain.
			if (Data.UsersInfo.SignInDay == Day)
			{
				Complete.SetActive(false);
				Glow.SetActive(true);
			}
			else if (Data.UsersInfo.SignInDay > Day)
			{
				Complete.SetActive(true);
				Glow.SetActive(false);
			}
			else
			{
				Complete.SetActive(false);
				Glow.SetActive(false);
			}
		}
	}
}
