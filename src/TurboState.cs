/*
 * Starts a spray boost lasting the state's duration and shows the turbo object; ending only hides
 * it.
 */
using UnityEngine;

public class TurboState : State
{
	public override void beginState()
	{
		playerControl.SprayAction(duringTime);
		player.Turbo.SetActive(true);
	}
	
	public override void endState()
	{
		player.Turbo.SetActive(false);
	}
}
