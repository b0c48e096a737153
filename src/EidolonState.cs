/*
 * Lets the racer pass through traffic. On begin it stops collisions between the Racer layer and
 * both the Vehicle and SportCar layers, swaps in the Eidolon material and keeps the Eidolon sound
 * going. On end it restores each of these.
 */
using UnityEngine;

public class EidolonState : State
{
	public override void beginState()
	{
		Constraint.IgnoreLayer("Racer","Vehicle");
		Constraint.IgnoreLayer("Racer","SportCar");
		racer.SetMaterial(racer.EidolonMat);
		AudioManager.Keep(ResourceManager.SI_Eidolon);
	}

	public override void endState()
	{
		Constraint.AttendLayer("Racer","Vehicle");
		Constraint.AttendLayer("Racer","SportCar");
		racer.SetMaterial(racer.NormalMat);
		AudioManager.Stop(ResourceManager.SI_Eidolon);
	}
}
