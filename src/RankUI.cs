/*
 * Drives the ranking screen. The constructor wires the screen's buttons and builds one row per
 * entry in RankManager.Ranks, then shows the pending rank reward popup if there is one. ShowUI
 * refreshes only the task notice badge, and only while the screen is active. RankItem fills a
 * single row and is reused for the player's row inside the reward popup. The Clear button asks for
 * confirmation before saved data is deleted.
 */
using UnityEngine;
using System;

public class RankUI
{
	private Transform UI;
	private MenuUI MenuUI;
	private GameObject mObj;
	private Transform ScrollView;
	private GameObject AwardNotice;

	private RankItem[] RankItems;
	private RankReward Reward;
	
	/// <summary>
	/// Rows are placed top-down from y 56 in 72-unit steps: row 0 at 56, row 1 at -16, row 2 at
	/// -88.
	/// </summary>
	private const int InitY = 56;
	private const int Height = 72;
	
	public RankUI(Transform ui, MenuUI menuUI) 
	{
		UI = ui;
		MenuUI = menuUI;
		mObj = UI.gameObject;
		
		// Both steps dereference Find results directly, so every named child path must exist under
		// UI.
		InitButton();
		InitRank();
	}
	
	private void InitButton()
	{
		GameObject BtnTask = UI.Find("Buttons/Task").gameObject;
		GameObject BtnRefit = UI.Find("Buttons/Refit").gameObject;
		GameObject BtnMall = UI.Find("Buttons/Mall").gameObject;
		GameObject BtnSetting = UI.Find("Buttons/Setting").gameObject;
		GameObject BtnAll = UI.Find("Buttons/All").gameObject;
		AwardNotice = UI.Find("Buttons/Task/Notice").gameObject;
		
		UIEventListener.Get(BtnTask).onClick = delegate (GameObject sender) 
		{
			UIControl.UIC.SetLayout(UIControl.UILayout.Task);
		};
		
		UIEventListener.Get(BtnRefit).onClick = delegate (GameObject sender) 
		{
			UIControl.UIC.SetLayout(UIControl.UILayout.CarLvUp);
		};
		
		UIEventListener.Get(BtnMall).onClick = delegate (GameObject sender) 
		{
			UIControl.UIC.SetLayout(UIControl.UILayout.Mall);
		};
		
		UIEventListener.Get(BtnSetting).onClick = delegate (GameObject sender) 
		{
			MenuUI.SwitchOption(true);
		};

        UIEventListener.Get(BtnAll).onClick = delegate(GameObject sender)
        {
        };
		
		GameObject BtnAdsTest = UI.Find("Buttons/Ads").gameObject;
		UIEventListener.Get(BtnAdsTest).onClick = delegate (GameObject sender) 
		{
            AndroidAPI.Invoke("ShowInterstitialAdsInGame");
		};
		
		GameObject BtnClear = UI.Find("Buttons/Clear").gameObject;
		UIEventListener.Get(BtnClear).onClick = delegate (GameObject sender) 
		{
			ClearData();
		};
	}

	private void InitRank()
	{
		ScrollView = UI.Find("Items/ScrollView");
		// The order of Ranks decides the display order: index i is shown as rank i+1.
		RankPlayer[] Ranks = RankManager.Ranks;
		RankItems = new RankItem[Ranks.Length];
		
		for (int i=0, length=Ranks.Length; i<length; i++)
		{
			GameObject row = UnityEngine.Object.Instantiate(ResourceManager.RankItem) as GameObject;
			row.transform.parent = ScrollView;
			row.transform.localScale = new Vector3(1, 1, 1);
			row.transform.localPosition = new Vector3(0, InitY-i*Height, 0);
			RankItems[i] = new RankItem(row);
			RankItems[i].ShowUI(i+1, Ranks[i]);
		}
		
		Reward = new RankReward(UI.Find("RankReward"));
		Reward.ShowUI();
	}
    
	public void ShowUI()
	{
		// Nothing happens while the screen is hidden, so the badge may be stale until the next
		// call after it is shown.
		if (mObj.activeSelf)
		{
			AwardNotice.SetActive(TaskManager.AwardNotice());
		}
	}

    public void ClearData()
    {
        PromptUI.Choise(Internation.GetProperty("NoticeResetGame2"), NoticeResetGame);
    }

