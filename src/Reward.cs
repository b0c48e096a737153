/// <summary>
/// 任务奖励
/// </summary>
public class Reward
{
	public string ItemName;
	public int Count;

	/// <summary>
	/// Stores the item name and count as given, without any checks.
	/// </summary>
	public Reward(string name, int count)
	{
		this.ItemName = name;
		this.Count = count;
	}
}
