/*
 * Drives the racing scene through a test host. Each fact opens the menu or a race, presses UI
 * paths under MainUI/Main, steps frames with Host.Run, and then checks the car, the player, the
 * object pools and the HUD. The static helpers read the car, its position and the player through
 * their Self instances, so they only make sense once a race scene is loaded. Put and Traffic place
 * pooled objects relative to the car's current z, and RunUntil polls a condition frame by frame up
 * to a cap. Most facts end by checking that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceJobs
{
	/// <summary>
	/// Main ends in a slash so child paths are built by concatenation; Guide is the full panel
	/// path, and its children are reached by adding a slash and the child name.
	/// </summary>
	const string Main = "MainUI/Main/", Guide = "MainUI/Main/Guide/GuidePanel";

	/// <summary>
	/// These getters are evaluated on every use, so after a scene reload they follow the new Self
	/// instances rather than a cached one.
	/// </summary>
	static PlayerControl C { get { return PlayerControl.Self; } }
	static Vector3 P { get { return C.transform.position; } }
	static Player Me { get { return Player.Self; } }

	/// <summary>A pool object made active at x, dz ahead of the car.</summary>
	static GameObject Put(string key, float x, float dz, float y = 1)
	{
		// Position is absolute in x and y but relative in z: with the car at z 500, Put("Gold",
		// P.x, 12) lands in the car's lane at z 512, height 1 by default.
		GameObject go = PoolManager.GetObject(key);
		go.transform.position = new Vector3(x, y, P.z + dz);
		go.SetActive(true);
		return go;
	}

	static Vehicle Traffic(int way, float dz)
	{
		Vehicle car = PoolManager.GetObject("Vehicle").GetComponent<Vehicle>();
		// The cast truncates the target z: with the car at 100.7 and dz 20, the vehicle starts at
		// 120.
		car.Init(way, (int)(P.z + dz), 0);
		return car;
	}

	/// <summary>
	/// Teleports along the road, keeping lane and height; used to jump straight to level
	/// boundaries.
	/// </summary>
	static void MoveTo(float z) { C.transform.position = new Vector3(P.x, P.y, z); }

	static void RunUntil(System.Func<bool> done, int frames = 2000)
	{
		// The condition is checked before each frame, so one that is already true runs no frames;
		// at the cap it stops silently and leaves the following asserts to catch the timeout.
		for (int i = 0; i < frames && !done(); i++) Host.Run(1);
	}

	/// <summary>The road pieces in the scene.</summary>
	static GameObject[] Pieces() { return Engine.AllObjects().Where(go => go.layer == LayerMask.NameToLayer("Ground") && go.transform.parent == null).ToArray(); }

	/// <summary>
	/// Asserts search this dump for quoted labels such as "+ 200", so the quotes are part of what
	/// they match.
	/// </summary>
	static string Hud() { return Host.Show(Main + "HUD"); }

	/// <summary>Into a race from the menu with no tutorial, two of each item ID given in stock.</summary>
	static void Race(int frames, params int[] stock)
	{
		Play.ToMenu();
		// Cleared before the race button so the race starts without the tutorial.
		Data.UsersInfo.IsFirst = false;
		// Stock is set while still in the menu, so the race sees it at its start.
		foreach (int id in stock) Data.ItemsInfo.Synchronize(id, 2);
		Host.Click(Main + "Buttons/Race");
		Host.Click(Main + "Buttons/RaceStart");
		// Frames count from the start button, so callers choose how far past the countdown to
		// begin.
		Host.Run(frames);
	}

	static State Give(System.Type type, float time = 10, float coefficient = 0)
	{
		// Adds the state component straight onto the player, skipping any pickup, then initialises
		// it; the defaults are time 10 and coefficient 0.
		State state = (State)Me.gameObject.AddComponent(type);
		state.initState(time, coefficient);
		return state;
	}

	[Fact]
	public void CountdownHidesTheButtonsThenTheCarSpeedsUpAndScoresItsDistance()
	{
		Play.ToMenu();
		Host.Click(Main + "Buttons/Race");
		Host.Click(Main + "Buttons/RaceStart");
		// IsFirst is left as it is here, so after the countdown the tutorial guide appears.
		Host.Run(2);
		Assert.Equal("count_3", Play.Sprite(Main + "Countdown"));
		Assert.False(Play.Shown(Main + "Buttons"));
		Host.Run(250);
		Assert.False(Play.Shown(Main + "Countdown"));
		Assert.True(Play.Shown(Main + "Buttons/Left"));
		// Skipping the guide must hide it and leave time running at scale 1.
		Host.Click(Guide + "/Dialog/Skip");
		Assert.False(Play.Shown(Guide));
		Assert.Equal(1, Time.timeScale);
		Host.Run(60);
		// Speed and z are sampled 60 frames after the guide and compared 60 frames later: speed
		// must still be rising and already be above the start speed.
		float speed = C.speed, z = P.z;
		int score = Me.score;
		Host.Run(60);
		Assert.True(C.speed > speed && speed > C.racer.startSpeed);
		Assert.Equal(C.MPH.ToString(), Play.Digits(Main + "Oil/Number"));
		// Score is about 20 per unit travelled, with 6 units of slack each way: 100 units
		// travelled allows 1880 to 2120.
		Assert.InRange(Me.score - score, (int)(P.z - z - 6) * 20, (int)(P.z - z + 6) * 20);
		Assert.Equal(Me.score.ToString(), Play.Text(Main + "Score/Score"));
		Host.Run(900);
		// Laid ahead piece by piece from z -100 on, and pieces left behind reused: far fewer in the scene than laid.
		float farthest = Pieces().Max(p => p.transform.position.z);
		// At least 300 units of road must already be laid ahead of the car.
		Assert.True(farthest >= P.z + 300);
		// The upper bound is half the number of 50-unit pieces from z -100 to the farthest: with
		// the farthest at 1900 that is 2000 / 50 / 2 = 20.
		Assert.InRange(Pieces().Length, 1, (farthest + 100) / 50 / 2);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ButtonsChangeLanesScrapeTheBarrierJumpAndSwitchTheCamera()
	{
		Play.ToRace();
		// Lanes sit 4 apart, from x -8 in lane 0 to 8 in lane 4, so one tap right from the start
		// lane ends in lane 3 at x 4.
		Host.Press(Main + "Buttons/Right", true);
		Host.Press(Main + "Buttons/Right", false);
		Host.Run(20);
		Assert.Equal(3, C.Way);
		Assert.Equal(4, P.x, 0);
		// Holding left keeps changing lanes until lane 0, where the car rubs the barrier as
		// Sidewipe; releasing ends that at once, without running a frame.
		Host.Press(Main + "Buttons/Left", true);
		Host.Run(80);
		Assert.Equal(0, C.Way);
		Assert.Equal(-8, P.x, 0);
		Assert.Equal(Action.Sidewipe, C.ViceAction);
		Host.Press(Main + "Buttons/Left", false);
		Assert.Equal(Action.Null, C.ViceAction);
		Host.Click(Main + "Buttons/Jump");
		Host.Run(20);
		// A jump lifts the car above y 2 within 20 frames, and 120 frames later it is back on the
		// ground below 0.5.
		Assert.True(!C.standGround && P.y > 2);
		Host.Run(120);
		Assert.True(C.standGround && P.y < 0.5f);
		// The camera button's sprite name follows the new mode index.
		Host.Click(Main + "Buttons/Camera");
		Assert.Equal(1, CameraControl.ModeIndex);
		Assert.Equal("Camera_1", Play.Sprite(Main + "Buttons/Camera"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelBoundariesLeadThroughTunnelsToIceBlocksAndMountainRocks()
	{
		Play.ToRace();
		// DestineLevel picks the level that comes after the next tunnel.
		RoadManager.DestineLevel = LevelType.Neve;
		// z 1510 is past the first boundary: within 60 frames the level counter reaches 2 while
		// the current section is still the tunnel and the warning shows.
		MoveTo(1510);
		RunUntil(() => RoadManager.Level == 2, 60);
		Assert.Equal(LevelType.Tunnel, RoadManager.Self.LevelCurrent);
		Assert.True(Play.Shown(Main + "Warn"));
		// The level label updates one frame after the counter does.
		Host.Run(1);
		Assert.Equal("2", Play.Text(Main + "Level/Num"));
		RunUntil(() => RoadManager.Self.LevelCurrent == LevelType.Neve, 60);
		Host.Run(30);
		// On Neve the car is on ice: a single tap left ends in lane 0 against the barrier within
		// 90 frames.
		Assert.True(C.standIce);
		Host.Press(Main + "Buttons/Left", true);
		Host.Press(Main + "Buttons/Left", false);
		Host.Run(90);
		Assert.Equal(0, C.Way);
		Assert.Equal(Action.Sidewipe, C.ViceAction);
		int blocks = C.Stat.HitBarr;
		float speed = C.speed;
		// A road block 12 ahead in the car's lane counts as a barrier hit and cuts speed below
		// three quarters.
		Put("RoadBlock", P.x, 12);
		Host.Run(30);
		Assert.Equal(blocks + 1, C.Stat.HitBarr);
		Assert.True(C.speed < speed * 0.75f);

		RoadManager.DestineLevel = LevelType.Mountain;
		// z 3710 reaches level 3, the mountain, where the camera button is hidden.
		MoveTo(3710);
		RunUntil(() => PoolManager.GetActiveObjects("Rock").Count > 0, 300);
		GameObject rock = PoolManager.GetActiveObjects("Rock").Single();
		Assert.Equal(3, RoadManager.Level);
		Assert.Equal(LevelType.Mountain, RoadManager.Self.LevelCurrent);
		Assert.False(Play.Shown(Main + "Buttons/Camera"));
		// The one rock starts on a hillside at x ±30, then rolls into the car's current lane ahead
		// of the car.
		Assert.Equal(30, System.Math.Abs(rock.transform.position.x));
		RunUntil(() => rock.transform.position.y < 3, 300); // off the hillside onto the road
		Assert.Equal(RoadManager.Ways[C.Way], rock.transform.position.x, 0);
		Assert.True(rock.transform.position.z > P.z);
		// Samples taken before the pass: the rock must then move toward the car and leave the
		// pool, with one more avoid counted.
		int avoided = C.Stat.AvoidRock, score = Me.score;
		float z = rock.transform.position.z;
		Host.Run(10);
		Assert.True(rock.transform.position.z < z);
		RunUntil(() => !rock.activeSelf, 300);
		Assert.Equal(avoided + 1, C.Stat.AvoidRock); // it bounced over the car
		// Avoiding a rock is worth at least 2000 points.
		Assert.True(Me.score >= score + 2000);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TrafficGoldStationDashPadAndTreasureCarOnTheRoad()
	{
		Play.ToRace();
		// Queued first so that the treasure car appears later in this same race.
		RoadManager.Self.ShowTreasureCar();
		// Fuel is set low so the station's refill shows, from 5 to above 12.
		C.racer.runTime = 5;
		Put("Gold", P.x, 12);
		// The station sits 20 ahead at x 0, just above the road.
		Put("Station", 0, 20, 0.1f);
		int score = Me.score;
		Host.Run(75);
		// The gold pickup gives 10, and the station pays 5000 at multiplier 1, which the HUD
		// shows.
		Assert.Equal(10, Me.gold);
		Assert.Equal("10", Play.Text(Main + "Score/Gold"));
		Assert.True(Me.score > score + 5000 && C.racer.runTime > 12);
		Assert.Contains("\"+ 5000 x 1\"", Hud());
		// A dash pad 10 ahead switches the main action to Dash within 20 frames.
		Put("DashArea", P.x, 10, 0.2f);
		Host.Run(20);
		Assert.Equal(Action.Dash, C.MainAction);
		RunUntil(() => PoolManager.GetActiveObjects("TreasureCar").Count > 0);
		Assert.Contains(PoolManager.GetActiveObjects("Vehicle"), v => v.transform.position.z > P.z);
		Transform treasure = PoolManager.GetActiveObjects("TreasureCar")[0].transform;
		string[] prizes = { "GoldBrickBig", "Bomb", "Trophy" };
		// Counts the prizes already out, so the check below sees only the treasure car's drop.
		int dropped = prizes.Sum(k => PoolManager.GetActiveObjects(k).Count);
		// Once the treasure car is 100 ahead of the car, exactly one prize of the three kinds must
		// appear within 5 frames.
		treasure.position = new Vector3(treasure.position.x, treasure.position.y, P.z + 100);
		Host.Run(5);
		Assert.Equal(dropped + 1, prizes.Sum(k => PoolManager.GetActiveObjects(k).Count));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RivalShowsItsTimerSteersRoundABlockedLaneAndLosesWithANotice()
	{
		Play.ToRace();
		RoadManager.Self.ShowSportCar();
		RunUntil(() => PoolManager.GetActiveObjects("SportCar").Count > 0);
		SportCar rival = PoolManager.GetActiveObjects("SportCar")[0].GetComponent<SportCar>();
		Host.Run(2);
		// The challenge timer shows the rival's lifeTime with two decimals.
		Assert.Equal(rival.lifeTime.ToString("f2"), Play.Text(Main + "ChallengeTime/Time"));
		RunUntil(() => rival.MainAction == Action.Run);
		int way = rival.Way;
		// dz is chosen so the traffic lands 10 ahead of the rival in its lane; within 30 frames
		// the rival must have changed lanes.
		Traffic(way, rival.mTran.position.z + 10 - P.z);
		Host.Run(30);
		Assert.NotEqual(way, rival.Way);
		// Placing the rival 5 behind the camera counts as beating it: success notice, timer
		// hidden, one win and at least 5000 points.
		rival.mTran.position = new Vector3(rival.mTran.position.x, 0, Camera.main.transform.position.z - 5);
		int score = Me.score;
		Host.Run(40);
		Assert.Equal("success_bg", Play.Sprite(Main + "ChallengeNotice/Bg"));
		Assert.False(Play.Shown(Main + "ChallengeTime"));
		Assert.Equal(1, C.Stat.WinCount);
		Assert.True(Me.score >= score + 5000);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PickupsTrophyBombAndMysteryBoxGrantTheirEffects()
	{
		Play.ToRace();
		int trophies = Data.UsersInfo.Trophy;
		// A trophy 3 ahead is collected within 5 frames and adds to the saved count.
		Put("Trophy", P.x, 3);
		Host.Run(5);
		Assert.Equal(trophies + 1, Data.UsersInfo.Trophy);
		// 120 frames let speed build up, so the bomb's cut to below 30% can be measured.
		Host.Run(120);
		float speed = C.speed;
		GameObject bomb = Put("Bomb", P.x, 3);
		RunUntil(() => !bomb.activeSelf, 60);
		Assert.True(C.speed < speed * 0.3f);
		// The box here yields a propeller as the only state, which shows the sweeper, sets Spray
		// and names itself on the HUD.
		Put("RandomItem", P.x, 2);
		Host.Run(3);
		Assert.IsType<PropellerState>(Me.states.Single());
		Assert.True(Me.Sweeper.activeSelf);
		Assert.Equal(Action.Spray, C.MainAction);
		Assert.Contains("\"Propeller\"", Hud());
		// Powers picked up directly: Eidolon turns off Racer–Vehicle collisions, and Magnet and
		// RepelField show their objects.
		foreach (string power in new[] { "Eidolon", "Magnet", "RepelField" }) ItemManager.GetItem(power).PickUp();
		Assert.True(Physics.GetIgnoreLayerCollision(LayerMask.NameToLayer("Racer"), LayerMask.NameToLayer("Vehicle")));
		Assert.True(Me.Magnet.activeSelf && Me.Repel.activeSelf);
		// Gold one lane to the side (x + 4) is still collected through the magnet.
		Put("Gold", P.x + 4, 15);
		Host.Run(30);
		Assert.Equal(10, Me.gold);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RepelFieldBlowsAwayTheTrafficItMeets()
	{
		Play.ToRace();
		Host.Run(120);
		ItemManager.GetItem("RepelField").PickUp();
		float speed = C.speed;
		// Traffic 20 ahead in the car's own lane must explode without slowing the car.
		Vehicle car = Traffic(C.Way, 20);
		RunUntil(() => car.MainAction != Action.Run, 300);
		Assert.Equal(Action.Explode, car.MainAction);
		Assert.True(C.speed >= speed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BumperConfiguredZeroDashTwoAbsorbsTwoHits()
	{
		Play.ToRace();
		Host.Run(120);
		ItemManager.GetItem("Bumper").PickUp();
		Assert.True(Me.Bumper.activeSelf);
		// Three cars in turn: the first two explode on the bumper and the third does not, and
		// bumperCount reads 1 after the first and 0 after the second.
		for (int hit = 1; hit <= 3; hit++)
		{
			Vehicle car = Traffic(C.Way, 20);
			RunUntil(() => car.MainAction != Action.Run, 300);
			Assert.Equal(hit <= 2, car.MainAction == Action.Explode);
			Assert.Equal(hit < 2 ? 1 : 0, Me.bumperCount);
		}
		// With its charges gone, both the bumper object and its state are removed.
		Assert.False(Me.Bumper.activeSelf);
		Assert.Empty(Me.states);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StockedItemsAreUsedAtTheStartAndOfferedAtTheStartAndEnd()
	{
		// Items 1 to 6 are stocked, and the check starts 120 frames into the countdown.
		Race(120, 1, 2, 3, 4, 5, 6);
		Assert.Equal("ScoreAdditionNotice", Play.Sprite(Main + "ItemNotices/Notice2/Bg"));
		// The notices and the Inductor sprite show that start items took effect: combo distance 15
		// and score coefficient 10.
		Assert.Equal("Used at the start: combos count from farther away.", Play.Text(Main + "ItemNotices/Notice0/Text"));
		Assert.Equal("Inductor1", Play.Sprite(Main + "Oil/Inductor"));
		Assert.Equal(15, ComboTrigger.ComboDistance);
		Assert.Equal(10, ItemManager.ScoreCoeff);
		Host.Run(150);
		Assert.Equal(0.51f, C.racer.HitDamp, 2); // the weight boost outlasts the first road contact
		// 270 frames in, the buttons are still hidden; 60 frames later the begin-item offer can be
		// clicked.
		Assert.False(Play.Shown(Main + "Buttons"));
		Host.Run(60);
		Host.Click(Main + "Buttons/BeginItem");
		// BeginItem starts the propeller; the item button then uses one of the two turbos, and the
		// states keep that order.
		Assert.Equal(Action.Spray, C.MainAction);
		Assert.Equal("X 2", Play.Text(Main + "Buttons/Item/Count"));
		Host.Click(Main + "Buttons/Item");
		Host.Run(1);
		Assert.Equal("X 1", Play.Text(Main + "Buttons/Item/Count"));
		Assert.True(Me.Turbo.activeSelf);
		Assert.Equal(new[] { typeof(PropellerState), typeof(TurboState) }, Me.states.Select(s => s.GetType()));
		// After the brake at fuel out, EndItem refuels: runTime goes above 5 and the car runs
		// again.
		RunUntil(() => C.MainAction == Action.Brake);
		Host.Run(10);
		Host.Click(Main + "Buttons/EndItem");
		Host.Run(70);
		Assert.True(C.racer.runTime > 5);
		Assert.Equal(Action.Run, C.MainAction);
		// Each of the six items ends at 1 out of its stock of 2.
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, Data.ItemsInfo.Counts.Take(6));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PassingCloseScoresACombo_JumpingOverACarScores()
	{
		Play.ToRace();
		Host.Run(120);
		// Two cars in the next lane: passing close to both gives combo 2, a dash and "+ 200" on
		// the HUD.
		Traffic(C.Way + 1, 15);
		Traffic(C.Way + 1, 30);
		RunUntil(() => C.comboCount > 1, 300);
		Assert.Equal(2, C.comboCount);
		Assert.Equal(Action.Dash, C.MainAction);
		Assert.Contains("\"+ 200\"", Hud());
		Assert.Equal("2", Play.Digits(Main + "Combo/Number"));
		Host.Click(Main + "Buttons/Jump");
		RunUntil(() => C.ViceAction != Action.Jump);
		// A car put in the car's lane after the jump must still be running, with one jump counted
		// and "+ 500" on the HUD.
		Vehicle car = Traffic(C.Way, 15);
		Host.Run(60);
		Assert.Equal(1, C.Stat.JumpCount);
		Assert.Contains("\"+ 500\"", Hud());
		Assert.Equal(Action.Run, car.MainAction);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseContinueBackgroundRestartAndExit()
	{
		Play.ToRace();
		// Picks out the motor among the AudioManager's sources by its clip.
		AudioSource motor = System.Array.Find(Host.Find("AudioManager").GetComponentsInChildren<AudioSource>(), s => s.clip == ResourceManager.SS_Motor);
		Assert.True(motor.isPlaying);
		// Pitch follows speed: speed 50 gives pitch 0.5.
		Assert.Equal(C.speed / 100, motor.pitch, 3);
		Host.Click(Main + "Buttons/Pause");
		float z = P.z;
		// While paused, time scale is 0, the car stays put and the motor stops.
		Host.Run(30);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(z, P.z);
		Assert.False(motor.isPlaying);
		// Continue runs the countdown again before play resumes.
		Host.Click(Main + "Menu/MenuBtn/Continue");
		Assert.False(Play.Shown(Main + "Menu"));
		Assert.True(Play.Shown(Main + "Countdown"));
		Host.Run(250);
		Assert.Equal(1, Time.timeScale);
		Assert.True(P.z > z);
		Assert.True(motor.isPlaying);
		// Going to the background also stops time.
		Host.Background(true);
		Assert.Equal(0, Time.timeScale);
		// Reset returns to the menu on the Shop layout; after a new race, Exit returns on the Rank
		// layout with time running.
		Host.Click(Main + "Menu/MenuBtn/Reset");
		Host.Run(2);
		Assert.Equal("Menu", Engine.LoadedScene);
		Assert.Equal("Shop", UIControl.UIC.Layout);
		Host.Click(Main + "Buttons/RaceStart");
		Host.Run(260);
		Host.Click(Main + "Buttons/Pause");
		Host.Click(Main + "Menu/MenuBtn/Exit");
		Host.Run(2);
		Assert.Equal("Menu", Engine.LoadedScene);
		Assert.Equal("Rank", UIControl.UIC.Layout);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FirstRaceTutorialStepsThroughSteeringAndJumping()
	{
		Play.ToMenu();
		Host.Click(Main + "Buttons/Race");
		Host.Click(Main + "Buttons/RaceStart");
		// Each step is "Key Button": Racer_ plus the key picks the localised text the guider
		// shows, and the button names the child clicked under the panel.
		foreach (string step in new[] { "Welcome Dialog/Next", "Left Other/Left", "Right Other/Right", "Combo Dialog/Next", "Jump Other/Jump", "End Dialog/Next" })
		{
			RunUntil(() => Play.Shown(Guide));
			// The guide stops time at every step.
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(Internation.GetProperty("Racer_" + step.Split(' ')[0]), Play.Text(Guide + "/Dialog/Guider/Desc"));
			Host.Click(Guide + "/" + step.Split(' ')[1]);
			Host.Run(1);
			// The Left step sets lane 1 as next and the others keep lane 2; the car leaves the
			// ground only after the Jump step.
			Assert.Equal(step.StartsWith("Left") ? 1 : 2, C.WayNext);
			Assert.Equal(!step.StartsWith("Jump"), C.standGround);
			// Only the welcome step is followed by a pause and continue.
			if (!step.StartsWith("Welcome")) continue;
			// Pausing and continuing mid-guide goes on with the next step, not the welcome.
			Host.Click(Main + "Buttons/Pause");
			Host.Click(Main + "Menu/MenuBtn/Continue");
			Host.Run(250);
		}
		Assert.False(Play.Shown(Guide));
		Assert.False(global::Guide.isGuide);
		Assert.False(Data.UsersInfo.IsFirst);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FuelOutBrakesToStatsThatCountUpWithBonusAndOkCreditsTheGold()
	{
		// Item 6 is stocked, and 260 frames carry past the countdown.
		Race(260, 6);
		Put("Gold", P.x, 10);
		ResourceManager.SU_Cheer2.length = 60; // still heard after the count if the new best played it
		// Gold and PlayTime task counts from before the race, compared after it.
		int gold = Data.UsersInfo.Gold, played = TaskManager.Tasks.Concat(TaskManager.TasksDay).Where(t => t is PlayTime).Sum(t => t.count);
		RunUntil(() => C.MainAction == Action.Brake);
		RunUntil(() => Play.Shown(Main + "Stats"));
		Assert.Equal(0, C.speed);
		// At the stats screen the car has stopped and all road pieces are gone.
		Assert.Empty(Pieces());
		// The final score adds a 10% bonus and truncates: 12345 gives 13579.
		int score = Me.score, final = (int)(score + score * 0.1f);
		Host.Run(90);
		// 90 frames in, the shown score is still counting up.
		Assert.InRange(int.Parse(Play.Digits(Main + "Stats/Score")), 1, score - 1);
		Host.Run(600);
		Assert.Equal(final.ToString(), Play.Digits(Main + "Stats/Score"));
		Assert.True(Host.Find("AudioManager").GetComponent<AudioSource>().isPlaying);
		Assert.True(Me.gold > 0);
		Assert.Equal(Me.gold.ToString(), Play.Digits(Main + "Stats/Gold"));
		// The bonus score becomes the high score, and the rank label is one-based.
		Assert.Equal(final, Data.UsersInfo.HighScore);
		Assert.Equal((RankManager.GetRank() + 1).ToString(), Play.Text(Main + "Stats/Rank/Player/Rank/Num"));
		Assert.Contains("ShowInterstitialAdsInGame", Play.Log.ToString());
		Assert.True(TaskManager.Tasks.Concat(TaskManager.TasksDay).Where(t => t is PlayTime).Sum(t => t.count) > played);
		Host.Click(Main + "Stats/OkBtn");
		Host.Run(3);
		Assert.Equal("Menu", Engine.LoadedScene);
		// OK saves the run's gold on top of the gold held before the race.
		Assert.Equal(gold + Me.gold, Persistence.LoadData()._UsersInfo.Gold);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LaneAndScoreRulesOfTheCar()
	{
		Play.ToRace();
		Host.Run(60);
		// Steering in the air only sets the next lane, and the jump goes on.
		C.JumpAction();
		Host.Run(5);
		C.LeftAction(true);
		Host.Run(5);
		Assert.Equal(2, C.WayNext);
		Assert.Equal(Action.Jump, C.ViceAction);
		C.LeftAction(false);
		Host.Run(120);
		// Holding right stops at lane 4, x 8.
		C.RightAction(true);
		Host.Run(60);
		Assert.Equal(4, C.Way);
		Assert.Equal(4, C.WayNext);
		Assert.Equal(8, P.x, 0);
		C.RightAction(false);
		// With time stopped, only teleports move the car, so score changes are exact.
		Time.timeScale = 0;
		MoveTo(1000);
		Host.Run(1);
		int score = Me.score;
		// 5 units add nothing and 10.9 add 200, so distance score comes in steps of 200 per 10
		// units.
		MoveTo(1005);
		Host.Run(1);
		Assert.Equal(score, Me.score);
		MoveTo(1010.9f);
		Host.Run(1);
		Assert.Equal(score + 200, Me.score);
		// Three direct dash calls raise combo to 3 and add 600 in all.
		C.DashAction();
		C.DashAction();
		C.DashAction();
		Assert.Equal(3, C.comboCount);
		Assert.Equal(score + 200 + 600, Me.score);
	}

	[Fact]
	public void RacerStatsAndPowerUpStateRules()
	{
		Play.ToRace();
		Racer r = C.racer;
		RacerData car = RacerPoint.currentRacer;
		// Speeds in km/h are divided by 3.6 (360 gives 100); the limit is 110% of max, the start
		// 20%, and fuel time is 2.2 per oil point.
		Assert.Equal(car.GetMaxSpeed() / 3.6f, r.maxSpeed, 3);
		Assert.Equal(r.maxSpeed * 1.1f, r.limitSpeed, 3);
		Assert.Equal(r.maxSpeed * 0.2f, r.startSpeed, 3);
		Assert.Equal(car.GetAcceleration() / 3.6f, r.acceleration, 3);
		Assert.Equal(car.GetOil() * 2.2f, r.maxTime, 3);
		// With damp 3000, hit damp is 0.9; Decelerate(10) returns 7, and a large input is capped
		// at 80% of max speed.
		r.SetDamp(3000);
		Assert.Equal(0.9f, r.HitDamp, 3);
		Assert.Equal(7, r.Decelerate(10), 3);
		Assert.Equal(r.maxSpeed * 0.8f, r.Decelerate(1000), 3);
		// Refuel from one below max fills to exactly maxTime.
		r.runTime = r.maxTime - 1;
		r.Refuel();
		Assert.Equal(r.maxTime, r.runTime);

		// A bumper with 2 charges plus a magnet: after FinishState only the bumper remains with
		// both charges, and the lane-0 car has exploded.
		Give(typeof(BumperState), 0, 2);
		Give(typeof(MagnetState));
		Vehicle car1 = Traffic(0, 40);
		Host.Run(2);
		Me.FinishState();
		Host.Run(2);
		Assert.IsType<BumperState>(Me.states.Single());
		Assert.Equal(2, Me.bumperCount);
		Assert.Equal(Action.Explode, car1.MainAction);
		// States are cleared by hand so each power below is checked alone against a car in lane 4.
		Me.states.Clear();
		Vehicle car2 = Traffic(4, 40);
		Host.Run(2);
		foreach (System.Type type in new[] { typeof(EidolonState), typeof(PropellerState), typeof(RepelState), typeof(TurboState) })
		{
			State power = Give(type);
			Assert.False(Me.IsTriggerBomb());
			// None of these powers sets off a bomb; only Repel and Turbo count as a bumper, and
			// none of them touches the lane-4 car.
			Assert.Equal(type == typeof(RepelState) || type == typeof(TurboState), Me.IsTriggerBumper());
			if (type == typeof(PropellerState) || type == typeof(RepelState)) Me.FinishState();
			Assert.Equal(Action.Run, car2.MainAction);
			Me.states.Remove(power);
		}
		Assert.True(Me.IsTriggerBomb());
		// After these checks the new bumper shows no charges and is hidden.
		Give(typeof(BumperState), 0, 2);
		Assert.True(Me.IsTriggerBumper());
		Assert.False(Me.IsTriggerBomb());
		Assert.Equal(0, Me.bumperCount);
		Assert.False(Me.Bumper.activeSelf);
		// An expired state ends once: a magnet taken before the old one is destroyed stays on.
		Give(typeof(MagnetState), 0.05f);
		// Four frames let the 0.05 magnet expire; the second magnet, given during that time, must
		// stay shown.
		Host.Run(4);
		Give(typeof(MagnetState));
		Host.Run(4);
		Assert.True(Me.Magnet.activeSelf);
		Assert.Empty(Engine.Errors);
		// The bumper is used up by the bomb it absorbed, so the next bomb goes off.
		Assert.True(Me.IsTriggerBomb());
	}
}