	/// <summary>
	/// Receives the answer from PromptUI.Choise. Only a true answer deletes the data file, and the
	/// Load scene is then reloaded so the game starts over from it.
	/// </summary>
	public void NoticeResetGame(bool isReset) 
	{
		if (isReset) 
		{
			Persistence.DeleteDataFile();
			ResourceManager.IsInitSetting = false;
			Application.LoadLevel("Load");
		}
	}
	
	public class RankItem
	{
		private Transform UI;
		private UILabel Rank;
		private UISprite Medal;
		private UISprite Photo;
		private UILabel Name;
		private UILabel Score;
		private UISprite Class;
		private UISprite Racer;
		private UISprite RankBg;
		
		public RankItem(GameObject ui) 
		{
			UI = ui.transform;
			
			Rank = UI.Find("Rank").GetComponent<UILabel>();
			Medal = UI.Find("Medal").GetComponent<UISprite>();
			Photo = UI.Find("Photo").GetComponent<UISprite>();
			Name = UI.Find("Name").GetComponent<UILabel>();
			Score = UI.Find("Score").GetComponent<UILabel>();
			Class = UI.Find("Class").GetComponent<UISprite>();
			Racer = UI.Find("Racer").GetComponent<UISprite>();
			RankBg = UI.Find("Bg").GetComponent<UISprite>();
		}
		
		public void ShowUI(int order, RankPlayer player) 
		{
			// Ranks 1 to 3 show a medal sprite named Rank1 to Rank3 in place of the number, while
			// rank 4 shows the label "4".
			if (order <= 3)
			{
				Medal.gameObject.SetActive(true);
				Medal.spriteName = "Rank"+order;
				Rank.gameObject.SetActive(false);
			}
			else
			{
				Rank.gameObject.SetActive(true);
				Rank.text = order.ToString();
				Medal.gameObject.SetActive(false);
			}
			
			Photo.spriteName = "Role_"+player.Photo;
			Name.text = player.Name;
			// "n0" adds group separators and no decimals, so 1234567 shows as 1,234,567 in an
			// English culture.
			Score.text = player.Score.ToString("n0");
			// With no Racer, the class and racer sprites keep whatever they showed before.
			if (player.Racer != null)
			{
				Class.spriteName = "Class_"+player.Racer.Class;
				Racer.spriteName = "Racer_"+player.Racer.ID;
			}
			// A PID of 0 switches the row background to FriendBg2, while other rows keep the
			// prefab's background.
			if (player.PID == 0)
			{
				RankBg.spriteName = "FriendBg2";
			}
		}
	}
	
	public class RankReward
	{
		private Transform UI;
		private UIPlayTween Tween;
		private RankItem RankItemPlayer;
		private UISprite RewardItem;
		private UILabel ItemCount;
		private GameObject OkBtn;
		
		public RankReward(Transform ui) 
		{
			UI = ui;
			Tween = UI.GetComponent<UIPlayTween>();
			RankItemPlayer = new RankItem(UI.Find("SignInBg/RankItem").gameObject);
			RewardItem = UI.Find("SignInBg/Item/Item").GetComponent<UISprite>();
			ItemCount = UI.Find("SignInBg/Item/Count/Label").GetComponent<UILabel>();
			OkBtn = UI.Find("SignInBg/Ok").gameObject;
			
			UIEventListener.Get(OkBtn).onClick = delegate (GameObject sender) 
			{
				// Ok only plays the hide tween.
				UIController.HideLayer(Tween);
			};
		}
		
		public void ShowUI() 
		{
			// With no pending reward, the popup stays hidden.
			if (RankManager.RankReward == null)
			{
				return;
			}
			
			RankPlayer player = RankManager.RankReward;
			// player.Rank is zero-based here: it indexes Rules directly and is shown as Rank+1, so
			// Rank 0 displays as 1 with the Rank1 medal.
			Reward reward = RankManager.Rules[player.Rank].Reward;
			RankItemPlayer.ShowUI(player.Rank+1, player);
			RewardItem.spriteName = reward.ItemName;
			ItemCount.text = reward.Count.ToString();
			
			UIController.ShowLayer(Tween);
		}
	}
}
