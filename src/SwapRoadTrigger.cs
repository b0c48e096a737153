/*
 * When the player leaves this trigger, the vehicle changes lanes with a chance of swapChange
 * percent, because Random.Range(0, 100) yields 0 to 99.
 */
using UnityEngine;

/// <summary>
/// 变道触发器
/// </summary>
public class SwapRoadTrigger : TriggerBase
{
    public override void InitTrigger()
    {
        Tags = new[] { "Player" };
    }

    public override void Enter(GameObject obj)
    {

    }

    public override void Exit(GameObject obj)
    {
        var change = Random.Range(0, 100);
        if (change < vehicle.swapChange)
            vehicle.SwapRoad();
    }
}
