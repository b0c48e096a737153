/*
 * Starts a spray boost lasting the state's duration, shows the sweeper and spray particles, and
 * sets RoadManager.JamTime to four seconds before expiry. Ending hides both and explodes the
 * active traffic through SiteClearing.
 */
using UnityEngine;

public class PropellerState : State
{
	public override void beginState()
	{	
		playerControl.SprayAction(duringTime);
		player.Sweeper.SetActive(true);
		ParticleManager.Spray(true);
		RoadManager.JamTime=Time.time+(duringTime-4);
	}
	
	public override void endState()
	{
		player.Sweeper.SetActive(false);
		ParticleManager.Spray(false);
		State.SiteClearing();
	}
}
