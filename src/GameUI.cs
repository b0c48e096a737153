/*
 * Builds and runs the in-race NGUI overlay. The constructor finds child widgets under the UI
 * transform by path and wires the buttons to PlayerControl and to the menu actions. It also
 * subscribes to static game events (combo, triggers, sport-car challenge, level change) and then
 * starts the opening countdown through BackGame. ShowUI refreshes labels and bars and steps the
 * countdown and the two timed item buttons by frame delta time, so its caller must invoke it every
 * frame. Pausing sets Time.timeScale to 0, and the end of the countdown sets it back to 1, with
 * the static GamePlay delegate told false or true each time. Item and challenge banners slide in
 * and out in coroutines started on MainUI.
 */
using UnityEngine;
using System.Collections;

public class GameUI
{
	/// <summary>
	/// Static callback shared by every instance: PauseGame calls it with false and ResumeGame with
	/// true, and each call is skipped when it is null.
	/// </summary>
	public static GamePlay GamePlay;

	private Transform UI;
	private MainUI MainUI;
	private PlayerControl control;
	private Player player;
	private Racer racer;
	private RoadManager roadManager;
	/// <summary>
	/// Gates ShowUI: while false, no widget is refreshed and no timer advances.
	/// </summary>
	public bool Active;

	private GameObject Buttons;
	private UISprite CameraSprite;
	private UILabel ScoreLabel;
	private UILabel GoldLable;
	private UIScrollBar LevelBar;
	private UILabel LevelNum;
	private UISprite OilBar;
	private NumberAtlas SpeedNumber;
	private HUD HUD;
	private GameObject HideButtons;
	private UIPlayTween Warm;
	private NumberAtlas ComboNumber;
	private UIPlayTween ComboTween;
	private UILabel ItemUICount;
	private Item item;
	private GameObject ItemObj;
	private UISprite CountdownUI;
	/// <summary>
	/// Whole second at which a countdown sound last played. It starts at 4, so the first frame
	/// under 4 seconds plays a tick.
	/// </summary>
	private int CountdownTimeTemp = 4;
	/// <summary>
	/// A value above 0 means a countdown is running. The item timers in ShowBeginItem and
	/// ShowEndItem run only when it is exactly 0, which ResumeGame and PauseGame set.
	/// </summary>
	private float CountdownTime;
	private const float CountdownDuring = 4f;

	private GameObject MenuObj;
	private GameObject ContinueBtn;
	private GameObject ResetBtn;
	private GameObject ExitBtn;

	private SportCar sportCar;
	private UIPlayTween ChanllengeTween;
	private GameObject ChanllengeTimeObj;
	private UILabel TimeUI;

	private GameObject ChanllengeNoticeObj;
	private UIRect ChanllengeNoticeUI;
	private UISprite ChanllengeNoticeBg;
	private UISprite ChanllengeNoticeIcon;
	private GameObject ChanllengeNoticeSign;
	private NumberAtlas ChanllengeNoticeCount;
	private int ChanllengeCount;

	private GameObject BeginItemBtn;
	private UISprite BeginTimeUI;
	private float BeginTime;

	private GameObject EndItemBtn;
	private UISprite EndTimeUI;
	private float EndTime;

