public class RankPlayer {
	public byte PID;
	public string Name;
	public byte Photo;
	public RacerData Racer;
	public int Score;
	public int Rank;

	public RankPlayer(byte pid, string name, byte photo, RacerData racer) {
		PID = pid;
		Name = name;
		Photo = photo;
		Racer = racer;
	}

	public string ToString() {
		// Racer must be set, or this throws.
		return string.Format("PID={0} Name={1} Photo={2} Score={3} RID={4} Class={5} ", PID, Name, Photo, Score, Racer.Name, Racer.Class);
	}
}

public class RankRule {
	public int Order;
	public int Score;
	public float Base;//基础下限控制
	public float Offset;//浮动区间距
	public Reward Reward;

	/// <summary>
	/// baseValue and offset are ints, so this constructor only ever gives Base and Offset
	/// whole-number values.
	/// </summary>
	public RankRule(int order, int score, int baseValue, int offset, string itemName, int count) {
		Order = order;
		Score = score;
		Base = baseValue;
		Offset = offset;
		Reward = new Reward(itemName, count);
	}
}
