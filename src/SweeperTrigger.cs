/*
 * Explodes any object tagged Vehicle or SportCar that enters, and passes the player's current way
 * to the car's ExplodeAction.
 */
using UnityEngine;

/// <summary>
/// 扫地车碰撞器
/// </summary>
public class SweeperTrigger : TriggerBase
{
    public override void InitTrigger()
    {
        Tags = new[] { "Vehicle", "SportCar" };
    }

    public override void Enter(GameObject obj)
    {
        var car = obj.GetComponent<Car>();
        car.ExplodeAction(playerControl.Way);
    }

    public override void Exit(GameObject obj)
    {

    }
}