	private GameObject ItemNoticeObj;
	private Transform[] Notices;
	/// <summary>
	/// Horizontal slide for item notices, evaluated over 0 to 1 second. It overshoots to 342 at 0.4
	/// and settles at 312 at 0.5, and past the last key the curve holds 312.
	/// </summary>
	private AnimationCurve ItemNoticeCurve = 
		new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.4f, 342), new Keyframe(0.5f, 312));
	/// <summary>
	/// Same shape for the challenge banner (peak 300, rest 280), evaluated over 0 to AnimationTime.
	/// </summary>
	private AnimationCurve ChallengeNoticeCurve = 
		new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.4f, 300), new Keyframe(0.5f, 280));
	private bool isBegin;
	private bool isEnd;
	/// <summary>
	/// Static flag, false while a reserve-fuel offer is still pending. It is set to true when no
	/// reserve fuel is owned, when the offer is used, or when its window runs out.
	/// </summary>
	public static bool isStats;
	/// <summary>
	/// Number of item-notice coroutines started so far. It sets each notice's start delay and tells
	/// which notice finishes last.
	/// </summary>
	private byte NoticeIndex;
	/// <summary>
	/// Length in seconds of the begin and end item offers, and the divisor for their fill bars.
	/// </summary>
	private const int ItemTime = 5;
	private const float AnimationTime = 0.5f;
	private const float AnimationTime2 = 1f;
	private const float ScaleTime = 0.5f;
	private const byte ChallengeUIFrames = 30;
	private const byte StepTime = 30;
	private const int WarmTime = 3;

	/// <summary>
	/// Zero-based index into RankManager.Ranks of the entry currently shown as the score to beat.
	/// </summary>
	private int TargetRank;
	private int TargetScore;
	private UISprite TargetPhoto;
	private UILabel TargetNumLab;
	private UILabel TargetNameLab;
	private UILabel TargetScoreLab;

	private const string HUD_Combo = "Combo";
	private const string HUD_OverLine = "OverLine";
	private const string HUD_OverCar = "OverCar";
	private const string HUD_Item = "Item";

	public GameUI (Transform UI, MainUI MainUI, PlayerControl control, Player player, Racer racer, RoadManager roadManager)
	{
		this.UI = UI;
		this.MainUI = MainUI;
		this.control = control;
		this.player = player;
		this.racer = racer;
		this.roadManager = roadManager;
		Active = true;

		// InitOther must run before BackGame because BackGame uses CountdownUI, and InitButton
		// must also run first because BackGame uses MenuObj.
		InitOther ();
		InitButton (); 
		InitOil ();
		InitChallenge ();
		InitRankTarget ();
		InitItem ();
		InitCombo ();
		InitUD ();
		InitNoticeItem ();

		// Starts the 4-second countdown. ResumeGame then reveals the controls and sets timeScale
		// to 1 when the countdown ends.
		BackGame ();
	}

	private void InitOther ()
	{
		ScoreLabel = UI.Find ("Score/Score").GetComponent<UILabel> ();
		GoldLable = UI.Find ("Score/Gold").GetComponent<UILabel> ();
		LevelBar = UI.Find ("Level").GetComponent<UIScrollBar> ();
		LevelNum = UI.Find ("Level/Num").GetComponent<UILabel> ();
		CountdownUI = UI.Find ("Countdown").GetComponent<UISprite> ();
		Warm = UI.Find ("Warn").GetComponent<UIPlayTween> ();

		// LevelChangeEvent shows the warning tween when the road enters certain levels.
		RoadManager.LevelChangeEvent += LevelChangeEvent;
	}

	private void InitButton ()
	{
		Buttons = UI.Find ("Buttons").gameObject;
		GameObject LeftBtn = UI.Find ("Buttons/Left").gameObject;
		GameObject RightBtn = UI.Find ("Buttons/Right").gameObject;
		GameObject JumpBtn = UI.Find ("Buttons/Jump").gameObject;
		GameObject CameraBtn = UI.Find ("Buttons/Camera").gameObject;
		GameObject PauseBtn = UI.Find ("Buttons/Pause").gameObject;

		CameraSprite = CameraBtn.GetComponent<UISprite> ();
		// The sprite name follows the current camera mode, for example mode 2 gives "Camera_2".
		// SwitchCamera keeps it in sync afterwards.
		CameraSprite.spriteName = "Camera_" + CameraControl.ModeIndex;
		// Controls stay hidden until ResumeGame or the last item notice reveals them.
		Buttons.SetActive (false);

		MenuObj = UI.Find ("Menu").gameObject;
		ContinueBtn = UI.Find ("Menu/MenuBtn/Continue").gameObject;
		ResetBtn = UI.Find ("Menu/MenuBtn/Reset").gameObject;
		ExitBtn = UI.Find ("Menu/MenuBtn/Exit").gameObject;
		MenuObj.SetActive (false);

		ItemObj = UI.Find ("Buttons/Item").gameObject;
		ItemUICount = UI.Find ("Buttons/Item/Count").GetComponent<UILabel> ();
		// The Turbo item drives both the item button's click and the "X n" count that ShowUI
		// writes.
		item = ItemManager.GetItem ("Turbo");

		// onPress fires on both press and release, so steering lasts as long as the button is
		// held.
		UIEventListener.Get (LeftBtn).onPress = (GameObject sender, bool isPress) => {
			control.LeftAction (isPress);
		};
		UIEventListener.Get (RightBtn).onPress = (GameObject sender, bool isPress) => {
			control.RightAction (isPress);
		};
		UIEventListener.Get (JumpBtn).onClick = (GameObject sender) => {
			control.JumpAction ();
		};

		UIEventListener.Get (CameraBtn).onClick = (GameObject sender) => {
			SwitchCamera ();
		};
		UIEventListener.Get (PauseBtn).onClick = (GameObject sender) => {
			PauseGame ();
		};

		UIEventListener.Get (ContinueBtn).onClick = (GameObject sender) => {
			BackGame ();
		};
		UIEventListener.Get (ResetBtn).onClick = (GameObject sender) => {
			PlayAgain ();
		};
		UIEventListener.Get (ExitBtn).onClick = (GameObject sender) => {
			ExitMenu ();
		};

		UIEventListener.Get (ItemObj).onClick = (GameObject sender) => {
			item.Used ();
		};

		// Plain assignment replaces any earlier handler. The camera button is hidden while the
		// camera is locked.
		CameraControl.LockCameraEvent = (bool isLock) => {
			CameraBtn.SetActive (!isLock);
		};
	}

	/// <summary>
	/// Wires a hidden panel that grants free items, spawns the special cars and forces the next
	/// level. The target photo opens the panel.
	/// </summary>
	private void InitDebugTool ()
	{
		HideButtons = UI.Find ("Buttons/HideButtons").gameObject;
		GameObject DebugBtn = UI.Find ("Target/Photo").gameObject;
		GameObject BumperItem = UI.Find ("Buttons/HideButtons/Bumper").gameObject;
		GameObject MagnetItem = UI.Find ("Buttons/HideButtons/Magnet").gameObject;
		GameObject PropellerItem = UI.Find ("Buttons/HideButtons/Propeller").gameObject;
		GameObject EidolonItem = UI.Find ("Buttons/HideButtons/Eidolon").gameObject;
		GameObject RepelField = UI.Find ("Buttons/HideButtons/RepelField").gameObject;
		GameObject ReserveFuel = UI.Find ("Buttons/HideButtons/ReserveFuel").gameObject;

		GameObject SportCar = UI.Find ("Buttons/HideButtons/Challenger").gameObject;
		GameObject TreasureCar = UI.Find ("Buttons/HideButtons/TreasureCar").gameObject;

		GameObject CoastLevel = UI.Find ("Buttons/HideButtons/Coast").gameObject;
		GameObject BeachLevel = UI.Find ("Buttons/HideButtons/Beach").gameObject;
		GameObject CityLevel = UI.Find ("Buttons/HideButtons/City").gameObject;
		GameObject BridgeLevel = UI.Find ("Buttons/HideButtons/Bridge").gameObject;
		GameObject ValleyLevel = UI.Find ("Buttons/HideButtons/Valley").gameObject;
		GameObject SubseaLevel = UI.Find ("Buttons/HideButtons/Subsea").gameObject;
		GameObject DesertLevel = UI.Find ("Buttons/HideButtons/Desert").gameObject;
		GameObject MountainLevel = UI.Find ("Buttons/HideButtons/Mountain").gameObject;
		GameObject NeveLevel = UI.Find ("Buttons/HideButtons/Neve").gameObject;
		GameObject DefaultLevel = UI.Find ("Buttons/HideButtons/Default").gameObject;

		HideButtons.SetActive (false);

		UIEventListener.Get (DebugBtn).onClick = (GameObject sender) => {
			UI.Find ("Buttons/HideButtons").GetComponent<UIPlayTween> ().Play (isShow:true);
		};
		UIEventListener.Get (BumperItem).onClick = (GameObject sender) => {
			ItemManager.UseFreeItem ("Bumper");
		};
		UIEventListener.Get (MagnetItem).onClick = (GameObject sender) => {
			ItemManager.UseFreeItem ("Magnet");
		};
		UIEventListener.Get (PropellerItem).onClick = (GameObject sender) => {
			ItemManager.UseFreeItem ("Propeller");
		};
		UIEventListener.Get (EidolonItem).onClick = (GameObject sender) => {
			ItemManager.UseFreeItem ("Eidolon");
		};
		UIEventListener.Get (RepelField).onClick += (GameObject sender) => {
			ItemManager.UseFreeItem ("RepelField");
		};
		UIEventListener.Get (ReserveFuel).onClick = (GameObject sender) => {
			ItemManager.UseFreeItem ("ReserveFuel");
		};
		UIEventListener.Get (SportCar).onClick = (GameObject sender) => {
			roadManager.ShowSportCar ();
		};
		UIEventListener.Get (TreasureCar).onClick = (GameObject sender) => {
			roadManager.ShowTreasureCar ();
		};

		// A double-click on the ReserveFuel button calls EndlessOil on the racer, in addition to
		// the single-click free item.
		UIEventListener.Get (ReserveFuel).onDoubleClick += (GameObject sender) => {
			control.racer.EndlessOil ();
		};

		UIEventListener.Get (CoastLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.Coast);
		};
		UIEventListener.Get (BeachLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.Beach);
		};
		UIEventListener.Get (CityLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.City);
		};
		UIEventListener.Get (BridgeLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.Bridge);
		};
		UIEventListener.Get (ValleyLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.Valley);
		};
		UIEventListener.Get (SubseaLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.Subsea);
		};
		UIEventListener.Get (DesertLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.Desert);
		};
		UIEventListener.Get (MountainLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.Mountain);
		};
		UIEventListener.Get (NeveLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.Neve);
		};
		UIEventListener.Get (DefaultLevel).onClick = (GameObject sender) => {
			ChoiseLevel (LevelType.Null);
		};
	}

	private void InitOil ()
	{
		OilBar = UI.Find ("Oil/OilBar/Value").GetComponent<UISprite> ();
		SpeedNumber = UI.Find ("Oil/Number").GetComponent<NumberAtlas> ();
		// Each indicator sprite ends in 1 when the item is owned and 0 when it is not, for example
		// "Inductor1".
		UI.Find ("Oil/Inductor").GetComponent<UISprite> ().spriteName 
			= "Inductor" + (ItemManager.Inductor ? 1 : 0);
		UI.Find ("Oil/WeightAddition").GetComponent<UISprite> ().spriteName 
			= "WeightAddition" + (ItemManager.WeightAddition ? 1 : 0);
		UI.Find ("Oil/ScoreAddition").GetComponent<UISprite> ().spriteName 
			= "ScoreAddition" + (ItemManager.ScoreAddition ? 1 : 0);
	}

	private void InitCombo ()
	{
		ComboTween = UI.Find (HUD_Combo).GetComponent<UIPlayTween> ();
		ComboNumber = UI.Find ("Combo/Number").GetComponent<NumberAtlas> ();
		// PlayerControl decides when a combo starts and ends; these handlers only show or hide the
		// combo tween.
		PlayerControl.ShowCombo += () => {
			UIController.Show (ComboTween);
		};
		PlayerControl.HideCombo += () => {
			UIController.Hide (ComboTween);
		};
	}

	private void InitItem ()
	{
		BeginItemBtn = UI.Find ("Buttons/BeginItem").gameObject;
		BeginItemBtn.SetActive (false);
		// The propeller offer is wired only when owned. Otherwise BeginTime stays 0, and
		// ShowBeginItem never shows the button.
		if (ItemManager.Propeller) {
			BeginTime = ItemTime;
			BeginTimeUI = UI.Find ("Buttons/BeginItem/Time").GetComponent<UISprite> ();
			UIEventListener.Get (BeginItemBtn).onClick = (GameObject sender) => {
				ItemManager.PropellerItem.Used ();
				// Setting the time to 0 ends the window, so ShowBeginItem stops touching the
				// button once it has been used.
				BeginTime = 0;
				BeginItemBtn.SetActive (false);
			};
		}

		EndItemBtn = UI.Find ("Buttons/EndItem").gameObject;
		EndItemBtn.SetActive (false);
		if (ItemManager.ReserveFuel) {
			// With reserve fuel owned, isStats stays false until the end offer is used or expires.
			isStats = false;
			EndTime = ItemTime;
			EndTimeUI = UI.Find ("Buttons/EndItem/Time").GetComponent<UISprite> ();
			UIEventListener.Get (EndItemBtn).onClick = (GameObject sender) => {
				ItemManager.ReserveFuelItem.Used ();
				EndTime = 0;
				EndItemBtn.SetActive (false);
				isStats = true;
			};
		} else {
			isStats = true;
		}

		// BeginEvent and EndEvent only raise flags; ShowBeginItem and ShowEndItem run the timed
		// windows from them.
		PlayerControl.BeginEvent += () => {
			isBegin = true;
		};
		PlayerControl.EndEvent += () => {
			isEnd = true;
		};
	}

	private void InitChallenge ()
	{
		ChanllengeTween = UI.Find ("ChallengeTime").GetComponent<UIPlayTween> ();
		ChanllengeTimeObj = UI.Find ("ChallengeTime").gameObject;
		TimeUI = UI.Find ("ChallengeTime/Time").GetComponent<UILabel> ();

		ChanllengeTimeObj.SetActive (false);
		ChanllengeCount = 0;
		ChanllengeNoticeObj = UI.Find ("ChallengeNotice").gameObject;
		ChanllengeNoticeUI = ChanllengeNoticeObj.GetComponent<UIRect> ();
		ChanllengeNoticeBg = UI.Find ("ChallengeNotice/Bg").GetComponent<UISprite> ();
		ChanllengeNoticeIcon = UI.Find ("ChallengeNotice/Icon").GetComponent<UISprite> ();
		ChanllengeNoticeSign = UI.Find ("ChallengeNotice/Sign").gameObject;
		ChanllengeNoticeCount = UI.Find ("ChallengeNotice/Number").GetComponent<NumberAtlas> ();
		ChanllengeNoticeObj.SetActive (false);

		// Entering stores the car so ShowUI can show its lifeTime. Two separate LeaveEvent
		// handlers follow: one runs the win or lose banner, and one pops the score above the
		// player on a win.
		SportCar.EnterEvent += (SportCar car) => {
			ShowChallengeTime (car);
		};
		SportCar.LeaveEvent += (SportCar car, bool isWin, int score) => {
			MainUI.StartCoroutine (WinLoseNotice (car, isWin));
		};
		SportCar.LeaveEvent += (SportCar car, bool isWin, int score) => {
			if (isWin) {
				HUD.Display (control.mTran, HUDType.Rise, HUD_OverCar, "+ " + score);
			}
		};
	}

	private void InitRankTarget ()
	{
		TargetPhoto = UI.Find ("Target/Photo").GetComponent<UISprite> ();
		TargetNumLab = UI.Find ("Target/Rank/Num").GetComponent<UILabel> ();
		TargetNameLab = UI.Find ("Target/Name").GetComponent<UILabel> ();
		TargetScoreLab = UI.Find ("Target/Score").GetComponent<UILabel> ();
		// Passes GetRank() minus one as a zero-based index. UpdateRankTarget clamps any negative
		// value to 0.
		UpdateRankTarget (RankManager.GetRank () - 1);
	}

	private void InitNoticeItem ()
	{
		// Room for three notice slots, one per passive item (Inductor, WeightAddition,
		// ScoreAddition).
		Notices = new Transform[3];
		ItemNoticeObj = UI.Find ("ItemNotices").gameObject;
		for (int i = 0; i < ItemNoticeObj.transform.childCount; i++) {
			Notices [i] = ItemNoticeObj.transform.GetChild (i);
			Notices [i].gameObject.SetActive (false);
		}

		if (ItemManager.Inductor) {
			// StartCoroutine runs the coroutine up to its first yield at once, so NoticeIndex is
			// already incremented before the next call reads it. With all three items owned, the
			// slots are 0, 1 and 2, and the delays are 0.5, 1.0 and 1.5 seconds.
			MainUI.StartCoroutine (ShowItemNotice (NoticeIndex, ItemManager.InductorItem));
		}
		if (ItemManager.WeightAddition) {
			MainUI.StartCoroutine (ShowItemNotice (NoticeIndex, ItemManager.WeightAdditionItem));
		}
		if (ItemManager.ScoreAddition) {
			MainUI.StartCoroutine (ShowItemNotice (NoticeIndex, ItemManager.ScoreAdditionItem));
		}
	}

	private void InitUD()
	{
		HUD = UI.Find ("HUD").GetComponent<HUD> ();

		ComboTrigger.ComboEvent += (GameObject gameObj, int combo, int score) => {
			// Combo popups are anchored on the trigger object's grandparent transform, not on the
			// player.
			HUD.Display (gameObj.transform.parent.parent, HUDType.Rise, HUD_OverCar, "+ " + score);
		};
		StationTrigger.OverLineEvent += (GameObject gameObj, string msg) => {
			HUD.Display (control.mTran, HUDType.Rise, HUD_OverLine, "+ " + msg);
		};
		Car.ExplodeEvent += (Transform Target, string msg) => {
			HUD.Display (Target, HUDType.Rise, HUD_OverCar, "+ " + msg);
		};
		RandomItem.PickupItemEvent += (Transform Target, string msg) => {
			HUD.Display (Target, HUDType.Scale, HUD_Item, msg, showBg: true);
		};
		RockTrigger.AvoidRockEvent += (Transform Target, int score) => {
			HUD.Display (Target, HUDType.Rise, HUD_OverLine, "+ " + score);
		};
		JumpTrigger.JumpEvent += (Transform Target, int score) => {
			HUD.Display (Target, HUDType.Rise, HUD_OverCar, "+ " + score);
		};
	}

	public void ShowUI ()
	{
		// Skips every refresh and timer step while inactive.
		if (!Active) {
			return;
		}
		ScoreLabel.text = player.score.ToString ();
		GoldLable.text = player.gold.ToString ();
		LevelBar.value = roadManager.GetLevelPrecent ();
		LevelNum.text = RoadManager.Level.ToString ();
		OilBar.fillAmount = racer.GetOilTime ();
		SpeedNumber.SetNumber (control.MPH);
		ItemUICount.text = "X " + item.count;

		// At a combo count of 0 the number keeps its last value; the tween hidden through
		// HideCombo covers it.
		if (control.comboCount > 0) {
			ComboNumber.SetNumber (control.comboCount);
		}

		// sportCar is set while the challenge timer is visible and cleared in WinLoseNotice when
		// the object is hidden.
		if (ChanllengeTimeObj.activeSelf) {
			TimeUI.text = sportCar.lifeTime.ToString ("f2");
		}

		// Each call moves the target one rank up, to index minus one. A big score jump therefore
		// catches up over several frames, and the target stops at index 0.
		if (player.score > TargetScore && TargetRank > 0) {
			UpdateRankTarget (TargetRank - 1);
		}

		ShowCountdown ();
		ShowBeginItem ();
		ShowEndItem ();
	}

	public void ShowCountdown ()
	{
		// RealTime.deltaTime is NGUI's unscaled delta, so the countdown advances even though
		// Time.timeScale is 0 after a pause.
		if (CountdownTime > 0) {
			CountdownTime -= RealTime.deltaTime;
			// The fractional part shrinks the digit each second. At 3.98 the scale is 0.98 and the
			// sprite is "count_3", and at 3.02 the scale is 0.02.
			float scale = CountdownTime - (int)CountdownTime;
			CountdownUI.transform.localScale = new Vector3 (scale, scale, scale);
			CountdownUI.spriteName = "count_" + (int)CountdownTime;
			// Once the countdown passes below 0, ResumeGame resets CountdownTime to 0, so the
			// whole block is skipped from the next frame on.
			if (CountdownTime < 0) {
				ResumeGame ();
			}
			// A sound plays once per whole second crossed. Going from 4 to 3.98 sets Temp to 3 and
			// plays a tick, and falling under 1 sets Temp to 0 and plays GO.
			if (CountdownTimeTemp > CountdownTime) {
				CountdownTimeTemp = (int)CountdownTime;
				if (CountdownTimeTemp > 0) {
					AudioManager.Play (ResourceManager.SU_CountDown);
				} else {
					AudioManager.Play (ResourceManager.SU_GO);
				}
			}
		}
	}

	private void ShowBeginItem ()
	{
		// Runs only after the countdown has finished, and it uses scaled time, so the window
		// freezes while the game is paused.
		if (isBegin && CountdownTime == 0 && BeginTime > 0) {
			BeginTime -= Time.deltaTime;
			// The fill is the remaining fraction of the 5 seconds, for example 2.5 seconds left
			// gives 0.5.
			BeginTimeUI.fillAmount = BeginTime / ItemTime;
			// The flag clears when time runs out, which hides the button and stops further
			// updates.
			isBegin = BeginTime > 0;
			BeginItemBtn.SetActive (isBegin);
		}
	}

	private void ShowEndItem ()
	{
		if (isEnd && CountdownTime == 0 && EndTime > 0) {
			EndTime -= Time.deltaTime;
			EndTimeUI.fillAmount = EndTime / ItemTime;
			isEnd = EndTime > 0;
			EndItemBtn.SetActive (isEnd);
			// isStats turns true only when the end window closes.
			isStats = !isEnd;
		}
	}

	private void UpdateRankTarget (int rank)
	{
		// A negative index, such as the first place minus one, is clamped to the top entry.
		if (rank < 0) {
			rank = 0;
		}
		RankPlayer rankPlayer = RankManager.Ranks [rank];
		TargetRank = rank;
		TargetScore = rankPlayer.Score;
		TargetPhoto.spriteName = "Role_" + rankPlayer.Photo;
		// The rank is stored zero-based and displayed one-based.
		TargetNumLab.text = (rank + 1).ToString ();
		TargetNameLab.text = rankPlayer.Name;
		TargetScoreLab.text = rankPlayer.Score.ToString ();
	}

	public void SwitchCamera ()
	{
		CameraControl.ChangeCameraMode ();
		CameraSprite.spriteName = "Camera_" + CameraControl.ModeIndex;
	}

	public void PauseGame ()
	{
		// Pausing works only while the car is moving. Zeroing CountdownTime cancels any countdown
		// that is running, and timeScale 0 freezes scaled time and coroutine waits.
		if (control.speed > 0) {
			CountdownTime = 0;
			Time.timeScale = 0;
			MenuObj.SetActive (true);
			AudioManager.PauseAll ();
			if (GamePlay != null) {
				GamePlay (false);
			}
		}
	}

	private void BackGame ()
	{
		// Restarts the full countdown. timeScale stays at whatever it was, for example 0 after a
		// pause, until ResumeGame sets it to 1.
		CountdownTime = CountdownDuring;
		CountdownTimeTemp = (int)CountdownDuring;
		MenuObj.SetActive (false);
		CountdownUI.gameObject.SetActive (true);
	}

	private void PlayAgain ()
	{
		RacerPoint.TryoutID = 0;
		Data.SaveData ();
		UIControl.Restart = true;
		// Time.timeScale is global and lasts across scene loads, so it is restored before the Menu
		// scene is loaded.
		Time.timeScale = 1;
		Application.LoadLevel ("Menu");
	}

	private void ExitMenu ()
	{
		// Same as PlayAgain except that UIControl.Restart is false.
		RacerPoint.TryoutID = 0;
		Data.SaveData ();
		UIControl.Restart = false;
		Time.timeScale = 1;
		Application.LoadLevel ("Menu");
	}

	private void ChoiseLevel (LevelType level)
	{
		// The chosen level is highlighted white and every other level button is grayed out.
		RoadManager.DestineLevel = level;
		UI.Find ("Buttons/HideButtons/Coast/Bg").GetComponent<UISprite> ().color = 
            (level == LevelType.Coast ? ColorTool.White : ColorTool.Gray);
		UI.Find ("Buttons/HideButtons/Beach/Bg").GetComponent<UISprite> ().color = 
			(level == LevelType.Beach ? ColorTool.White : ColorTool.Gray);
		UI.Find ("Buttons/HideButtons/City/Bg").GetComponent<UISprite> ().color = 
			(level == LevelType.City ? ColorTool.White : ColorTool.Gray);
		UI.Find ("Buttons/HideButtons/Bridge/Bg").GetComponent<UISprite> ().color = 
			(level == LevelType.Bridge ? ColorTool.White : ColorTool.Gray);
		UI.Find ("Buttons/HideButtons/Valley/Bg").GetComponent<UISprite> ().color = 
			(level == LevelType.Valley ? ColorTool.White : ColorTool.Gray);
		UI.Find ("Buttons/HideButtons/Subsea/Bg").GetComponent<UISprite> ().color = 
			(level == LevelType.Subsea ? ColorTool.White : ColorTool.Gray);
		UI.Find ("Buttons/HideButtons/Desert/Bg").GetComponent<UISprite> ().color = 
			(level == LevelType.Desert ? ColorTool.White : ColorTool.Gray);
		UI.Find ("Buttons/HideButtons/Mountain/Bg").GetComponent<UISprite> ().color = 
			(level == LevelType.Mountain ? ColorTool.White : ColorTool.Gray);
		UI.Find ("Buttons/HideButtons/Neve/Bg").GetComponent<UISprite> ().color = 
			(level == LevelType.Neve ? ColorTool.White : ColorTool.Gray);
		UI.Find ("Buttons/HideButtons/Default/Bg").GetComponent<UISprite> ().color = 
			(level == LevelType.Null ? ColorTool.White : ColorTool.Gray);
	}

	private void ResumeGame ()
	{
		CountdownUI.gameObject.SetActive (false);
		Time.timeScale = 1;
		// The controls are shown here only when no item notice was started. Otherwise the last
		// ShowItemNotice to finish reveals them.
		if (NoticeIndex == 0) {
			ItemNoticeObj.SetActive (false);
			Buttons.SetActive (true);
		}
		CountdownTime = 0;
		AudioManager.PlayAll ();

		if (GamePlay != null) {
			GamePlay (true);
		}
	}

	private IEnumerator ShowItemNotice (int index, Item item)
	{
		NoticeIndex++;
		ItemNoticeObj.SetActive (true);
		// The slot comes from the index argument, while the delay uses the incremented counter.
		// For index 0 the counter is 1, so the wait is 0.5 seconds.
		Transform ui = Notices [index];
		float delay = NoticeIndex * AnimationTime;
		yield return new WaitForSeconds (delay);

		ui.gameObject.SetActive (true);
		UIRect rect = ui.GetComponent<UIRect> ();
		UISprite sprite = ui.Find ("Bg").GetComponent<UISprite> ();
		UILabel label = ui.Find ("Text").GetComponent<UILabel> ();

		sprite.spriteName = item.itemName + "Notice";
		label.text = item.description;

		float time = 0f;
		// Both anchors move by the same offset, so the width stays the same and the notice slides
		// without resizing.
		int width = rect.rightAnchor.absolute - rect.leftAnchor.absolute;
		// It slides in over 1 second of scaled time, holds for 1.5 seconds, then slides out over 1
		// second. The curve is flat after 0.5, so the visible motion takes about half of each
		// phase.
		while (time < 1f) {
			time += Time.deltaTime;
			int offset = -(int)ItemNoticeCurve.Evaluate (time);
			rect.leftAnchor.absolute = offset;
			rect.rightAnchor.absolute = offset + width;
			yield return new WaitForEndOfFrame ();
		}

		yield return new WaitForSeconds (1.5f);

		time = 1f;
		while (time > 0) {
			time -= Time.deltaTime;
			int offset = -(int)ItemNoticeCurve.Evaluate (time);
			rect.leftAnchor.absolute = offset;
			rect.rightAnchor.absolute = offset + width;
			yield return new WaitForEndOfFrame ();
		}

		// Only the notice started last hides the container and shows the controls. With three
		// notices, that is index 2, when NoticeIndex is 3.
		if (NoticeIndex == index + 1) {
			ItemNoticeObj.SetActive (false);
			Buttons.SetActive (true);
		}
	}

	private void ShowChallengeTime (SportCar car)
	{
		sportCar = car;
		UIController.Show (ChanllengeTween);
	}

	private IEnumerator WinLoseNotice (SportCar car, bool isWin)
	{
		// Hiding the timer first stops ShowUI from reading sportCar after it is cleared.
		ChanllengeTimeObj.SetActive (false);
		sportCar = null;
		if (isWin) {
			// Counts wins across the race, and the banner shows that running total.
			ChanllengeCount++;
			ChanllengeNoticeBg.spriteName = "success_bg";
			ChanllengeNoticeIcon.spriteName = "success_text";
			ChanllengeNoticeSign.SetActive (true);
			ChanllengeNoticeCount.gameObject.SetActive (true);
			ChanllengeNoticeCount.SetNumber (ChanllengeCount);
			AudioManager.Play (ResourceManager.SO_Win);
		} else {
			ChanllengeNoticeBg.spriteName = "fail_bg";
			ChanllengeNoticeIcon.spriteName = "fail_text";
			ChanllengeNoticeSign.SetActive (false);
			ChanllengeNoticeCount.gameObject.SetActive (false);
			AudioManager.Play (ResourceManager.SO_Lose);
		}
		ChanllengeNoticeObj.SetActive (true);

		float time = 0f;
		int width = ChanllengeNoticeUI.rightAnchor.absolute - ChanllengeNoticeUI.leftAnchor.absolute;
		// It slides in over AnimationTime (0.5 seconds), holds for AnimationTime2 (1 second), then
		// slides back out over 0.5 seconds.
		while (time < AnimationTime) {
			time += Time.deltaTime;
			int offset = -(int)ChallengeNoticeCurve.Evaluate (time);
			ChanllengeNoticeUI.leftAnchor.absolute = offset;
			ChanllengeNoticeUI.rightAnchor.absolute = offset + width;
			yield return new WaitForEndOfFrame ();
		}

		yield return new WaitForSeconds (AnimationTime2);

		time = AnimationTime;
		while (time > 0) {
			time -= Time.deltaTime;
			int offset = -(int)ChallengeNoticeCurve.Evaluate (time);
			ChanllengeNoticeUI.leftAnchor.absolute = offset;
			ChanllengeNoticeUI.rightAnchor.absolute = offset + width;
			yield return new WaitForEndOfFrame ();
		}

		ChanllengeNoticeObj.SetActive (false);
	}

	private void LevelChangeEvent (bool isEnter, LevelType level)
	{
		// Only entering Desert, Neve or Mountain triggers the warning; leaving a level does
		// nothing.
		if (isEnter) {
			if (level == LevelType.Desert || level == LevelType.Neve || level == LevelType.Mountain) {
				MainUI.StartCoroutine (LevelWarm ());
			}
		}
	}

	private IEnumerator LevelWarm ()
	{
		UIController.Show (Warm);
		// The warning stays up for WarmTime (3 seconds) of scaled time, so the wait stops while
		// the game is paused.
		yield return new WaitForSeconds (WarmTime);
		UIController.Hide (Warm);
	}
}
