/*
 * Gathers one run's statistics. The constructor subscribes counters to static game events and
 * reads the speed threshold and time limit from the first MotorRacing task. StatisticsGame
 * snapshots score, gold, level and mileage, then raises StatsEvent. When TryoutID is 0, it turns
 * the counters into task progress entries, resets TaskManager and notifies each entry in order.
 * DetectSpeed must be fed every frame or tick for KeepTime to build up.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameStat{
	public static StatsEvent StatsEvent;

	private Transform playerTran;

	public int Score;
	public int Gold;
	public int Level;
	public int Mileage;
	public int ComboCount;
	public int ComboSingle;
	public int WinCount;
	public int LoseCount;
	public int RuinCount;
	public List<Item> Items;
	public int JumpCount;
	public float HighSpeed;
	public int LimitTime;
	public float KeepTime;
	public int AvoidBarr;
	public int HitBarr;
	public int AvoidRock;
	public int HitRock;

	public GameStat(PlayerControl control) {
		this.playerTran = control.mTran;
		Items = new List<Item>();
		SportCar.LeaveEvent += delegate(SportCar car, bool isWin, int score) {
			if (isWin)
				WinCount++;
			else
				LoseCount++;
		};
		Car.ExplodeEvent += delegate(Transform sender, string msg) {
			RuinCount++;
		};
		JumpTrigger.JumpEvent += delegate(Transform sender, int score) {
			JumpCount++;
		};
		ComboTrigger.ComboEvent += delegate(GameObject sender, int combo, int score) {
			ComboCount++;
			if (combo > ComboSingle)
				ComboSingle = combo;
		};
		Item.ItemEvent += AddItem;
		BarricadeTrigger.AvoidEvent += delegate(GameObject sender) {
			AvoidBarr++;
		};
		RockTrigger.AvoidRockEvent += delegate(Transform sender, int score) {
			AvoidRock++;
		};
		// If no MotorRacing task exists, HighSpeed and LimitTime stay 0, so every speed counts
		// toward KeepTime.
		Task[] tasks = TaskManager.Tasks;
		foreach (Task task in tasks) {
			if (task.taskType == TaskType.MotorRacing) {
				MotorRacing mr = (MotorRacing)task;
				HighSpeed = mr.Speed;
				LimitTime = mr.During;
				break;
			}
		}
	}
	
	public void StatisticsGame(){
		Player player = Player.Self;
		Score = player.score;
		Gold = player.gold;
		Level = RoadManager.Level;
		// Mileage is the player's z position, truncated toward zero.
		Mileage = (int)playerTran.position.z;
		if (StatsEvent != null)
			StatsEvent(this);
		if (RacerPoint.TryoutID == 0) {
			// PlayTime, Mileage and Score are always reported. Each other entry is added only when
			// its counter is above zero.
			List<Task> ts = new List<Task>();
			ts.Add(new PlayTime());
			ts.Add(new Mileage(Mileage));
			ts.Add(new Score(Score));
			if (Level > 0)
				ts.Add(new ArriveCheckPoint(Level));
			if (ComboCount > 0)
				ts.Add(new ComboTime(ComboCount, false));
			if (ComboSingle > 0)
				ts.Add(new ComboTime(ComboSingle, true));
			if (RuinCount > 0)
				ts.Add(new DestoryCar(RuinCount));
			if (JumpCount > 0)
				ts.Add(new LeapCar(JumpCount));
			if (KeepTime > 0)
				ts.Add(new MotorRacing(HighSpeed, KeepTime));
			if (WinCount > 0)
				ts.Add(new Victory(WinCount));
			if (AvoidBarr > 0)
				ts.Add(new Barricade(AvoidBarr, Barricade.Method.Avoid));
			if (HitBarr > 0)
				ts.Add(new Barricade(HitBarr, Barricade.Method.Hit));
			if (AvoidRock > 0)
				ts.Add(new RockFall(AvoidRock, RockFall.Method.Avoid));
			if (HitRock > 0)
				ts.Add(new RockFall(HitRock, RockFall.Method.Hit));
			for (int i = 0; i < Items.Count; i++) {
				Item item = Items[i];
				ts.Add(new ItemCollect(item));
			}
			// Tasks are reset before the notifications, so the entries are applied to fresh task
			// state.
			TaskManager.ResetTasks();
			for (int i = 0, len = ts.Count; i < len; ++i) {
				TaskManager.Notify(ts[i]);
			}
		}
	}

	/// <summary>
	/// Time at or above HighSpeed accumulates. Dropping below it wipes the streak only if the
	/// streak has not yet reached LimitTime. With LimitTime 5, a 3 s streak resets to 0, but a 6 s
	/// streak is kept.
	/// </summary>
	public void DetectSpeed(float speed, float time){
		if (speed >= HighSpeed)
			KeepTime += time;
		else if (KeepTime < LimitTime)
			KeepTime = 0;
	}

	/// <summary>
	/// Items are grouped by runtime type. The first instance of a type is stored with times set to
	/// 1. Later instances of that type only raise the stored count and are not kept.
	/// </summary>
	public void AddItem(Item item, Item.ItemType type){
		bool found = false;
		for (int i = 0; i < Items.Count; ++i) {
			Item stored = Items[i];
			if (stored.GetType() == item.GetType()) {
				stored.times++;
				found = true;
				break;
			}
		}
		if (!found) {
			item.times = 1;
			Items.Add(item);
		}
	}

	public string ToString() {
		StringBuilder sb = new StringBuilder();
		// Counter pairs are printed as total/best for combos, win/lose, and hit/avoid for
		// barricades and rocks.
		sb.Append("连击 " + ComboCount + "/" + ComboSingle + "\n");
		sb.Append("胜负 " + WinCount + "/" + LoseCount + "\n");
		sb.Append("破坏 " + RuinCount + "\n");
		sb.Append("跳车 " + JumpCount + "\n");
		sb.Append("飙车 " + HighSpeed + " >> " + LimitTime + "/" + KeepTime.ToString("f1") + "\n");
		sb.Append("路障 " + HitBarr + "/" + AvoidBarr + "\n");
		sb.Append("落石 " + HitRock + "/" + AvoidRock + "\n");
		sb.Append("【道具】 " + Items.Count + "\n");
		for (int i = 0; i < Items.Count; i++) {
			Item item = Items[i];
			sb.Append(item.GetType().Name + " => " + item.times + " >> " + item.itemType + "\n");
		}
		return sb.ToString();
	}
}
