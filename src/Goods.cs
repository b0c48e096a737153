/// <summary>
/// Plain data for a purchasable good, with ToString giving a one-line summary of Type, Count, Cost
/// and Price.
/// </summary>
public class Goods {
	public enum GoodType {
		Gold = 1,
		Oilcan,
		Trophy
	}

	public int ID;
	public GoodType Type;
	public int Count;
	public ushort Cost;
	public float Price;//大于0为USD，等于0为RMB

	public Goods(){
	}

	public string ToString() {
		return string.Format("Type={0} Count={1} Cost={2} Price={3}", Type, Count, Cost, Price);
	}
}
