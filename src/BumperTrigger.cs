/*
 * While the player's bumper state is on, flicks road blocks away through the player control and
 * calls ExplodeAction, with the player control's Way, on the Car of a Vehicle or SportCar; each
 * hit spends one bumper charge.
 */
using UnityEngine;

public class BumperTrigger : TriggerBase
{
    public override void InitTrigger()
    {
        Tags = new string[] { "Vehicle", "SportCar", "RoadBlock" };
    }
    public override void Enter(GameObject obj)
    {
        if (player.IsTriggerBumper())
        {
            string tag = obj.tag;
            if (tag == "RoadBlock")
            {
                playerControl.FlickRoadBlock(obj);
            }
            else if (tag == "Vehicle" || tag == "SportCar")
            {
                Car car = obj.GetComponent<Car>();
                car.ExplodeAction(playerControl.Way);
            }

            // Decrements before comparing, so with bumperCount 1 this hit reaches 0, disables the
            // trigger object and removes the player's state.
            if (--player.bumperCount <= 0)
            {
                gameObject.SetActive(false);
                player.RemoveState(); 
            }
        }
    }
    public override void Exit(GameObject obj)
    {

    }
}
