// The host's part of the Unity player: the scenes (PreLoad, Load, Menu, Racer) with their objects
// and components in the order the scripts need them started, and the Resources assets as blank
// placeholders (no art) carrying the components, tags, layers, colliders and inspector values the
// scripts read, in the order the scripts index them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each scene is registered under its name as a method that builds it. Host.Start registers all of
/// them and then loads PreLoad, so nothing here runs until a scene is loaded. Assets are built
/// once, inside Register itself.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each entry is "Folder:clip,clip,…". RegisterAssets splits it at ':' and then at ',', so
	/// "UI:Menu,CountDown,…" gives assets such as "Sound/UI/Menu" and "Sound/UI/CountDown". Each
	/// clip is named after itself and is 0.3 s long.
	/// </summary>
	static readonly string[] Sounds = { "Scene:Enter,Motor,Desert,SiteClear,Skate,Bomb,Stone",
		"Item:Spray,RepelField,Turbo,ReserveFuel,Magnet,Eidolon",
		"UI:Menu,CountDown,GO,Swipe,UD,Btn,Cheer2,Cheer,Score,Evolution,HighScore",
		"Operation:Item,Gold,Lose,Sidewipe,Pileup,Explode,Win,Jump,Fall,Block" };

	/// <summary>Registers every scene and asset with the engine stand-in.</summary>
	public static void Register()
	{
		// The splash scene is a single root, Splash, that carries PreLoad with its Logo texture.
		Engine.RegisterScene("PreLoad", () => Root("Splash").AddComponent<PreLoad>().Logo = new Texture { name = "Logo" });
		// The Load scene has two roots: LoadUI, and its own FrameNumber set to 60.
		Engine.RegisterScene("Load", () =>
		{
			Root("LoadUI").AddComponent<LoadUI>();
			Root("FrameNumber").AddComponent<FrameNumber>().FrameRate = 60;
		});
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("Racer", Racer);
		// MakingAssets is true only while RegisterAssets builds the asset objects. It is back to
		// false before Host.Start loads the first scene, so scene objects are built with it off.
		Engine.MakingAssets = true;
		RegisterAssets();
		Engine.MakingAssets = false;
	}

	static void Menu()
	{
		// Every manager script shares the one Manager root and is added in this order.
		// DelegateManager comes first and FrameNumber last, so reordering these lines changes the
		// order in which the scripts are added.
		GameObject manager = Root("Manager");
		manager.AddComponent<DelegateManager>();
		// The menu loads from the Base resource type, while the race scene sets Resource on its
		// own Manager.
		manager.AddComponent<ResourceManager>().ResoucesType = ResourceManager.ResouceType.Base;
		manager.AddComponent<RacerManager>();
		manager.AddComponent<ItemManager>();
		manager.AddComponent<TaskManager>();
		manager.AddComponent<RankManager>();
		manager.AddComponent<MallManager>();
		manager.AddComponent<SignInManager>();
		manager.AddComponent<Timer>();
		manager.AddComponent<FrameNumber>().FrameRate = 60;

		// The camera starts at (0, 2, 0), the same place as Angles/Front, so it begins at the
		// front view. The MainCamera tag is what Camera.main looks up.
		GameObject camera = Root("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 2, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<DisplayCamera>();
		Transform angles = Root("Angles").transform;
		angles.Find("Front").position = new Vector3(0, 2, 0);
		// The side view sits at (4, 3, 5), pitched 10° down and turned -60° about the vertical
		// axis.
		angles.Find("Side").position = new Vector3(4, 3, 5);
		angles.Find("Side").rotation = Quaternion.Euler(10, -60, 0);

		// The three points lie 12 apart along x, all 10 ahead at z = 10.
		Transform point = Root("Point").transform;
		point.Find("Left").position = new Vector3(-12, 0, 10);
		point.Find("Center").position = new Vector3(0, 0, 10);
		point.Find("Right").position = new Vector3(12, 0, 10);
		Root("Scene").transform.Find("T-stage/LevelUP").gameObject.AddComponent<ParticleSystem>();

		GameObject ui = Root("MainUI");
		ui.AddComponent<MenuUI>();
		Transform main = ui.transform.Find("Main");
		// These panels start inactive. Host.Find skips inactive objects, so a click on a path
		// inside them reports "no active widget" until the game shows the panel.
		foreach (string popup in new[] { "Prompt", "Option", "SignIn", "Rank/RankReward" })
			main.Find(popup).gameObject.SetActive(false);
		// The language list's entries, as the inspector sets them: the names Internation shows.
		main.Find("Option/Language/Option").GetComponent<UIPopupList>().items.AddRange(new[] { "中文", "English" });
		// One Index child is named for each racer, Index0 up to Index(n-1), where n is
		// RacerManager.Racers.Length. Bar1 to Bar10 are named for each of the three stats below.
		Transform indexes = main.Find("Display/RacerIndex");
		for (int i = 0; i < RacerManager.Racers.Length; i++) indexes.Find("Index" + i);
		foreach (string bars in new[] { "Acceleration", "MaxSpeed", "Oil" })
			for (int i = 1; i <= 10; i++) main.Find("CarLvUp/" + bars + "/BarBg/Bar" + i);

		Root("iTweenInfo").AddComponent<SampleInfo>();
	}

	static void Racer()
	{
		// RacerPoint is the first root of the race scene, made before the Manager and its scripts.
		Root("RacerPoint").AddComponent<RacerPoint>();
		GameObject manager = Root("Manager");
		manager.AddComponent<DelegateManager>();
		manager.AddComponent<ResourceManager>().ResoucesType = ResourceManager.ResouceType.Resource;
		manager.AddComponent<Timer>();
		manager.AddComponent<ItemManager>();
		manager.AddComponent<RoadManager>();
		manager.AddComponent<ParticleManager>();
		manager.AddComponent<FrameNumber>().FrameRate = 60;

		GameObject camera = Root("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The race camera carries CameraControl with isScale on, instead of the menu's
		// DisplayCamera.
		camera.AddComponent<CameraControl>().isScale = true;
		Root("Sun").transform.Find("Right").gameObject.AddComponent<Light>();

		GameObject ui = Root("MainUI");
		ui.AddComponent<MainUI>();
		ui.AddComponent<GuiderRacer>();
		Transform main = ui.transform.Find("Main");
		for (int i = 0; i < 3; i++) main.Find("ItemNotices/Notice" + i);
		// The warning, combo and guide objects start inactive, just as the menu's popups do.
		foreach (string hidden in new[] { "Warn", "Combo", "Guide/GuideMask", "Guide/GuidePanel" })
			main.Find(hidden).gameObject.SetActive(false);
	}

	/// <summary>
	/// Every scene object built here is a new top-level object. Its name is the first part of a
	/// Host path, e.g. "MainUI/Main/…".
	/// </summary>
	static GameObject Root(string name) { return new GameObject(name); }

	#region Assets

	static void RegisterAssets()
	{
		// LoadRacers needs no language loaded, so it can run here before any scene. Each racer
		// gives two assets. Racer 3 named Fox, for example, gives "Prefabs/Racer/3-Fox" and
		// "Prefabs/RacerShow/3+Fox". Their order follows the config's order.
		foreach (RacerData car in Persistence.LoadRacers())
		{
			Engine.RegisterAsset("Prefabs/Racer/" + car.ID + "-" + car.Name, RacerPrefab(car.ID + "-" + car.Name));
			GameObject show = new GameObject(car.ID + "+" + car.Name);
			show.transform.Find("Light");
			show.transform.Find("Shadow");
			Engine.RegisterAsset("Prefabs/RacerShow/" + show.name, show);
		}
		Engine.RegisterAsset("Prefabs/Vehicle/Car", Vehicle("Car", 50));
		Engine.RegisterAsset("Prefabs/Vehicle/Truck", Vehicle("Truck", 40));
		Engine.RegisterAsset("Prefabs/Vehicle/Bus", Vehicle("Bus", 45));
		// The array index becomes the RacerClass value, so C..S map to 0..3. Top speed climbs 60 a
		// class: C 200, B 260, A 320, S 380.
		string[] classes = { "C", "B", "A", "S" };
		for (int i = 0; i < classes.Length; i++)
			Engine.RegisterAsset("Prefabs/SportCar/Sport" + classes[i], SportCar(classes[i], (RacerClass)i, 200 + 60 * i));

		// The count is 0 for Bomb and RandomItem, 1 for Trophy, and 10/50/100/200 for the four
		// gold sizes. Only the gold pickups and Bomb carry a tag.
		Engine.RegisterAsset("Prefabs/Item/Bomb", Pickup<Bomb>("Bomb", "Bomb", 0));
		Engine.RegisterAsset("Prefabs/Item/Gold", Pickup<Gold>("Gold", "Gold", 10));
		Engine.RegisterAsset("Prefabs/Item/GoldBrickSmall", Pickup<Gold>("GoldBrickSmall", "Gold", 50));
		Engine.RegisterAsset("Prefabs/Item/GoldBrick", Pickup<Gold>("GoldBrick", "Gold", 100));
		Engine.RegisterAsset("Prefabs/Item/GoldBrickBig", Pickup<Gold>("GoldBrickBig", "Gold", 200));
		Engine.RegisterAsset("Prefabs/Item/RandomItem", Pickup<RandomItem>("RandomItem", "Untagged", 0));
		Engine.RegisterAsset("Prefabs/Item/Trophy", Pickup<Trophy>("Trophy", "Untagged", 1));
		// Props are registered in the order Props yields them.
		foreach (GameObject prop in Props()) Engine.RegisterAsset("Prefabs/Props/" + prop.name, prop);

		string[] scenery = { "Tunnel1", "Tunnel2", "Coast/Normal", "Coast/Vice", "Beach/Normal", "Beach/Vice", "Desert",
			"Mountain", "Bridge", "Neve", "City", "Valley/Normal", "Valley/Vice", "Subsea" };
		// Sets ending in "Vice" get two pieces and the rest get three, giving 4×2 + 10×3 = 38
		// pieces. The asset name drops the slash but the object name keeps it. "Coast/Vice" gives
		// the asset "Prefabs/Scene/Coast/Vice/CoastVice1" and the object "Coast/Vice1".
		foreach (string set in scenery)
			for (int i = 1; i <= (set.EndsWith("Vice") ? 2 : 3); i++)
				Engine.RegisterAsset("Prefabs/Scene/" + set + "/" + set.Replace("/", "") + i, RoadPiece(set + i));

		Engine.RegisterAsset("Prefabs/Effect/Other/ExplodeEff", Effect("ExplodeEff"));
		Engine.RegisterAsset("Prefabs/Effect/Other/PickupGoldEff", Effect("PickupGoldEff"));
		foreach (string row in new[] { "Good", "RankItem", "ShopItem", "Task", "TaskDay" })
			Engine.RegisterAsset("Prefabs/UI/" + row, new GameObject(row));
		foreach (string folder in Sounds)
			foreach (string clip in folder.Split(':')[1].Split(','))
				Engine.RegisterAsset("Sound/" + folder.Split(':')[0] + "/" + clip, new AudioClip { name = clip, length = 0.3f });
	}

	static int Layer(string name) { return LayerMask.NameToLayer(name); }

	static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A child trigger zone with its script, on the Default layer.</summary>
	static T Zone<T>(Transform parent, string path, Vector3 size, Vector3 center) where T : Component
	{
		// Zone puts a trigger box on the named child and returns the added script, so callers can
		// set its fields, as the radar zones set dir.
		GameObject go = parent.Find(path).gameObject;
		Box(go, size, center, true);
		return go.AddComponent<T>();
	}

	static GameObject RacerPrefab(string name)
	{
		// The solid body is 2×1×4 with its centre 0.5 up, so it spans y 0 to 1 from the racer's
		// origin.
		GameObject go = new GameObject(name) { tag = "Player", layer = Layer("Racer") };
		go.AddComponent<Rigidbody>();
		Box(go, new Vector3(2, 1, 4), new Vector3(0, 0.5f, 0), false);
		go.AddComponent<Player>();
		Racer racer = go.AddComponent<Racer>();
		racer.NormalMat = new Material { name = "Normal" };
		racer.EidolonMat = new Material { name = "Eidolon" };
		go.AddComponent<AnimationControl>();
		go.AddComponent<PlayerControl>();
		// Sweeper and RepelField both get a SweeperTrigger. The magnet zone is 30 long and centred
		// 6 ahead, so it reaches from z -9 to 21.
		Zone<SweeperTrigger>(go.transform, "Sweeper", new Vector3(10, 2, 8), new Vector3(0, 1, 2));
		Zone<MagnetTrigger>(go.transform, "Magnet", new Vector3(16, 4, 30), new Vector3(0, 1, 6));
		Zone<BumperTrigger>(go.transform, "Racer/Bone001/Bumper", new Vector3(2.4f, 1.2f, 4.4f), new Vector3(0, 0.5f, 0));
		Zone<SweeperTrigger>(go.transform, "RepelField", new Vector3(10, 2, 10), new Vector3(0, 1, 0));
		// The power-up objects start hidden, as Player.Init keeps them.
		foreach (string power in new[] { "Sweeper", "Magnet", "Racer/Bone001/Bumper", "RepelField", "Turbo" })
			go.transform.Find(power).gameObject.SetActive(false);
		return go;
	}

	static GameObject Car(string name, string tag)
	{
		// The layer comes from the tag's name, so "Vehicle" and "SportCar" must both be layer
		// names too.
		GameObject go = new GameObject(name) { tag = tag, layer = Layer(tag) };
		go.AddComponent<Rigidbody>();
		Box(go, new Vector3(2, 1.5f, 4), new Vector3(0, 0.75f, 0), false);
		go.transform.Find("Shadow");
		// The explosion and burn effects start inactive on every car body.
		go.transform.Find("ExplodeEff").gameObject.SetActive(false);
		go.transform.Find("BurnEff").gameObject.SetActive(false);
		return go;
	}

	/// <summary>Traffic: the Area zones score a close pass, a jump over it and make it change lane.</summary>
	static GameObject Vehicle(string name, float speed)
	{
		GameObject go = Car(name, "Vehicle");
		go.AddComponent<Vehicle>().speed = speed;
		// The combo zone is a unit cube raised 0.5. The jump zone's 3-high box is centred 3 up, so
		// it spans y 1.5 to 4.5, just above the 1.5-high body. The swap zone is 12 wide and
		// centred 12 behind, from z -13 to -11.
		Zone<ComboTrigger>(go.transform, "Area/Combo", Vector3.one, Vector3.zero).transform.localPosition = new Vector3(0, 0.5f, 0);
		Zone<JumpTrigger>(go.transform, "Area/Jump", new Vector3(2, 3, 4), new Vector3(0, 3, 0));
		Zone<SwapRoadTrigger>(go.transform, "Area/Swap", new Vector3(12, 2, 2), new Vector3(0, 1, -12));
		return go;
	}

	static GameObject SportCar(string name, RacerClass rclass, float topSpeed)
	{
		GameObject go = Car("Sport" + name, "SportCar");
		SportCar car = go.AddComponent<SportCar>();
		// Every sport car shares UpSpeed 20; only Class and TopSpeed differ between the four.
		car.isUse = true;
		car.Class = rclass;
		car.UpSpeed = 20;
		car.TopSpeed = topSpeed;
		// The front radar runs from z 3 to 17. The side radars sit 4 to each side and run from z
		// -3 to 7.
		Zone<RadarTrigger>(go.transform, "Radar/Front", new Vector3(2, 1, 14), new Vector3(0, 0.5f, 10)).dir = RadarTrigger.Direction.Front;
		Zone<RadarTrigger>(go.transform, "Radar/Left", new Vector3(2, 1, 10), new Vector3(-4, 0.5f, 2)).dir = RadarTrigger.Direction.Left;
		Zone<RadarTrigger>(go.transform, "Radar/Right", new Vector3(2, 1, 10), new Vector3(4, 0.5f, 2)).dir = RadarTrigger.Direction.Right;
		return go;
	}

	static GameObject Pickup<T>(string name, string tag, int count) where T : Item
	{
		// Pickups float with gravity off and are caught through a 1.5-unit trigger cube.
		// FollowCamera is present but disabled.
		GameObject go = new GameObject(name) { tag = tag };
		go.AddComponent<Rigidbody>().useGravity = false;
		Box(go, new Vector3(1.5f, 1.5f, 1.5f), Vector3.zero, true);
		go.AddComponent<FollowCamera>().enabled = false;
		go.AddComponent<T>().count = count;
		return go;
	}

	/// <summary>The props in the order ResourceManager indexes them.</summary>
	static IEnumerable<GameObject> Props()
	{
		// ResourceManager indexes the props by position, so inserting or moving one shifts the
		// index of every prop after it.
		GameObject go = new GameObject("ArrowIndicates");
		go.AddComponent<ArrowIndicates>();
		yield return go;

		go = new GameObject("DashArea");
		Box(go, new Vector3(3, 2, 6), new Vector3(0, 1, 0), true);
		go.AddComponent<DashTrigger>();
		yield return go;

		go = new GameObject("DesertArea");
		Box(go, new Vector3(1, 2, 1), Vector3.zero, true);
		go.AddComponent<DesertTrigger>();
		yield return go;

		go = new GameObject("DesertRoad");
		Box(go, new Vector3(3, 2, 50), new Vector3(0, 0, 25), true);
		go.AddComponent<RoadTrigger>();
		yield return go;

		// The roadblock is a solid 3×2×1 box with a child Trigger of the same size, which carries
		// BarricadeTrigger.
		go = new GameObject("RoadBlock") { tag = "RoadBlock" };
		go.AddComponent<Rigidbody>().useGravity = false;
		Box(go, new Vector3(3, 2, 1), Vector3.zero, false);
		go.AddComponent<Destory>();
		Zone<BarricadeTrigger>(go.transform, "Trigger", new Vector3(3, 2, 1), Vector3.zero);
		yield return go;

		go = new GameObject("Rock");
		go.AddComponent<Rigidbody>().useGravity = false;
		Box(go, new Vector3(3, 3, 3), Vector3.zero, false);
		go.AddComponent<FollowCamera>().enabled = false;
		go.AddComponent<RockTrigger>();
		yield return go;

		go = new GameObject("RockCollider");
		Box(go, new Vector3(3, 3, 3), Vector3.zero, true);
		go.AddComponent<RockCollider>();
		yield return go;

		go = new GameObject("Station");
		Box(go, new Vector3(24, 4, 2), new Vector3(0, 2, 0), true);
		go.AddComponent<StationTrigger>();
		yield return go;

		go = new GameObject("Stone") { tag = "Stone" };
		go.AddComponent<Rigidbody>().useGravity = false;
		Box(go, new Vector3(3, 2, 3), new Vector3(0, 0, 0), true);
		// The stone's RockCollider points at the stone itself, unlike the separate Rock and
		// RockCollider props.
		go.AddComponent<RockCollider>().Rock = go;
		yield return go;

		go = new GameObject("StoneBroken");
		for (int i = 0; i < 3; i++)
		{
			// The three broken pieces sit at x -1, 0 and 1. Each is a solid unit cube with its own
			// Rigidbody.
			GameObject piece = go.transform.Find("Piece" + i).gameObject;
			piece.transform.localPosition = new Vector3(i - 1, 0, 0);
			piece.AddComponent<Rigidbody>();
			Box(piece, new Vector3(1, 1, 1), Vector3.zero, false);
		}
		yield return go;

		// The treasure car is built like traffic at speed 40, but without the Area zones. Its
		// prize children sit under Items.
		go = Car("TreasureCar", "Vehicle");
		go.AddComponent<Vehicle>().speed = 40;
		go.AddComponent<Treasure>();
		foreach (string prize in new[] { "GoldBrickBig", "Bomb", "Trophy" }) go.transform.Find("Items/" + prize);
		yield return go;
	}

	/// <summary>A road piece 50 long from its position, on the Ground layer, with its surface's zones.</summary>
	static GameObject RoadPiece(string name)
	{
		// The tag comes from the name's prefix: "Desert…" gives Desert, "Neve…" gives Neve, and
		// every other set, Mountain and Tunnel included, gives Road.
		string tag = name.StartsWith("Desert") ? "Desert" : name.StartsWith("Neve") ? "Neve" : "Road";
		GameObject go = new GameObject(name) { tag = tag, layer = Layer("Ground") };
		// The ground box is 24 wide and 1 thick, centred 0.5 down and 25 ahead, so its top face
		// lies at y 0 from z 0 to 50.
		Box(go, new Vector3(24, 1, 50), new Vector3(0, -0.5f, 25), false);
		// Road pieces get a Surface zone and Neve pieces an Ice zone. Desert pieces get neither.
		if (tag == "Road") Zone<RoadTrigger>(go.transform, "Surface", new Vector3(24, 2, 50), new Vector3(0, 0.5f, 25));
		if (tag == "Neve") Zone<NeveTrigger>(go.transform, "Ice", new Vector3(24, 2, 50), new Vector3(0, 0.5f, 25));
		if (name.StartsWith("Mountain"))
		{
			// The rock area covers the middle of the piece, z 20 to 30.
			Zone<RockAreaTrigger>(go.transform, "RockArea", new Vector3(24, 4, 10), new Vector3(0, 1, 25));
			// Each hillside is a 45° slope from 48 up at x ±38 down to a ledge 24 up at x ±14.
			foreach (int side in new[] { -1, 1 })
			{
				GameObject hill = go.transform.Find(side < 0 ? "HillLeft" : "HillRight").gameObject;
				hill.tag = "HillSide";
				hill.layer = Layer("Ground");
				// The 10-thick box's centre lies 5 below the top face along the slope's normal. On
				// the right side the top face's middle is (26, 36) and the normal is (-0.707,
				// 0.707), so the centre is (26 + 3.54, 36 - 3.54) = (29.54, 32.46).
				hill.transform.localPosition = new Vector3(side * 29.54f, 32.46f, 25);
				hill.transform.rotation = Quaternion.Euler(0, 0, side * 45);
				Box(hill, new Vector3(34, 10, 50), Vector3.zero, false);
			}
		}
		return go;
	}

	static GameObject Effect(string name)
	{
		// An effect is only a ParticleSystem plus a disabled FollowCamera.
		GameObject go = new GameObject(name);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<FollowCamera>().enabled = false;
		return go;
	}

	#endregion
}
