/*
 * On Exit, adds a combo score and raises ComboEvent when the vehicle runs, the player isn't
 * jumping and DashAction succeeds; InitTrigger sizes the box from the static ComboDistance, which
 * must be set first.
 */
using UnityEngine;

/// <summary>
/// 连击触发器
/// </summary>
public class ComboTrigger : TriggerBase
{
    public static ComboEvent ComboEvent;
    public static int ComboDistance;
    private const int ScoreCombo = 100;
    public const int DefaultDistance = 10;

    #region 对象方法

    public override void InitTrigger()
    {
        Tags = new string[] { "Player" };
        BoxCollider collider = GetComponent<BoxCollider>();
        collider.size = new Vector3(ComboDistance, 1, 1);
        // Integer division keeps the box's +x face at 5 for even widths: ComboDistance 6 gives
        // center 2, spanning −1 to 5, while 5 also gives center 2, spanning −0.5 to 4.5.
        collider.center = new Vector3((DefaultDistance - ComboDistance) / 2, 0, 0);
    }
    public override void Enter(GameObject obj)
    {

    }
    public override void Exit(GameObject obj)
    {
        if (vehicle.MainAction == Action.Run && playerControl.ViceAction != Action.Jump
            && playerControl.DashAction())
        {
            // DashAction runs only when both earlier conditions hold; at level 2 with combo 3 the
            // score is 100 × 2 × 3 = 600.
            int score = ScoreCombo * RoadManager.Level * playerControl.comboCount;
            player.score += score;
            if (ComboEvent != null)
            {
                ComboEvent(gameObject, playerControl.comboCount, score);
            }
        }
    }


    #endregion
}
