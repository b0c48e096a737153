/*
 * Streams the track ahead of the player. Every half second it checks whether built road reaches
 * 350 units past the player, and if not, a coroutine lays 50-unit segments, one per frame. For
 * each segment it first updates the section index from the player's z against Levels, and puts a
 * ten-piece tunnel in place whenever the environment changes. It then takes a pooled scene piece
 * and spawns gold, traffic and hazards for the current environment. Most spawners use countdown
 * fields that drop each time they run, once per segment, so their delays are counted in segments,
 * not seconds.
 */
using UnityEngine;
using System.Collections;

public class RoadManager:MonoBehaviour
{
	#region 赛道宽度
	/// <summary>
	/// Lane x positions, 4 units apart. Lane indices 0-4 index this array, and index 2 is the
	/// centre lane.
	/// </summary>
	public static int[] Ways = new int[] { -8, -4, 0, 4, 8 };
	#endregion

	#region 广播事件
	/// <summary>
	/// Raised from ChangeLevel with true and the upcoming environment when a tunnel starts.
	/// </summary>
	public static LevelChangeEvent LevelChangeEvent;
	#endregion

	#region 组件
	public static RoadManager Self;
	Transform playerTran;
	PlayerControl control;
	Player player;
	#endregion

	#region 赛道随机生成
	/// <summary>
	/// 检查生成逻辑的时间间隔
	/// </summary>
	const float Rate = 0.5f;

	/// <summary>
	/// Set while Generate runs so that CheckDistance cannot start a second coroutine.
	/// </summary>
	bool isGenerate;
	/// <summary>
	/// 赛道宽度
	/// </summary>
	const byte Width = 50;
	/// <summary>
	/// 生成赛道的最大距离
	/// </summary>
	const short MaxDistance = 350;
	#endregion

	#region 角色车辆随机生成
	/// <summary>
	/// Cumulative limits for a 0-99 roll. Up to 40 gives no vehicle and up to 100 gives one, so a
	/// segment gets a vehicle 59 times in 100 before jam extras.
	/// </summary>
	public static int[] VehicleChange = new int[] { 40 ,100};
	#endregion

	#region 金串随机生成
	const byte GoldCount = 5;
	const byte GoldChange = 50;
	const byte MoreCount = 1; 

	/// <summary>
	/// Grows by GoldChange on each eligible roll and resets on a spawn: 50 against a 0-99 roll
	/// first, then 100, which always wins. It is shared with GenerateGoldDesert, as is GoldCold.
	/// </summary>
	int GoldChangeSum = 0;
	int GoldBrickChangeSum = 0;
	#endregion

	#region 拥堵
	/// <summary>
	/// Time.time until which GenerateVehicle treats the road as jammed.
	/// </summary>
	public static float JamTime = 0;
	public static bool isRacing;
	/// <summary>
	/// Upper bound of the sport-car roll. It drops by one on each miss, so the odds go 1 in 100,
	/// then 1 in 99, and so on.
	/// </summary>
	public static int RacingChange;
	public const byte RacingInitChanage = 100;
	#endregion

	#region 怪兽列车
	int TreasureCarChange = 0;
	#endregion

	/// <summary>
	/// 等级
	/// </summary>
	public static int Level;

	#region 地形切换设置
	/// <summary>
	/// True while tunnel pieces are being laid. Item, dash-area and sport-car spawns are held back
	/// then.
	/// </summary>
	bool isChangeLevel = false;

	/// <summary>
	/// 路段切换计数
	/// </summary>
	public int[] Levels = new int[]
	{
		0,
		1500,
		3700,
		5700,
		7700,
		10200,
		13300,
		16700,
		18700,
		23400,
		28600,
		34700,
		35700,
		43700,
		52900,
		63500,
		64500,
		78500,
		94600,
		113400,
		114400,
		9999999
	};
	/// <summary>
	/// 切换经过的本站
	/// </summary>
	int StationIndex = 0;
	/// <summary>
	/// 正在生成的环境类型
	/// </summary>
	public LevelType LevelCurrent;
	/// <summary>
	/// 马上要生成的环境类型
	/// </summary>
	public LevelType  LevelNext;
	/// <summary>
	/// 强制生成环境类型
	/// </summary>
	public static LevelType DestineLevel;
	/// <summary>
	/// 自定义地形
	/// </summary>
	public bool isCustom = false;
	/// <summary>
	/// 自定义地形数组
	/// </summary>
	public LevelType[] CustomLevels;
	/// <summary>
	/// Next slot in CustomLevels. It wraps to 0 after the last slot.
	/// </summary>
	byte CustomIndex = 0;
	#endregion

