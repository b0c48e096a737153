/*
 * On Enter, sets the player control's surface to Road and clears standIce unconditionally; Exit
 * changes nothing.
 */
using UnityEngine;

/// <summary>
/// 公路触发
/// </summary>
public class RoadTrigger : TriggerBase
{
    public override void InitTrigger()
    {
        Tags = new string[] { "Player" };
    }
    public override void Enter(GameObject obj)
    {
        playerControl.RunWay = "Road";
        playerControl.standIce = false;
    }
    public override void Exit(GameObject obj)
    {
    }
}
