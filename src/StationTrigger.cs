/*
 * Refuels the racer and awards 5000 points times the current level the first time the player
 * enters. For example, level 3 gives 15000 points and shows "5000 x 3". isOver, which InitTrigger
 * resets, blocks repeat awards.
 */
using UnityEngine;

/// <summary>
/// 加油站碰撞器
/// </summary>
public class StationTrigger : TriggerBase
{
    public static OverLineEvent OverLineEvent;

    public Racer    racer;
    public bool     isOver;
    private const int ScoreStation = 5000;

    public override void InitTrigger()
    {
        Tags = new[] { "Player" };
        racer = Racer.Self;
        isOver = false;
    }

    public override void Enter(GameObject obj)
    {
        if (!isOver)
        {
            isOver = true;
            racer.Refuel();
            player.score += ScoreStation * RoadManager.Level;
            if (OverLineEvent != null) OverLineEvent(gameObject, ScoreStation + " x " + RoadManager.Level);
            AudioManager.Play(ResourceManager.SU_Evolution);
        }
    }

    public override void Exit(GameObject obj)
    {

    }
}