	#region 环境分组控制
	/// <summary>
	/// 进过几个隧道
	/// </summary>
	byte TunnelIndex = 2;
	/// <summary>
	/// 隧道长度
	/// </summary>
	int TunnelLength = 0;
	/// <summary>
	/// Tunnel length steps by Width: 50 is the entrance, 100-450 are middles and exactly 500 is the
	/// exit, ten pieces in all.
	/// </summary>
	const int TunneMaxlLength = 500;

	/// <summary>
	/// Zero-based piece index. Starting at -1 lets the first increment yield piece _1.
	/// </summary>
	sbyte SceneIndex = -1;
	#endregion

	#region 新版场景控制
	/// <summary>
	/// 场景分组配置
	/// </summary>
	Stage[] Stages;

	/// <summary>
	/// Environment whose series lengths are cached. A different name reloads them and restarts the
	/// series.
	/// </summary>
	string Scene;
	byte SceneLength;

	bool isViceScene;
	byte SceneLengthVice; //副场景
	const string ViceSuffix="Vice";//场景附属名
	/// <summary>
	/// A 0-99 roll at or under this value, 31 outcomes in 100, starts the vice series.
	/// </summary>
	const byte ViceChange=30;
	const float ViceLimit=0.8f;
	#endregion

	#region 障碍
	int GoldCold = 0;
	const int GoldTime = 2;
	/// <summary>
	/// 道具
	/// </summary>
	int ItemCold = 0;
	const int ItemTime = 10;
	/// <summary>
	/// 瞬移区域
	/// </summary>
	int DashAreaCold = 0;
	const int DashAreaTime = 10;
	/// <summary>
	/// 跑车
	/// </summary>
	int SportCarCold = 0;
	const int SportCarTime = 30;
	/// <summary>
	/// With a value of 1 this countdown never blocks: each pass drops it to 0 and resets it.
	/// </summary>
	int BlockCold = 0;
	const int BlockColdTime = 1;
	/// <summary>
	/// 几率更改
	/// </summary>
	int StoneCold = 0;
	const int StoneColdTime = 3;
	/// <summary>
	/// A 0-99 roll at or under 60 drops a stone, 61 times in 100.
	/// </summary>
	const int StoneChange = 60;
	/// <summary>
	/// 宝物车
	/// </summary>
	int TreasureCarCold = 0;
	const int TreasureCarTime = 30;
	#endregion

	#region 地形效果开关
	public bool OpenGold = true;
	public bool OpenItem = true;
	public bool OpenDashArea = true;
	public bool OpenVehicle = true;
	public bool OpenSportCar = true;
	public bool OpenBlock=true;
	public bool OpenTreasureCar=true;
	#endregion

	/// <summary>
	/// 赛道是否可用
	/// </summary>
	bool[] Roads = new bool[5];
	/// <summary>
	/// 延时
	/// </summary>
	const int SnakeColdCount = 3;
	int SnakeCold = SnakeColdCount;
	/// <summary>
	/// Built on the first desert segment and then kept, so lit paths carry into later desert
	/// sections.
	/// </summary>
	RoadSnake[] snakes;

