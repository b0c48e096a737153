/*
 * Base for timed power-ups attached as components. initState wires the singletons, stores duration
 * and coefficient, registers the state in player.states and then calls beginState, so subclasses
 * can read those fields there. Update counts during down each frame and, when it runs out, calls
 * endState, unregisters the state and removes the component. A duration of zero marks the state
 * limitless, so it never ends by itself. SiteClearing explodes all active pooled traffic.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class State : MonoBehaviour
{

	protected Player		player;
	protected PlayerControl playerControl;
	protected Racer			racer;
	//持续时间
	public float duringTime;
	//实时记录持续时间
	public float during;
	//增加的加速度倍数加速区间
	public float coefficient;

	public bool limitless;

	public abstract void beginState();
	public abstract void endState();

	void Update()
	{
		// A negative duration also never counts down.
		if (duringTime>=0 && !limitless)
		{
			during -= Time.deltaTime;

			if (during <= 0)
			{
				endState();
				player.states.Remove(this);
				// The short destroy delay leaves endState's work to finish first; disabling stops Update
				// from ending the state again meanwhile.
				Destroy(this,0.1f);
				enabled = false;
			}
		}
	}
	
	public virtual void initState(float d, float c)
	{
		playerControl=PlayerControl.Self;
		player=Player.Self;
		racer=Racer.Self;
		duringTime = during = d;
		coefficient = c;

		// Zero means limitless, and Update then never ends the state.
		if(d==0)
		{
			limitless=true;
		}

		player.states.Add(this);
		beginState();
	}

	public static void SiteClearing()
	{
		ParticleManager.Shockwave();
		// Gathers active ordinary, sport and treasure cars; each must carry a Car component.
		List<GameObject> Vehicles=PoolManager.GetActiveObjects("Vehicle");
		Vehicles.AddRange(PoolManager.GetActiveObjects("SportCar"));
		Vehicles.AddRange(PoolManager.GetActiveObjects("TreasureCar"));
		int l = Vehicles.Count;
		for (int i=0;i <l;i++)
		{
				Car veh = Vehicles [i].GetComponent<Car>();
				// Cars already exploding are skipped, so they are not flung again or scored twice.
				if (veh.MainAction != Action.Explode)
						veh.ExplodeAction(PlayerControl.Self.Way);
		}
	}
}
