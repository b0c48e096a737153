/*
 * When the player enters on a Mountain level, takes one falling rock from the pool and places it
 * relative to this trigger's z position. The static isFalling flag blocks further rocks until
 * RockTrigger.OnDisable clears it.
 */
using UnityEngine;

/// <summary>
/// 落石区碰撞器
/// </summary>
public class RockAreaTrigger : TriggerBase
{
    public static bool isFalling;
    public static RoadManager roadManager;

    public override void InitTrigger()
    {
        Tags = new[] { "Player" };
        roadManager = RoadManager.Self;
    }

    public override void Enter(GameObject obj)
    {
        if (!isFalling)
            if (roadManager.LevelCurrent == LevelType.Mountain)
            {
                isFalling = true;
                var rock = PoolManager.GetObject("Rock");
                rock.GetComponent<RockTrigger>().Init((int)transform.position.z);
                rock.SetActive(true);
            }
    }

    public override void Exit(GameObject obj)
    {

    }
}