	/// <summary>
	/// Needs an object tagged Player that carries PlayerControl and Player. Stages must be filled
	/// before ChangeStage runs.
	/// </summary>
	void Start()
	{
		Self=this;
		playerTran=GameObject.FindGameObjectWithTag("Player").transform;
		control=playerTran.GetComponent<PlayerControl>();
		player=playerTran.GetComponent<Player>();

		Level=1;
		RacingChange=RacingInitChanage;//赛车
		GoldCold=GoldTime;//延时
		ItemCold=20;
		DashAreaCold=DashAreaTime;
		SportCarCold=SportCarTime;
		BlockCold=BlockColdTime;
		StoneCold=StoneColdTime;
		TreasureCarCold=TreasureCarTime;
		// Gives a 1 in 15 treasure-car roll once its countdown ends.
		TreasureCarChange=TreasureCarCold/2;

		Stages = new Stage[]{
			new Stage(2,new LevelType[]{LevelType.Coast,LevelType.Beach,LevelType.Bridge}),
			new Stage(4,new LevelType[]{LevelType.Coast,LevelType.Beach,LevelType.Bridge}),
			new Stage(6,new LevelType[]{LevelType.Beach,LevelType.Bridge,LevelType.Subsea}),
			new Stage(8,new LevelType[]{LevelType.Beach,LevelType.Bridge,LevelType.Subsea}),
			new Stage(10,new LevelType[]{LevelType.Bridge,LevelType.Subsea,LevelType.City}),
			new Stage(12,new LevelType[]{LevelType.Bridge,LevelType.Subsea,LevelType.City}),
			new Stage(14,new LevelType[]{LevelType.Subsea,LevelType.City,LevelType.Valley}),
			new Stage(16,new LevelType[]{LevelType.Subsea,LevelType.City,LevelType.Valley}),
			new Stage(18,new LevelType[]{LevelType.City,LevelType.Valley,LevelType.Coast}),
			new Stage(20,new LevelType[]{LevelType.City,LevelType.Valley,LevelType.Coast}),
			new Stage(999,new LevelType[]{LevelType.Coast,LevelType.Beach,LevelType.Bridge}),
			};

		// With Level at 1, the limit-2 stage chooses the starting environment.
		LevelCurrent=ChangeStage();

		LevelNext=DestineLevel=LevelType.Null;

		RockAreaTrigger.isFalling=false;
		// The first check runs at once, then once every Rate seconds.
		InvokeRepeating("CheckDistance",0,Rate);
	}

	void CheckDistance()
	{
		if(isGenerate)return;
		float dis=playerTran.position.z;
		if(dis+MaxDistance>Distance)//按时间开始初始化
		{
			StartCoroutine(Generate(dis));
		}
	}

	/// <summary>
	/// Start of the next segment to build. With the player at z 0, the first run lays segments at
	/// -100 through 300, nine in all.
	/// </summary>
	int Distance=-100;
	/// <summary>
	/// MoveDistance is the player's z sampled once at the start. The loop fills to 350 past it, and
	/// later movement waits for the next check.
	/// </summary>
	IEnumerator Generate(float MoveDistance)
	{
		isGenerate=true;
		while(MoveDistance+MaxDistance>Distance)
		{
			// Must run before GenerateScene so that a new tunnel begins on this same segment.
			ChangeLevel(MoveDistance);

			GameObject road=GenerateScene();
			road.transform.position=new Vector3(0,0,Distance);
			road.SetActive(true);

			// Checked after GenerateScene, because leaving a tunnel switches LevelCurrent inside
			// it. Tunnel pieces fall through to the last branch.
			if(LevelCurrent==LevelType.Desert)
			{
				// GenerateDesert fills Roads and snakes, which the next two calls read, so this
				// order is required.
				GenerateDesert(Distance);
				GenerateGoldDesert(Distance);
				GenerateRoadBlock(Distance);
			}
			else if(LevelCurrent==LevelType.Neve)
			{
				GenerateGold(Distance);
				GenerateIceBlock(Distance);
			}else if(LevelCurrent==LevelType.Mountain)
			{
				GenerateStone(Distance);
			}
			else if(!Guide.isGuide)
			{
				GenerateGold(Distance);
				GenerateItem(Distance);
				GenerateDashArea(Distance);
				GenerateVehicle(Distance);
				GenerateSportCar();
				GenerateTreasureCar(Distance);
			}
			GenerateStation(Distance);

			Distance+=Width;
			yield return new WaitForEndOfFrame();
		}
		isGenerate=false;
	}

