/*
 * Base component for every pickup and inventory power-up. Start calls the subclass's InitItem,
 * which normally calls BaseInit to cache the transform and the player, control and racer
 * singletons; LateUpdate then spins the object at 120°/s. A trigger from the Player-tagged
 * collider hides the object and runs PickUp, while Used spends one held item. Both run the
 * subclass effect first and then broadcast on the static ItemEvent.
 */
using UnityEngine;

public abstract class Item : MonoBehaviour{
	
	/// <summary>
	/// The values are distinct powers of two so they can be OR-ed; Propeller's PickUp | Manual
	/// equals 3 and matches none of the single values.
	/// </summary>
	public enum ItemType {
		PickUp = 1,     // 可拾取道具
		Manual = 2,     // 手动道具
		Auto   = 4      // 自动道具(游戏开始时无条件生效)
	}
	
	public static ItemEvent ItemEvent;

	protected Transform mTran;// 道具自己的Tran
	
	public PlayerControl playerControl;
	public Player player;
	public Racer racer;
	
	public int ID;
	public ItemType itemType;
	public int count; // 持有数量
	public int times; // 使用此道具的次数
	public string itemName;// Unity名称
	public string display; // 商店在道具栏显示名称
	public string description; // 用法描述
	public int gold; // 价格
	
	public abstract void InitItem();
	
	public abstract void InitItem(string extra);
	
	protected abstract void PickUpitem();
	
	protected abstract void UsedItem();

	#region Message

	private void Start() {
		InitItem();
	}

	protected void BaseInit() {
		if(this != null) {
			mTran = this.transform;
		}
		playerControl = PlayerControl.Self;
		player = Player.Self;
		racer = Racer.Self;
	}

	private const byte RotateSpeed = 120;
	private void LateUpdate() {
		if(mTran) {
			mTran.Rotate(Vector3.up * Time.deltaTime * RotateSpeed);
		}
	}
	
	private void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			// Deactivating the object first stops further trigger calls for the same pickup.
			mTran.gameObject.SetActive(false);
			PickUp();
		}
	}

	#endregion
	
	/// <summary>
	/// 拾取这个道具
	/// </summary>
	public void PickUp() {
		PickUpitem();
		
		if (ItemEvent != null) {
			ItemEvent(this, ItemType.PickUp);
		}
	}
	
	/// <summary>
	/// 使用这个道具
	/// </summary>
	public void Used() {
		// Nothing happens at zero; otherwise the count drops by one and is saved through
		// Synchronize after the effect and event.
		if(count > 0) {
			UsedItem();
			
			if (ItemEvent != null) {
				ItemEvent(this, ItemType.Manual);
			}
			count --;
			Data.ItemsInfo.Synchronize(this.ID, count);
		}
	}
	
	public new string ToString() {
		return string.Format("ID={0} ItemType={1} count={2} times={3} itemName={4} " +
			"description={5} gold={6}", ID, itemType, count, times, itemName, description, gold);
	}
}
