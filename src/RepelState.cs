/*
 * Shows the repel object, particles and kept repel sound, and sets RoadManager.JamTime to four
 * seconds before expiry. Ending hides these, explodes the active traffic through SiteClearing and
 * stops the sound.
 */
using UnityEngine;

public class RepelState : State
{
	public override void beginState()
	{
		player.Repel.SetActive(true);
		ParticleManager.RepelField(true);
		RoadManager.JamTime=Time.time+(duringTime-4);
		AudioManager.Keep (ResourceManager.SI_RepelField);
	}

	public override void endState ()
	{
		player.Repel.SetActive(false);
		ParticleManager.RepelField(false);
		State.SiteClearing();
		AudioManager.Stop(ResourceManager.SI_RepelField);
	}
}
