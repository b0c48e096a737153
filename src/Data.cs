/*
 * Holds the saved player state as nested sections, with a static copy of each section that the
 * running game reads and changes. LoadData fills the statics from Persistence, or from Instance's
 * defaults when nothing was loaded, so it has to run before anything touches them. SaveData copies
 * live task progress from TaskManager into the task sections, packs every static section into a
 * new Data, and hands that to Persistence. The Synchronize methods refresh saved arrays in place,
 * while the Update methods resize them to a new list length.
 */
using UnityEngine;
using System.Collections.Generic;

public class Data {
	
	public class UserInfo {
		public int Gold;//金币
		public int Trophy;//奖杯
		public int Oilcan;//油桶
		public long OilTicks;//油桶累计时间
		
		public int HighScore;
		
		public int Language;//语言
		public bool Sound;//音效开关
		public bool BGM;//背景音乐
		public bool Shadow;//阴影
		
		public bool IsFirst;
		
		public int SignInDay;//签到日期
		public long SignInTime;//签到时间
	}
	
	/// <summary>
	/// IDs, Counts and Recs are parallel arrays; index i describes the same task in all three.
	/// </summary>
	public class TaskInfo {
		public string Key;
		public int[] IDs;
		public int[] Counts;
		public bool[] Recs;
		
		public TaskInfo () {}
		
		public TaskInfo ( string key, List<Task> tasks ) {
			int len = tasks.Count;
			Key = key;
			IDs = new int[len];
			Counts = new int[len];
			Recs = new bool[len];
			for ( int i=0; i < len; i++ ) {
				Task t = tasks[i];
				IDs[i] = t.ID;
				Counts[i] = t.count;
				Recs[i] = t.isReceive;
			}
		}
		
		public TaskInfo ( string key, Task[] tasks ) {
			int len = tasks.Length;
			Key = key;
			IDs = new int[len];
			Counts = new int[len];
			Recs = new bool[len];
			for ( int i=0; i < len; i++ ) {
				Task t = tasks[i];
				IDs[i] = t.ID;
				Counts[i] = t.count;
				Recs[i] = t.isReceive;
			}
		}
		
		/// <summary>
		/// Overwrites entries by position, so the arrays must be at least as long as tasks.
		/// </summary>
		public void Synchronize ( Task[] tasks ) {
			for ( int i=0, len = tasks.Length; i < len; i++ ) {
				Task t = tasks[i];
				// An empty slot keeps its saved entry.
				if ( t == null ) continue;
				IDs[i] = t.ID;
				Counts[i] = t.count;
				Recs[i] = t.isReceive;
			}
		}
		
		/// <summary>
		/// Keeps saved progress for indexes already stored and takes new tasks only past the old
		/// length: with 3 saved and 5 given, indexes 0 to 2 stay and 3 to 4 come from tasks. A
		/// shorter list drops the trailing entries.
		/// </summary>
		public void Update ( Task[] tasks ) {
			int len = this.IDs.Length;
			int len2 = tasks.Length;
			int[] ids = new int[len2];
			int[] counts = new int[len2];
			bool[] recs = new bool[len2];
			
			for ( int i=0; i < len2; i++ ) {
				if ( i < len ) {
					ids[i] = this.IDs[i];
					counts[i] = this.Counts[i];
					recs[i] = this.Recs[i];
				}
				else {
					Task t = tasks[i];
					ids[i] = t.ID;
					counts[i] = t.count;
					recs[i] = t.isReceive;
				}
			}
			
			this.IDs = ids;
			this.Counts = counts;
			this.Recs = recs;
		}
	}
	
	public class RacerInfo {
		public int ID;
		public int[] IDs;
		public int[] States;
		public string[] Lvs;
		public int[] Condition;
		
		public RacerInfo () {}
		
		/// <summary>
		/// ID starts at 1, and Condition stays all zeros because the loop never sets it.
		/// </summary>
		public RacerInfo ( List<RacerData> racers ) {
			ID = 1;
			int len = racers.Count;
			IDs = new int[len];
			States = new int[len];
			Lvs = new string[len];
			Condition = new int[len];
			for ( int i=0; i < len; i++ ) {
				RacerData r = racers[i];
				IDs[i] = r.ID;
				States[i] = (int)(r.State);
				Lvs[i] = r.GetLvStr();
			}
		}
		
		/// <summary>
		/// Loops over the saved length, so racers needs at least that many entries.
		/// </summary>
		public void Synchronize ( RacerData[] racers ) {
			for ( int i=0, len=IDs.Length; i < len; i++ ) {
				RacerData r = racers[i];
				IDs[i] = r.ID;
				States[i] = (int)(r.State);
				Lvs[i] = r.GetLvStr();
			}
		}
		
		/// <summary>
		/// Same merge as TaskInfo.Update; appended racers get a Condition of 0.
		/// </summary>
		public void Update ( RacerData[] racers ) {
			int len = this.IDs.Length;
			int len2 = racers.Length;
			int[] ids = new int[len2];
			int[] states = new int[len2];
			string[] strLvs = new string[len2];
			int[] cons = new int[len2];
			for ( int i=0; i < len2; i++ ) {
				if ( i < len ) {
					ids[i] = this.IDs[i];
					states[i] = this.States[i];
					strLvs[i] = this.Lvs[i];
					cons[i] = this.Condition[i];
				}
				else {
					RacerData r = racers[i];
					ids[i] = r.ID;
					states[i] = (int)(r.State);
					strLvs[i] = r.GetLvStr();
				}
			}
			this.IDs = ids;
			this.States = states;
			this.Lvs = strLvs;
			this.Condition = cons;
		}
	}
	
