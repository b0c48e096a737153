/*
 * When the player leaves this trigger while off the ground, adds ScoreJump times the road level to
 * the score and raises JumpEvent with this transform; at level 3 the default 500 gives 1500.
 */
using UnityEngine;

/// <summary>
/// Jump触发器
/// </summary>
public class JumpTrigger : TriggerBase
{
    public static JumpEvent JumpEvent;
    public int ScoreJump = 500;

    #region 对象方法

    public override void InitTrigger()
    {
        Tags = new string[] { "Player" };
    }
    public override void Enter(GameObject obj)
    {
    }
    public override void Exit(GameObject obj)
    {
        if (!playerControl.standGround)
        {
            int score = ScoreJump * RoadManager.Level;
            player.score += score;
            if (JumpEvent != null)
            {
                JumpEvent(transform, score);
            }
        }
    }

    #endregion
}
