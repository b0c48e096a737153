/*
 * Describes one car as loaded from table data: identity and linking IDs, prices, ownership state
 * and a Lvs table of per-level stats. Three level bytes, one per stat, index Lvs to pick
 * acceleration, top speed and oil, while mass always comes from Lvs[0]. GetLvStr and SetLvStr save
 * and restore those bytes as dash-separated text. CompareTo orders cars by Sort. Lvs must be
 * filled before LoadRacer or any getter is used.
 */
using System;

/// <summary>
/// 单个赛车信息
/// </summary>
public class RacerData : IComparable<RacerData>
{
	/// <summary>
	/// 标识ID
	/// </summary>
	public int ID;
	public int PreID;
	public int NextID;
	public int TaskID;
	/// <summary>
	/// 赛车名字
	/// </summary>
	public string Name;
	/// <summary>
	/// 赛车描述
	/// </summary>
	public string Description;
	/// <summary>
	/// 赛车类别
	/// </summary>
	public RacerClass Class;

	/// <summary>
	/// 赛车状态
	/// </summary>
	public RacerState State;

	/// <summary>
	/// 初始价格
	/// </summary>
	public int Gold;
	/// <summary>
	/// 初始价格
	/// </summary>
	public int Token;
	/// <summary>
	/// 进化价格
	/// </summary>
	public int GoldEvo;
	/// <summary>
	/// 进化价格
	/// </summary>
	public int TokenEvo;
	public Task Task;
	public int Sort;
	/// <summary>
	/// 等级数据
	/// </summary>
	public LvData[] Lvs;
	/// <summary>
	/// 赛车等级升级数据
	/// </summary>
	public byte LvUPSpeed;
	public byte LvTopSpeed;
	public byte LvOil;

	/// <summary>
	/// 赛车状态枚举
	/// </summary>
	public enum RacerState
	{
		Prepare=0,
		Lock=1,
		UnLock=2,
		Own=3,
		None=4,


	}

	/// <summary>
	/// 等级数据
	/// </summary>
	public class LvData
	{
		public byte level;
		public int token;
		public int gold;
		public float UpSpeed;
		public int TopSpeed;
		public float Oil;
		public ushort Mass;
		
		/// <summary>
		/// The stat strings are parsed with the current culture; bad text throws a FormatException,
		/// and a mass outside the ushort range throws an OverflowException.
		/// </summary>
		public LvData(byte lv, int tk, int gd, string us, string ts, string oil,string mass)
		{
			this.level = lv;
			this.token = tk;
			this.gold = gd;
			this.UpSpeed = float.Parse(us);
			this.TopSpeed = int.Parse(ts);
			this.Oil = float.Parse(oil);
			this.Mass=ushort.Parse(mass);
		}
	}

	/// <summary>
	/// The class and state bytes are cast straight to their enums without any range check.
	/// </summary>
	public RacerData(int id,int pid,int nid,int tid,string name, string description, byte rclass, byte sta, int sort,
	                 int gold, int token,int goldevo, int tokenevo)
	{
		ID = id;
		PreID=pid;
		NextID=nid;
		TaskID=tid;
		Name = name;
		Description = description;
		Class = (RacerClass)rclass;
		this.State = (RacerState)sta;
		Sort = sort;
		
		this.Gold = gold;
		this.Token = token;
		GoldEvo=goldevo;
		TokenEvo=tokenevo;
	}

	/// <summary>
	/// Parses every string before chaining to the numeric constructor, so a parse failure throws
	/// before any field is set.
	/// </summary>
	public RacerData(string id,string pid,string nid,string tid, string name, string description, string rclass, string sta, string sort,
	                 int gold, int token,int goldevo, int tokenevo):this(int.Parse(id),
	                 int.Parse(pid),int.Parse(nid),int.Parse(tid),name, description, byte.Parse(rclass), byte.Parse(sta), int.Parse(sort),
	                 gold, token,  goldevo, tokenevo)
	{

	}

	public string GetLvStr()
	{
		// Levels 2, 3 and 1 give "2-3-1-0"; the fourth field is always 0 and SetLvStr does not
		// read it back.
		return string.Format("{0}-{1}-{2}-0",this.LvUPSpeed,this.LvTopSpeed,this.LvOil);
	}
	
	public void SetLvStr(string lvstr)
	{
		// Needs at least three dash-separated fields, each a number from 0 to 255; any further
		// fields are ignored.
		var ss=lvstr.Split('-');
		LvUPSpeed=byte.Parse(ss[0]);
		LvTopSpeed=byte.Parse(ss[1]);
		LvOil=byte.Parse(ss[2]);
	}

	#region 赛车变量
	/// <summary>
	/// 加载赛车变量
	/// </summary>
	public void LoadRacer(Racer racer)
	{
		// Sets only Racer's input fields; Racer.Init must run afterwards to derive speeds and fuel
		// time from them.
		racer.UpSpeed=this.Lvs[this.LvUPSpeed].UpSpeed;
		racer.TopSpeed=this.Lvs[this.LvTopSpeed].TopSpeed;
		racer.Oil=this.Lvs[this.LvOil].Oil;
		racer.Mass=this.Lvs[0].Mass;
	}

	public float GetAcceleration()
	{
		return this.Lvs[this.LvUPSpeed].UpSpeed;
	}

	public float GetMaxSpeed()
	{
		return this.Lvs[this.LvTopSpeed].TopSpeed;
	}

	public float GetOil()
	{
		return this.Lvs[this.LvOil].Oil;
	}
	
	public ushort GetMass()
	{
		return this.Lvs[0].Mass;
	}
	#endregion

	/// <summary>
	/// Without override this hides object.ToString, so it runs only when called through a RacerData
	/// reference.
	/// </summary>
	public string ToString()
	{
		return string.Format("ID={0}/{1}/{2} TaskID={3} Name={4} Des={5} Class={6} State={7} Lvs={8}",this.ID,this.PreID,this.NextID, this.TaskID ,this.Name, this.Description, this.Class, this.State,this.Lvs.Length);
	}

	/// <summary>
	/// 气价数据排序
	/// </summary>
	/// <param name="target">目标</param>
	public int CompareTo(RacerData target)
	{
		// Orders by Sort ascending, and equal Sort values compare as equal.
		return this.Sort == target.Sort ? 0 : (this.Sort > target.Sort ? 1 : -1);
	}
}
