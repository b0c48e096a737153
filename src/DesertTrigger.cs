/*
 * On Enter, sets the player control's surface to Desert and clears standIce unconditionally, even
 * mid-jump, unlike NeveTrigger.
 */
using UnityEngine;

/// <summary>
/// 沙漠触发
/// </summary>
public class DesertTrigger : TriggerBase
{
    public override void InitTrigger()
    {
        Tags = new string[] { "Player" };
    }
    public override void Enter(GameObject obj)
    {
        playerControl.RunWay = "Desert";
        playerControl.standIce = false;
    }
    public override void Exit(GameObject obj)
    {
    }
}