	/// <summary>
	/// The section is the index of the first Levels entry above the player's z. For example, z 1600
	/// gives index 2 (3700). Only a higher index acts, so sections never go back.
	/// </summary>
	void ChangeLevel(float line)
	{
		for(int i=0;i<Levels.Length;i++)
		{
			if(Levels[i]>line)
			{
				if(i>Level)
				{
					Level=i;
					// A forced environment comes first, then the custom cycle, then the stage
					// table.
					if(DestineLevel!=LevelType.Null)
					{
						LevelNext=DestineLevel;
					}
					else if(isCustom && CustomLevels!=null)
					{
						LevelNext=CustomLevels[CustomIndex];
						if(++CustomIndex>=CustomLevels.Length)
						{
							CustomIndex=0;
						}
					}
					else
					{
						LevelNext=ChangeStage();
					}

					// An unchanged environment lays no tunnel. For example, Level 2 gets the
					// limit-2 stage's cached pick from Level 1.
					if(LevelCurrent!=LevelNext)
					{
						isChangeLevel=true;
						LevelCurrent=LevelType.Tunnel;
						
						if(LevelNext==LevelType.Desert || LevelNext==LevelType.Neve || LevelNext==LevelType.Mountain)
						{
							// These environments do not call GenerateSportCar, so the countdown
							// restarts for when normal road returns.
							SportCarCold=SportCarTime;
						}

						if(LevelChangeEvent!=null)
						{
							LevelChangeEvent(true,LevelNext);
						}
					}
				}
				break;
			}
		}
	}

	GameObject GenerateScene()
	{
		string name=null;
		if(isChangeLevel)
		{
			// Counts up once per piece while isChangeLevel is set, and picks the entrance, middle
			// or exit piece.
			TunnelLength+=Width;
			if(TunnelLength==Width)
			{
				name="Tunnel"+TunnelIndex+"_1";
			}else if(TunnelLength<TunneMaxlLength)
			{
				name="Tunnel"+TunnelIndex+"_2";
			}
			else if(TunnelLength==TunneMaxlLength)
			{
				name="Tunnel"+TunnelIndex+"_3";
			}
			else
			{
				isChangeLevel=false;
				LevelCurrent=LevelNext;
				TunnelLength=0;
				// The int overload excludes the upper bound, so the next tunnel set is 1 or 2.
				TunnelIndex=(byte)Random.Range(1,3);
				ChangeGameMode();
				// Recurses once: isChangeLevel is now false, so this call takes the GetSceneName
				// branch for the new environment.
				return GenerateScene();
			}
		}
		else
		{
			name=GetSceneName();
		}
		return PoolManager.GetObject(name);
	}

	/// <summary>
	/// Names pieces as environment, optional Vice, then a 1-based index. With three Coast pieces
	/// this gives Coast_1, Coast_2, Coast_3, and then Coast_1 or CoastVice_1.
	/// </summary>
	string GetSceneName()
	{
		string name=LevelCurrent.ToString();
		if(name!=Scene)
		{
			Scene=name;
			SceneIndex=-1;
			SceneLength=(byte)ResourceManager.GetSceneLength(Scene);
			SceneLengthVice=(byte)ResourceManager.GetSceneLength(Scene+ViceSuffix);
			isViceScene=false;
		}

		if(!isViceScene)
		{
			if(++SceneIndex>=SceneLength)
			{
				SceneIndex=0;
				// A vice run can start only at a wrap, only if vice pieces exist, and only before
				// 80% of the section's distance. Its first piece replaces main piece _1.
				if(SceneLengthVice>0 && Random.Range(0,100)<=ViceChange && GetLevelPrecent()<ViceLimit)
				{
					isViceScene=true;
				}
			}
		}else
		{
			// When the vice series ends, the main series resumes at index 0.
			if(++SceneIndex>=SceneLengthVice)
			{
				SceneIndex=0;
				isViceScene=false;
			}
		}

		name+=(isViceScene?ViceSuffix:string.Empty)+"_"+(SceneIndex+1);

		return name;
	}

	/// <summary>
	/// Asks each Stage in order and takes the first non-Null answer. Sections 4, 8 and 12 get fixed
	/// environments from the first stage. Other sections go to the first stage whose Limit is at
	/// least Level.
	/// </summary>
	LevelType ChangeStage()
	{
		LevelType level=LevelType.Null;
		for(int i=0,max=Stages.Length;i<max;i++)
		{
			level=Stages[i].RandomLevel(Level);
			if(level!=LevelType.Null)
			{
				break;
			}
		}
		return level;
	}

