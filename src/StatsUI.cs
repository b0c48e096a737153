/*
 * Shows the end-of-race results screen and counts up the final score and gold in stages. The
 * constructor hides every part and places the raced car model, either the tryout racer or the
 * chosen one, at StartPoint under ViceCamera. ShowUI starts a chain: CarEnter tweens the car to
 * EndPoint, and the tween's oncomplete sends "Addtion" to the mainUI object. Addtion counts up the
 * base values, ShowItem pops in the bonus icon, and AddtionSecond counts up to the bonused values
 * and adds the gold to the player. ShowHighScore updates the weekly rank and the high score. Ads
 * then reveals the OK button, which returns to the menu. Each step starts the next one as a
 * coroutine on mainUI.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Stats UI class.
/// Show game stats to screen.
/// </summary>
public class StatsUI
{
	private Transform UI;
	private GameStat Stats;
	
	private GameObject OkBtn;
	private UIPlayTween OkTween;
	
	private MainUI mainUI;
	private NumberAtlas ScoreNum;
	private NumberAtlas GoldNum;
	private Transform ScoreItem;
	private Transform GoldItem;
	
	private Transform HighScore;
	
	private GameObject ViceCamera;
	private Transform CarModel;
	private Transform StartPoint;
	private Transform EndPoint;
	
	private UIPlayTween RankTween;
	public RankItem PlayerItem;
	public int Score = 0;
	public int Gold = 0;
	
	/// <summary>
	/// Counting runs in AdditionDuring / AdditionRate = 2 / 0.05 = 40 steps, one every 0.05
	/// seconds, so a count-up takes about two seconds.
	/// </summary>
	private const float AdditionRate = 0.05f;
	private const float AdditionDuring = 2.0f;
	private const float ScaleTime = 0.5f;
	/// <summary>
	/// The scale falls from 2 at time 0 to 1 at 0.5 seconds, matching ScaleTime.
	/// </summary>
	private AnimationCurve ScaleCurve = new AnimationCurve(new Keyframe(0, 2), new Keyframe(0.5f, 1));
	
	public StatsUI(Transform ui, MainUI mainUI, Player player)
	{
		UI = ui;
		this.mainUI = mainUI;
		ScoreNum = UI.Find("Score").GetComponent<NumberAtlas>();
		GoldNum = UI.Find("Gold").GetComponent<NumberAtlas>();
		ScoreItem = UI.Find("ScoreItem");
		GoldItem = UI.Find("GoldItem");
		HighScore = UI.Find("HighScore");
		
		ViceCamera = UI.Find("ViceCamera").gameObject;
		StartPoint = UI.Find("ViceCamera/StartPoint");
		EndPoint = UI.Find("ViceCamera/EndPoint");
		
		RankTween = UI.Find("Rank").GetComponent<UIPlayTween>();
		PlayerItem = new RankItem(UI.Find("Rank/Player"));
		RankTween.gameObject.SetActive(false);

		int id = (RacerPoint.TryoutID == 0) ? Data.RacersInfo.ID : RacerPoint.TryoutID;
		GameObject model = GameObject.Instantiate(ResourceManager.GetRacerModel(id)) as GameObject;
		CarModel = model.transform;
		CarModel.position = StartPoint.position;
		CarModel.rotation = Quaternion.Euler(15, -108, 6);
		CarModel.Find("Light").gameObject.SetActive(false);
		CarModel.Find("Shadow").gameObject.SetActive(false);
		model.transform.parent = ViceCamera.transform;

		UI.gameObject.SetActive(false);
		ScoreItem.gameObject.SetActive(false);
		GoldItem.gameObject.SetActive(false);
		HighScore.gameObject.SetActive(false);
		
		OkBtn = UI.Find("OkBtn").gameObject;
		OkTween = OkBtn.GetComponent<UIPlayTween>();
		OkBtn.SetActive(false);
		UIEventListener.Get(OkBtn).onClick = (o) => ExitMenu(); 
	}
	
	/// <summary>
	/// Clears the tryout so the menu goes back to the chosen racer. Saves so that the gold added in
	/// AdditionSecond persists.
	/// </summary>
	private void ExitMenu()
	{
		Time.timeScale = 1;	//Game check pause, must set timeScale 1 before load level
		AudioManager.Play(ResourceManager.SU_Btn);
		RacerPoint.TryoutID = 0;
		Data.SaveData();
		Application.LoadLevelAsync("Menu");
	}
	
	public void ShowUI(GameStat stats)
	{
		Stats = stats;
		PoolManager.ClearAllObject();
		UI.gameObject.SetActive(true);
		
		CarEnter();
	}
	
	private void CarEnter()
	{
		ScoreNum.SetNumber(0);
		GoldNum.SetNumber(0);
		ViceCamera.SetActive(true);
		
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.spring);
		args.Add("time", 1f);
		args.Add("x", EndPoint.position.x);
		args.Add("y", EndPoint.position.y);
		args.Add("z", EndPoint.position.z);
		args.Add("oncomplete", "Addtion");
		args.Add("oncompletetarget", mainUI.gameObject);
        iTween.MoveTo(CarModel.gameObject, args);
		
		int endScore = Stats.Score;
		// With ScoreCoeff 20 and a score of 1000, endScore is 1200. Beating the stored high score
		// with this bonused value picks the louder cheer.
		if (ItemManager.ScoreCoeff > 0) endScore = (int)(Stats.Score + Stats.Score * (ItemManager.ScoreCoeff / 100f));
        if (endScore > Data.UsersInfo.HighScore) AudioManager.Play(ResourceManager.SU_Cheer2);
        else AudioManager.Play(ResourceManager.SU_Cheer);
	}
	
	public IEnumerator Addtion()
	{
		float startScore = 0;
		float endScore = Stats.Score;
		// With a score of 1000, each step adds 1000 / 40 = 25. A score of 0 gives an interval of
		// 0, and the loop condition is false from the start, so the loop does not run.
		float intervalScore = (endScore - startScore) / (AdditionDuring / AdditionRate);
		
		float startGold = 0;
		float endGold = Stats.Gold;
		float intervalGold = (endGold - startGold) / (AdditionDuring / AdditionRate);
		
		while(startScore < endScore || startGold < endGold)
		{
			if(startScore < endScore)
			{
				ScoreNum.SetNumber((int)startScore);
				startScore += intervalScore;
			}

			if(startGold < endGold)
			{
				GoldNum.SetNumber((int)startGold);
				startGold += intervalGold;
			}
			
			AudioManager.PlayOnce(ResourceManager.SU_Score);
			yield return new WaitForSeconds(AdditionRate);
		}

		// The final values are set explicitly because the last step can stop below or jump past
		// the target.
		ScoreNum.SetNumber((int)endScore);
		GoldNum.SetNumber((int)endGold);

		mainUI.StartCoroutine(ShowItem());
	}
	
	private IEnumerator ShowItem()
	{
		yield return new WaitForSeconds(ScaleTime);
		
		if(ItemManager.ScoreAddition) ScoreItem.gameObject.SetActive(true);
		
		float time = 0;
		while(time < ScaleTime)
		{
			float scale = ScaleCurve.Evaluate(time);
			ScoreItem.localScale = new Vector3(scale, scale, scale);
			GoldItem.localScale = new Vector3(scale, scale, scale);
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
		
		mainUI.StartCoroutine(AddtionSecond());
	}
	
	/// <summary>
	/// Counts from the base values to the bonused ones. For example, a score of 1000 with
	/// ScoreCoeff 20 counts to 1200 in steps of 5. With a coefficient of 0 the start equals the
	/// end, so that value is not stepped.
	/// </summary>
	private IEnumerator AddtionSecond()
	{
		float startScore = Stats.Score;
		float endScore = startScore;
		if(ItemManager.ScoreCoeff > 0) endScore += endScore * (ItemManager.ScoreCoeff / 100f);
		float intervalScore = (endScore - startScore) / (AdditionDuring / AdditionRate);
		
		float startGold = Stats.Gold;
		float endGold = startGold;
		if(ItemManager.GoldCoeff > 0) endGold += endGold * (ItemManager.GoldCoeff / 100f);
		float intervalGold = (endGold - startGold) / (AdditionDuring / AdditionRate);
		
		while(startScore < endScore || startGold < endGold)
		{
			if(startScore < endScore)
			{
				ScoreNum.SetNumber((int)startScore);
				startScore += intervalScore;
			}

			if(startGold < endGold)
			{
				GoldNum.SetNumber((int)startGold);
				startGold += intervalGold;
			}
			
			AudioManager.PlayOnce(ResourceManager.SU_Score);
			yield return new WaitForSeconds(AdditionRate);
		}
		
		Score = (int)endScore;
		Gold = (int)endGold;

		ScoreNum.SetNumber(Score);
		GoldNum.SetNumber(Gold);
		
		// Only the final bonused gold, truncated to int, is added to the player's balance.
		Data.UsersInfo.Gold += Gold;

		mainUI.StartCoroutine(ShowHighScore());
	}

	private IEnumerator ShowHighScore()
	{
		// Tryout races never change the weekly rank or the high score. GetRank is used as an index
		// into Ranks, so 1 is added to both ranks for display.
		if(Data.RanksInfo.HighScoreWeek < Score && RacerPoint.TryoutID == 0)
		{
			int oldRank = RankManager.GetRank();
			if(RankManager.UpdateRank(Score))
			{
				int newRank = RankManager.GetRank();
				RankPlayer entry = RankManager.Ranks[newRank];
				PlayerItem.Show(entry, oldRank + 1, newRank + 1);
				UIController.Show(RankTween);
				// When the rank tween finishes, it calls "RankCount" on mainUI.
				RankTween.onFinished.Add(new EventDelegate(mainUI, "RankCount"));
			}
		}
		
		if(Data.UsersInfo.HighScore < Score && RacerPoint.TryoutID == 0) 
		{
			Data.UsersInfo.HighScore = Score;
			AudioManager.PlayOnce(ResourceManager.SU_HighScore);
			yield return new WaitForEndOfFrame();
			UIController.Show(HighScore.GetComponent<UIPlayTween>());
		}
		
		Ads();
	}
	
	public void Ads()
	{
		AndroidAPI.Invoke("ShowInterstitialAdsInGame");
		UIController.Show(OkTween);
	}

	#region Inner Class: RankItem
	public class RankItem
	{
		private Transform UI;
		public UIPlayTween Tween;
		private UILabel Rank;
		private UISprite Photo;
		private UILabel Name;
		private UILabel Score;
		
		private float RankOld = 0;
		private float RankNew = 0;
		private int RankNum = 0;
		
		public RankItem(Transform ui)
		{
			UI = ui;
			Tween = UI.GetComponent<UIPlayTween>();
			Rank = UI.Find("Rank/Num").GetComponent<UILabel>();
			Photo = UI.Find("Photo").GetComponent<UISprite>();
			Name = UI.Find("Name").GetComponent<UILabel>();
			Score = UI.Find("Score").GetComponent<UILabel>();
		}
		
		public void Show(RankPlayer player, int oldRank, int newRank)
		{
			Photo.spriteName = "Role_" + player.Photo;
			Name.text = player.Name;
			Score.text = player.Score.ToString();
			
			RankOld = RankNum = oldRank;
			RankNew = newRank;
			Rank.text = RankNum.ToString();
		}

		/// <summary>
		/// Moves the shown rank 30% of the way toward the new rank on each pass. For example, 10
		/// toward 3 goes 10 → 7.9 → 6.43 and so on. Each change in the integer part updates the
		/// label, plays a tick and waits 0.3 seconds. The loop ends once the two values are within
		/// 0.02.
		/// </summary>
		public IEnumerator RankCount() 
		{ 
			while(!MathD.isEqual(RankOld, RankNew, 0.02f))
			{
				RankOld = Mathf.Lerp(RankOld, RankNew, 0.3f);
				if((int)RankOld != RankNum)
				{
					RankNum = (int)RankOld;
					Rank.text = RankNum.ToString(); 
					AudioManager.PlayOnce(ResourceManager.SU_Score);
					yield return new WaitForSeconds(0.3f);
				}
			}
		}
	}
	#endregion
}
