/*
 * Tests the menu's shops, tasks, options and device keys, both through UI paths under MainUI/Main
 * and by calling the purchase and task managers directly. Go clicks a path and then runs 30
 * frames, so most asserts read state after the UI has settled. Text, Shown, Alpha and Prompt read
 * widgets under the same root, and Prompt gives null when no prompt is open. Race starts a race
 * from a menu with the race panel open, skips the guide and checks that the race scene loaded;
 * EndRace drains the fuel so the stats screen follows. Count matches whole log lines, which checks
 * calls to platform hooks such as ads and URL opening.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopJobs
{
	[Fact]
	public void UpgradingEachStatSpendsGoldUpToMax()
	{
		Play.ToMenu();
		Data.UsersInfo.Gold = 20000;
		// Eleven clicks on each of the three stats cost 5500 gold per stat in all.
		Go("Rank/Buttons/Refit");
		foreach (string att in new[] { "Acceleration", "MaxSpeed", "Oil" })
			for (int i = 0; i < 11; i++) Go("CarLvUp/" + att + "/Btn");
		Assert.Equal(20000 - 3 * 5500, Data.UsersInfo.Gold);
		Assert.Equal("6km/s", Text("CarLvUp/Acceleration/Lv"));
		Assert.Equal("300km/h", Text("CarLvUp/MaxSpeed/Lv"));
		Assert.Equal("20km", Text("CarLvUp/Oil/Lv"));
		// At max level the button shows MAX and the next-level label is empty, and the saved
		// levels read 10-10-10.
		Assert.Equal("MAX", Play.Sprite("MainUI/Main/CarLvUp/Oil/Btn"));
		Assert.Equal("", Text("CarLvUp/Oil/Lv_Next"));
		Assert.Equal("10-10-10-0", Data.RacersInfo.Lvs[0]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EvolvingAFullyUpgradedCarShowsTheNextModel()
	{
		Play.ToMenu();
		RacerData swift = RacerManager.GetRacer(1);
		// With all three levels of racer 1 at 10, evolving costs 10000 gold and turns it into
		// racer 5, Swift R, as both the current ID and the first owned slot.
		swift.LvUPSpeed = swift.LvTopSpeed = swift.LvOil = 10;
		Data.UsersInfo.Gold = 10000;
		Go("Buttons/CarDisplayBtn");
		Assert.Equal("10000", Text("Attribute/EvolutBtn/Cost"));
		Go("Attribute/EvolutBtn");
		Assert.Equal(0, Data.UsersInfo.Gold);
		Assert.Equal(5, Data.RacersInfo.ID);
		Assert.Equal(5, Data.RacersInfo.IDs[0]);
		Assert.Equal("Swift R", Text("Display/RacerTitle/Name"));
		Assert.StartsWith("5+Swift R", DisplayCamera.Target.name);
	}

	[Fact]
	public void TryingOutACarRacesItWithoutHighScoreOrRank()
	{
		Play.ToMenu();
		Go("Buttons/CarDisplayBtn");
		// Two steps from the first car reach the Viper, a locked car offered as a try-out.
		Go("Display/BtnNext");
		Go("Display/BtnNext");
		Assert.Equal("Viper", Text("Display/RacerTitle/Name"));
		Assert.Equal("Tryout", Play.Sprite("MainUI/Main/Display/Lock"));
		Go("Display/Lock");
		Race();
		Assert.StartsWith("3-Viper", Racer.Self.name);
		EndRace();
		// A try-out race scores, but it saves no high score or weekly score and hides the
		// high-score and rank panels.
		Assert.NotEqual("0", Play.Digits("MainUI/Main/Stats/Score"));
		Assert.Equal(0, Data.UsersInfo.HighScore);
		Assert.Equal(0, Data.RanksInfo.HighScoreWeek);
		Assert.False(Shown("Stats/HighScore"));
		Assert.False(Shown("Stats/Rank"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ItemShopSellsForGoldAndRefusesWhenShort()
	{
		Play.ToMenu();
		Go("Buttons/Race");
		string item = "Shop/Items/ScrollView/ShopItem(Clone)/";
		Assert.Equal("Turbo", Text(item + "Name"));
		// The #6 suffix picks another row sharing the ShopItem(Clone) name.
		Assert.Equal("500", Text("Shop/Items/ScrollView/ShopItem(Clone)#6/Price"));
		// The first Turbo leaves gold at 200; a second buy is refused by a prompt and the count
		// stays 1.
		Go(item + "BuyBtn");
		Assert.Equal(200, Data.UsersInfo.Gold);
		Assert.Equal("1", Text(item + "Count"));
		Assert.Equal(1, Data.ItemsInfo.Counts[0]);
		Go(item + "BuyBtn");
		Assert.Equal("Not enough gold!", Prompt());
		Assert.Equal("1", Text(item + "Count"));
	}

	[Fact]
	public void MallSellsGoldAndFuelForTrophiesOnTheTabTheStatusBarOpens()
	{
		Play.ToMenu();
		// 25 trophies: the gold good costs 5 and leaves gold at 2500, and the chosen fuel good
		// costs the other 20 and brings fuel cans to 90.
		Data.UsersInfo.Trophy = 25;
		Go("StateBar/Gold/Buy");
		Assert.True(Shown("Mall/Gold"));
		Assert.False(Shown("Mall/Oilcan"));
		Go("Mall/Gold/Good(Clone)/BuyBtn");
		Assert.Equal(2500, Data.UsersInfo.Gold);
		Assert.Equal(20, Data.UsersInfo.Trophy);
		// The status-bar fuel button opens the mall on its fuel tab, hiding the gold tab.
		Go("StateBar/Oilcan/Buy");
		Assert.False(Shown("Mall/Gold"));
		Go("Mall/Oilcan/Good(Clone)#4/BuyBtn");
		Assert.Equal(90, Data.UsersInfo.Oilcan);
		Go("Mall/Oilcan/Good(Clone)#4/BuyBtn");
		Assert.Equal("Not enough trophies!", Prompt());
		Assert.Equal(90, Data.UsersInfo.Oilcan);
		Assert.Equal(0, Data.UsersInfo.Trophy);
		Go("Mall/TabGold");
		Assert.True(Shown("Mall/Gold"));
	}

	[Fact]
	public void TasksShowTabsNoticesPayRewardsOnceAndRefreshForGold()
	{
		Play.ToMenu();
		// The third daily task is marked finished with a 7-trophy reward; two frames later the
		// Task button shows its badge.
		Task done = TaskManager.TasksDay[2];
		done.count = done.total;
		done.isFinish = true;
		done.reward = new Reward("Trophy", 7);
		Host.Run(2);
		Assert.True(Shown("Rank/Buttons/Task/Notice"));
		Go("Rank/Buttons/Task");
		Assert.True(Shown("Task/TabTaskDay/Notice"));
		Assert.False(Shown("Task/TabTaskWeek/Notice"));
		Go("Task/TabTaskWeek");
		Assert.True(Shown("Task/Items/Week"));
		Assert.False(Shown("Task/Items/Day"));
		Go("Task/TabTask");
		Assert.True(Shown("Task/Items/Task"));
		Assert.False(Shown("Task/FreshWeekBtn"));
		Go("Task/TabTaskDay");
		Go("Buttons/Back");
		Go("Rank/Buttons/Task");
		// The award button is tapped on every daily row twice, yet trophies end at 7 and the day
		// badge clears.
		for (int i = 0; i < 2; i++) Tap("Task/Items/Day", "AwardBtn");
		Host.Run(2);
		Assert.Equal(7, Data.UsersInfo.Trophy);
		Assert.False(Shown("Task/TabTaskDay/Notice"));
		int[] ids = TaskManager.TasksDay.Select(t => t.ID).ToArray();
		// A refresh costs 500 and asks first: No keeps gold and tasks; Yes takes 500 and replaces
		// all but the finished task at index 2; with 100 gold left it is refused.
		Data.UsersInfo.Gold = 600;
		Go("Task/FreshDayBtn");
		Assert.Equal("Spend 500 gold to replace the unfinished tasks?", Prompt());
		Go("Prompt/No");
		Assert.Equal(600, Data.UsersInfo.Gold);
		Assert.Equal(ids, TaskManager.TasksDay.Select(t => t.ID));
		Go("Task/FreshDayBtn");
		Go("Prompt/Yes");
		Assert.Equal(100, Data.UsersInfo.Gold);
		Assert.Same(done, TaskManager.TasksDay[2]);
		Assert.NotEqual(ids, TaskManager.TasksDay.Select(t => t.ID));
		Go("Task/FreshDayBtn");
		Assert.Equal("Not enough gold!", Prompt());
	}

	[Fact]
	public void OptionsSwitchAndSaveAndLanguageChangeReloads()
	{
		Play.ToMenu();
		// Host.Click runs no frames, so the sound is still checked as playing.
		Host.Click("MainUI/Main/Rank/Buttons/Setting");
		Assert.Contains(Sounds(), s => s.isPlaying);
		Host.Run(30);
		Go("Option/BGM/Off");
		Go("Option/Sound/Off");
		Host.Click("MainUI/Main/Option/Shadow/On");
		Assert.DoesNotContain(Sounds(), s => s.isPlaying);
		// The selected button sits at alpha 1 and the other at 0.01.
		Assert.Equal(1f, Alpha("Option/BGM/Off"));
		Assert.Equal(0.01f, Alpha("Option/BGM/On"));
		Assert.Equal(1f, Alpha("Option/Shadow/On"));
		// The switches are not saved yet: the save still has BGM on until the panel is closed
		// through its background.
		Assert.True(Persistence.LoadData()._UsersInfo.BGM);
		Go("Option/Bg");
		Assert.False(Shown("Option"));
		Data.UserInfo saved = Persistence.LoadData()._UsersInfo;
		Assert.False(saved.BGM || saved.Sound || !saved.Shadow);
		Go("Rank/Buttons/Setting");
		// Choosing Chinese asks to restart; Yes loads the Load scene, and 150 frames later the
		// menu shows translated labels with language 1 saved.
		Host.Select("MainUI/Main/Option/Language/Option", "中文");
		Assert.Equal("The game restarts to change the language. Continue?", Prompt());
		Go("Prompt/Yes");
		Assert.Equal("Load", Engine.LoadedScene);
		Host.Run(150);
		Assert.Equal("Menu", Engine.LoadedScene);
		Go("Rank/Buttons/Refit");
		Assert.Equal("加速度", Text("CarLvUp/Acceleration/Bg/Name"));
		Assert.Equal(1, Persistence.LoadData()._UsersInfo.Language);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StartingARaceSpendsAFuelCanOrPromptsWhenNone()
	{
		Play.ToMenu();
		// With no fuel cans, start prompts and stays in the menu; with 2, it loads the race and
		// saves 1.
		Data.UsersInfo.Oilcan = 0;
		Go("Buttons/Race");
		Go("Buttons/RaceStart");
		Assert.StartsWith("No fuel cans left!", Prompt());
		Assert.Equal("Menu", Engine.LoadedScene);
		Go("Prompt/Ok");
		Data.UsersInfo.Oilcan = 2;
		Go("Buttons/RaceStart");
		Assert.Equal("Racer", Engine.LoadedScene);
		Assert.Equal(1, Data.UsersInfo.Oilcan);
		Assert.Equal(1, Persistence.LoadData()._UsersInfo.Oilcan);
	}

	[Fact]
	public void DeviceKeysSaveAskToExitAndLeaveTheRaceRunning()
	{
		Play.ToMenu();
		Data.UsersInfo.Gold = 4321;
		// The Menu key saves the data straight away.
		Host.Key(KeyCode.Menu);
		Assert.Equal(4321, Persistence.LoadData()._UsersInfo.Gold);
		// Escape asks to quit, and No leaves the quit flag unset.
		Host.Key(KeyCode.Escape);
		Assert.Equal("Quit the game?", Prompt());
		Go("Prompt/No");
		Assert.False(Engine.QuitRequested);
		Go("Buttons/Race");
		Race();
		bool ticked = false;
		// Home during a race must not fire the timer's second event, while the race keeps scoring.
		Timer.SecondEvent += (s, d) => ticked = true;
		Host.Key(KeyCode.Home);
		string score = Text("Score/Score");
		Host.Run(120);
		Assert.False(ticked);
		Assert.NotEqual(score, Text("Score/Score"));
		EndRace();
		Go("Stats/OkBtn");
		Assert.Equal("Menu", Engine.LoadedScene);
		// Back in the menu, Escape then Yes requests quit.
		Host.Key(KeyCode.Escape);
		Go("Prompt/Yes");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AdsAreCalledAtLoadFromTheRankScreenAndAfterARace()
	{
		Play.ToMenu();
		// One home ad at load, one interstitial from the Rank ads button, and one more after a
		// race.
		Assert.Equal(1, Count("AndroidAPI.Invoke ShowHomeAds"));
		Go("Rank/Buttons/Ads");
		Assert.Equal(1, Count("AndroidAPI.Invoke ShowInterstitialAdsInGame"));
		Go("Buttons/Race");
		Race();
		EndRace();
		Assert.Equal(2, Count("AndroidAPI.Invoke ShowInterstitialAdsInGame"));
	}

	[Fact]
	public void ITweenInfoPanelOpensItsLinkAndTheRaceShowsTheFrameRate()
	{
		Play.ToMenu();
		// The menu draws an iTween info text and link through the immediate GUI; clicking the link
		// opens it once.
		Assert.Contains(Engine.Gui, l => l.StartsWith("iTween can spin"));
		Assert.Contains("[http://itween.pixelplacement.com]", Engine.Gui);
		Engine.ClickGui("http://itween.pixelplacement.com");
		Host.Run(1);
		Assert.Equal(1, Count("Application.OpenURL http://itween.pixelplacement.com"));
		Go("Buttons/Race");
		Race();
		Host.Run(30);
		// 30 frames into a race, the FPS label reads 60.
		Assert.Equal("FPS:60", Text("Buttons/HideButtons/FPS"));
	}

	[Fact]
	public void PurchaseRulesChargeTheRightCurrencyAndRefuseWithoutCharging()
	{
		Play.ToMenu();
		Data.UserInfo u = Data.UsersInfo;
		RacerData viper = RacerManager.GetRacer(3), hornet = RacerManager.GetRacer(2);
		viper.LvUPSpeed = 9;
		hornet.LvUPSpeed = hornet.LvTopSpeed = 10;
		hornet.LvOil = 9;
		u.Gold = 299;
		u.Trophy = 4;
		// Gold 299 and 4 trophies fall short of every price tried here, and each refusal leaves
		// gold, trophies, the item count and the Viper's level unchanged.
		Assert.False(ItemManager.BuyItem(1));
		Assert.Equal("Not enough trophies!", MallManager.BuyGood(Goods.GoodType.Gold, 1).message);
		Assert.Equal("Not enough gold!", RacerManager.BuyRacer(2).message);
		Assert.Equal("Not enough trophies!", RacerManager.BuyRacer(4).message);
		// The Viper's level 10 costs 5 trophies and no gold.
		Assert.Equal("Not enough trophies!", RacerManager.UpgradeRacer(3, 1).message);
		Assert.False(RacerManager.CanEvolve(hornet));
		Assert.False(RacerManager.EvolutionRacer(hornet).isBuy);
		Assert.Equal(new[] { 299, 4, 0, 9 }, new[] { u.Gold, u.Trophy, ItemManager.GetItem(1).count, viper.LvUPSpeed });
		Assert.Equal(RacerData.RacerState.UnLock, hornet.State);

		// Both budgets are the sums of the prices paid below, so they end at exactly 0.
		u.Gold = 300 + 20000 + 2000 + 25000 - 2000;
		u.Trophy = 5 + 2 + 120 + 5;
		Assert.True(ItemManager.BuyItem(1));
		Assert.Equal(1, Data.ItemsInfo.Counts[0]);
		Assert.True(MallManager.BuyGood(Goods.GoodType.Gold, 1).isBuy);
		Assert.True(MallManager.BuyGood(Goods.GoodType.Oilcan, 5).isBuy);
		Assert.Equal(15, u.Oilcan);
		Assert.True(RacerManager.BuyRacer(2).isBuy);
		Assert.True(RacerManager.BuyRacer(4).isBuy);
		Assert.Equal(RacerData.RacerState.Own, RacerManager.GetRacer(4).State);
		Assert.Equal(3, Data.RacersInfo.States[Array.IndexOf(Data.RacersInfo.IDs, 2)]);
		Assert.True(RacerManager.UpgradeRacer(3, 1).isBuy);
		// A second upgrade past level 10 returns null or a refused result.
		BuyResult top = RacerManager.UpgradeRacer(3, 1);
		Assert.True(top == null || !top.isBuy);
		Assert.Equal(10, viper.LvUPSpeed);
		// Raising the hornet's last stat from 9 makes it evolvable; evolving turns racer 2 into
		// racer 6 and drops 2 from the list.
		Assert.True(RacerManager.UpgradeRacer(2, 3).isBuy);
		Assert.True(RacerManager.CanEvolve(hornet));
		Assert.True(RacerManager.EvolutionRacer(hornet).isBuy);
		Assert.Equal(6, Data.RacersInfo.ID);
		Assert.Equal(RacerData.RacerState.Own, RacerManager.GetRacer(6).State);
		Assert.Null(RacerManager.GetRacer(2));
		Assert.Equal(new[] { 0, 0 }, new[] { u.Gold, u.Trophy });

		// A car waiting for its try-out (Prepare) shows its trophy price on the buy button.
		u.Trophy = 60;
		// The Viper costs 60 trophies; buying it again once owned is refused without charge.
		Assert.True(RacerManager.BuyRacer(3).isBuy);
		Assert.Equal(RacerData.RacerState.Own, viper.State);
		Assert.Equal(0, u.Trophy);
		u.Trophy = 60;
		Assert.False(RacerManager.BuyRacer(3).isBuy);
		Assert.Equal(60, u.Trophy);
	}

	[Fact]
	public void TaskRulesMatchPayOnceChainResetRefreshAndReroll()
	{
		Play.ToMenu();
		Task[] a = TaskManager.Tasks;
		Task play = a.First(t => t.ID == 101), mile = a.First(t => t.ID == 104), motor = a.First(t => t.ID == 110);
		TaskManager.TasksAll.First(t => t.ID == 102).recordMode = RecordMode.Once;
		// Ten plays and 9999 mileage count, but MotorRacing(50, 10) leaves its task at 0, while
		// (60, 6) later completes it.
		for (int i = 0; i < 10; i++) TaskManager.Notify(new PlayTime());
		TaskManager.Notify(new Mileage(9999));
		TaskManager.Notify(new MotorRacing(50f, 10f));
		Assert.Equal(new[] { 10, 9999, 0 }, new[] { play.count, mile.count, motor.count });
		int gold = Data.UsersInfo.Gold;
		// An unfinished task pays nothing.
		Assert.False(TaskManager.AcceptAward(a, 104));
		TaskManager.Notify(new Mileage(51000));
		TaskManager.Notify(new MotorRacing(60f, 6f));
		// 104 is claimed twice but pays once, and the three rewards total 3000.
		foreach (int id in new[] { 101, 104, 104, 110 }) TaskManager.AcceptAward(a, id);
		Assert.Equal(gold + 3000, Data.UsersInfo.Gold);
		Task[] next = { a.First(t => t.PreID == 101), a.First(t => t.PreID == 104), a.First(t => t.PreID == 110) };
		// Chained tasks start at 0, except the mileage successor, which carries 9999 + 51000 =
		// 60999 and is already finished.
		Assert.Equal(new[] { 0, 60999, 0 }, next.Select(t => t.count));
		Assert.Equal(new[] { false, true, false }, next.Select(t => t.isFinish));

		Task[] d = TaskManager.TasksDay;
		for (int i = 0; i < 3; i++)
		{
			// ResetTasks zeroes an unfinished Once task, keeps a finished one and keeps a Total
			// count.
			d[i].recordMode = i < 2 ? RecordMode.Once : RecordMode.Total;
			d[i].count = i == 1 ? d[i].total : 1;
			d[i].isFinish = i == 1;
		}
		TaskManager.ResetTasks();
		Assert.Equal(new[] { 0, d[1].total, 1 }, d.Take(3).Select(t => t.count));

		foreach (Task t in d.Concat(TaskManager.TasksWeek)) t.count = 1;
		// Keys hold tick counts: moving them a day back and restarting renews both lists, pushes
		// the keys into the future and zeroes every count.
		Data.TaskDayInfo.Key = Data.TaskWeekInfo.Key = DateTime.Now.AddDays(-1).Ticks.ToString();
		Data.SaveData();
		Play.Start(1, true);
		Host.Run(140);
		Assert.True(long.Parse(Data.TaskDayInfo.Key) > DateTime.Now.Ticks);
		Assert.True(long.Parse(Data.TaskWeekInfo.Key) > DateTime.Now.Ticks);
		Assert.All(TaskManager.TasksDay.Concat(TaskManager.TasksWeek), t => Assert.Equal(0, t.count));

		d = TaskManager.TasksDay;
		Task claimed = d[0], finished = d[1];
		claimed.isFinish = claimed.isReceive = finished.isFinish = true;
		finished.count = finished.total;
		// Pool tasks claimed in an earlier draw start over when a refresh picks them again.
		foreach (Task t in TaskManager.TasksDayAll.Except(d)) t.isFinish = t.isReceive = true;
		// Ten refreshes keep the claimed and finished tasks in slots 0 and 1 and fill the rest
		// with fresh tasks, with six distinct types and the saved IDs matching.
		for (int i = 0; i < 10; i++)
		{
			TaskManager.FreshTask(Data.TaskDayInfo, TaskManager.TasksDayAll, d);
			Assert.Same(claimed, d[0]);
			Assert.Same(finished, d[1]);
			Assert.Equal(finished.total, finished.count);
			Assert.All(d.Skip(2), t => Assert.False(t.isFinish || t.isReceive));
			Assert.Equal(6, d.Select(t => t.taskType).Distinct().Count());
			Assert.Equal(d.Select(t => t.ID), Data.TaskDayInfo.IDs);
		}

		// A saved daily ID the pool no longer has leaves an empty slot, which the menu, a race's
		// reset, the save and the task screen pass over and a refresh fills.
		d[0].ID = 299;
		Data.SaveData();
		Play.Start(1, true);
		Host.Run(140);
		d = TaskManager.TasksDay;
		// After the reload the unknown ID leaves slot 0 null.
		Assert.Null(d[0]);
		TaskManager.ResetTasks();
		Data.SaveData();
		Go("Rank/Buttons/Task");
		Assert.True(Shown("Task/Items/Day"));
		TaskManager.FreshTask(Data.TaskDayInfo, TaskManager.TasksDayAll, d);
		Assert.NotNull(d[0]);
		Assert.Empty(Engine.Errors);
	}

	static AudioSource[] Sounds() { return Host.Find("AudioManager").GetComponentsInChildren<AudioSource>(); }

	static void Go(string path)
	{
		// The 30 frames let handlers and animations finish before the next read.
		Host.Click("MainUI/Main/" + path);
		Host.Run(30);
	}

	static string Text(string path) { return Play.Text("MainUI/Main/" + path); }

	static bool Shown(string path) { return Play.Shown("MainUI/Main/" + path); }

	static float Alpha(string path) { return Host.Find("MainUI/Main/" + path).GetComponent<UISprite>().alpha; }

	/// <summary>
	/// Null when no prompt is open, so asserting a message fails if nothing was shown.
	/// </summary>
	static string Prompt() { return Shown("Prompt") ? Text("Prompt/Message") : null; }

	/// <summary>
	/// Lines must match exactly after trimming, so a line with extra text is not counted.
	/// </summary>
	static int Count(string line) { return Play.Log.ToString().Split('\n').Count(l => l.Trim() == line); }

	/// <summary>Clicks every active widget of that name under the path (rows of a list share names).</summary>
	static void Tap(string under, string name)
	{
		// Skips inactive rows and listeners without a click handler, and calls handlers directly
		// without running a frame.
		foreach (UIEventListener w in Host.Find("MainUI/Main/" + under).GetComponentsInChildren<UIEventListener>())
			if (w.gameObject.name == name && w.gameObject.activeInHierarchy && w.onClick != null) w.onClick(w.gameObject);
	}

	static void Race()
	{
		Go("Buttons/RaceStart");
		// 230 frames cover the countdown before the guide's Skip.
		Host.Run(230);
		Go("Guide/GuidePanel/Dialog/Skip");
		Assert.Equal("Racer", Engine.LoadedScene);
	}

	/// <summary>Drains the tank and waits for the stats screen's OK.</summary>
	static void EndRace()
	{
		// Leaves almost no fuel, then polls in steps of 10 frames, up to 1000 frames, for the OK
		// button.
		Racer.Self.runTime = 0.1f;
		for (int i = 0; i < 100 && !Shown("Stats/OkBtn"); i++) Host.Run(10);
		Assert.True(Shown("Stats/OkBtn"));
	}
}