	void GenerateStation(int initLine)
	{
		// Levels[Level] is the far end of the current section. The station goes on the first
		// segment at or past it, once per section through StationIndex. Segments sit at -100 plus
		// multiples of 50, so 1500 gets one exactly.
		if(initLine>=Levels[Level] && StationIndex<Level)
		{
			StationIndex=Level;

			GameObject go=PoolManager.GetObject("Station");
			go.transform.position=new Vector3(0, 0.1f, initLine);
			go.GetComponent<StationTrigger>().isOver=false;
			go.SetActive(true);
		}
	}

	void GenerateVehicle(int initLine)
	{
		int scale=Random.Range(0,100);
		for(int j=0;j<VehicleChange.Length;j++)
		{
			// Turns the roll into a count. For example, a roll of 30 gives 0 vehicles and 70 gives
			// 1.
			if(scale<=VehicleChange[j])
			{
				scale=j;
				break;
			}
		}
		bool isJam=JamTime>Time.time;//地图是否堵车
		if(isJam)
		{
			// A jam adds one vehicle and maybe a second, for a total of 1 to 3.
			scale++;
			scale+=Random.Range(0,2);
		}

		// Keys of the form lane-z keep vehicles out of the same slot. There are 20 slots and at
		// most three vehicles, so the loop ends.
		System.Collections.Generic.List<string> list=new System.Collections.Generic.List<string>();
		while(scale>0)
		{
			int roadIndex=Random.Range(0,5);
			int zPos=initLine+Random.Range(0,4)*10;
			if(control.MainAction==Action.Begin && roadIndex==2)//起步时不会在中间生成车辆
			{
				roadIndex=Random.Range(0,2)==0?1:3;
			}
			string name=roadIndex+"-"+zPos;
			if(!list.Contains(name))
			{
				list.Add(name);
				GameObject go=PoolManager.GetObject("Vehicle");
				Vehicle car=go.GetComponent<Vehicle>();
				// Jams, races and the starting phase use the three-argument Init with 0.
				if(isJam || isRacing || control.MainAction==Action.Begin)
				{
					car.Init(roadIndex,zPos,0);
				}else
				{
					car.Init(roadIndex,zPos);
				}
				scale--;
			}
		}
	}

	void GenerateGold(int initLine)
	{
		if((--GoldCold)>0)return;

		int scale=Random.Range(0,100);
		int roadIndex=-1;
		// The first eligible roll succeeds 51 times in 100. After a miss the sum is 100 and the
		// next roll always succeeds.
		GoldChangeSum+=GoldChange;
		if(GoldChangeSum>=scale)
		{
			GoldChangeSum=0;
			GoldCold=GoldTime;

			roadIndex=Ways[Random.Range(0,5)];

			int zPos=initLine+Random.Range(0,2)*10;
			for(int i=0;i<GoldCount;i++)
			{
				GameObject go=PoolManager.GetObject("Gold");
				go.transform.position=new Vector3(roadIndex,1,zPos+i*5);
				go.transform.rotation=Quaternion.Euler(0,0,0);
				go.SetActive(true);
			}
		}

		// The brick chance grows by 1 in 200 per call until a brick spawns. It is only reached
		// once the gold countdown has expired.
		GoldBrickChangeSum++;//控制几率
		if(GoldBrickChangeSum>=Random.Range(0,200))
		{
			GoldBrickChangeSum=0;

			int roadIndex2=Ways[Random.Range(0,5)];
			// roadIndex stays -1 when no gold row spawned, which matches no lane, so the loop is
			// skipped.
			while(roadIndex==roadIndex2)//不能在同一轨道里出现两个金砖
			{
				roadIndex2=Ways[Random.Range(0,5)];
			}

			GameObject go=null;

			scale=Random.Range(0,100);
			// Small, normal and big bricks come 50, 30 and 20 times in 100.
			if(scale<50)
			{
				go=PoolManager.GetObject("GoldBrickSmall");
			}else if(scale<80)
			{
				go=PoolManager.GetObject("GoldBrick");
			}else
			{
				go=PoolManager.GetObject("GoldBrickBig");
			}
			go.transform.position=new Vector3(roadIndex2,1,initLine+20);
			go.transform.rotation=Quaternion.Euler(0,0,0);
			go.SetActive(true);
		}
	}

