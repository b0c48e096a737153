/*
 * Shows the player's bumper and stores the coefficient as its byte count; ending hides the bumper
 * and zeroes the count.
 */
using UnityEngine;

public class BumperState : State
{
	public override void beginState()
	{
		player.bumperCount=(byte)coefficient;
		player.Bumper.SetActive(true);
	}
	
	public override void endState()
	{
		player.bumperCount=0;
		player.Bumper.SetActive(false);
	}
}
