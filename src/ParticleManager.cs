/*
 * Caches the player car's effect child objects once in Start into static fields, then exposes
 * static toggles that other gameplay code calls to show or hide each effect. Every frame, Update
 * runs WindEffect, which keeps the road wind group ahead of the player and scales wind particles
 * from the car's MPH. All references are static and filled only in Start, so a toggle called
 * before an instance has started finds null fields. One-shot pickup and racer explosions are taken
 * from PoolManager instead of the car's own children.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    /// <summary>
    /// 特效容器
    /// </summary>
    static Transform PlayerTran;
    /// <summary>
    /// Read every frame for MPH in WindEffect.
    /// </summary>
    static PlayerControl control;
    /// <summary>
    /// 喷雾
    /// </summary>
    static GameObject SprayEff;
    /// <summary>
    /// 加速
    /// </summary>
    static GameObject SpeedUpEff;
    /// <summary>
    /// 速度风特效
    /// </summary>
    static GameObject SpeedWindEff;
    /// <summary>
    /// 堆积
    /// </summary>
    static GameObject PileupEff;
    /// <summary>
    /// 涡轮
    /// </summary>
    static GameObject TurboEff;
    /// <summary>
    /// 吸附
    /// </summary>
    static GameObject MagnetEff;
    /// <summary>
    /// 排斥力场
    /// </summary>
    static GameObject RepelFieldEff;
    /// <summary>
    /// 冲击波
    /// </summary>
    static GameObject ShockwaveEff;
    /// <summary>
    /// 擦碰
    /// </summary>
    static GameObject RubEffL, RubEffR;
    /// <summary>
    /// 尾烟
    /// </summary>
    static GameObject DustEffL, DustEffR;

    /// <summary>
    /// 前灯
    /// </summary>
    static ParticleSystem CarLightEff;
    /// <summary>
    /// 速度风
    /// </summary>
    static ParticleSystem Speed_Wind;

    /// <summary>
    /// 跑道风
    /// </summary>
    static Transform RoadWindEff;
    /// <summary>
    /// Emission rate and start speed of these two systems follow the car's speed.
    /// </summary>
    static ParticleSystem Left_Wind, Right_Wind;

    /// <summary>
    /// Distance along z ahead of the player where the road wind group is kept.
    /// </summary>
    const int RoadWindDis = 80;
    /// <summary>
    /// MPH at or above which both wind effects are shown; below it they are hidden.
    /// </summary>
    const int WindMin = 100;

    void Start()
    {
        // Requires an object tagged Player with every Effect child below; a missing one makes Find
        // return null and the .gameObject access throw.
        PlayerTran = GameObject.FindGameObjectWithTag("Player").transform;
        control = PlayerTran.GetComponent<PlayerControl>();

        SprayEff = PlayerTran.Find("Effect/SprayEff").gameObject;
        SpeedUpEff = PlayerTran.Find("Effect/SpeedUpEff").gameObject;

        SpeedWindEff = PlayerTran.Find("Effect/SpeedWindEff").gameObject;
        PileupEff = PlayerTran.Find("Effect/PileupEff").gameObject;
        TurboEff = PlayerTran.Find("Effect/TurboEff").gameObject;
        MagnetEff = PlayerTran.Find("Effect/MagnetEff").gameObject;
        RepelFieldEff = PlayerTran.Find("Effect/RepelFieldEff").gameObject;
        ShockwaveEff = PlayerTran.Find("Effect/ShockwaveEff").gameObject;
        RubEffL = PlayerTran.Find("Effect/RubEffL").gameObject;
        RubEffR = PlayerTran.Find("Effect/RubEffR").gameObject;
        DustEffL = PlayerTran.Find("Effect/DustEffL").gameObject;
        DustEffR = PlayerTran.Find("Effect/DustEffR").gameObject;

        Speed_Wind = SpeedWindEff.GetComponent<ParticleSystem>();

        // RoadWindEff is a separate scene object, not a child of the car, so WindEffect
        // repositions it every frame.
        RoadWindEff = GameObject.Find("RoadWindEff").transform;
        Left_Wind = RoadWindEff.Find("Left_Wind").GetComponent<ParticleSystem>();
        Right_Wind = RoadWindEff.Find("Right_Wind").GetComponent<ParticleSystem>();
    }

    void Update()
    {
        WindEffect();
    }

    public static void Spray(bool active)
    {
        SprayEff.SetActive(active);
    }

    public static void SpeedUp(bool active)
    {
        SpeedUpEff.SetActive(active);
    }

    public static void Pileup()
    {
        // Deactivating and then reactivating restarts the effect even while it is still playing,
        // so each pileup replays from the beginning.
        PileupEff.SetActive(false);
        PileupEff.SetActive(true);
    }

    public static void Turbo(bool active)
    {
        TurboEff.SetActive(active);
    }

    public static void Magnet(bool active)
    {
        MagnetEff.SetActive(active);
    }

    public static void RepelField(bool active)
    {
        RepelFieldEff.SetActive(active);
    }

    public static void Shockwave()
    {
        // Same off-then-on restart as Pileup.
        ShockwaveEff.SetActive(false);
        ShockwaveEff.SetActive(true);
    }

    public static void Rub(bool active, bool left)
    {
        // Turning on affects only the requested side and leaves the other as it is; turning off
        // clears both sides whatever left says.
        if (active)
        {
            if (left)
            {
                RubEffL.SetActive(true);
            }
            else
            {
                RubEffR.SetActive(true);
            }
        }
        else
        {
            RubEffL.SetActive(false);
            RubEffR.SetActive(false);
        }
    }

    public static void PickupGold(GameObject trigger)
    {
        GameObject effect = PoolManager.GetObject("PickupGoldEff");
        effect.GetComponent<FollowCamera>().Active(trigger.transform);
        effect.GetComponent<ParticleSystem>().Play();
    }

    public static void ExplodeRacer(GameObject trigger)
    {
        GameObject effect = PoolManager.GetObject("ExplodeEff");
        // Placed once at the trigger's current position and activated here, unlike PickupGold,
        // which hands the trigger's transform to FollowCamera.
        effect.transform.position = trigger.transform.position;
        effect.SetActive(true);
        effect.GetComponent<ParticleSystem>().Play();
    }

    public static void Dust(bool active)
    {
        DustEffL.SetActive(active);
        DustEffR.SetActive(active);
    }

    /// <summary>
    /// 风效
    /// </summary>
    public static void WindEffect()
    {
        // x and y stay at 0, so only the player's z position is tracked.
        RoadWindEff.position = new Vector3(0, 0, PlayerTran.position.z + RoadWindDis);

        int speed = control.MPH;
        // Integer division, so 137 MPH gives 13.
        int speedemis = speed / 10;

        if (speed >= WindMin)
        {
            RoadWindEff.gameObject.SetActive(true);
            SpeedWindEff.SetActive(true);

            // At 150 MPH each road wind emits 15 at start speed 150, and the speed wind emits 30
            // at start speed 15.
            Left_Wind.emissionRate = speedemis;
            Left_Wind.startSpeed = speed;
            Right_Wind.emissionRate = speedemis;
            Right_Wind.startSpeed = speed;

            Speed_Wind.emissionRate = speedemis * 2;
            Speed_Wind.startSpeed = speedemis;
        }
        else 
        {
            // Only hidden; rates and speeds keep their last values until speed reaches WindMin
            // again.
            RoadWindEff.gameObject.SetActive(false);
            SpeedWindEff.SetActive(false);
        }
    }

    public static void Explode(GameObject trigger,bool active)
    {
        // Explode and Burn toggle a named child of the given object, so that object must carry
        // ExplodeEff or BurnEff.
        GameObject effect = trigger.transform.Find("ExplodeEff").gameObject;
        effect.SetActive(active);
    }

    public static void Burn(GameObject trigger, bool active)
    {
        GameObject effect = trigger.transform.Find("BurnEff").gameObject;
        effect.SetActive(active);
    }
}
