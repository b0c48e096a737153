/*
 * Holds the player's score, gold and active states, published through the static Self once Init
 * runs. Init finds five effect child objects and hides them. The other methods read the states
 * list to decide whether a bumper or bomb hit applies, and to end or shorten states.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
	public static Player Self;
	public int score;
	public int gold;
	public int bumperCount;
	public List<State> states;
	[HideInInspector]
	public GameObject Sweeper;
	[HideInInspector]
	public GameObject Magnet;
	[HideInInspector]
	public GameObject Bumper;
	[HideInInspector]
	public GameObject Repel;
	[HideInInspector]
	public GameObject Turbo;

	public void Init(){
		Self = this;
		this.states = new List<State>();
		Sweeper = transform.Find("Sweeper").gameObject;
		Magnet = transform.Find("Magnet").gameObject;
		Bumper = transform.Find("Racer/Bone001/Bumper").gameObject;
		Repel = transform.Find("RepelField").gameObject;
		Turbo = transform.Find("Turbo").gameObject;
		Sweeper.SetActive(false);
		Magnet.SetActive(false);
		Bumper.SetActive(false);
		Repel.SetActive(false);
		Turbo.SetActive(false);
	}
	
	public void RemoveState(){
		// Only the first limitless state found loses its flag. Other limitless states are left as
		// they are.
		for (int i = 0; i < states.Count; i++) {
			State s = states[i];
			if(s.limitless){
				s.limitless = false;
				break;
			}
		}
	}

	public bool IsTriggerBumper(){
		bool triggerBumper = true;
		for (int i = 0; i < states.Count; i++) {
			State state = states[i];
			if(state is EidolonState || state is PropellerState){
				triggerBumper = false;
				break;
			}
		}
		return triggerBumper;
	}

	/// <summary>
	/// Eidolon, Propeller, Repel or Turbo blocks the bomb. Otherwise a BumperState absorbs it and
	/// is then ended and removed, so the method returns true only when none of these states is
	/// present.
	/// </summary>
	public bool IsTriggerBomb(){
		bool triggerBomb = true;
		BumperState bsState = null;
		for (int i = 0; i < states.Count; i++) {
			State state = states[i];
			if(state is EidolonState || state is PropellerState || state is RepelState || state is TurboState){
				triggerBomb = false;
				break;
			}else if(state is BumperState){
				bsState = state as BumperState;
			}
		}
		if(triggerBomb && bsState != null){
			bsState.endState();
			states.Remove(bsState);
			triggerBomb = false;
		}
		return triggerBomb;
	}

	public void FinishState(){
		bool has = false;
		// Bumper states are skipped. Limitless states become timed, and timed states get a
		// duration of 0.
		for (int i = 0; i < states.Count; i++) {
			State state = states[i];
			if(state is BumperState){
				continue;
			}
			if(state.limitless){
				state.limitless = false;
			}else{
				state.during = 0;
			}
			if(state is PropellerState || state is RepelState){
				has = true;//发现螺旋桨或斥力场
			}
		}
		// State.SiteClearing runs only when no Propeller or Repel state is among the non-bumper
		// states.
		if(!has){//清除桥体
			State.SiteClearing();
		}
	}
}
