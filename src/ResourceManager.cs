/*
 * Loads Unity prefabs and audio clips from Resources folders into static fields once, then hands
 * them out by string key. Awake picks one of two load groups from the inspector-set ResoucesType:
 * Base runs Init (settings, racers, UI, sounds) and Resource runs InitResource (scene pieces,
 * items, effects). Static flags make each group load only once, however many instances wake or
 * call Init directly. The Init methods bind fixed array positions to named fields, so each
 * folder's contents and the order LoadAll returns them decide which asset each field holds.
 * GetResource then tries item names, then "Name_N" scene keys, then "N+..." racer-show keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// Guards the Data and Internation loading block in Init. It is set to true before those loads
    /// run, so later calls skip the block.
    /// </summary>
    public static bool IsInitSetting;

    /// <summary>
    /// Guards the racer, UI and sound loading in Init. It is separate from IsInitSetting so each
    /// block is checked on its own.
    /// </summary>
    private static bool IsInitBase;
    /// <summary>
    /// Guards InitResource so the scene, item and effect arrays are filled only once.
    /// </summary>
    private static bool IsInitResource;
    /// <summary>
    /// Set per instance in the inspector and read only in Awake to choose which load group this
    /// instance triggers.
    /// </summary>
    public ResouceType ResoucesType;

    /// <summary>
    /// Base selects Init and Resource selects InitResource; any other value makes Awake load
    /// nothing.
    /// </summary>
    public enum ResouceType
    {
        Base,
        Resource,
    }
    //==============================================
    //  变量
    //==============================================
    /** 场景地图 */
    // 隧道 1~6
    public static GameObject[] Tunnel;  //隧道1
    public static GameObject[] Tunnel2; //隧道2
    // 海岸沙滩 1~6
    public static GameObject[] Coast;
    public static GameObject[] Beach;
    // 沙漠 1~15
    public static GameObject[] Desert;
    // 山区 1~12
    public static GameObject[] Mountain;
    // 桥梁 1~10
    public static GameObject[] Bridge;
    // 雪域 1~6
    public static GameObject[] Neve;
    // 都市 1~15
    public static GameObject[] City;
    // 峡谷 1~6
    public static GameObject[] Valley;
    // 海底 1~10
    public static GameObject[] Subsea;
    /// <summary>
    /// Vice arrays come from the Vice subfolders. GetScene and GetSceneLength reach them through
    /// keys such as "ValleyVice_2", alongside the Normal arrays of the same region.
    /// </summary>
    public static GameObject[] ValleyVice;
    public static GameObject[] CoastVice;
    public static GameObject[] BeachVice;
    //==============================================
    /** 功能物品 */
    public static GameObject GoldObj;
    /// <summary>
    /// GetObject returns these three under the keys GoldBrickSmall, GoldBrick and GoldBrickBig, in
    /// that order.
    /// </summary>
    public static GameObject GoldBrickObj1;
    public static GameObject GoldBrickObj2;
    public static GameObject GoldBrickObj3;
    public static GameObject RandomItemObj;
    public static GameObject TrophyObj;  //道具箱子或者碎片
    public static GameObject BombObj;  //炸弹

    // 道具区域
    public static GameObject DashAreaObj;
    // 补给站
    public static GameObject StationObj;
    // 石块
    public static GameObject RockObj;
    public static GameObject RockColliderObj;
    // 指示标志
    public static GameObject ArrowIndicatesObj;
    // 石堆
    public static GameObject StoneObj;
    public static GameObject StoneBrokenObj;
    // 沙漠路面
    public static GameObject DesertRoadObj;
    // 沙漠区域
    public static GameObject DesertAreaObj;
    // 路障
    public static GameObject RoadBlockObj;

    /** 赛车 */
    public static GameObject[] Racers;
    public static GameObject[] RacersShow;
    public static GameObject[] VehiclesObj;  //普通车辆
    public static GameObject TreasureCarObj;  //宝物车辆
    public static GameObject[] SportCarObj;  //跑车车辆

    /** 特效 */
    //粒子特效
    public static GameObject PickupGoldEffObj;  //金币掉落特效
    public static GameObject ExplodeEffObj;  //爆炸特效

    public static GameObject ShopItem;
    public static GameObject Good;
    public static GameObject Task;
    public static GameObject TaskDay;
    public static GameObject RankItem;

    /// <summary>
    /// GetObject switches on these strings, so callers of GetResource must pass exactly these
    /// values to get an item, vehicle or effect prefab.
    /// </summary>
    public const string Vehicle = "Vehicle";
    public const string Gold = "Gold";
    public const string Station = "Station";
    public const string RandomItem = "RandomItem";
    public const string DashArea = "DashArea";
    public const string GoldBrickSmall = "GoldBrickSmall";
    public const string GoldBrick = "GoldBrick";
    public const string GoldBrickBig = "GoldBrickBig";
    public const string SportCar = "SportCar";
    public const string PickupGoldEff = "PickupGoldEff";
    public const string Rock = "Rock";
    public const string RockCollider = "RockCollider";
    public const string DesertRoad = "DesertRoad";
    public const string DesertArea = "DesertArea";
    public const string RoadBlock = "RoadBlock";
    public const string ArrowIndicates = "ArrowIndicates";
    public const string Stone = "Stone";
    public const string StoneBroken = "StoneBroken";
    public const string TreasureCar = "TreasureCar";
    public const string Trophy = "Trophy";
    public const string Bomb = "Bomb";
    public const string ExplodeEff = "ExplodeEff";
    //==============================================
    /** 背景音效 */
    public static AudioClip SS_Motor;
    public static AudioClip SS_Skate;
    public static AudioClip SS_Desert;
    public static AudioClip SS_Stone;
    // 场景音效
    public static AudioClip SS_SiteClear;
    public static AudioClip SS_Enter;
    public static AudioClip SS_Bomb;

    //==============================================
    /** 道具音效 */
    public static AudioClip SI_Spray;
    public static AudioClip SI_Turbo;
    public static AudioClip SI_Magnet;
    public static AudioClip SI_RepelField;
    public static AudioClip SI_Eidolon;
    public static AudioClip SI_ReserveFuel;

    //==============================================
    /** 界面音效 */
    public static AudioClip SU_Btn;
    public static AudioClip SU_Swipe;
    public static AudioClip SU_Cheer;
    public static AudioClip SU_Cheer2;
    public static AudioClip SU_Score;
    public static AudioClip SU_CountDown;  //3、2、1
    public static AudioClip SU_GO;
    // 菜单音效
    public static AudioClip SU_Menu;
    public static AudioClip SU_Evolution;
    public static AudioClip SU_UD;
    public static AudioClip SU_HighScore;
    //==============================================
    /** 操作音效 */
    public static AudioClip SO_Jump; //跳跃
    public static AudioClip SO_Gold;  //获取金币
    public static AudioClip SO_Item;  //道具获得
    public static AudioClip SO_Sidewipe;  //侧滑
    public static AudioClip SO_Pileup;  //碰撞
    public static AudioClip SO_Explode;
    public static AudioClip SO_Block;  //阻挡
    public static AudioClip SO_Fall;  //坠落
    public static AudioClip SO_Win;  //胜利音效
    public static AudioClip SO_Lose;//失败音效
    /** Key - value */
    private static Dictionary<string, int> keyValues1;
    private static Dictionary<string, int> keyValues2;
    private static Dictionary<string, int> keyValues3;

    /// <summary>
    /// Only Awake turns the inspector choice into a load. Base-type instances must wake before
    /// anything reads racers, UI or sounds, and Resource-type instances before anything reads
    /// scene, item or effect prefabs.
    /// </summary>
    void Awake()
    {
        if (ResoucesType == ResouceType.Base)
        {
            Init();
        }
        else if (ResoucesType == ResouceType.Resource)
        {
            InitResource();
        }
    }

    /// <summary>
    /// 初始化资源配置
    /// </summary>
    public static void Init()
    {
        // Settings come first, so Data and Internation are loaded before any base prefab or sound
        // is bound.
        if (!IsInitSetting)
        {
            IsInitSetting = true;
            Data.LoadData();
            Internation.LoadLanguage();
            Logger.INFO("加载游戏配置");
        }
        // Checked independently of the settings flag, so a second Init call after both blocks have
        // run does nothing.
        if (!IsInitBase)
        {
            IsInitBase = true;
            InitRacer();
            InitUI();
            InitSound();
            Logger.INFO("加载基础资源");
        }
    }
    /// <summary>
    /// 初始化资源
    /// </summary>
    public static void InitResource()
    {
        // The scene, item and effect arrays stay null until this runs. GetScene and GetObject read
        // them directly, so they depend on it having run first.
        if (!IsInitResource)
        {
            IsInitResource = true;
            InitScene();
            InitItem();
            InitEffect();
            Logger.INFO("加载游戏资源");
        }
    }

    //==============================================
    // 载入场景类资源预制
    //==============================================
    static void InitScene()
    {
        // 隧道 1~6
        Tunnel = LoadResource("Prefabs/Scene/Tunnel1");
        // Tunnel pieces have their own folders and are reached through the keys "Tunnel1_N" and
        // "Tunnel2_N". GetSceneLength has no case for them.
        Tunnel2 = LoadResource("Prefabs/Scene/Tunnel2");
        // 海岸沙滩 1~6
        Coast = LoadResource("Prefabs/Scene/Coast/Normal");
        CoastVice = LoadResource("Prefabs/Scene/Coast/Vice");
        Beach = LoadResource("Prefabs/Scene/Beach/Normal");
        BeachVice = LoadResource("Prefabs/Scene/Beach/Vice");
        // 沙漠 1~15
        Desert = LoadResource("Prefabs/Scene/Desert");
        // 山区 1~12
        Mountain = LoadResource("Prefabs/Scene/Mountain");
        // 桥梁 1~10
        Bridge = LoadResource("Prefabs/Scene/Bridge");
        // 雪域 1~6
        Neve = LoadResource("Prefabs/Scene/Neve");
        // 都市 1~15
        City = LoadResource("Prefabs/Scene/City");
        // 峡谷 1~6
        Valley = LoadResource("Prefabs/Scene/Valley/Normal");
        ValleyVice = LoadResource("Prefabs/Scene/Valley/Vice");
        // 海底 1~10
        Subsea = LoadResource("Prefabs/Scene/Subsea");
    }

    //==============================================
    // 载入物品类资源预制
    //==============================================
    static void InitItem()
    {
        // Positions are bound by order, so Prefabs/Item must yield at least 7 assets, or a fixed
        // index throws IndexOutOfRangeException. Adding or renaming assets can shift which prefab
        // lands in each field.
        GameObject[] GI = LoadResource("Prefabs/Item");
        BombObj = GI[0];
        GoldObj = GI[1];
        GoldBrickObj1 = GI[2];
        GoldBrickObj2 = GI[3];
        GoldBrickObj3 = GI[4];
        RandomItemObj = GI[5];
        TrophyObj = GI[6];

        // Prefabs/Props must yield at least 11 assets for indices 0 to 10. TreasureCarObj is
        // filled here, even though it is a vehicle, so it stays null until InitResource runs.
        GameObject[] GP = LoadResource("Prefabs/Props");
        ArrowIndicatesObj = GP[0]; //路牌

        DashAreaObj = GP[1];  //加速区域
        DesertAreaObj = GP[2];  //沙漠区域
        DesertRoadObj = GP[3];  //沙漠路面
        RoadBlockObj = GP[4];  //路障
        RockObj = GP[5];  //石块1
        RockColliderObj = GP[6];  //石块2
        StationObj = GP[7];  //补给站
        StoneObj = GP[8];  //石堆1
        StoneBrokenObj = GP[9];  //石堆2
        TreasureCarObj = GP[10];  //宝箱车
    }

    //==============================================
    // 载入赛车类资源预制
    //==============================================
    static void InitRacer()
    {
        // The arrays are kept whole rather than split by index. GetRacer, GetRacerShow and
        // GetRacerModel index them with a 1-based number minus one, and the random pickers draw
        // from the whole array.
        RacersShow = LoadResource("Prefabs/RacerShow");
        Racers = LoadResource("Prefabs/Racer");
        VehiclesObj = LoadResource("Prefabs/Vehicle");
        SportCarObj = LoadResource("Prefabs/SportCar");
    }

    //==============================================
    // 载入特效类资源预制
    //==============================================
    static void InitEffect()
    {
        // 爆炸特效 and 金币掉落特效
        ExplodeEffObj = Resources.Load("Prefabs/Effect/Other/ExplodeEff") as GameObject;
        // A single asset is loaded by full path. The as cast leaves the field null if the asset is
        // missing or is not a GameObject, and GetObject then returns null for that key.
        PickupGoldEffObj = Resources.Load("Prefabs/Effect/Other/PickupGoldEff") as GameObject;
    }

    //==============================================
    // 载入UI类资源预制
    //==============================================
    static void InitUI()
    {
        // Prefabs/UI must yield at least 5 assets. The mapping follows load order, not the field
        // names.
        GameObject[] GD = LoadResource("Prefabs/UI");
        Good = GD[0];
        RankItem = GD[1];
        ShopItem = GD[2];
        Task = GD[3];
        TaskDay = GD[4];
    }

    static void InitSound()
    {
        // Minimum counts for the fixed indices: Sound/Scene needs 7 clips, Sound/Item 6, Sound/UI
        // 11 and Sound/Operation 10.
        AudioClip[] AS = LoadSound("Sound/Scene");
        SS_Enter = AS[0];
        SS_Motor = AS[1];
        SS_Desert = AS[2];
        SS_SiteClear = AS[3];
        SS_Skate = AS[4];
        SS_Bomb = AS[5];
        SS_Stone = AS[6];

        AudioClip[] AI = LoadSound("Sound/Item");
        SI_Spray = AI[0];
        SI_RepelField = AI[1];
        SI_Turbo = AI[2];
        SI_ReserveFuel = AI[3];
        SI_Magnet = AI[4];
        SI_Eidolon = AI[5];

        AudioClip[] AU = LoadSound("Sound/UI");
        SU_Menu = AU[0];
        SU_CountDown = AU[1];
        SU_GO = AU[2];
        SU_Swipe = AU[3];
        SU_UD = AU[4];
        SU_Btn = AU[5];
        SU_Cheer2 = AU[6];
        SU_Cheer = AU[7];
        SU_Score = AU[8];
        SU_Evolution = AU[9];
        SU_HighScore = AU[10];

        AudioClip[] AO = LoadSound("Sound/Operation");
        SO_Item = AO[0];
        SO_Gold = AO[1];
        SO_Lose = AO[2];
        SO_Sidewipe = AO[3];
        SO_Pileup = AO[4];
        SO_Explode = AO[5];
        SO_Win = AO[6];
        SO_Jump = AO[7];
        SO_Fall = AO[8];
        SO_Block = AO[9];
    }
    /// <summary>
    /// 载入预制方法
    /// </summary>
    /// <param name="path">资源路径</param>
    static GameObject[] LoadResource(string path)
    {
        // LoadAll returns every asset under the folder. Each is cast with as, so an asset that is
        // not a GameObject becomes a null slot instead of throwing. The array length always equals
        // the number of loaded assets, and callers index it by position.
        Object[] Os = Resources.LoadAll(path);
        GameObject[] GOs = new GameObject[Os.Length];
        for (int i = 0, L = Os.Length; i < L; i++)
        {
            GOs[i] = Os[i] as GameObject;
        }
        return GOs;
    }

    /// <summary>
    /// Works the same way as LoadResource, but for AudioClip: an asset of another type gives a null
    /// slot at its position.
    /// </summary>
    static AudioClip[] LoadSound(string path)
    {
        Object[] Os = Resources.LoadAll(path);
        AudioClip[] clips = new AudioClip[Os.Length];
        for (int i = 0, L = Os.Length; i < L; i++)
        {
            clips[i] = Os[i] as AudioClip;
        }
        return clips;
    }
    /// <summary>
    /// key - value
    /// </summary>
    public static GameObject GetResource(string key)
    {
        // Each lookup runs only while the result is still null. For example, "Gold" is resolved by
        // GetObject; "Desert_3" misses GetObject and is resolved by GetScene; "4+1" has no '_' and
        // reaches GetRacerShow. A key that matches nothing returns null.
        GameObject result = null;
        result = result ?? GetObject(key);
        result = result ?? GetScene(key);
        result = result ?? GetRacerShow(key);
        return result;
    }

    /// <summary>
    /// Matches the key against the string constants. Any other key leaves the result null, which
    /// lets GetResource fall through to the next lookup.
    /// </summary>
    static GameObject GetObject(string key)
    {
        GameObject result = null;
        switch (key)
        {
            case Gold:
                result = GoldObj;
                break;
            // A new random vehicle is drawn on every call, so two lookups of "Vehicle" can return
            // different prefabs.
            case Vehicle:
                result = RandomVehicle();
                break;
            case PickupGoldEff:
                result = PickupGoldEffObj;
                break;
            case GoldBrickSmall:
                result = GoldBrickObj1;
                break;
            case GoldBrick:
                result = GoldBrickObj2;
                break;
            case GoldBrickBig:
                result = GoldBrickObj3;
                break;

            case Station:
                result = StationObj;  //补给站
                break;
            case RandomItem:
                result = RandomItemObj;
                break;

            case ArrowIndicates:
                result = ArrowIndicatesObj;  //路牌
                break;
            case DashArea:
                result = DashAreaObj;  //加速区域
                break;
            case DesertRoad:
                result = DesertRoadObj;  //沙漠路面
                break;
            case DesertArea:
                result = DesertAreaObj;  //沙漠区域
                break;
            case RoadBlock:
                result = RoadBlockObj;  //路障物
                break;
            case Rock:
                result = RockObj;
                break;
            case RockCollider:
                result = RockColliderObj;
                break;
            case Stone:
                result = StoneObj;  //石堆1
                break;
            case StoneBroken:
                result = StoneBrokenObj;  //石堆2
                break;

            case TreasureCar:
                result = TreasureCarObj;
                break;
            // Unlike Vehicle, the sport car draw is filtered against the current racer's class
            // inside RandomSportCar.
            case SportCar:
                result = RandomSportCar();
                break;
            case Trophy:
                result = TrophyObj;
                break;
            case Bomb:
                result = BombObj;
                break;
            case ExplodeEff:
                result = ExplodeEffObj;
                break;
        }
        return result;
    }

    static GameObject GetScene(string key)
    {
        GameObject result = null;
        // Only keys that split into exactly two parts on '_' are treated as scene keys; "Gold"
        // gives one part and returns null. A non-numeric second part makes int.Parse throw
        // FormatException.
        string[] keyValue = key.Split('_');
        if (keyValue.Length == 2)
        {
            string scenery = keyValue[0];
            // The number in the key is 1-based. For example, "Desert_3" gives index 2 and returns
            // Desert[2]. "Desert_0" gives -1 and throws IndexOutOfRangeException.
            int index = int.Parse(keyValue[1]) - 1;
            switch (scenery)
            {
                case "Tunnel1":
                    result = Tunnel[index];
                    break;
                case "Tunnel2":
                    result = Tunnel2[index];
                    break;
                case "Coast":
                    result = Coast[index];
                    break;
                case "Beach":
                    result = Beach[index];
                    break;
                case "Desert":
                    result = Desert[index];
                    break;
                case "Mountain":
                    result = Mountain[index];
                    break;
                case "Bridge":
                    result = Bridge[index];
                    break;
                case "Neve":
                    result = Neve[index];
                    break;
                case "City":
                    result = City[index];
                    break;
                case "Valley":
                    result = Valley[index];
                    break;
                case "Subsea":
                    result = Subsea[index];
                    break;
            }
            // This switch runs after the first one. The Vice names match none of the first
            // switch's cases, so the two switches never both assign, and an unknown region name
            // leaves the result null.
            switch (scenery)
            {
                case "ValleyVice":
                    result = ValleyVice[index];
                    break;
                case "CoastVice":
                    result = CoastVice[index];
                    break;
                case "BeachVice":
                    result = BeachVice[index];
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Takes a bare region name without the "_N" suffix, for example "Desert" returns
    /// Desert.Length. Tunnel names and unknown names return 0, and all arrays must already be
    /// loaded by InitResource.
    /// </summary>
    public static int GetSceneLength(string key)
    {
        int result = 0;

        switch (key)
        {
            case "Coast":
                result = Coast.Length;
                break;
            case "Beach":
                result = Beach.Length;
                break;
            case "Desert":
                result = Desert.Length;
                break;
            case "Mountain":
                result = Mountain.Length;
                break;
            case "Bridge":
                result = Bridge.Length;
                break;
            case "Neve":
                result = Neve.Length;
                break;
            case "City":
                result = City.Length;
                break;
            case "Valley":
                result = Valley.Length;
                break;
            case "Subsea":
                result = Subsea.Length;
                break;
        }
        switch (key)
        {
            case "ValleyVice":
                result = ValleyVice.Length;
                break;
            case "CoastVice":
                result = CoastVice.Length;
                break;
            case "BeachVice":
                result = BeachVice.Length;
                break;
        }
        return result;
    }

    public static GameObject GetRacer(string key)
    {
        string[] keyValue = key.Split('-');
        // Only the part before the first '-' is used, as a 1-based index. For example, "2-5"
        // returns Racers[1], and a key without '-' is parsed whole. There is no null fallback
        // here, so a bad key throws instead of returning null.
        return Racers[int.Parse(keyValue[0]) - 1];
    }

    static GameObject GetRacerShow(string key)
    {
        GameObject result = null;
        // Requires exactly one '+'. For example, "4+x" returns RacersShow[3], while "4" or "4+x+y"
        // returns null.
        string[] keyValue = key.Split('+');
        if (keyValue.Length == 2)
        {
            result = RacersShow[int.Parse(keyValue[0]) - 1];
        }
        return result;
    }
    /// <summary>
    /// 获取赛车展示模型
    /// </summary>
    public static GameObject GetRacerModel(int ID)
    {
        // ID is 1-based, the same as the numeric keys: ID 1 returns RacersShow[0].
        return RacersShow[ID - 1];
    }
    //==============================================
    // 随机生成车辆
    //==============================================
    static GameObject RandomVehicle()
    {
        // The integer form of Random.Range excludes its upper bound, so every index in the array
        // can be drawn and none falls outside it.
        return VehiclesObj[Random.Range(0, VehiclesObj.Length)];
    }
    //==============================================
    // 随机生成跑车
    //==============================================
    static GameObject RandomSportCar()
    {
        // A first candidate is drawn before the loop so that its SportCar component can be tested.
        GameObject result = SportCarObj[Random.Range(0, SportCarObj.Length)];
        SportCar sportCar = result.GetComponent<SportCar>();
        // The loop redraws until a candidate has isUse set and a Class no higher than the current
        // racer's. For example, with a racer of Class 2, prefabs of Class 3 or with isUse false
        // are rejected. Each redraw is uniform over the whole array.
        while (!sportCar.isUse || sportCar.Class > RacerPoint.currentRacer.Class)
        {
            result = SportCarObj[Random.Range(0, SportCarObj.Length)];
            sportCar = result.GetComponent<SportCar>();
        }
        return result;
    }
}