	public class ItemInfo {
		public int[] IDs;
		public int[] Counts;
		public ItemInfo () {}
		
		/// <summary>
		/// Every item starts with a count of 0.
		/// </summary>
		public ItemInfo ( Item[] items ) {
			int len = items.Length;
			IDs = new int[len];
			Counts = new int[len];
			for ( int i=0; i < len; i++ ) {
				Item t = items[i];
				IDs[i] = t.ID;
				Counts[i] = 0;
			}
		}
		
		/// <summary>
		/// Resets each count to 0 as well as rewriting the IDs.
		/// </summary>
		public void Synchronize ( Item[] items ) {
			for ( int i=0, len=items.Length; i < len; i++ ) {
				Item t = items[i];
				IDs[i] = t.ID;
				Counts[i] = 0;
			}
		}
		
		/// <summary>
		/// Updates only the first entry whose ID matches, caps the count at 99 (150 is stored as
		/// 99) and ignores an unknown id.
		/// </summary>
		public void Synchronize ( int id, int count ) {
			for ( int i=0, len=IDs.Length; i < len; i++ ) {
				if ( IDs[i] == id ) {
					Counts[i] = count>99?99:count;
					break;
				}
			}
		}
	}
	
	public class RankInfo {
		public long UpdateTime;//更新日期
		public int HighScoreWeek;//本周最高积分
		public int RacerID;
		public int[] IDs;
		public int[] Scores;
		
		public RankInfo () {}
		
		public RankInfo ( RankPlayer[] ranks ) {
			int len = ranks.Length;
			IDs = new int[len];
			Scores = new int[len];
			for ( int i=0 ; i < len; i++ ) {
				RankPlayer t = ranks[i];
				IDs[i] = t.PID;
				Scores[i] = t.Score;
			}
		}
		
		/// <summary>
		/// The entry whose PID is 0 also sets HighScoreWeek and RacerID.
		/// </summary>
		public void Synchronize ( RankPlayer[] ranks ) {
			for ( int i=0, len=ranks.Length; i < len; i++  ) {
				RankPlayer t = ranks[i];
				IDs[i] = t.PID;
				Scores[i] = t.Score;
				if ( t.PID == 0 ) {
					HighScoreWeek = t.Score;
					RacerID = t.Racer.ID;
				}
			}
		}
	}
	
	public UserInfo _UsersInfo;
	public RacerInfo _RacersInfo;
	public TaskInfo _TasksInfo;
	public TaskInfo _TaskDayInfo;
	public TaskInfo _TaskWeekInfo;
	public TaskInfo _TaskRacerInfo;
	public ItemInfo _ItemsInfo;
	
	public RankInfo _RanksInfo;
	
	/// <summary>
	/// Live copies shared by the whole game; SaveData and LoadData move them to and from the
	/// instance fields above.
	/// </summary>
	public static UserInfo UsersInfo;
	public static RacerInfo RacersInfo;
	public static TaskInfo TasksInfo;
	public static TaskInfo TaskDayInfo;
	public static TaskInfo TaskWeekInfo;
	public static TaskInfo TaskRacerInfo;
	public static ItemInfo ItemsInfo;
	public static RankInfo RanksInfo;

	/// <summary>
	/// Builds defaults for a new save; only the user section is filled, so the other sections stay
	/// null.
	/// </summary>
	public static Data Instance () {
		Data data = new Data ();
		
		UserInfo userInfo = new UserInfo ();
		userInfo.Gold = 0;
		userInfo.Trophy = 0;
		userInfo.Oilcan = 10;
		userInfo.Sound = true;
		userInfo.BGM = true;
		userInfo.Shadow = false;
		userInfo.Language = (int)Internation.Language.English;
		userInfo.IsFirst = true;
		data._UsersInfo = userInfo;
		
		return data;
	}
	
	public static void SaveData () {
		Data data = new Data ();
		// Task progress lives in TaskManager, so it is copied into the saved sections before
		// packing.
		TasksInfo.Synchronize(TaskManager.Tasks);
		TaskDayInfo.Synchronize(TaskManager.TasksDay);
		TaskWeekInfo.Synchronize(TaskManager.TasksWeek);
		TaskRacerInfo.Synchronize(TaskManager.TasksRacer);
		
		// The sections are assigned as references, so the saved Data and the statics point to the
		// same objects.
		data._UsersInfo = UsersInfo;
		data._RacersInfo = RacersInfo;
		data._TasksInfo = TasksInfo;
		data._TaskDayInfo = TaskDayInfo;
		data._TaskWeekInfo = TaskWeekInfo;
		data._TaskRacerInfo = TaskRacerInfo;
		data._ItemsInfo = ItemsInfo;
		data._RanksInfo = RanksInfo;
		Persistence.SaveData ( data );
	}
	
	public static void LoadData () {
		Data data = Persistence.LoadData();
		// A null load means no saved state was found, so the defaults take its place.
		if ( data == null ) {
			data = Instance();
		}
		UsersInfo = data._UsersInfo;
		RacersInfo = data._RacersInfo;
		TasksInfo = data._TasksInfo;
		TaskDayInfo = data._TaskDayInfo;
		TaskWeekInfo = data._TaskWeekInfo;
		TaskRacerInfo = data._TaskRacerInfo;
		ItemsInfo = data._ItemsInfo;
		RanksInfo = data._RanksInfo;
	}
}
