/*
 * Handles the player hitting a landed rock; this pooled collider follows the rock. Contact through
 * either a trigger or a physical collision shatters the rock into pieces. It also slows the player
 * to 60 percent of its speed, for example 50 to 30, counts the hit, and hides both the rock and
 * this collider.
 */
using UnityEngine;

/// <summary>
/// 石头碰撞器
/// </summary>
public class RockCollider : TriggerBase
{
    public GameObject   Rock;

    private const float Damp = 0.6f;
    private const float ExplosionPower = 2000.0f;
    private const float DisappearTime = 3.0f;

    public override void InitTrigger()
    {
        Tags = new[] { "Player" };
    }

    public override void Enter(GameObject obj)
    {
        BrokenRock();
        CollideRock();
    }

    private void CollideRock()
    {
        playerControl.speed             *= Damp;
        playerControl.FlashAction();
        playerControl.Stat.HitRock++;
        Rock.SetActive(false);
        gameObject.SetActive(false);
        AudioManager.Play(ResourceManager.SS_Stone);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Collision contact skips the Tags check and goes straight to Enter.
            Enter(collision.gameObject);
        }
    }

    private void BrokenRock()
    {
        var BreakRock = Object.Instantiate(ResourceManager.StoneBrokenObj) as GameObject;
        BreakRock.transform.rotation = Quaternion.Euler(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)));
        BreakRock.transform.position = Rock.transform.position;
        var boom = BreakRock.GetComponentsInChildren<Collider>();
        foreach(var b in boom)
        {
            // Each child collider needs a Rigidbody. The pieces are pushed out from the rock's
            // centre within a radius of 10 and destroyed after 3 seconds.
            b.GetComponent<Rigidbody>().AddExplosionForce(ExplosionPower, BreakRock.transform.position, 10f);
        }
        PoolManager.TimingDestory(DisappearTime, BreakRock);
    }

    public override void Exit(GameObject obj)
    {

    }
}
