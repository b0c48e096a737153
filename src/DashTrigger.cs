/*
 * Lists only Player in Tags and, on Enter, makes the player control dash without counting a combo;
 * Exit does nothing.
 */
using UnityEngine;

/// <summary>
/// 障碍物冲刺
/// </summary>
public class DashTrigger : TriggerBase
{
    public override void InitTrigger()
    {
        Tags = new string[] { "Player" };
    }
    public override void Enter(GameObject obj)
    {
        playerControl.DashActionNoCombo();
    }
    public override void Exit(GameObject obj)
    {
    }
}
