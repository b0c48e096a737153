/*
 * A boost pad: while the player is inside it, the speed-up action and its particle effect are on,
 * and both are switched off on exit.
 */
using UnityEngine;

/// <summary>
/// 加速板触发器
/// </summary>
public class SpeedUpTrigger : TriggerBase
{
    public override void InitTrigger()
    {
        Tags = new[] { "Player" };
    }

    public override void Enter(GameObject obj)
    {
        playerControl.SpeedUpAction(true);
        ParticleManager.SpeedUp(true);
    }

    public override void Exit(GameObject obj)
    {
        playerControl.SpeedUpAction(false);
        ParticleManager.SpeedUp(false);
    }
}