	void GenerateItem(int initLine)
	{
		// The countdown still drops during a tunnel, because the decrement is evaluated first.
		// ItemCold starts at 20.
		if((--ItemCold)>0 || isChangeLevel)return;
		int scale=Random.Range(0,40);
		if(scale==0)
		{
			int roadIndex=Ways[Random.Range(0,5)];
			int zPos=initLine+Random.Range(0,9)*5;

			GameObject go=PoolManager.GetObject("RandomItem");
			go.transform.position=new Vector3(roadIndex,1,zPos);
			go.transform.rotation=Quaternion.Euler(0,0,0);
			go.SetActive(true);

			ItemCold=ItemTime;
		}
	}

	void  GenerateDashArea(int initLine)
	{
		if((--DashAreaCold)>0 || isChangeLevel)return;
		
		// Two separate 1-in-20 outcomes: a pair on lanes 1 and 3, or a triple on lanes 0, 2 and 4.
		int scale=Random.Range(0,20);
		if(scale==0)
		{
			SetArea(Ways[1],initLine+Width/2-10);
			SetArea(Ways[3],initLine+Width/2-10);
			DashAreaCold=DashAreaTime;
		}else if(scale==1)
		{
			SetArea(Ways[0],initLine+Width/2-10);
			SetArea(Ways[2],initLine+Width/2-10);
			SetArea(Ways[4],initLine+Width/2-10);
			DashAreaCold=DashAreaTime;
		}
	}

	void SetArea(int way,int dis)
	{
		GameObject go=PoolManager.GetObject("DashArea");
		go.transform.position=new Vector3(way, 0.2f, dis);
		go.transform.rotation=Quaternion.Euler(0,180,0);
		go.SetActive(true);
	}

	void GenerateSportCar()
	{
		if((--SportCarCold)>0 || isChangeLevel)return;
		
		// ShowSportCar sets the range to 1, which makes this roll 0.
		int scale=Random.Range(0,RacingChange);
		if(scale==0 && !isRacing)
		{
			isRacing=true;
			RacingChange=RacingInitChanage;

			GameObject go=PoolManager.GetObject("SportCar");
			SportCar sport=go.GetComponent<SportCar>();
			sport.Init();

			SportCarCold=SportCarTime;

			GameObject arrow=PoolManager.GetObject("ArrowIndicates");
			arrow.GetComponent<ArrowIndicates>().Init(go.transform);
		}else
		{
			RacingChange--;
		}
	}

	void GenerateTreasureCar(int initLine)
	{
		if((--TreasureCarCold)>0)return;

		// After ShowTreasureCar the range is 1, so a car always spawns. It then goes back to 1 in
		// 15.
		if(Random.Range(0,TreasureCarChange)==0)
		{
			TreasureCarCold=TreasureCarTime;
			TreasureCarChange=15;

			int roadIndex=Random.Range(0,5);
			int zPos=initLine+Width-5;
			GameObject go=PoolManager.GetObject("TreasureCar");
			Vehicle car=go.GetComponent<Vehicle>();
			if(isRacing)
			{
				car.Init(roadIndex,zPos,0);
			}else
			{
				car.Init(roadIndex,zPos);
			}
		}
	}

	/// <summary>
	/// Two wandering paths light lanes in Roads. A DesertRoad goes on each lit lane, and a
	/// DesertArea block covers each run of unlit lanes.
	/// </summary>
	void GenerateDesert(int initLine)
	{
		if(snakes==null)
		{
			snakes=new RoadSnake[]{
				new RoadSnake(),
				new RoadSnake(),
			};
			SnakeCold=SnakeColdCount;
		}

		// The snakes move every third segment.
		if((--SnakeCold)<=0)
		{
			SnakeCold=SnakeColdCount;
			for(int i=0;i<snakes.Length;i++)
			{
				snakes[i].Swape();
			}
		}

		for(int i=0;i<Roads.Length;i++)
		{
			Roads[i]=false;
		}

		for(int i=0;i<snakes.Length;i++)
		{
			RoadSnake rs=snakes[i];

			Roads[rs.RoadIndex]=true;

			// On the segment where a snake moves, its old lane stays lit as well, so the path
			// stays joined.
			if(rs.IsSwape())
			{
				Roads[rs.RoadIdnexOld]=true;
				rs.RoadIdnexOld=rs.RoadIndex;
			}
		}
		
		int zPos=initLine+Width/2;
		for(int i=0;i<5;i++)
		{
			if(Roads[i])//如果轨道1是高亮的
			{
				GameObject go=PoolManager.GetObject("DesertRoad");
				go.transform.position=new Vector3(Ways[i], 0.1f, zPos-Width/2);
				go.SetActive(true);
			}
		}

		//是否制造不发光块
		int size=0;
		int index=0;
		// Example: Roads T,F,F,T,F. Lanes 1-2 make an area 8 wide at x -2, and lane 4 makes one 4
		// wide at x 8.
		for(int i=0;i<5;i++)
		{
			bool isShine=false;
			if(Roads[i])//如果轨道1是高亮的
			{
				isShine=true;
			}
			else
			{
				if(size==0)
				{
					index=i;
				}
				size++;
			}

			// An unlit last lane forces a flush with i set to 5, so i-1 names lane 4. This also
			// ends the loop.
			if(i==4 && !isShine)
			{
				i=5;
				isShine=true;
			}

			if(size>0 && isShine)
			{
				GameObject area=PoolManager.GetObject("DesertArea");
				area.transform.localScale=new Vector3(size*4, 1, 50);
				int way=(Ways[index]+Ways[i-1])/2;
				area.transform.position=new Vector3(way, -0.4f, zPos);
				area.SetActive(true);
				size=0;
			}
		}
	}

