/*
 * Moves the player's racer along z and between lanes by setting rigidbody velocity. Update runs
 * the start countdown, fuel use, distance score, combo timer, cooldowns and surface checks.
 * FixedUpdate runs one routine for MainAction (forward speed states) and one for ViceAction (lane
 * change, jump, edge scrape, ice drift). Input methods such as LeftAction, JumpAction, DashAction
 * and PileupAction only switch these states and arm timers; the state routines then move the body
 * and fall back to Run or Null. Collision callbacks set standGround, standIce and RunWay and route
 * hits to vehicles and road blocks.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour
{
    private const float SwapSpeed = 20f;
    private const float SwapDeviation = 0.3f;
    private const float JumpHeight = 5f;
    private const float JumpSpeed = 12f;
    private const float JumpCold = 0.8f;
    private const float PileupCold = 2f;
    /// <summary>
    /// Seconds a combo stays alive after a dash, and the default minimum DashTime for DashAction
    /// and DashActionNoCombo.
    /// </summary>
    private const int ComboDruing = 4;
    private const float Rorate = 90f;
    private const int LeftAngle = 350;
    private const int RightAngle = 10;
    private const int RotationOffset = 5;
    /// <summary>
    /// Distance in z the racer must pass beyond RunDistance before RunTime adds distance score.
    /// </summary>
    private const int MinDis = 5;
    private const int ScoreRun = 20;
    private const int ScoreCombo = 100;
    private const float PreTime = 1f;
    private const float HitCold = 0.8f;
    /// <summary>
    /// Fraction of speed kept after driving into a road block, e.g. 40 becomes 28.
    /// </summary>
    private const float BlockDamp = 0.7f;
    private const int BlockSpeed = 50;
    private const float SkateSpeed = 8f;
    private const float HitDis = 0.5f;      // 碰撞检测距离
    /// <summary>
    /// Seconds a full stop takes in Brake, also reused as the lifetime of a flicked road block.
    /// </summary>
    private const int BrakeTime = 3;
    private const int PitchSpeed = 100;
    private const float FlashDuring = 0.2f;
    /// <summary>
    /// Red and white alternations in Flash, each color held for half of FlashDuring.
    /// </summary>
    private const byte FlashCount = 2;
    public static ComboShow ShowCombo;         //连击显示事件
    public static ComboHide HideCombo;         //连击隐藏事件
    public static BeginEvent BeginEvent;
    public static EndEvent EndEvent;
    /// <summary>
    /// Assigned in Start; the last started instance wins.
    /// </summary>
    public static PlayerControl Self;                //自身单例引用

    public Transform mTran;                        //控制转体
    private Rigidbody rigid;                       //刚体
    public Racer racer;                            //速度属性
    private Player player;
    private AnimationControl anim;                 //动画控制
    private RoadManager roadManager;               //道路管理
    public GameStat Stat;
    private AudioSource MotorSound;
    private Material MainMaterial;
    public Action MainAction;                      //主动作状态
    public Action ViceAction;                      //副动作状态

    /// <summary>
    /// Lane index from 0 (leftmost) to 4 (rightmost), used as an index into RoadManager.Ways for
    /// the lane's x position. Way only changes when a lane change or drift arrives; WayNext is the
    /// lane being moved to.
    /// </summary>
    public int Way = 2;                            //当前赛道
    public int WayNext = 2;                        //目的地赛道
    public bool standGround;                       //站立触地
    /// <summary>
    /// Countdown seconds spent in Begin before BeginRun starts.
    /// </summary>
    private float StartTime = 4f;                  //开始时间
    /// <summary>
    /// Maps speed as a fraction of the target speed to an acceleration multiplier in SpeedControl.
    /// At half the target the multiplier is 8, at 90% it is 1, at the target 0.2, and at 110% it is
    /// 2, so excess speed is shed faster.
    /// </summary>
    public AnimationCurve SpeedCurve = new AnimationCurve(
            new Keyframe(0f, 10f),
            new Keyframe(0.5f, 8f),
            new Keyframe(0.6f, 6f),
            new Keyframe(0.7f, 4f),
            new Keyframe(0.8f, 3f),
            new Keyframe(0.85f, 2f),
            new Keyframe(0.9f, 1f),
            new Keyframe(1f, 0.2f),
            new Keyframe(1.1f, 2f)
        );
    private bool isKeepLeft;                       //是否长按左键
    private bool isKeepRight;                      //是否长按右键
    public string RunWay;                          //当前跑道
    public string OriRunWay;                       //之前跑道
    public float speed;                            //实际速度
    public int MPH;                                //显示速度

    private float RealtimeAcc;                     //实时加速度
    private float DeltaTime;
    /// <summary>
    /// Cached fixedDeltaTime from Start; the FixedUpdate routines step speed and timers by it,
    /// while Update code uses DeltaTime.
    /// </summary>
    private float FixedTime;                       //定时器
    private float DashTime;                        //加速冲刺
    private float HitTime;                         //被撞击冷却时间
    private float JumpTime;                        //跳跃的冷却值
    private float comboTime;                       //连击计时
    private float PileupTime;                      //撞击冷却
    private float PreRunTime;                      //撞击恢复
    /// <summary>
    /// Signed x distance between the racer and the lane center, left over when a lane change
    /// arrives within SwapDeviation; RecoverAngle slides it back to zero.
    /// </summary>
    private float Offset;                          //修正偏离度
    /// <summary>
    /// Speed cap while scraping; captured when the scrape starts and lowered whenever the racer
    /// slows further.
    /// </summary>
    private float WipeSpeed;                       //摩擦碰撞记录值
    /// <summary>
    /// Direction of the last lane change: -1 left, 1 right, 0 none yet. On ice, SkateAction and
    /// Skate keep drifting in this direction.
    /// </summary>
    private sbyte SkateDir;                        //冰面漂移

    public bool standIce;
    /// <summary>
    /// Constant deceleration per second in Brake, chosen so the current speed reaches zero in
    /// BrakeTime seconds.
    /// </summary>
    private float BrakeAcce;
    /// <summary>
    /// Seconds to wait at standstill before Brake ends the game.
    /// </summary>
    private float BrakeWait;
    /// <summary>
    /// 连击次数
    /// </summary>
    public int comboCount = 0;
    /// <summary>
    /// Integer z already credited with distance score.
    /// </summary>
    private int RunDistance;
    #region Component
    private void Start()
    {
        Self = this;
        mTran = transform;
        rigid = GetComponent<Rigidbody>();
        player = GetComponent<Player>();
        player.Init();
        racer = GetComponent<Racer>();
        racer.Init();
        anim = GetComponent<AnimationControl>();
        anim.Init();
        roadManager = GameObject.Find("Manager").GetComponent<RoadManager>();
        Stat = new GameStat(this);
        MotorSound = AudioManager.Keep(ResourceManager.SS_Motor);
        MotorSound.pitch = 0f;
        racer.SetMaterial(racer.NormalMat);
        MainMaterial = racer.NormalMat;
        MainAction = Action.Begin;
        speed = racer.startSpeed;
        CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Near);
        FixedTime = Time.fixedDeltaTime;
        // Y starts unfrozen with Ground collisions on, so the racer drops onto the road; the first
        // landing in FallGround freezes Y again.
        Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionY);
        Constraint.AttendLayer("Racer", "Ground");
        Constraint.AttendLayer("Racer", "Vehicle");
        Constraint.AttendLayer("Racer", "SportCar");
    }
    void Update()
    {
        DeltaTime = Time.deltaTime;
        MPH = MathD.GetMPH(speed);
        // During the countdown only Begin runs; fuel, score, combo and cooldowns start counting
        // after it.
        if (MainAction == Action.Begin)
        {
            Begin();
        }
        else
        {
            RunTime();
            CountCombo();
            ActionCold();
            CheckRunWay();
            SkateAction();
            Stat.DetectSpeed(speed, DeltaTime);
        }
    }
    private void FixedUpdate()
    {
        #region 状态动作
        switch (MainAction)
        {
            case Action.Run:
                Run();
                break;
            case Action.BeginRun:
                BeginRun();
                break;
            case Action.PreRun:
                PreRun();
                break;
            case Action.Pileup:
                Pileup();
                break;
            case Action.SpeedUp:
                SpeedUp();
                break;
            case Action.Dash:
                Dash();
                break;
            case Action.Spray:
                Spray();
                break;
            case Action.Brake:
                Brake();
                break;
        }
        #endregion
        #region 行为动作
        switch (ViceAction)
        {
            case Action.Jump:
                Jump();
                break;
            case Action.Left:
                Left();
                break;
            case Action.Right:
                Right();
                break;
            case Action.Sidewipe:
                Sidewipe();
                break;
            case Action.Skate:
                Skate();
                break;
        }
        #endregion
    }
    private void RunTime()
    {
        racer.CostOil(DeltaTime);
        // Out of fuel: start braking; the Brake check keeps this from restarting the brake every
        // frame.
        if (racer.runTime <= 0 && MainAction != Action.Brake)
        {
            BrakeAction();
        }
        // Example: RunDistance 100 and z 106.7 exceed 105, so score gains (int)6.7 × 20 = 120 and
        // RunDistance becomes 106.
        if (mTran.position.z > RunDistance + MinDis)
        {
            player.score += (int)(mTran.position.z - RunDistance) * ScoreRun;
            RunDistance = (int)mTran.position.z;
        }
    }
    /// <summary>
    /// 计算连击
    /// </summary>
    private void CountCombo()
    {
        // A positive comboTime counts down and raises ShowCombo each frame. Once it falls below
        // zero, count and timer reset and HideCombo is raised a single time, because comboTime is
        // then zero. PileupAction sets it to -1 to end a combo on the next frame.
        if (comboTime > 0)
        {
            comboTime -= DeltaTime;
            if (ShowCombo != null) ShowCombo();
        }
        else if (comboTime < 0)
        {
            comboTime = 0;
            comboCount = 0;
            if (HideCombo != null) HideCombo();
        }
    }
    /// <summary>
    /// 检测当前跑道变化
    /// </summary>
    private void CheckRunWay()
    {
        // Surface effects apply only when RunWay differs from the last value seen here.
        if (RunWay != OriRunWay)
        {
            OriRunWay = RunWay;
            if (RunWay == "Road" && ViceAction != Action.Jump)
            {
                racer.SetCondition(RunWay);
                ParticleManager.Dust(false);
                MotorSound.clip = ResourceManager.SS_Motor;
                MotorSound.Play();
                AudioManager.Stop(ResourceManager.SS_Skate);
            }
            else if (RunWay == "Desert")
            {
                racer.SetCondition(RunWay);
                speed = racer.Decelerate(speed);
                ParticleManager.Dust(true);
                MotorSound.clip = ResourceManager.SS_Desert;
                MotorSound.Play();
                AudioManager.Stop(ResourceManager.SS_Skate);
            }
            else if (RunWay == "Neve")
            {
                AudioManager.Keep(ResourceManager.SS_Skate);
            }
        }
        // Engine pitch follows speed, e.g. speed 50 gives pitch 0.5; it is set every frame, not
        // only on a surface change.
        MotorSound.pitch = speed / PitchSpeed;
    }
    /// <summary>
    /// 动作冷却
    /// </summary>
    private void ActionCold()
    {
        // Cooldowns tick in frame time and may end slightly below zero; callers test them with <=
        // 0.
        if (JumpTime > 0)
        {
            JumpTime -= DeltaTime;
        }
        if (PileupTime > 0)
        {
            PileupTime -= DeltaTime;
        }
    }
    /// <summary>
    /// 左右扭转恢复
    /// </summary>
    private IEnumerator RecoverAngle()
    {
        // Loops once per frame until the yaw is within 1 degree of 0, turning back at 60 degrees
        // per second. Offset slides toward zero by 2 units per second (20 × 0.1), and only while
        // this loop runs.
        float rorate = 60;
        float euler = mTran.rotation.eulerAngles.y;
        while (euler > 1 && euler < 359)
        {
            if (!MathD.isEqual(Offset, 0))
            {
                float localOffset = SwapSpeed * DeltaTime * 0.1f;
                if (Offset > 0)
                {
                    mTran.Translate(-localOffset, 0, 0);
                    Offset -= localOffset;
                }
                else
                {
                    mTran.Translate(localOffset, 0, 0);
                    Offset += localOffset;
                }
            }
            // Yaw below 20 is a tilt to the right, above 340 a tilt to the left.
            if (euler < 20)
            {
                mTran.Rotate(0, -rorate * DeltaTime, 0, Space.World);
            }
            else if (euler > 340)
            {
                mTran.Rotate(0, rorate * DeltaTime, 0, Space.World);
            }
            yield return new WaitForEndOfFrame();
            euler = mTran.rotation.eulerAngles.y;
        }
    }
    /// <summary>
    /// 加速度控制速度
    /// </summary>
    /// <param name="highSpeed">最大速度</param>
    /// <param name="accleration">加速度</param>
    private void SpeedControl(float highSpeed, float accleration, float deceleration)
    {
        // Changes speed only while on the ground, so speed holds in the air. With a 0.02 s step,
        // target 100, speed 50 and acceleration 10 give Evaluate(0.5) = 8, so speed rises by 10 ×
        // 8 × 0.02 = 1.6. At speed 110 it falls by deceleration × 2 × 0.02. A step can overshoot
        // the target; the next call then moves back the other way.
        if (standGround && !MathD.isEqual(speed, highSpeed))
        {
            float ratio = SpeedCurve.Evaluate(speed / highSpeed);
            if (speed < highSpeed)
            {
                RealtimeAcc = accleration * ratio;
            }
            else
            {
                RealtimeAcc = -deceleration * ratio;
            }
            speed += RealtimeAcc * FixedTime;
        }
    }
    /// <summary>
    /// 时间获得速度
    /// </summary>
    /// <param name="highSpeed">最大速度</param>
    /// <param name="accleration">加速度</param>
    private void SpeedControlByTime(float highSpeed, float accleration, float deceleration)
    {
        // Unlike SpeedControl, applies fixed rates without the curve, and also in the air.
        if (!MathD.isEqual(speed, highSpeed))
        {
            if (speed < highSpeed)
            {
                speed += accleration * FixedTime;
            }
            else
            {
                speed -= deceleration * FixedTime;
            }
        }
    }
    /// <summary>
    /// 落回地面
    /// </summary>
    private void FallGround()
    {
        // Runs only on the first ground contact after being airborne. Freezing Y and ignoring
        // Ground collisions keep the racer at its height without further ground contacts;
        // JumpAction turns both back on. JumpTime adds a 0.8 s pause before the next jump.
        if (!standGround)
        {
            standGround = true;
            JumpTime = JumpCold;  //落地缓冲
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionY);
            Constraint.IgnoreLayer("Racer", "Ground");
            // Skips the landing sound for the initial drop during the countdown.
            if (MainAction != Action.Begin)
            {
                AudioManager.Play(ResourceManager.SO_Fall);
            }
        }
    }
    public void FlashAction()
    {
        StartCoroutine(Flash());
    }
    IEnumerator Flash()
    {
        // MainMaterial is the same object as racer.NormalMat, so the flash recolors that material
        // and OnDestroy resets it.
        if (MainMaterial)
        {
            byte count = FlashCount;
            while (count-- > 0)
            {
                MainMaterial.color = ColorTool.Red;
                yield return new WaitForSeconds(FlashDuring / 2);
                MainMaterial.color = ColorTool.White;
                yield return new WaitForSeconds(FlashDuring / 2);
            }
        }
    }
    #endregion

    #region 地面收发
    private void OnDestroy()
    {
        // Restores white in case a Flash was cut off while red.
        racer.NormalMat.color = ColorTool.White;
    }
    private void OnCollisionEnter(Collision collision)
    {
        string tag = collision.gameObject.tag;
        // Road and Neve set RunWay, which CheckRunWay turns into surface effects; Desert contact
        // only lands the racer.
        if (tag == "Road")
        {
            standIce = false;
            FallGround();
            if (RunWay != tag)
            {
                RunWay = tag;
            }
        }
        else if (tag == "Desert")
        {
            FallGround();
        }
        else if (tag == "Neve")
        {
            standIce = true;
            FallGround();
            if (RunWay != tag)
            {
                RunWay = tag;
            }
        }
        else if (tag == "Vehicle")
        {
            Vehicle vehicle = collision.gameObject.GetComponent<Vehicle>();
            HitVehicle(vehicle);
        }
        else if (tag == "SportCar")
        {
            SportCar car = collision.gameObject.GetComponent<SportCar>();
            HitSportCar(car);
        }
        else if (tag == "RoadBlock")
        {
            HitRoadBlock(collision.gameObject);
        }
    }
    private void OnCollisionExit(Collision collision)
    {
        string tag = collision.gameObject.tag;
        if (tag == "Vehicle" || tag == "SportCar")
        {
            // Stops the rub particles started by a side contact.
            ParticleManager.Rub(false, true);
        }
    }
    private void HitVehicle(Vehicle car)
    {
        // Sorts a contact by geometry. If the racer's front is within HitDis of the car's rear
        // (car z minus Length), it is a rear-end crash. If the racer is above the car's Height, it
        // landed on the car, which is destroyed. If the racer is less than 2 units ahead of the
        // car's z, it is a side contact. E.g. car z 50 and Length 4 put the rear at 46, so a racer
        // at z 45.7 crashes.
        if (!car.coll.enabled) return;
        if (MathD.isEqual(mTran.position.z, car.mTran.position.z - car.Length, HitDis))
        {
            PileupAction();
            car.HitAction();
            FlashAction();
            AudioManager.Play(ResourceManager.SO_Pileup);
        }
        else if (mTran.position.y > car.Height)
        {
            car.ExplodeAction(Way);
        }
        else if (car.mTran.position.z + HitDis * 4 > mTran.position.z)
        {
            // In a side contact where the car's target lane is the racer's lane, both crash.
            // Otherwise they scrape, with particles on the side the car is on, and the car's
            // SwapRoadCollide runs.
            if (Way == car.WayNext)
            {
                car.ExplodeAction(Way);
                PileupAction();
                FlashAction();
            }
            else
            {
                ParticleManager.Rub(true, car.Way < Way);
                car.SwapRoadCollide();
            }
        }
        else
        {
            Logger.INFO("Unknow HitVehicle");
        }
    }
    private void HitSportCar(SportCar car)
    {
        // Same tests as HitVehicle, but a rear-end or same-lane crash leaves the sport car
        // untouched.
        if (!car.coll.enabled) return;
        if (MathD.isEqual(mTran.position.z, car.mTran.position.z - car.Length, HitDis))
        {
            PileupAction();
            FlashAction();
            AudioManager.Play(ResourceManager.SO_Pileup);
        }
        else if (mTran.position.y > car.Height)
        {
            car.ExplodeAction(Way);
        }
        else if (car.mTran.position.z + HitDis * 4 > mTran.position.z)
        {
            if (Way == car.WayNext)
            {
                PileupAction();
                FlashAction();
            }
            else
            {
                ParticleManager.Rub(true, car.Way < Way);
                car.SwapRoadCollide();
            }
        }
        else
        {
            Logger.INFO("Unknow HitSportCar");
        }
    }
    private void HitRoadBlock(GameObject block)
    {
        speed *= BlockDamp;
        FlashAction();
        FlickRoadBlock(block);
    }
    public void FlickRoadBlock(GameObject block)
    {
        // The collider is disabled first so the block cannot be hit again while it flies. The
        // upward force scales with the racer's mass and the forward force with speed; speed 30
        // pushes with 1500 along z. The block goes to PoolManager after BrakeTime seconds.
        block.GetComponent<Collider>().enabled = false;
        Rigidbody blockRigid = block.GetComponent<Rigidbody>();
        blockRigid.AddForce(new Vector3(0, racer.Mass, speed * BlockSpeed));
        PoolManager.TimingDestory(BrakeTime, block);
        AudioManager.Play(ResourceManager.SO_Block);
        Stat.HitBarr++;
        block.transform.Find("Trigger").gameObject.SetActive(false);
    }
    #endregion

    #region public方法
    /// <summary>
    /// 左移
    /// </summary>
    /// <param name="isKeep"></param>
    public void LeftAction(bool isKeep)
    {
        // Input entry: records whether the key is held, then re-evaluates. Left calls this again
        // on arrival, so a held key chains lane changes.
        isKeepLeft = isKeep;
        LeftAction();
    }
    public void LeftAction()
    {
        // Held at lane 0 with no change pending: scrape along the left edge instead of moving.
        if (isKeepLeft && Way == 0 && WayNext == 0)
        {
            SidewipeAction(-1);
        }
        else
        {
            // Any other case ends a scrape first. A lane change needs ground contact, the key held
            // and a lane to the left; unfreezing X lets Left drive the body with x velocity. On
            // release off ice the racer straightens; on ice SkateAction takes over.
            SidewipeAction(0);
            if (standGround && isKeepLeft && Way > 0)
            {
                ViceAction = Action.Left;   // 设置变左轨道
                WayNext = Way - 1;
                SkateDir = -1;
                Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
            }
            else if (!standIce)
            {
                StartCoroutine(RecoverAngle());
            }
        }
    }
    /// <summary>
    /// 右移
    /// </summary>
    /// <param name="isKeep"></param>
    public void RightAction(bool isKeep)
    {
        isKeepRight = isKeep;
        RightAction();
    }
    public void RightAction()
    {
        // Mirror of LeftAction for the right edge at lane 4.
        if (isKeepRight && Way == 4 && WayNext == 4)
        {
            SidewipeAction(1);
        }
        else
        {
            SidewipeAction(0);
            if (standGround && isKeepRight && Way < 4)
            {
                ViceAction = Action.Right;   // 设置变右轨道
                WayNext = Way + 1;
                SkateDir = 1;
                Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
            }
            else if (!standIce)
            {
                StartCoroutine(RecoverAngle());
            }
        }
    }
    /// <summary>
    /// 摩擦脱轨
    /// </summary>
    /// <param name="side">左侧 -1， 右侧 1</param>
    private void SidewipeAction(int side)
    {
        // A side of -1 or 1 starts a scrape on the left or right edge: WipeSpeed caps speed from
        // then on and X stays frozen. A side of 0 stops the effects, and only when a scrape was
        // active does it clear ViceAction and straighten. In other states, a call with 0 only
        // stops particles and sound.
        if (side != 0)
        {
            if (side == -1)
            {
                ParticleManager.Rub(true, true);
            }
            else if (side == 1)
            {
                ParticleManager.Rub(true, false);
            }
            ViceAction = Action.Sidewipe;
            WipeSpeed = speed;
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
            AudioManager.Keep(ResourceManager.SO_Sidewipe);
        }
        else
        {
            ParticleManager.Rub(false, false);
            AudioManager.Stop(ResourceManager.SO_Sidewipe);
            if (ViceAction == Action.Sidewipe)
            {
                ViceAction = Action.Null;
                StartCoroutine(RecoverAngle());
            }
        }
    }
    /// <summary>
    /// 跳跃
    /// </summary>
    public void JumpAction()
    {
        // Needs ground contact, the landing cooldown to have run out, and no lane change or jump
        // in progress; a drift or scrape is cut off.
        if (standGround && JumpTime <= 0)
        {
            if (ViceAction == Action.Null || ViceAction == Action.Skate || ViceAction == Action.Sidewipe)
            {
                ViceAction = Action.Jump;
                standGround = false;
                standIce = false;
                // Y is freed so Jump can push the body up; X is frozen so lateral movement stops.
                Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionY);
                Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
                Constraint.AttendLayer("Racer", "Ground");
                // JumpPre runs synchronously up to its first yield, so Ground collisions are
                // ignored for 0.1 s right after the AttendLayer call above. This keeps the takeoff
                // from registering as a landing.
                StartCoroutine(JumpPre(0.1f));
                anim.Jump();
                AudioManager.Play(ResourceManager.SO_Jump);
                // ViceAction is already Jump here, so this only stops scrape particles and sound
                // without resetting the state.
                SidewipeAction(0);
                StartCoroutine(RecoverAngle());
            }
        }
    }
    /// <summary>
    /// 撞击控制
    /// </summary>
    public void PileupAction()
    {
        MainAction = Action.Pileup;
        // Keeps HitDamp ± 0.05 of speed: HitDamp 0.5 turns 40 into 18 to 22. The clamp covers
        // factors below zero.
        speed = speed * (racer.HitDamp + Random.Range(-0.05f, 0.05f));
        if (speed < 0) speed = 0;
        // Pileup counts HitTime down, then PreRun and a 2 s dash lockout follow.
        HitTime = HitCold;
        comboTime = -1;
        CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Near, 2);
        anim.Pileup();
        SidewipeAction(0);
        ParticleManager.Pileup();
        ParticleManager.Turbo(false);
    }
    /// <summary>
    /// 加速控制
    /// </summary>
    /// <param name="isExec">长按开关</param>
    public void SpeedUpAction(bool isExec)
    {
        // Only toggles between Run and SpeedUp; held input in any other state is ignored.
        if (isExec && MainAction == Action.Run)
        {
            MainAction = Action.SpeedUp;
        }
        else if (!isExec && MainAction == Action.SpeedUp)
        {
            MainAction = Action.Run;
        }
    }
    /// <summary>
    /// 冲刺
    /// </summary>
    public bool DashAction()
    {
        bool isDash = false;
        // Dashing is allowed from Run, SpeedUp or an ongoing Dash, and blocked while the
        // post-crash PileupTime runs. DashTime is raised to at least 4 s, and a longer remaining
        // time is kept.
        if (MainAction == Action.Run || MainAction == Action.SpeedUp || MainAction == Action.Dash)
        {
            if (PileupTime <= 0)
            {
                MainAction = Action.Dash;
                if (DashTime < ComboDruing)
                {
                    DashTime = ComboDruing;
                }
                CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Far);
                ParticleManager.Turbo(true);
                AudioManager.Play(ResourceManager.SI_Turbo);
                // Each dash restarts the 4 s combo window and scores count × 100, e.g. a third
                // chained dash adds 300. The return value tells the caller whether the dash
                // happened.
                comboTime = ComboDruing;
                comboCount++;
                player.score += comboCount * ScoreCombo;
                isDash = true;
            }
        }
        return isDash;
    }
    /// <summary>
    /// 冲刺无连击
    /// </summary>
    /// <param name="time"></param>
    public void DashActionNoCombo(float time)
    {
        // Works from any state but Spray and adds no combo or score; DashTime is only ever raised.
        if (MainAction != Action.Spray)
        {
            MainAction = Action.Dash;
            if (time > DashTime)
            {
                DashTime = time;
            }
            CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Far);
            ParticleManager.Turbo(true);
            AudioManager.Play(ResourceManager.SI_Turbo);
        }
    }
    public void DashActionNoCombo()
    {
        DashActionNoCombo(ComboDruing);
    }
    /// <summary>
    /// 喷射启动
    /// </summary>
    /// <param name="time"></param>
    public void SprayAction(float time)
    {
        // Any state but Pileup switches to Spray; DashTime is only raised, so a longer dash keeps
        // its time.
        if (MainAction != Action.Pileup)
        {
            MainAction = Action.Spray;
            if (time > DashTime)
            {
                DashTime = time;
            }
            CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Far);
            ParticleManager.Turbo(true);
            AudioManager.Play(ResourceManager.SI_Turbo);
            racer.SetSpray(speed);
        }
    }
    /// <summary>
    /// 停车控制
    /// </summary>
    private void BrakeAction()
    {
        // Skipped during Spray. RunTime calls again each frame while fuel is empty, so braking
        // starts after the spray ends. Example: speed 30 gives BrakeAcce 10 per second.
        if (MainAction != Action.Spray)
        {
            MainAction = Action.Brake;
            BrakeAcce = speed / BrakeTime;
            BrakeWait = 1f;
            if (EndEvent != null)
            {
                EndEvent();
            }
        }
    }
    private void SkateAction()
    {
        // On ice, with no side action and a known direction, the racer keeps drifting lane by lane
        // in SkateDir; at an edge lane it scrapes instead. Skate is set only when no scrape
        // started.
        if (standIce && ViceAction == Action.Null && SkateDir != 0)
        {
            if (SkateDir == -1)
            {
                if (Way <= 0)
                {
                    SidewipeAction(-1);
                }
                else
                {
                    WayNext = Way - 1;
                }
            }
            else if (SkateDir == 1)
            {
                if (Way >= 4)
                {
                    SidewipeAction(1);
                }
                else
                {
                    WayNext = Way + 1;
                }
            }
            if (ViceAction == Action.Null)
            {
                ViceAction = Action.Skate;
                Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
            }
        }
    }
    #endregion

    #region 状态方法
    /// <summary>
    /// 开始
    /// </summary>
    private void Begin()
    {
        // During the countdown, speed stays at racer.startSpeed and the z velocity is reapplied
        // each frame.
        rigid.velocity = new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
        StartTime -= DeltaTime;
        if (StartTime <= 0)
        {
            MainAction = Action.BeginRun;
            // Distance score counts from where the countdown ends.
            RunDistance = (int)mTran.position.z;
            CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
            if (BeginEvent != null)
            {
                BeginEvent();
            }

        }
    }
    /// <summary>
    /// 起跑
    /// </summary>
    private void BeginRun()
    {
        // Accelerates with racer.mad until preSpeed, then normal running takes over.
        SpeedControl(racer.maxSpeed, racer.mad, racer.mad);
        rigid.velocity = new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
        if (speed >= racer.preSpeed)
        {
            MainAction = Action.Run;
        }
    }
    /// <summary>
    /// 恢复起跑
    /// </summary>
    private void PreRun()
    {
        // Recovery after a crash or refuel lasts PreTime (1 s) using racer.mad, whatever speed is
        // reached.
        PreRunTime -= FixedTime;
        if (PreRunTime <= 0)
        {
            MainAction = Action.Run;
        }
        else
        {
            SpeedControl(racer.maxSpeed, racer.mad, racer.mad);
            rigid.velocity = new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
        }
    }
    /// <summary>
    /// 跑步
    /// </summary>
    private void Run()
    {
        // Normal running uses racer.acceleration both to reach maxSpeed and to fall back to it,
        // e.g. after a dash.
        SpeedControl(racer.maxSpeed, racer.acceleration, racer.acceleration);
        rigid.velocity = new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
    }
    /// <summary>
    /// 奔跑跳跃
    /// </summary>
    private void Jump()
    {
        float jumpPos = mTran.position.y;
        // Rises at JumpSpeed until y reaches JumpHeight. Float then freezes Y for 0.1 s at the top
        // before ViceAction is cleared and gravity brings the racer down, landing through
        // FallGround.
        if (jumpPos >= JumpHeight)
        {
            StartCoroutine(Float(0.1f));
            // Ground collisions are turned on so the landing is detected.
            Constraint.AttendLayer("Racer", "Ground");
        }
        else
        {
            rigid.velocity = new Vector3(rigid.velocity.x, JumpSpeed, rigid.velocity.z);
        }
    }
    private IEnumerator Float(float second)
    {
        Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionY);
        yield return new WaitForSeconds(second);
        ViceAction = Action.Null;
        rigid.velocity = new Vector3(rigid.velocity.x, 0, rigid.velocity.z);
        Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionY);
    }
    private IEnumerator JumpPre(float second)
    {
        Constraint.IgnoreLayer("Racer", "Ground");
        yield return new WaitForSeconds(second);
        Constraint.AttendLayer("Racer", "Ground");
    }
    /// <summary>
    /// 左移
    /// </summary>
    private void Left()
    {
        // Target x is the lane center from RoadManager.Ways. Arrival is within SwapDeviation:
        // target -3 and x -2.8 arrive with Offset 0.2 for RecoverAngle to remove.
        int leftPos = RoadManager.Ways[WayNext];
        float localPos = mTran.position.x;
        float localSpeed = 0;
        if (MathD.isEqual(leftPos, localPos, SwapDeviation))
        {
            ViceAction = Action.Null;
            Way = WayNext;
            Offset = localPos - leftPos;
            rigid.velocity = new Vector3(0, rigid.velocity.y, rigid.velocity.z);
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
            // Re-evaluating with the held state starts the next lane change, a scrape at the edge,
            // or straightening.
            LeftAction(isKeepLeft);
        }
        else
        {
            if (leftPos > localPos)
            {
                localSpeed = SwapSpeed;
            }
            else
            {
                localSpeed = -SwapSpeed;
            }
            // Moves at SwapSpeed (20 units per second) toward the target while tilting left.
            rigid.velocity = new Vector3(localSpeed, rigid.velocity.y, rigid.velocity.z);
            LeftTurn();
        }
    }
    private void LeftTurn()
    {
        float euler = mTran.rotation.eulerAngles.y;
        // Left tilt stops near 350, about 10 degrees; a right tilt of up to 15 degrees still turns
        // back. RightTurn mirrors this.
        if (euler < RightAngle + RotationOffset || euler > LeftAngle)
        {
            mTran.Rotate(0, -Rorate * FixedTime, 0, Space.World);
        }
    }
    /// <summary>
    /// 右移
    /// </summary>
    private void Right()
    {
        // Mirror of Left toward the right.
        int rightPos = RoadManager.Ways[WayNext];
        float localPos = mTran.position.x;
        float localSpeed = 0;
        if (MathD.isEqual(rightPos, localPos, SwapDeviation))
        {
            ViceAction = Action.Null;
            Way = WayNext;
            Offset = localPos - rightPos;
            rigid.velocity = new Vector3(0, rigid.velocity.y, rigid.velocity.z);
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
            RightAction(isKeepRight);
        }
        else
        {
            if (rightPos > localPos)
            {
                localSpeed = SwapSpeed;
            }
            else
            {
                localSpeed = -SwapSpeed;
            }
            rigid.velocity = new Vector3(localSpeed, rigid.velocity.y, rigid.velocity.z);
            RightTurn();
        }
    }
    private void RightTurn()
    {
        float euler = mTran.rotation.eulerAngles.y;
        if (euler < RightAngle || euler > LeftAngle - RotationOffset)
        {
            mTran.Rotate(0, Rorate * FixedTime, 0, Space.World);
        }
    }
    /// <summary>
    /// 侧滑
    /// </summary>
    private void Sidewipe()
    {
        // The scrape lasts while a side key is held or the racer is on ice; a held key keeps the
        // tilt. Speed may not rise above WipeSpeed, and every slowdown lowers the cap: start at
        // 40, slow to 35, then a rise to 38 is cut back to 35.
        if (isKeepLeft || isKeepRight || standIce)
        {
            if (isKeepLeft)
            {
                LeftTurn();
            }
            else if (isKeepRight)
            {
                RightTurn();
            }
            if (speed > WipeSpeed)
            {
                speed = WipeSpeed;
            }
            else if (speed < WipeSpeed)
            {
                WipeSpeed = speed;
            }
        }
        else
        {
            SidewipeAction(0);
        }
    }
    /// <summary>
    /// 加速冲刺
    /// </summary>
    private void SpeedUp()
    {
        // Holding speed-up accelerates at racer.speedup but slows with racer.acceleration above
        // maxSpeed.
        SpeedControl(racer.maxSpeed, racer.speedup, racer.acceleration);
        rigid.velocity = new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
    }
    /// <summary>
    /// 冲刺控制
    /// </summary>
    private void Dash()
    {
        // Dash targets racer.limitSpeed at the racer.dash rate until DashTime drops below zero,
        // then returns to Run with the normal camera and no turbo particles.
        DashTime -= FixedTime;
        if (DashTime < 0)
        {
            MainAction = Action.Run;
            CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
            ParticleManager.Turbo(false);
        }
        else
        {
            SpeedControl(racer.limitSpeed, racer.dash, racer.dash);
            rigid.velocity = new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
        }
    }
    private void Spray()
    {
        // Like Dash but at fixed rates through SpeedControlByTime, so speed also changes in the
        // air.
        DashTime -= FixedTime;
        if (DashTime < 0)
        {
            MainAction = Action.Run;
            CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
            ParticleManager.Turbo(false);
        }
        else
        {
            SpeedControlByTime(racer.limitSpeed, racer.SpraySpeed, racer.mad);
            rigid.velocity = new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
        }
    }
    /// <summary>
    /// 撞击受控
    /// </summary>
    private void Pileup()
    {
        // After HitCold, PreRun recovers for PreTime while PileupTime blocks DashAction for
        // PileupCold seconds.
        HitTime -= FixedTime;
        if (HitTime < 0)
        {
            MainAction = Action.PreRun;
            CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
            PreRunTime = PreTime;
            PileupTime = PileupCold;
        }
    }
    /// <summary>
    /// 停车模式
    /// </summary>
    private void Brake()
    {
        // Fuel restored during braking: recover through PreRun.
        if (racer.runTime > 0)
        {
            MainAction = Action.PreRun;
            CameraControl.ChangeDistanceMode(CameraControl.DistanceMode.Normal);
            PreRunTime = PreTime;
        }
        else if (speed > 0)
        {
            // Linear stop: with BrakeAcce 10 and a 0.02 s step, speed drops 0.2 per step. A step
            // below zero is set to 0 on the next step.
            speed -= BrakeAcce * FixedTime;
            rigid.velocity = new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
        }
        else
        {
            speed = 0;
            BrakeWait -= FixedTime;
            // Ends the run once the racer has waited BrakeWait at standstill while GameUI.isStats
            // is set. Clearing that flag and disabling this component stop Update and FixedUpdate.
            if (BrakeWait <= 0 && GameUI.isStats && MainAction == Action.Brake)
            {
                PoolManager.CollectAllObject();
                Stat.StatisticsGame();
                AudioManager.StopAll();
                GameUI.isStats = false;
                enabled = false;
            }
        }
    }
    private void Skate()
    {
        int SkatePos = RoadManager.Ways[WayNext];
        float localPos = mTran.position.x;
        // Same arrival test as Left, but on arrival the next lane in SkateDir is picked at once,
        // so the racer keeps sliding until an edge starts a scrape. X is not frozen on arrival and
        // Offset is not recorded.
        if (MathD.isEqual(SkatePos, localPos, SwapDeviation))
        {
            Way = WayNext;
            if (SkateDir == -1)
            {
                if (Way <= 0)
                {
                    SidewipeAction(-1);
                }
                else
                {
                    WayNext = Way - 1;
                }
            }
            else if (SkateDir == 1)
            {
                if (Way >= 4)
                {
                    SidewipeAction(1);
                }
                else
                {
                    WayNext = Way + 1;
                }
            }
        }
        else
        {
            float localSpeed = 0;
            if (SkatePos > localPos)
            {
                // Drift is slower than a lane change: SkateSpeed 8 against SwapSpeed 20.
                localSpeed = SkateSpeed;
            }
            else
            {
                localSpeed = -SkateSpeed;
            }
            rigid.velocity = new Vector3(localSpeed, rigid.velocity.y, rigid.velocity.z);
            if (SkateDir == -1)
            {
                LeftTurn();
            }
            else if (SkateDir == 1)
            {
                RightTurn();
            }
        }
    }
    #endregion
}
