/*
 * Turns on the player's magnet object, magnet particles and kept magnet sound when the state
 * begins, and turns all three off when it ends.
 */
using UnityEngine;

public class MagnetState : State
{
	public override void beginState()
	{
		player.Magnet.SetActive(true);
		ParticleManager.Magnet (true);
		AudioManager.Keep(ResourceManager.SI_Magnet);
	}
	
	public override void endState()
	{
		player.Magnet.SetActive(false);
		ParticleManager.Magnet (false);
		AudioManager.Stop(ResourceManager.SI_Magnet);
	}
}
