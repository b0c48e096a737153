/*
 * Menu-scene tests that drive the game through the host: each starts a game with Play, clicks
 * paths under the main UI, runs frames and checks what is shown, label texts, Data balances and
 * the save file. Restart starts a new game on the same save folder, so saved state can be checked
 * across a launch. Most tests end by checking that the engine logged no errors.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuJobs
{
	const string Main = "MainUI/Main/";

	static bool Shown(string path) { return Play.Shown(Main + path); }

	static string Text(string path) { return Play.Text(Main + path); }

	/// <summary>
	/// Frames run after the click give the UI time to react; longer runs are used where the camera
	/// or turntable has to finish moving.
	/// </summary>
	static void Click(string path, int frames = 5) { Host.Click(Main + path); Host.Run(frames); }

	/// <summary>
	/// Data.xml in the test's own folder shows that a save was written.
	/// </summary>
	static bool Saved() { return File.Exists(Path.Combine(Play.SaveDir, "Data.xml")); }

	static void Restart()
	{
		// keepSave reuses SaveDir, so the new game reads what the last one saved; 180 frames cover
		// splash, load and menu.
		Play.Start(keepSave: true);
		Host.Run(180);
		Assert.Equal("Menu", Engine.LoadedScene);
	}

	/// <summary>
	/// Example: yaw 350 and eulerAngles.y 10 give -340 % 360 = -340, +540 = 200, % 360 = 200, -180
	/// = 20.
	/// </summary>
	static float Turned(float yaw) { return ((DisplayCamera.Target.eulerAngles.y - yaw) % 360 + 540) % 360 - 180; } // -180..180

	static void Buy(string notEnough)
	{
		Click("Buttons/BuyRacer");
		// Null expects the purchase to go through; otherwise the shortage prompt must show that
		// text and is closed with Ok.
		if (notEnough == null) return;
		Assert.Equal(notEnough, Text("Prompt/Message"));
		Click("Prompt/Ok");
	}

	[Fact]
	public void MenuScreensOpenFromTheirButtonsAndBackReturnsStepByStep()
	{
		Play.ToMenu();
		Assert.False(Shown("Buttons/Back"));
		// Each pair is a Rank-screen button and the screen it opens; Refit's CarLvUp is left open
		// so the back steps below start from it.
		foreach (string[] pair in new[] { new[] { "Task", "Task" }, new[] { "Mall", "Mall" }, new[] { "Refit", "CarLvUp" } })
		{
			Assert.True(Shown("Rank"));
			Click("Rank/Buttons/" + pair[0]);
			Assert.True(Shown(pair[1]));
			Assert.False(Shown("Rank"));
			if (pair[0] != "Refit") Click("Buttons/Back");
		}
		Click("Buttons/CarDisplayBtn", 40);
		Assert.True(Shown("Attribute"));
		Assert.False(Shown("CarLvUp"));
		Click("Buttons/Race");
		Assert.True(Shown("Shop"));
		// Each Back press leaves one screen, and UIC.Layout names the one now shown.
		foreach (string back in new[] { "Attribute", "CarLvUp", "Rank" })
		{
			Click("Buttons/Back", 40);
			Assert.Equal(back, UIControl.UIC.Layout);
			Assert.True(Shown(back));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SignInCreditsTheDaysRewardSavesOnOkAndContinuesFromYesterday()
	{
		Play.Start();
		Host.Run(140);
		Assert.True(Shown("SignIn/SignInBg/Day1/Glow"));
		Assert.Equal(1, Data.UsersInfo.SignInDay);
		Assert.Equal(500, Data.UsersInfo.Gold);
		// The day's reward is in memory, but nothing is written before Ok.
		Assert.False(Saved());
		Click("SignIn/SignInBg/Ok");
		Assert.False(Shown("SignIn"));
		Assert.True(Saved());
		// A day-2 sign-in dated yesterday makes the restart continue to day 3: 1000 gold takes 500
		// to 1500 and day 2 shows as complete.
		Data.UsersInfo.SignInDay = 2;
		Data.UsersInfo.SignInTime = DateTime.Now.AddDays(-1).Ticks;
		Data.SaveData();
		Restart();
		Assert.Equal(3, Data.UsersInfo.SignInDay);
		Assert.Equal(1500, Data.UsersInfo.Gold);
		Assert.True(Shown("SignIn/SignInBg/Day3/Glow"));
		Assert.True(Shown("SignIn/SignInBg/Day2/Complete"));
		Assert.Equal("x 1000", Text("SignIn/SignInBg/Day3/Item/Count"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StatusBarCountsUpToTheBalancesAndRefillsAFuelCanWhenDue()
	{
		Play.ToMenu();
		Assert.Equal("500", Text("StateBar/Gold/Count"));
		Data.UsersInfo.Gold = 10500;
		Data.UsersInfo.Trophy = 25;
		Host.Run(6);
		// After 6 frames the label is part way between the old and new balance; 150 more reach it.
		Assert.InRange(int.Parse(Text("StateBar/Gold/Count")), 501, 10499);
		Host.Run(150);
		Assert.Equal("10500", Text("StateBar/Gold/Count"));
		Assert.Equal("25", Text("StateBar/Trophy/Count"));
		Assert.Equal("Max", Text("StateBar/Oilcan/Time"));

		Data.UsersInfo.Oilcan = 8;
		Host.Run(60);
		// Dropping below ten cans starts a ten-minute countdown, read as 10:00 or 09:59 depending
		// on when it is drawn.
		Assert.Matches("^(09:59|10:00)$", Text("StateBar/Oilcan/Time"));
		// Moving the due time 5 seconds earlier takes the countdown from 09:59 to 09:54.
		Data.UsersInfo.OilTicks -= TimeSpan.FromSeconds(5).Ticks;
		Host.Run(60);
		Assert.Equal("09:54", Text("StateBar/Oilcan/Time"));
		long due = DateTime.Now.AddSeconds(-1).Ticks;
		Data.UsersInfo.OilTicks = due;
		Host.Run(60);
		Assert.Equal("9", Text("StateBar/Oilcan/Count"));
		// A can that fell due one second ago is added, and the next due time is ten minutes after
		// the old one, not after now.
		Assert.Equal(due + TimeSpan.FromMinutes(10).Ticks, Data.UsersInfo.OilTicks);
		Assert.Matches("^09:5[89]$", Text("StateBar/Oilcan/Time"));
		Data.UsersInfo.OilTicks = due;
		Host.Run(60);
		Assert.Equal(10, Data.UsersInfo.Oilcan);
		// Reaching ten cans clears OilTicks and the label goes back to Max.
		Assert.Equal(0, Data.UsersInfo.OilTicks);
		Assert.Equal("Max", Text("StateBar/Oilcan/Time"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeaderboardIsGeneratedReloadedAndRewardedInANewWeek()
	{
		Play.ToMenu();
		// On a new board the player, ID 0, sits in the last of the ten rows.
		Assert.Equal(0, Data.RanksInfo.IDs[9]);
		Assert.Equal(Timer.GetTimeSpan(), Data.RanksInfo.UpdateTime);
		Assert.Equal(10, Host.Find(Main + "Rank/Items/ScrollView").transform.childCount);
		Assert.True(RankManager.UpdateRank(160000));
		int[] ids = (int[])Data.RanksInfo.IDs.Clone();
		Data.SaveData();

		Restart();
		Assert.Equal(ids, Data.RanksInfo.IDs);
		// After the restart the player's row is the third, with the score grouped by thousands.
		Transform row = Host.Find(Main + "Rank/Items/ScrollView").transform.GetChild(2);
		Assert.Equal("You", row.Find("Name").GetComponent<UILabel>().text);
		Assert.Equal("160,000", row.Find("Score").GetComponent<UILabel>().text);
		Assert.False(Shown("Rank/RankReward"));

		int trophies = Data.UsersInfo.Trophy;
		// A week-old UpdateTime makes the restart open a new week: last week's rank pays 10
		// trophies, the player drops to the last rank, 9, and the week's high score resets.
		Data.RanksInfo.UpdateTime -= TimeSpan.FromDays(7).Ticks;
		Data.SaveData();
		Restart();
		Assert.Contains("更新>>排行榜", Play.Log.ToString());
		Assert.Equal(trophies + 10, Data.UsersInfo.Trophy);
		Assert.Equal("10", Text("Rank/RankReward/SignInBg/Item/Count/Label"));
		Assert.Equal(9, RankManager.GetRank());
		Assert.Equal(0, Data.RanksInfo.HighScoreWeek);
		Assert.Equal(Timer.GetTimeSpan(), Data.RanksInfo.UpdateTime);
		Click("Rank/RankReward/SignInBg/Ok");
		Assert.False(Shown("Rank/RankReward"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClearDataAsksThenDeletesTheSaveAndReloadsANewGame()
	{
		Play.ToMenu();
		Data.UsersInfo.Gold = 9999;
		Data.SaveData();
		// Clear asks first; No closes the prompt and keeps the save.
		Click("Rank/Buttons/Clear");
		Assert.Equal(Internation.GetProperty("NoticeResetGame2"), Text("Prompt/Message"));
		Click("Prompt/No");
		Assert.False(Shown("Prompt"));
		Assert.True(Saved());

		Click("Rank/Buttons/Clear");
		// Yes deletes the save and loads Load within 2 frames, and 140 more frames give a new game
		// on day 1 with 500 gold.
		Click("Prompt/Yes", 2);
		Assert.False(Saved());
		Assert.Equal("Load", Engine.LoadedScene);
		Host.Run(140);
		Assert.Equal("Menu", Engine.LoadedScene);
		Assert.True(Shown("SignIn/SignInBg/Day1/Glow"));
		Assert.Equal(500, Data.UsersInfo.Gold);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GarageChangesCarsShowsItsStatsSpinsTheTurntableAndMovesTheCamera()
	{
		Play.ToMenu();
		Click("Buttons/CarDisplayBtn", 60);
		Assert.Equal(new Vector3(4, 3, 5), Host.Find("Main Camera").transform.position);
		Assert.Equal("Swift", Text("Display/RacerTitle/Name"));
		Assert.Equal("3.0km/s", Text("Attribute/Acceleration/Att"));
		Assert.Equal("220km/h", Text("Attribute/MaxSpeed/Att"));
		Assert.Equal("1000kg", Text("Attribute/Weight/Att"));
		Assert.Equal(1f / 16, Host.Find(Main + "Attribute/Acceleration/AttBar").GetComponent<UISprite>().fillAmount, 2);

		float yaw = DisplayCamera.Target.eulerAngles.y;
		// A drag of 30 along x turns the turntable by -30 degrees.
		Host.Drag(Main + "Display/Display", 30, 0);
		Assert.Equal(-30, Turned(yaw), 1);
		// After release it keeps turning, reaching -180 from the starting yaw within 40 frames.
		Host.Run(40);
		Assert.Equal(-180, Turned(yaw), 0);
		yaw = DisplayCamera.Target.eulerAngles.y;
		Host.Run(60);
		// With no input it spins on slowly, 10 degrees in 60 frames.
		Assert.Equal(10, Turned(yaw), 0);
		yaw = DisplayCamera.Target.eulerAngles.y;
		Host.Drag(Main + "Display/Display", 40, 0);
		Host.Run(40);
		// The drag's -40 and the flick's -200 add up to -240, which Turned folds to 120.
		Assert.Equal(120, Turned(yaw), 0); // a flick of 200° on top of the 40° drag

		Click("Display/BtnNext", 40);
		Assert.Equal(2, Data.RacersInfo.ID);
		Assert.Equal("Hornet", Text("Display/RacerTitle/Name"));
		// The dot for the shown car gets the RacerIndex_2 sprite.
		Assert.Equal("RacerIndex_2", Play.Sprite(Main + "Display/RacerIndex/Index1"));
		Click("Display/BtnPrevious", 40);
		Click("Display/BtnPrevious", 40);
		Assert.Equal("Phantom", Text("Display/RacerTitle/Name"));
		Assert.Equal("RacerIndex_2", Play.Sprite(Main + "Display/RacerIndex/Index3"));

		Click("Buttons/Back", 60);
		Assert.Equal(new Vector3(0, 2, 0), Host.Find("Main Camera").transform.position);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BuyingACarTakesGoldWhenUnlockedAndTrophiesWhenLockedOrPromptsWhenShort()
	{
		Play.ToMenu();
		Click("Buttons/CarDisplayBtn", 40);
		Click("Display/BtnNext", 40);
		// Hornet costs 20000 gold: 500 is short, while 20500 leaves 500 and swaps BuyRacer for
		// Race.
		Assert.Equal("20000", Text("Buttons/BuyRacer/Price"));
		Assert.Equal("Gold", Play.Sprite(Main + "Buttons/BuyRacer/CostType"));
		Buy("Not enough gold!");
		Data.UsersInfo.Gold = 20500;
		Buy(null);
		Assert.Equal(500, Data.UsersInfo.Gold);
		Assert.Equal(RacerData.RacerState.Own, RacerManager.GetRacer(2).State);
		Assert.True(Shown("Buttons/Race"));
		Assert.False(Shown("Buttons/BuyRacer"));

		Click("Display/BtnNext", 40);
		Click("Display/BtnNext", 40);
		Assert.Equal("Trophy", Play.Sprite(Main + "Buttons/BuyRacer/CostType"));
		Buy("Not enough trophies!");
		Data.UsersInfo.Trophy = 130;
		Buy(null);
		// 130 trophies leaving 10 puts this car at 120.
		Assert.Equal(10, Data.UsersInfo.Trophy);
		Assert.Equal(RacerData.RacerState.Own, RacerManager.GetRacer(4).State);
		Assert.Empty(Engine.Errors);

		// The try-out (Prepare) car shows a trophy price too; buying it must work the same way.
		Click("Display/BtnPrevious", 40);
		Assert.Equal("60", Text("Buttons/BuyRacer/Price"));
		Data.UsersInfo.Trophy = 70;
		Buy(null);
		Assert.Empty(Engine.Errors);
		// 70 - 60 leaves 10 trophies.
		Assert.Equal(10, Data.UsersInfo.Trophy);
		Assert.Equal(RacerData.RacerState.Own, RacerManager.GetRacer(3).State);
	}

	[Fact]
	public void SavedProgressSurvivesARestart()
	{
		Play.ToMenu();
		Data.UsersInfo.Gold = 20700;
		Data.UsersInfo.Trophy = 3;
		Click("Buttons/CarDisplayBtn", 40);
		Click("Display/BtnNext", 40);
		// Hornet's 20000 is taken from 20700, leaving the 700 checked after the restart.
		Buy(null);
		Click("Buttons/Back");
		Host.Key(KeyCode.Menu);
		// A save that still lists an item the table no longer has: the others keep their counts.
		Data.ItemInfo items = Data.ItemsInfo;
		// Adding ID 99 with count 1 and reversing both lists puts the unknown entry first and
		// gives every real item a count of 3.
		items.IDs = items.IDs.Concat(new[] { 99 }).Reverse().ToArray();
		items.Counts = items.Counts.Select(c => 3).Concat(new[] { 1 }).Reverse().ToArray();
		Data.SaveData();

		Restart();
		Assert.All(ItemManager.Items, i => Assert.Equal(3, i.count));
		Assert.False(Shown("SignIn"));
		Assert.Equal("700", Text("StateBar/Gold/Count"));
		Assert.Equal("3", Text("StateBar/Trophy/Count"));
		Assert.Equal(RacerData.RacerState.Own, RacerManager.GetRacer(2).State);
		Assert.Equal("Hornet", Text("Display/RacerTitle2/Name"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SignInStreakContinuesOnlyFromYesterdayResetsWhenOlderAndWrapsAfterDaySeven()
	{
		Play.ToMenu();
		DateTime now = DateTime.Now, today = DateTime.Today;
		// Each case gives the last sign-in, the saved day and the expected new day, where 0 means
		// no sign-in; today.AddTicks(-1) is still yesterday and goes 6 to 7, while a tick before
		// yesterday resets 5 to 1.
		foreach (var c in new[] { (last: now, day: 3, next: 0), (last: today, day: 3, next: 0),
			(last: now.AddDays(-1), day: 3, next: 4), (last: today.AddTicks(-1), day: 6, next: 7),
			(last: today.AddDays(-1), day: 2, next: 3), (last: today.AddDays(-1).AddTicks(-1), day: 5, next: 1),
			(last: now.AddYears(-1).AddDays(-1), day: 5, next: 1), (last: now.AddDays(-1), day: 7, next: 1) })
		{
			Data.UsersInfo.SignInDay = c.day;
			Data.UsersInfo.SignInTime = c.last.Ticks;
			Assert.Equal(c.next > 0, SignInManager.SignIn());
			Assert.Equal(c.next > 0 ? c.next : c.day, Data.UsersInfo.SignInDay);
			// Only a sign-in that happens changes the saved day and time.
			Assert.Equal(c.next > 0, Data.UsersInfo.SignInTime != c.last.Ticks);
		}
	}

	[Fact]
	public void LeaderboardDrawsDistinctRivalsOverTheFloorsClimbsPastLowerScoresAndRewardsTheRightBalance()
	{
		Play.ToMenu();
		RankManager manager = Host.Find("Manager").GetComponent<RankManager>();
		RankRule[] rules = RankManager.Rules;
		foreach (int best in new[] { 0, 120000, 400000 })
			for (int draw = 0; draw < 10; draw++)
			{
				// For each best score, every draw must give the rivals distinct nonzero IDs with
				// the player after them, each score within its rule's Base ± Offset percent of
				// best but never below its Score floor; with best 0 every score equals its floor.
				Data.RankInfo info = manager.NewRank(new Data.RankInfo { HighScoreWeek = best });
				Assert.Equal(0, info.IDs[rules.Length]);
				Assert.Equal(rules.Length, info.IDs.Take(rules.Length).Where(id => id != 0).Distinct().Count());
				for (int i = 0; i < rules.Length; i++)
					Assert.InRange(info.Scores[i], Math.Max(rules[i].Score, (int)((rules[i].Base - rules[i].Offset) / 100f * best)),
						Math.Max(rules[i].Score, (int)((rules[i].Base + rules[i].Offset) / 100f * best)));
			}

		// A first-week board holds the floors: 300000 ... 20000, 10000, then the player.
		Data.RanksInfo = manager.NewRank(null);
		// 15000 passes the 10000 floor into rank 8; 12000 and 20000 leave the rank unchanged, and
		// UpdateRank returns false, yet HighScoreWeek keeps the best of them.
		Assert.True(RankManager.UpdateRank(15000));
		Assert.Equal(8, RankManager.GetRank());
		Assert.False(RankManager.UpdateRank(12000));
		Assert.Equal(15000, Data.RanksInfo.HighScoreWeek);
		Assert.False(RankManager.UpdateRank(20000));
		Assert.Equal(8, RankManager.GetRank());
		Assert.Equal(20000, Data.RanksInfo.HighScoreWeek);
		Assert.True(RankManager.UpdateRank(160000));
		// 160000 lands in the third row, between 200000 and 150000.
		Assert.Equal(2, RankManager.GetRank());
		Assert.Equal(new[] { 300000, 200000, 160000, 150000, 100000, 70000, 50000, 30000, 20000, 10000 }, Data.RanksInfo.Scores);

		// Last week's rank pays its rule's prize: 8 → 3 fuel cans, 3 → 5000 gold, 9 (no rule) → nothing.
		Data.RanksInfo = manager.NewRank(null);
		foreach (var c in new[] { (score: 10001, gold: 0, oil: 3), (score: 100001, gold: 5000, oil: 0), (score: 0, gold: 0, oil: 0) })
		{
			if (c.score > 0) RankManager.UpdateRank(c.score);
			int gold = Data.UsersInfo.Gold, oil = Data.UsersInfo.Oilcan, trophies = Data.UsersInfo.Trophy;
			// Backdating UpdateTime a week and saving makes each restart pay for the rank just
			// posted; trophies never change, and the reward window shows only when a score was
			// posted.
			Data.RanksInfo.UpdateTime = Timer.GetTimeSpan() - TimeSpan.FromDays(7).Ticks;
			Data.SaveData();
			Restart();
			Assert.Equal((gold + c.gold, oil + c.oil, trophies), (Data.UsersInfo.Gold, Data.UsersInfo.Oilcan, Data.UsersInfo.Trophy));
			Assert.Equal(c.score > 0, Shown("Rank/RankReward"));
		}
		Assert.Empty(Engine.Errors);
	}
}
