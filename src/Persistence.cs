/*
 * Reads the game's configuration from XML text assets under Resources/Config and keeps the save
 * in one XML file (Data.xml) under Application.persistentDataPath. Display texts of items and
 * tasks come from Internation, so LoadItems and LoadTasks need the language loaded first;
 * LoadRacers reads only its own file.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public static class Persistence
{
	private const string DataFile = "Data.xml";

	#region 存档

	private static string DataPath()
	{
		return Path.Combine(Application.persistentDataPath, DataFile);
	}

	/// <summary>
	/// 保存存档
	/// </summary>
	public static void SaveData(Data data)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		XmlSerializer serializer = new XmlSerializer(typeof(Data));
		using (FileStream stream = new FileStream(DataPath(), FileMode.Create))
		{
			serializer.Serialize(stream, data);
		}
	}

	/// <summary>
	/// 读取存档, 没有存档时返回null
	/// </summary>
	public static Data LoadData()
	{
		string path = DataPath();
		if (!File.Exists(path))
		{
			return null;
		}
		XmlSerializer serializer = new XmlSerializer(typeof(Data));
		using (FileStream stream = new FileStream(path, FileMode.Open))
		{
			return serializer.Deserialize(stream) as Data;
		}
	}

	/// <summary>
	/// 删除存档
	/// </summary>
	public static void DeleteDataFile()
	{
		File.Delete(DataPath());
	}

	#endregion

	#region 配置

	/// <summary>
	/// 道具: one component per configured item, on an inactive object so that Item.Start does not
	/// run InitItem again over the configured extra.
	/// </summary>
	public static Item[] LoadItems()
	{
		XmlNodeList nodes = LoadConfig("Items", "Item");
		GameObject obj = new GameObject("Items");
		obj.SetActive(false);

		Item[] items = new Item[nodes.Count];
		for (int i = 0; i < items.Length; i++)
		{
			XmlElement e = (XmlElement)nodes[i];
			string name = e.GetAttribute("Name");
			Item item = obj.AddComponent(typeof(Item).Assembly.GetType(name)) as Item;
			item.ID = Int(e, "ID");
			item.itemName = name;
			item.display = Internation.GetProperty("Item_" + name);
			item.description = Internation.GetProperty("Item_" + name + "_Desc");
			item.gold = Int(e, "Gold");
			item.InitItem();
			string extra = e.GetAttribute("Extra");
			if (extra != "")
			{
				item.InitItem(extra);
			}
			items[i] = item;
		}
		return items;
	}

	/// <summary>
	/// 商城商品, 用奖杯购买
	/// </summary>
	public static Goods[] LoadGood(Goods.GoodType type)
	{
		XmlNodeList nodes = LoadConfig("Goods", type.ToString());
		Goods[] goods = new Goods[nodes.Count];
		for (int i = 0; i < goods.Length; i++)
		{
			XmlElement e = (XmlElement)nodes[i];
			Goods good = new Goods();
			good.ID = Int(e, "ID");
			good.Type = type;
			good.Count = Int(e, "Count");
			good.Cost = (ushort)Int(e, "Cost");
			good.Price = 0;
			goods[i] = good;
		}
		return goods;
	}

	/// <summary>
	/// 全部赛车, 包括进化后的车型; IDs run 1..N because the prefabs are indexed by ID-1.
	/// </summary>
	public static RacerData[] LoadRacers()
	{
		XmlNodeList nodes = LoadConfig("Racers", "Racer");
		RacerData[] racers = new RacerData[nodes.Count];
		for (int i = 0; i < racers.Length; i++)
		{
			XmlElement e = (XmlElement)nodes[i];
			RacerData racer = new RacerData(Int(e, "ID"), Int(e, "PreID"), Int(e, "NextID"), Int(e, "TaskID"),
				e.GetAttribute("Name"), e.GetAttribute("Description"), (byte)Int(e, "Class"), (byte)Int(e, "State"),
				Int(e, "Sort"), Int(e, "Gold"), Int(e, "Token"), Int(e, "GoldEvo"), Int(e, "TokenEvo"));

			// 质量不随等级变化, 每级都用赛车的Mass
			string mass = e.GetAttribute("Mass");
			XmlNodeList lvs = e.SelectNodes("Lv");
			racer.Lvs = new RacerData.LvData[lvs.Count];
			for (int j = 0; j < lvs.Count; j++)
			{
				XmlElement lv = (XmlElement)lvs[j];
				racer.Lvs[j] = new RacerData.LvData((byte)j, Int(lv, "Token"), Int(lv, "Gold"),
					lv.GetAttribute("UpSpeed"), lv.GetAttribute("TopSpeed"), lv.GetAttribute("Oil"), mass);
			}
			racers[i] = racer;
		}
		return racers;
	}

	/// <summary>
	/// 排行榜规则, 第i条对应第i名
	/// </summary>
	public static RankRule[] LoadRankRule()
	{
		XmlNodeList nodes = LoadConfig("Rank", "Rule");
		RankRule[] rules = new RankRule[nodes.Count];
		for (int i = 0; i < rules.Length; i++)
		{
			XmlElement e = (XmlElement)nodes[i];
			rules[i] = new RankRule(i, Int(e, "Score"), Int(e, "Base"), Int(e, "Offset"),
				e.GetAttribute("Reward"), Int(e, "Count"));
		}
		return rules;
	}

	/// <summary>
	/// 排行榜玩家; the racers come from RacerManager, so it must be loaded first.
	/// </summary>
	public static RankPlayer[] LoadPlayer()
	{
		XmlNodeList nodes = LoadConfig("Rank", "Player");
		RankPlayer[] players = new RankPlayer[nodes.Count];
		for (int i = 0; i < players.Length; i++)
		{
			XmlElement e = (XmlElement)nodes[i];
			players[i] = new RankPlayer((byte)Int(e, "PID"), e.GetAttribute("Name"), (byte)Int(e, "Photo"),
				RacerManager.GetRacerAll(Int(e, "Racer")));
		}
		return players;
	}

	/// <summary>
	/// 任务: name is Tasks, TasksDay, TasksWeek or TasksRacer. Arg holds the goal of the types
	/// that take one, e.g. "200-5" for MotorRacing or "0-Magnet" for ItemCollect.
	/// </summary>
	public static Task[] LoadTasks(string name)
	{
		XmlNodeList nodes = LoadConfig(name, "Task");
		Item[] items = null;

		Task[] tasks = new Task[nodes.Count];
		for (int i = 0; i < tasks.Length; i++)
		{
			XmlElement e = (XmlElement)nodes[i];
			TaskType type = (TaskType)System.Enum.Parse(typeof(TaskType), e.GetAttribute("Type"));
			string arg = e.GetAttribute("Arg");
			string[] args = arg.Split('-');

			Task task = null;
			switch (type)
			{
				case TaskType.PlayTime: task = new PlayTime(); break;
				case TaskType.ComboTime: task = new ComboTime(arg == "1"); break;
				case TaskType.Mileage: task = new Mileage(); break;
				case TaskType.ItemCollect:
					if (items == null)
					{
						items = LoadItems();
					}
					task = new ItemCollect(int.Parse(args[0]), GetItem(items, args[1]));
					break;
				case TaskType.Victory: task = new Victory(); break;
				case TaskType.UpgradeCar: task = new UpgradeCar(); break;
				case TaskType.EvolutionCar: task = new EvolutionCar(int.Parse(arg)); break;
				case TaskType.Score: task = new Score(); break;
				case TaskType.RacerCount: task = new RacerCount(int.Parse(arg)); break;
				case TaskType.DestoryCar: task = new DestoryCar(); break;
				case TaskType.ArriveCheckPoint: task = new ArriveCheckPoint(); break;
				case TaskType.MotorRacing: task = new MotorRacing(int.Parse(args[0]), int.Parse(args[1])); break;
				case TaskType.LeapCar: task = new LeapCar(); break;
				case TaskType.Barricade: task = new Barricade(int.Parse(arg)); break;
				case TaskType.RockFall: task = new RockFall(int.Parse(arg)); break;
			}

			// 目标构造函数不一定设置类型, 进度从0开始 (UpgradeCar() starts its count at 1)
			task.taskType = type;
			task.count = 0;
			task.ID = Int(e, "ID");
			task.PreID = Int(e, "PreID");
			task.name = type.ToString();
			task.total = Int(e, "Total");
			task.recordMode = (RecordMode)Int(e, "Mode");
			task.reward = new Reward(e.GetAttribute("Reward"), Int(e, "Count"));
			task.lv = e.GetAttribute("Lv");
			task.SetDescription(Internation.GetProperty(e.GetAttribute("Desc")));
			tasks[i] = task;
		}
		return tasks;
	}

	/// <summary>
	/// 七日签到奖励
	/// </summary>
	public static Reward[] LoadSignIn()
	{
		XmlNodeList nodes = LoadConfig("SignIn", "Day");
		Reward[] rewards = new Reward[nodes.Count];
		for (int i = 0; i < rewards.Length; i++)
		{
			XmlElement e = (XmlElement)nodes[i];
			rewards[i] = new Reward(e.GetAttribute("Reward"), Int(e, "Count"));
		}
		return rewards;
	}

	#endregion

	#region Function

	/// <summary>
	/// The child elements named node of the root of Resources/Config/name.
	/// </summary>
	private static XmlNodeList LoadConfig(string name, string node)
	{
		TextAsset asset = Resources.Load("Config/" + name) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);
		return doc.DocumentElement.SelectNodes(node);
	}

	/// <summary>
	/// A missing attribute reads as 0.
	/// </summary>
	private static int Int(XmlElement e, string name)
	{
		string value = e.GetAttribute(name);
		return value == "" ? 0 : int.Parse(value);
	}

	private static Item GetItem(Item[] items, string itemName)
	{
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].itemName == itemName)
			{
				return items[i];
			}
		}
		return null;
	}

	#endregion
}
