/*
 * Awards 50 points the first time the player leaves this trigger without a spray action. OnEnable
 * switches its object off as soon as it is enabled.
 */
using UnityEngine;

/// <summary>
/// 弯道超车触发器
/// </summary>
[System.Obsolete("This class is obsolete")]
public class OverTakeTrigger : TriggerBase
{
    public static OverCarEvent OverCarEvent;

    public bool isOver;
    private const int Score = 50;

    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    public override void InitTrigger()
    {
        Tags = new[] { "Player" };
    }

    public override void Enter(GameObject obj)
    {

    }

    public override void Exit(GameObject obj)
    {
        // isOver limits the award to one per trigger, and it is set only here.
        if (!isOver)
            if (playerControl.MainAction != Action.Spray)
            {
                isOver = true;
                player.score += Score;
                if (OverCarEvent != null)
                    OverCarEvent(gameObject, Score.ToString());
                AudioManager.Play(ResourceManager.SU_UD);
            }
    }
}
