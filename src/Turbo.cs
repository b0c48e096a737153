/// <summary>
/// Manual item whose use adds a TurboState to the player for 3 by default, or for the first
/// dash-separated field of extra, and plays the turbo sound.
/// </summary>
public class Turbo : Item {

	float time;

	public override void InitItem() {
		BaseInit();
		this.itemType = ItemType.Manual;
		time = 3;
	}

	public override void InitItem(string extra) {
		BaseInit();
		string[] extras = extra.Split('-');
		this.time = float.Parse(extras[0]);
	}

	protected override void PickUpitem() {
		// 无处理
	}
	
	protected override void UsedItem() {
		if(count > 0) {
			TurboState state = player.gameObject.AddComponent<TurboState>();
			state.initState(time, 0);
			AudioManager.Play(ResourceManager.SI_Turbo);
			Logger.INFO("使用道具：涡轮加速");
		}
	}
}