	void GenerateGoldDesert(int initLine)
	{
		if((--GoldCold)>0)return;
		
		int scale=Random.Range(0,100);
		int roadIndex=-1;
		GoldChangeSum+=GoldChange;
		if(GoldChangeSum>=scale)
		{
			GoldChangeSum=0;
			GoldCold=GoldTime;
			
			roadIndex=Ways[RandomRoad()];
			
			int zPos=initLine+10;
			for(int i=0;i<GoldCount;i++)
			{
				GameObject go=PoolManager.GetObject("Gold");
				go.transform.position=new Vector3(roadIndex,1,zPos+i*5);
				go.transform.rotation=Quaternion.Euler(0,0,0);
				go.SetActive(true);
			}
		}
		
		scale=Random.Range(0,10);
		if(scale==0)
		{
			roadIndex=Ways[RandomRoad()];
			GameObject go=PoolManager.GetObject("GoldBrick");
			go.transform.position=new Vector3(roadIndex,1,initLine+20);
			go.transform.rotation=Quaternion.Euler(0,0,0);
			go.SetActive(true);
		}
	}

	/// <summary>
	/// Reads Roads and snakes as left by GenerateDesert on this segment.
	/// </summary>
	void GenerateRoadBlock(int initLine)
	{
		bool isInit=false;
		for(int i=0;i<5;i++)
		{
			if(Roads[i])
			{
				//检查还没有被占..
				bool isOk=true;
				for(int j=0;j<snakes.Length;j++)
				{
					// A lit lane that no snake is on is a lane just left. It gets a block near the
					// segment's end.
					if(i==snakes[j].RoadIndex)
					{
						isOk=false;
					}
				}
				if(isOk)
				{
					isInit=true;
					GameObject go=(GameObject)GameObject.Instantiate(ResourceManager.RoadBlockObj);
					go.transform.position=new Vector3(Ways[i],1,initLine+Width-5);
					go.transform.rotation=Quaternion.identity;
				}
			}
		}

		// Blocks on pairs are placed only when no leaving-lane block was placed.
		if(isInit || (--BlockCold)>0)return;
		BlockCold=BlockColdTime;
		int index=0;
		for(int i=0;i<5;i++)
		{
			if(Roads[i])
			{
				index++;
			}else
			{
				index=0;
			}

			if(index>=2)
			{
				index=0;
				// Random.Range(-1,1) yields -1 or 0, which picks one of the two adjacent lit
				// lanes.
				int way=i+Random.Range(-1,1);
				GameObject go=(GameObject)GameObject.Instantiate(ResourceManager.RoadBlockObj);
				go.transform.position=new Vector3(Ways[way],1,initLine+30);
				go.transform.rotation=Quaternion.identity;
			}
		}
	}

	/// <summary>
	/// Returns a lane index, not an x position. At least one lane is lit because each snake lights
	/// its own lane.
	/// </summary>
	int RandomRoad()
	{
		System.Collections.Generic.List<int> litLanes=new System.Collections.Generic.List<int>();
		for(int i=0;i<5;i++)
		{
			if(Roads[i])
			{
				litLanes.Add(i);
			}
		}
		
		return litLanes[Random.Range(0,litLanes.Count)];
	}

