/*
 * Clears the game's static event delegates when a scene holding this component wakes. Static
 * fields keep their handlers across scene loads, so without this, objects from an earlier scene
 * would still receive events.
 */
using System;
using UnityEngine;

/// <summary>
/// 清空各静态委托
/// </summary>
public class DelegateManager : MonoBehaviour {
	
	private void Awake() {
		GameStat.StatsEvent = null;
		
		CameraControl.LockCameraEvent = null;
		
		PlayerControl.ShowCombo = null;
		PlayerControl.HideCombo = null;
		PlayerControl.BeginEvent = null;
		PlayerControl.EndEvent = null;
		
		Item.ItemEvent = null;
		RandomItem.PickupItemEvent = null;
		
		Car.ExplodeEvent = null;
		SportCar.EnterEvent = null;
		SportCar.LeaveEvent = null;
		
		ComboTrigger.ComboEvent = null;
		JumpTrigger.JumpEvent = null;
		
		OverTakeTrigger.OverCarEvent = null;
		RockTrigger.AvoidRockEvent = null;
		BarricadeTrigger.AvoidEvent = null;
		StationTrigger.OverLineEvent = null;
		
		RoadManager.LevelChangeEvent = null;
		
		GameUI.GamePlay = null;

        Timer.GC();
	}
}
