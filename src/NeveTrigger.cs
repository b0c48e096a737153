/*
 * On Enter, switches the player control to the Neve surface with standIce set, but only when the
 * player is grounded and not jumping; otherwise the previous surface stays.
 */
using UnityEngine;

/// <summary>
/// 雪地触发器
/// </summary>
public class NeveTrigger : TriggerBase
{
    public override void InitTrigger()
    {
        Tags = new string[] { "Player" };
    }
    public override void Enter(GameObject obj)
    {
        if (playerControl.MainAction != Action.Jump && playerControl.standGround)
        {
            playerControl.RunWay = "Neve";
            playerControl.standIce = true;
        }
    }
    public override void Exit(GameObject obj)
    {
    }
}