	void GenerateIceBlock(int initLine)
	{
		initLine+=Width/2;

		// Zero to two blocks, each on a different lane, at mid-segment.
		int count=Random.Range(0,3);
		System.Collections.Generic.List<int> ways=new System.Collections.Generic.List<int>();
		for(int i=0;i<count;i++)
		{
			int way=Ways[Random.Range(0,5)];
			while(ways.Contains(way))
			{
				way=Ways[Random.Range(0,5)];
			}
			ways.Add(way);

			GameObject go=PoolManager.GetObject("RoadBlock");
			go.transform.position=new Vector3(way,1,initLine);
			go.transform.rotation=Quaternion.Euler(0,0,0);
			go.GetComponent<Rigidbody>().velocity=Vector3.zero;//把前的速度清空
			go.SetActive(true);
		}
	}

	void GenerateStone(int initLine)
	{
		if((--StoneCold)>0)return;
		
		int scale=Random.Range(0,100);
		if(scale<=StoneChange)
		{
			StoneCold=StoneColdTime;

			scale=Random.Range(0,5);

			GameObject go=PoolManager.GetObject("Stone");
			go.transform.position=new Vector3(Ways[scale],1,initLine);
			go.transform.rotation=Quaternion.Euler(new Vector3(0,Random.Range(0,360),0));
			go.GetComponent<Rigidbody>().velocity=Vector3.zero;//把前的速度清空
			go.SetActive(true);
		}
	}

	/// <summary>
	/// Lets the next GenerateSportCar call skip its delay and roll a sure hit, unless a race is
	/// already on.
	/// </summary>
	public void ShowSportCar()
	{
		if(!isRacing)
		{
			RacingChange=1;
			SportCarCold=0;//延时
		}
	}

	public void ShowTreasureCar()
	{
		if(!isRacing)
		{
			TreasureCarChange=1;
			TreasureCarCold=0;
		}
	}

	/// <summary>
	/// 获得地图进度
	/// </summary>
	/// <returns>The level percentage.</returns>
	public float GetLevelPrecent()
	{
		// The share of the current section the player has covered. For example, Level 2 at z 2600
		// gives (2600-1500)/(3700-1500) = 0.5.
		float line=Levels[Level];
		int last=Levels[Level-1];
		float dis=playerTran.position.z-last;
		line-=last;
		return dis/line;
	}

	/// <summary>
	/// 获得当前路段范围字符串
	/// </summary>
	public string GetLevelStr()
	{
		return string.Format("{0}/{1}",Levels[Level-1],Levels[Level]);
	}

	/// <summary>
	/// 切换环境回调
	/// </summary>
	void ChangeGameMode()
	{
		// Runs when a tunnel ends. Desert, Neve and Mountain also call FinishState, and Mountain
		// alone uses RockAreaMode.
		if(LevelCurrent==LevelType.Desert)
		{
			CameraControl.ChangeCameraMode(null);
			player.FinishState();
		}
		else if(LevelCurrent==LevelType.Neve)
		{
			CameraControl.ChangeCameraMode(null);
			player.FinishState();
		}else if(LevelCurrent==LevelType.Mountain)
		{
			CameraControl.ChangeCameraMode(CameraControl.RockAreaMode);
			player.FinishState();
		}
		else
		{
			CameraControl.ChangeCameraMode(null);
		}
	}

	#region 定义
	/// <summary>
	/// One lit desert path, holding a lane index from 0 to 4 and the lane it held before.
	/// </summary>
	class RoadSnake
	{
		public int RoadIndex;
		public int RoadIdnexOld;
		public RoadSnake()
		{
			RoadIdnexOld=RoadIndex=Random.Range(0,5);
		}

		public void Swape()
		{
			// The step is -1, 0 or +1. Stepping off an edge bounces back to the next-but-one lane.
			RoadIndex+=Random.Range(-1,2);
			if(RoadIndex==-1)
			{
				RoadIndex=1;
			}else if(RoadIndex==5)
			{
				RoadIndex=3;
			}
		}

		public bool IsSwape()
		{
			return RoadIndex!=RoadIdnexOld;
		}
	}

	#endregion
}
