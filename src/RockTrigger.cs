/*
 * Moves a pooled rock through three phases. It falls, springs off a HillSide collision toward the
 * lane the player is heading for, then bounces along the road after a Road collision. Init places
 * the rock and resets the phase before each use, collisions advance the phase, and FixedUpdate
 * applies the forces for the current phase. If the player gets 30 units past the landed rock, the
 * player scores 2000 and the rock is hidden; a hit is handled by the pooled RockCollider that
 * follows it.
 */
using UnityEngine;

/// <summary>
/// 石头触发器
/// </summary>
public class RockTrigger : MonoBehaviour
{
    public static AvoidRockEvent AvoidRockEvent;

    private State   state;
    private float   x, y, z;
    private float   xOffset;
    private int     TargetX;
    private int     Way;
    public  int     TargetWay;
    private bool    isLeft;
    private Transform mTran;
    private Rigidbody rigid;
    private GameObject mObj;
    private PlayerControl control;
    private FollowCamera follow;
    private Transform playerTran;
    private Player  player;
    private int[] XSpeeds = { 6, 12, 18, 28, 36 };
    private const int ScoreRock = 2000;
    private const int Distance = 97;
    private const int Height = 40;
    private const int AxisX = 30;
    private const int AvoidDistacne = 30;
    private float FixedTime;
    private bool isInitComponent;
    private GameObject RockCollider;
    public enum State
    {
        Fall, Spring, Crash
    }
    public void Init(int line)
    {
        // The component lookups run on the first Init only; later reuses from the pool skip them.
        if (!isInitComponent)
        {
            mTran = transform;
            rigid = GetComponent<Rigidbody>();
            mObj = gameObject;
            control = PlayerControl.Self;
            playerTran = control.transform;
            player = Player.Self;
            FixedTime = Time.fixedDeltaTime;
            isInitComponent = true;
            follow = GetComponent<FollowCamera>();
        }
        var side = -1;
        // Random.Range with int bounds excludes 2, so each side is equally likely. The rock starts
        // 50 units high and 97 ahead of the given z.
        if (Random.Range(0, 2) == 1)
            side = 1;
        mTran.position = new Vector3(side * AxisX, 50, line + Distance);
        mTran.rotation = Quaternion.identity;

        TargetWay = control.WayNext;
        TargetX = RoadManager.Ways[TargetWay];

        // A rock that starts at positive x gets Way 5 and isLeft, so it is thrown toward negative
        // x. One that starts at negative x gets Way -1.
        if (mTran.position.x > 0)
        {
            Way = 5;
            isLeft = true;
        }
        else
        {
            Way = -1;
            isLeft = false;
        }
        state = State.Fall;
        this.x = 0;
        this.y = -100;
        this.z = 0;
        // X is left free so the rock can move sideways, and Z stays locked until the rock lands on
        // the road.
        Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
        Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionZ);
        follow.Active();
    }

    private void FixedUpdate()
    {
        if (state == State.Fall)
        {
            y -= 5;
            rigid.AddForce(new Vector3(0, y, 0), ForceMode.Acceleration);
        }
        else if (state == State.Spring)
        {
            x -= xOffset * FixedTime;          //弹飞时掉方向
            y -= 5;

            // Once the rock passes TargetX, X is frozen so the rock stays over the target lane and
            // only falls.
            if (isLeft)
            {
                if (mTran.position.x < TargetX)
                {
                    Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
                    rigid.AddForce(new Vector3(0, y, 0), ForceMode.Acceleration);
                }
                else
                {
                    rigid.AddForce(new Vector3(x, y, 0), ForceMode.Acceleration);
                }
            }
            else
            {
                if (mTran.position.x > TargetX)
                {
                    Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
                    rigid.AddForce(new Vector3(0, y, 0), ForceMode.Acceleration);
                }
                else
                {
                    rigid.AddForce(new Vector3(x, y, 0), ForceMode.Acceleration);
                }
            }
        }
        else if (state == State.Crash)
        {
            y--;
            // Velocity is set directly here. z stays at -30 and y drops by 1 per step from 30, so
            // the rock rises, falls, and rebounds on each Road contact.
            rigid.velocity = new Vector3(0, y, z);

            if (mTran.position.z + AvoidDistacne < playerTran.position.z)
            {
                player.score += ScoreRock; 
                if (AvoidRockEvent != null)
                    AvoidRockEvent(playerTran, ScoreRock);
                mObj.SetActive(false);
                RockCollider.SetActive(false);
                AudioManager.Play(ResourceManager.SU_UD);
            }
           
            if (RockCollider != null)
            {
                RockCollider.transform.position = mTran.position;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        var tag = collision.gameObject.tag;
        if (state == State.Fall)
        {
            if (tag == "HillSide")
            {
                state = State.Spring;
                x = GetXSpeed();
                // Dividing by 0.9 makes x reach zero after 0.9 seconds of physics steps. For
                // example, Way 5 and TargetWay 2 give index 2, so x = -18, xOffset = -20 and y =
                // 58.
                xOffset = x / 0.9f;
                y = Height + Mathf.Abs(x);
                AudioManager.Play(ResourceManager.SS_Stone);
            }
        }
        else if (state == State.Spring)
        {
            if (tag == "Road")
            {
                state = State.Crash;
                x = 0;
                y = Height - 10;
                z = -Height + 10;
                Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionZ);
                follow.DisActive();

                RockCollider = PoolManager.GetObject("RockCollider");
                RockCollider.GetComponent<RockCollider>().Rock = mObj;
                RockCollider.transform.position = mTran.position;
                RockCollider.transform.rotation = Quaternion.identity;
                RockCollider.SetActive(true);

                AudioManager.Play(ResourceManager.SS_Stone);
            }
        }
        else if (state == State.Crash)
        {
            if (tag == "Road")
            {
                y = Height - 10;
                AudioManager.Play(ResourceManager.SS_Stone);
            }
        }
    }

    private void OnDisable()
    {
        // Clearing the shared flag lets RockAreaTrigger spawn the next rock, whether this one was
        // avoided or hit.
        RockAreaTrigger.isFalling = false;
    }

    private int GetXSpeed()
    {
        // TargetWay must lie between 0 and 4. From Way 5 these give indexes 4 down to 0, and from
        // Way -1 they give 0 up to 4.
        var speedIndex = Mathf.Abs(TargetWay - Way) - 1;
        return isLeft ? -XSpeeds[speedIndex] : XSpeeds[speedIndex];
    }
}
