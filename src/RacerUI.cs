/*
 * Runs the racer showroom menu. The constructor looks up the widgets under the given UI root,
 * along with the scene points, once. After that, pooled racer models are moved with iTween between
 * the Left, Center and Right points. Labels, lock panels, buy, evolve and refit buttons, and
 * animated stat bars are refreshed from the current RacerData. The racer shown comes from
 * Data.RacersInfo.ID, or from RacerPoint.TryoutID and RacerID when returning from elsewhere.
 * Nested LvAttribute rows each render one upgradable stat and call back into ShowRacerAtt after an
 * upgrade. Click handlers set during a refresh are assigned with =, so each button holds only its
 * latest delegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RacerUI
{
    /// <summary>
    /// Set by the constructor to the instance being built; a later construction overwrites it.
    /// </summary>
    public static RacerUI Self;

    #region 面板
    Transform UI;
    MenuUI MenuUI;
    UIControl UIC;

    Transform AttPanel;

    Transform LvUpPanel;
    #endregion

    #region 聚焦特效
    ParticleSystem LevelUP;
    #endregion

    #region 按钮
    GameObject BtnNext;
    GameObject BtnPrevious;

    GameObject RefitBtn;
    GameObject BuyRacerBtn;
    GameObject EvolutBtn;
    GameObject MaxIcon;
    #endregion

    #region 赛车
    GameObject RacerModel;
    RacerData racerData;

    /// <summary>
    /// ID of the last racer seen in the Own state or bought here; it stays 0 until then.
    /// TryoutRacer and BackToRacer use it to return to that racer.
    /// </summary>
    int RacerID;
    #endregion

    #region 展台
    Transform Right;
    Transform Center;
    Transform Left;
    #endregion

    #region 赛车简介
    UISprite RacerClass;
    UILabel RacerName;

    UISprite RacerClass2;
    UILabel RacerName2;
    #endregion

    #region 赛车锁定
    //高级赛车锁定
    UIPlayTween Lock;
    UISprite LockSprite;

    //试玩高级赛车任务
    UIPlayTween LockTask;
    UISprite LockTaskBar;
    UILabel LockTaskLab;
    UILabel LockTaskDesc;
    #endregion

    #region 进化
    UILabel EvolutLab;
    UISprite EvolutType;
    #endregion

    #region 属性条
    UISprite AccBar;
    UISprite MaxSpeedBar;
    UISprite OilBar;
    UISprite WeightBar;
    #endregion

    #region 购买赛车
    UISprite BuyRacerSprite;
    UISprite BuyRacerType;
    #endregion

    #region 赛车序号
    Transform RacerIndexs;
    #endregion

    #region 属性文本
    UILabel AccLab;
    UILabel MaxSpeedLab;
    UILabel OilLab;
    UILabel WeightLab;
    UILabel BuyRacerLab;
    #endregion

    #region 赛车属性选项
    LvAttribute LvAcc;
    LvAttribute LvMaxSpeed;
    LvAttribute LvOil;
    #endregion

    /// <summary>
    /// Duration in seconds of each iTween enter or exit move.
    /// </summary>
    const float MoveTime = 0.5f;

    #region 属性条最大最小值
    /// <summary>
    /// These ranges map each stat onto a 0..1 bar fill in ShowRacerAtt as (value - Min) / (Max -
    /// Min). For example, an acceleration of 10 gives (10 - 2) / 16 = 0.5.
    /// </summary>
    const float AccMin = 2;
    const float AccMax = 18;

    const float MaxSpeedMin = 200;
    const float MaxSpeedMax = 600;

    const float OilMin = 8;
    const float OilMax = 50;

    const float WeightMin = 700;
    const float WeightMax = 2500;
    #endregion

    /// <summary>
    /// Multiplier on Time.deltaTime used as the Lerp factor in ChangeBar. At 60 fps it is about
    /// 0.05, so each frame closes roughly 5% of the remaining gap.
    /// </summary>
    const int ChangeSpeed = 3;

    #region 赛车属性条级别
    /// <summary>
    /// Builds and refreshes one upgradable stat row (current value, next value, cost, level pips)
    /// and performs the upgrade when its button is clicked.
    /// </summary>
    public class LvAttribute
    {
        /// <summary>
        /// Values start at 1, so the byte cast passed to RacerManager.UpgradeRacer is 1, 2 or 3.
        /// </summary>
        public enum AttType { Acceleration = 1, MaxSpeed, Oil}
        public RacerUI RacerUI;
        public AttType attType;
        public UILabel CurrentLv;
        public UILabel NextLv;
        public GameObject Arrow;
        public UISprite Btn;
        public UILabel Cost;
        public UISprite CostType;
        public GameObject[] LvBars;
        public UIAnimation Anim;

        /// <summary>
        /// Expects UI to have children Lv, Lv_Next, Arrow, Btn (holding Cost and CostType), Anim
        /// and BarBg. Find returns null for a missing child, so the chained GetComponent would
        /// throw. Every child of BarBg becomes one level pip, in child order.
        /// </summary>
        public LvAttribute(Transform UI, AttType Type, RacerUI racerUI)
        {
            attType = Type;
            RacerUI = racerUI;
            CurrentLv = UI.Find("Lv").GetComponent<UILabel>();
            NextLv = UI.Find("Lv_Next").GetComponent<UILabel>();
            Arrow = UI.Find("Arrow").gameObject;
            Btn = UI.Find("Btn").GetComponent<UISprite>();
            Cost = UI.Find("Btn/Cost").GetComponent<UILabel>();
            CostType = UI.Find("Btn/CostType").GetComponent<UISprite>();
            Anim = UI.Find("Anim").GetComponent<UIAnimation>();

            Transform barBg = UI.Find("BarBg");
            LvBars = new GameObject[barBg.childCount];

            for (int i = 0, length = LvBars.Length; i < length; ++i)
            {
                LvBars[i] = barBg.GetChild(i).gameObject;
            }
        }

        /// <summary>
        /// Shows the stat for level lv and the cost of the next level. lv indexes data.Lvs
        /// directly, so Lvs needs entries up to index 10 whenever lv is below 10.
        /// </summary>
        public void ShowUI(RacerData data, int lv)
        {
            string currentLv = null;
            switch (attType)
            {
                case AttType.Acceleration: currentLv = data.Lvs[lv].UpSpeed + "km/s"; break;
                case AttType.MaxSpeed: currentLv = data.Lvs[lv].TopSpeed + "km/h"; break;
                case AttType.Oil: currentLv = data.Lvs[lv].Oil + "km"; break;
            }
            CurrentLv.text = currentLv;

            // Level 10 is the cap. For example, lv 4 gives nextLv 5, while lv 10 or above gives
            // -1, which selects the MAX branch below.
            int nextLv = lv < 10 ? lv + 1 : -1;

            if (nextLv > 0)
            {
                string nextLvAttribute = null;
                switch (attType)
                {
                    case AttType.Acceleration: nextLvAttribute = data.Lvs[nextLv].UpSpeed + "km/s"; break;
                    case AttType.MaxSpeed: nextLvAttribute = data.Lvs[nextLv].TopSpeed + "km/h"; break;
                    case AttType.Oil: nextLvAttribute = data.Lvs[nextLv].Oil + "km"; break;
                }

                Arrow.SetActive(true);
                NextLv.text = nextLvAttribute;
                // A positive token price means the upgrade costs trophies; otherwise the gold
                // price is shown.
                CostType.spriteName = data.Lvs[nextLv].token > 0 ? "Trophy" : "Gold";
                Cost.text = data.Lvs[nextLv].token > 0 ? data.Lvs[nextLv].token.ToString() : data.Lvs[nextLv].gold.ToString();
                Btn.spriteName = "LvUpBtn";
            }
            else
            {
                Arrow.SetActive(false);
                NextLv.text = string.Empty;
                CostType.spriteName = string.Empty;
                Cost.text = string.Empty;
                Btn.spriteName = "MAX";
            }

            for (int i = 0, length = LvBars.Length; i < length; ++i)
            {
                // Pip i is shown only when lv is above i, so lv 3 lights the first three pips and
                // hides the rest.
                LvBars[i].SetActive(lv >= (i + 1));
            }

            // Reassigned on every call so the captured nextLv always matches what is displayed.
            // With nextLv at -1 the click does nothing.
            UIEventListener.Get(Btn.gameObject).onClick = delegate(GameObject sender)
            {
                UpgradeRacer(data, nextLv);
            };
        }

        //升级赛车属性
        void UpgradeRacer(RacerData data, int nextLv)
        {
            // Guards the MAX state, where nextLv is -1.
            if(nextLv > 0)
            {
                BuyResult result = RacerManager.UpgradeRacer(data.ID, (byte)attType);

                if (result.isBuy)
                {
                    Anim.Play();
                    // Redraws from the nextLv it was given rather than re-reading the racer's
                    // level. ShowRacerAtt then refreshes the overview bars with the upgraded
                    // stats.
                    ShowUI(data, nextLv);
                    RacerUI.ShowRacerAtt();
                    AudioManager.Play(ResourceManager.SU_Btn);
                }
                else
                {
                    PromptUI.Show(result.message);
                }
            }
        }
    }
    #endregion

    #region 构造函数
    /// <summary>
    /// Caches every widget reference by hierarchy path first. The ChangeRacer(Right) call near the
    /// end relies on those references and the scene points, so it must stay after them. With no
    /// model yet, that first call skips the exit and brings the racer in from Left.
    /// </summary>
    public RacerUI(Transform ui, MenuUI mainUI)
    {
        Self = this;
        UI = ui;
        MenuUI = mainUI;
        UIC = UIControl.UIC;

        LevelUP = GameObject.Find("Scene/T-stage/LevelUP").GetComponent<ParticleSystem>();

        Right = GameObject.Find("Point/Right").transform;
        Center = GameObject.Find("Point/Center").transform;
        Left = GameObject.Find("Point/Left").transform;

        BtnNext = UI.Find("Display/BtnNext").gameObject;
        BtnPrevious = UI.Find("Display/BtnPrevious").gameObject;

        RefitBtn = UI.Find("Attribute/RefitBtn").gameObject;
        // Unlike the others, the buy button is looked up under MenuUI's transform, not under this
        // panel's root.
        BuyRacerBtn = MenuUI.transform.Find("Main/Buttons/BuyRacer").gameObject;
        EvolutBtn = UI.Find("Attribute/EvolutBtn").gameObject;
        MaxIcon = UI.Find("Attribute/MaxIcon").gameObject;

        EvolutLab = EvolutBtn.transform.Find("Cost").GetComponent<UILabel>();
        EvolutType = EvolutBtn.transform.Find("CostType").GetComponent<UISprite>();

        Lock = UI.Find("Display/Lock").GetComponent<UIPlayTween>();
        LockSprite = UI.Find("Display/Lock").GetComponent<UISprite>();

        LockTask = UI.Find("Display/LockTask").GetComponent<UIPlayTween>();
        LockTaskBar = UI.Find("Display/LockTask/Bar").GetComponent<UISprite>();
        LockTaskLab = UI.Find("Display/LockTask/Num").GetComponent<UILabel>();
        LockTaskDesc = UI.Find("Display/LockTask/Description").GetComponent<UILabel>();

        RacerClass = UI.Find("Display/RacerTitle/Class").GetComponent<UISprite>();
        RacerName = UI.Find("Display/RacerTitle/Name").GetComponent<UILabel>();

        RacerClass2 = UI.Find("Display/RacerTitle2/Class").GetComponent<UISprite>();
        RacerName2 = UI.Find("Display/RacerTitle2/Name").GetComponent<UILabel>();

        RacerIndexs = UI.Find("Display/RacerIndex");

        AccBar = UI.Find("Attribute/Acceleration/AttBar").GetComponent<UISprite>();
        MaxSpeedBar = UI.Find("Attribute/MaxSpeed/AttBar").GetComponent<UISprite>();
        OilBar = UI.Find("Attribute/Oil/AttBar").GetComponent<UISprite>();
        WeightBar = UI.Find("Attribute/Weight/AttBar").GetComponent<UISprite>();

        BuyRacerSprite = BuyRacerBtn.GetComponent<UISprite>();
        BuyRacerType = BuyRacerBtn.transform.Find("CostType").GetComponent<UISprite>();

        AccLab = UI.Find("Attribute/Acceleration/Att").GetComponent<UILabel>();
        MaxSpeedLab = UI.Find("Attribute/MaxSpeed/Att").GetComponent<UILabel>();
        OilLab = UI.Find("Attribute/Oil/Att").GetComponent<UILabel>();
        WeightLab = UI.Find("Attribute/Weight/Att").GetComponent<UILabel>();

        BuyRacerLab = BuyRacerBtn.transform.Find("Price").GetComponent<UILabel>();

        LvAcc = new LvAttribute(UI.Find("CarLvUp/Acceleration"), LvAttribute.AttType.Acceleration, this);
        LvMaxSpeed = new LvAttribute(UI.Find("CarLvUp/MaxSpeed"), LvAttribute.AttType.MaxSpeed, this);
        LvOil = new LvAttribute(UI.Find("CarLvUp/Oil"), LvAttribute.AttType.Oil, this);

        // Next advances the index and sends the old model out to Left, so the new model enters
        // from Right. Previous mirrors this.
        UIEventListener.Get(BtnNext).onClick = delegate(GameObject sender)
        {
            RacerManager.ChangeRacerIndex(true);
            ChangeRacer(Left);
        };

        UIEventListener.Get(BtnPrevious).onClick = delegate(GameObject sender)
        {
            RacerManager.ChangeRacerIndex(false);
            ChangeRacer(Right);
        };

        UIEventListener.Get(RefitBtn).onClick = delegate(GameObject sender)
        {
            UIControl.UIC.SetLayout(UIControl.UILayout.CarLvUp);
        };

        ChangeRacer(Right);

        // Stat names are localised through Internation.GetProperty for both the overview rows and
        // the upgrade rows.
        UI.Find("Attribute/Acceleration/AttName").GetComponent<UILabel>().text = Internation.GetProperty("Acceleration");
        UI.Find("Attribute/MaxSpeed/AttName").GetComponent<UILabel>().text = Internation.GetProperty("MaxSpeed");
        UI.Find("Attribute/Oil/AttName").GetComponent<UILabel>().text = Internation.GetProperty("Oil");
        UI.Find("Attribute/Weight/AttName").GetComponent<UILabel>().text = Internation.GetProperty("Weight");

        UI.Find("CarLvUp/Acceleration/Bg/Name").GetComponent<UILabel>().text = Internation.GetProperty("Acceleration");
        UI.Find("CarLvUp/MaxSpeed/Bg/Name").GetComponent<UILabel>().text = Internation.GetProperty("MaxSpeed");
        UI.Find("CarLvUp/Oil/Bg/Name").GetComponent<UILabel>().text = Internation.GetProperty("Oil");
    }
    #endregion

    #region 切换赛车
    /// <summary>
    /// enterPoint is where the current model exits to; the new model enters from the opposite side
    /// point. The racer is read from Data.RacersInfo.ID, so that value must already point at the
    /// wanted racer.
    /// </summary>
    void ChangeRacer(Transform enterPoint)
    {
        //如果赛车模型存在，退场
        if (RacerModel)
        {
            Exit(RacerModel, enterPoint);
        }

        //获得赛车名字和ID
        racerData = RacerManager.GetRacer(Data.RacersInfo.ID);

        //获得将显示的模型对象
        RacerModel = PoolManager.GetObject(racerData.ID + "+" + racerData.Name);

        // Pooled models are keyed as ID + "+" + Name. Each fetched model is reset to a fixed -110
        // degree yaw before it is shown.
        RacerModel.transform.rotation = Quaternion.Euler(0, -110, 0);
        RacerModel.SetActive(true);

        // The display camera follows whichever model was fetched last.
        DisplayCamera.Target = RacerModel.transform;

        //赛车入场
        Enter(RacerModel, enterPoint == Left ? Right : Left);

        AudioManager.Play(ResourceManager.SU_Swipe);
    }

    /// <summary>
    /// Swaps the model in place for the racer now at Data.RacersInfo.ID, with no tween. The old
    /// model is deactivated, and the new one is placed at Center with the old yaw, so the view does
    /// not jump.
    /// </summary>
    void ReplaceRacer()
    {
        float yaw = RacerModel.transform.eulerAngles.y;
        RacerModel.SetActive(false);

        racerData = RacerManager.GetRacer(Data.RacersInfo.ID);
        RacerModel = PoolManager.GetObject(racerData.ID + "+" + racerData.Name);

        RacerModel.transform.position = Center.position;
        RacerModel.transform.rotation = Quaternion.Euler(0, yaw, 0);
        RacerModel.SetActive(true);
        
        DisplayCamera.Target = RacerModel.transform;
    }
    #endregion

    #region 赛车UI移动
    void Enter(GameObject target, Transform point)
    {
        // Calls MenuUI.MaskShow(true) before the move. iTween sends the completion message
        // CallBackEnter by name to MenuUI's GameObject.
        MenuUI.MaskShow(true);

        // Places the model at the start point first, so the spring tween always runs from that
        // point to Center.
        target.transform.position = point.position;

        Hashtable aHashtable = new Hashtable();

        aHashtable.Add("easeType", iTween.EaseType.spring);
        aHashtable.Add("time", MoveTime);
        aHashtable.Add("x", Center.position.x);
        aHashtable.Add("y", Center.position.y);
        aHashtable.Add("z", Center.position.z);
        aHashtable.Add("oncomplete", "CallBackEnter");
        aHashtable.Add("oncompletetarget", MenuUI.gameObject);
        iTween.MoveTo(target, aHashtable);

        //设置序号
        ShowIndex();
    }

    /// <summary>
    /// Moves the old model to point. The model itself is passed as oncompleteparams, so
    /// CallBackExit on MenuUI's GameObject receives the object that finished.
    /// </summary>
    void Exit(GameObject target, Transform point)
    {
        Hashtable aHashtable = new Hashtable();

        aHashtable.Add("easeType", iTween.EaseType.spring);
        aHashtable.Add("time", MoveTime);
        aHashtable.Add("x", point.position.x);
        aHashtable.Add("y", point.position.y);
        aHashtable.Add("z", point.position.z);
        aHashtable.Add("oncomplete", "CallBackExit");//oncomplete   完成时回调该方法名
        aHashtable.Add("oncompleteparams", target);
        aHashtable.Add("oncompletetarget", MenuUI.gameObject);
        iTween.MoveTo(target, aHashtable);
    }

    #endregion

    #region 赛车属性
    /// <summary>
    /// Refreshes titles, lock and purchase widgets, buttons and stat bars from racerData according
    /// to its state. Prepare and Lock racers with no task (TaskID 0) or a finished task are
    /// promoted to UnLock first, so they fall into the gold purchase branch.
    /// </summary>
    public void ShowRacerAtt()
    {
        RacerClass.spriteName = RacerClass2.spriteName = racerData.Class.ToString() + "_class";
        RacerName.text = RacerName2.text = racerData.Name;

        if (racerData.State == RacerData.RacerState.Prepare || racerData.State == RacerData.RacerState.Lock)
        {
            // TaskID is tested first, so Task is only read when a task exists.
            if (racerData.TaskID == 0 || racerData.Task.isFinish)
            {
                racerData.State = RacerData.RacerState.UnLock;
            }
        }

        if (racerData.State == RacerData.RacerState.Prepare)
        {
            UIController.Show(Lock);
            UIController.Show(LockTask);

            UIController.Show(UIC.BuyRacer);
            UIController.Hide(UIC.Race);

            RefitBtn.SetActive(false);
            EvolutBtn.SetActive(false);
            MaxIcon.SetActive(false);

            LockSprite.spriteName = "Tryout";

            // Task progress fills the bar; for example, count 3 of total 5 gives 0.6 and the label
            // "3/5".
            LockTaskBar.fillAmount = (float)racerData.Task.count / racerData.Task.total;
            LockTaskLab.text = racerData.Task.count + "/" + racerData.Task.total;
            LockTaskDesc.text = racerData.Task.description;

            BuyRacerType.spriteName = "Trophy";
            BuyRacerLab.text = racerData.Token.ToString();

            // The second sprite variant is chosen when the player's trophies are below the token
            // price.
            BuyRacerSprite.spriteName = Data.UsersInfo.Trophy >= racerData.Token ? "BuyCarBtn" : "BuyCarBtn_1";

            // Only the Prepare state makes the lock clickable, and clicking it starts a tryout.
            UIEventListener.Get(Lock.gameObject).onClick = delegate(GameObject sender)
            {
                TryoutRacer();
            };
        }
        else if (racerData.State == RacerData.RacerState.Lock)
        {
            UIController.Show(Lock);
            UIController.Show(LockTask);

            UIController.Show(UIC.BuyRacer);
            UIController.Hide(UIC.Race);

            RefitBtn.SetActive(false);
            EvolutBtn.SetActive(false);
            MaxIcon.SetActive(false);

            LockSprite.spriteName = "Lock";

            LockTaskBar.fillAmount = (float)racerData.Task.count / racerData.Task.total;
            LockTaskLab.text = racerData.Task.count + "/" + racerData.Task.total;
            LockTaskDesc.text = racerData.Task.description;

            BuyRacerType.spriteName = "Trophy";
            BuyRacerLab.text = racerData.Token.ToString();

            BuyRacerSprite.spriteName = Data.UsersInfo.Trophy >= racerData.Token ? "BuyCarBtn" : "BuyCarBtn_1";

            // Replaces any tryout handler left over from a previously shown Prepare racer with one
            // that does nothing.
            UIEventListener.Get(Lock.gameObject).onClick = delegate(GameObject sender)
            {
            };
        }
        else if (racerData.State == RacerData.RacerState.UnLock)
        {
            UIController.Hide(Lock);
            UIController.Hide(LockTask);

            UIController.Show(UIC.BuyRacer);
            UIController.Hide(UIC.Race);

            RefitBtn.SetActive(false);
            EvolutBtn.SetActive(false);
            MaxIcon.SetActive(false);

            // Unlocked racers are bought with gold instead of trophies.
            BuyRacerType.spriteName = "Gold";
            BuyRacerLab.text = racerData.Gold.ToString();

            BuyRacerSprite.spriteName = Data.UsersInfo.Gold >= racerData.Gold ? "BuyCarBtn" : "BuyCarBtn_1";
        }
        else if (racerData.State == RacerData.RacerState.Own)
        {
            UIController.Hide(Lock);
            UIController.Hide(LockTask);

            UIController.Show(UIC.Race);
            UIController.Hide(UIC.BuyRacer);

            // Remembers this owned racer for TryoutRacer and BackToRacer.
            RacerID = racerData.ID;

            // When CanEvolve holds and NextID is above 0, evolution is offered, priced in trophies
            // if TokenEvo is positive and in gold otherwise. When NextID is not positive, the MAX
            // icon replaces both buttons.
            if (RacerManager.CanEvolve(racerData))
            {
                if (racerData.NextID > 0)
                {
                    RefitBtn.SetActive(false);
                    EvolutBtn.SetActive(true);
                    MaxIcon.SetActive(false);

                    EvolutType.spriteName = racerData.TokenEvo > 0 ? "Trophy" : "Gold";
                    EvolutLab.text = racerData.TokenEvo > 0 ? racerData.TokenEvo.ToString() : racerData.GoldEvo.ToString();

                    UIEventListener.Get(EvolutBtn).onClick = delegate(GameObject sender)
                    {
                        EvolutionRacer();
                    };
                }
                else
                {
                    RefitBtn.SetActive(false);
                    EvolutBtn.SetActive(false);
                    MaxIcon.SetActive(true);
                }
            }
            else
            {
                // The refit button stays hidden while the upgrade layout is already open.
                if (UIControl.UIC.Layout != UIControl.UILayout.CarLvUp)
                {
                    RefitBtn.SetActive(true);
                }
                EvolutBtn.SetActive(false);
                MaxIcon.SetActive(false);
            }
        }

        // Assigned in every state, including Own, where the buy panel is hidden.
        UIEventListener.Get(BuyRacerBtn).onClick = delegate(GameObject sender)
        {
            BuyRacer();
        };

        float Acc = racerData.GetAcceleration();
        float MaxSpeed = racerData.GetMaxSpeed();
        float Oil = racerData.GetOil();
        float Weight = racerData.GetMass();

        // Stops every coroutine running on MenuUI, not only earlier bar animations, so the new
        // targets do not compete with old ones.
        MenuUI.StopAllCoroutines();
        MenuUI.StartCoroutine(ChangeBar(AccBar, (Acc - AccMin) / (AccMax - AccMin)));
        MenuUI.StartCoroutine(ChangeBar(MaxSpeedBar, (MaxSpeed - MaxSpeedMin) / (MaxSpeedMax - MaxSpeedMin)));
        MenuUI.StartCoroutine(ChangeBar(OilBar, (Oil - OilMin) / (OilMax - OilMin)));
        MenuUI.StartCoroutine(ChangeBar(WeightBar, (Weight - WeightMin) / (WeightMax - WeightMin)));

        // Only acceleration is formatted to one decimal place.
        AccLab.text = Acc.ToString("f1") + "km/s";
        MaxSpeedLab.text = MaxSpeed.ToString() + "km/h";
        OilLab.text = Oil.ToString() + "km";
        WeightLab.text = Weight.ToString() + "kg";
    }

    /// <summary>
    /// Eases the fill toward value with a frame-rate scaled Lerp each frame until MathD.isEqual
    /// accepts it within 0.01, then snaps it exactly. Mathf.Lerp clamps its factor to 1, so a long
    /// frame jumps straight to the target.
    /// </summary>
    IEnumerator ChangeBar(UISprite Bar, float value)
    {
        while (!MathD.isEqual(Bar.fillAmount, value, 0.01f))
        {
            Bar.fillAmount = Mathf.Lerp(Bar.fillAmount, value, Time.deltaTime * ChangeSpeed);
            yield return new WaitForEndOfFrame();
        }

        Bar.fillAmount = value;
    }

    //显示等级属性
    public void ShowLvAtt()
    {
        // Each row reads its own level field from racerData, so call this after racerData changes,
        // as EvolutionRacer does.
        LvAcc.ShowUI(racerData, racerData.LvUPSpeed);
        LvMaxSpeed.ShowUI(racerData, racerData.LvTopSpeed);
        LvOil.ShowUI(racerData, racerData.LvOil);
    }

    //显示赛车序号
    public void ShowIndex()
    {
        // Highlights the child of RacerIndexs at the racer's index. An index outside the child
        // range leaves every child plain.
        int Index = RacerManager.GetRacerIndex(racerData);

        for (int i = 0; i < RacerIndexs.childCount; i++)
        {
            if (Index == i)
            {
                RacerIndexs.GetChild(i).GetComponent<UISprite>().spriteName = "RacerIndex_2";
            }
            else
            {
                RacerIndexs.GetChild(i).GetComponent<UISprite>().spriteName = "RacerIndex";
            }
        }
    }

    /// <summary>
    /// Marks the shown racer as the tryout and resets the selection to RacerID before switching to
    /// the Shop layout.
    /// </summary>
    void TryoutRacer()
    {
        RacerPoint.TryoutID = racerData.ID;
        Data.RacersInfo.ID = RacerID;
        LockPanel(false);
        UIControl.UIC.SetLayout(UIControl.UILayout.Shop);
    }

    void LockPanel(bool isShow)
    {
        if (isShow)
        {
            UIController.Show(Lock);
            UIController.Show(LockTask);
        }
        else
        {
            UIController.Hide(Lock);
            UIController.Hide(LockTask);
        }
    }

    /// <summary>
    /// On success, switches the panel to the owned layout directly instead of calling ShowRacerAtt.
    /// On failure, shows RacerManager's message.
    /// </summary>
    void BuyRacer()
    {
        BuyResult result = RacerManager.BuyRacer(racerData.ID);

        if (result.isBuy)
        {
            UIController.Hide(Lock);
            UIController.Hide(LockTask);

            RefitBtn.SetActive(true);

            UIController.Show(UIC.Race);
            UIController.Hide(UIC.BuyRacer);

            RacerID = racerData.ID;

            AudioManager.Play(ResourceManager.SU_Btn);
        }
        else
        {
            PromptUI.Show(result.message);
        }
    }

    //赛车进化
    void EvolutionRacer()
    {
        //尝试进化
        BuyResult result = RacerManager.EvolutionRacer(racerData);

        if (result.isBuy)
        {
            // The model and racerData must be replaced before ShowRacerAtt and ShowLvAtt, since
            // both read racerData.
            ReplaceRacer();
            ShowRacerAtt();
            ShowLvAtt();
            AudioManager.Play(ResourceManager.SU_Evolution);
            LevelUP.Play();
        }
        else
        {
            PromptUI.Show(result.message);
        }
    }

    //从试玩车辆和选定车辆两者中选取作为最终展现的车辆
    public void BackToRacer()
    {
        // A pending tryout takes priority over RacerID. Either branch runs only when the displayed
        // racer differs: it exits the current model to Right, updates Data.RacersInfo.ID, and
        // brings the new model in from Left.
        if (RacerPoint.TryoutID > 0)
        {
            if (racerData.ID != RacerPoint.TryoutID)
            {
                Exit(RacerModel, Right);
                Data.RacersInfo.ID = RacerPoint.TryoutID;

                racerData = RacerManager.GetRacer(RacerPoint.TryoutID);

                RacerModel = PoolManager.GetObject(racerData.ID + "+" + racerData.Name);

                RacerModel.transform.rotation = Quaternion.Euler(0, -110, 0);
                RacerModel.SetActive(true);

                DisplayCamera.Target = RacerModel.transform;

                HideLock();

                Enter(RacerModel, Left);
            }
        }
        else
        {
            // RacerID 0 means no owned racer was recorded, so nothing is swapped.
            if (RacerID > 0 && racerData.ID != RacerID)
            {
                Exit(RacerModel, Right);
                Data.RacersInfo.ID = RacerID;

                racerData = RacerManager.GetRacer(RacerID);

                RacerModel = PoolManager.GetObject(racerData.ID + "+" + racerData.Name);

                RacerModel.transform.rotation = Quaternion.Euler(0, -110, 0);
                RacerModel.SetActive(true);

                DisplayCamera.Target = RacerModel.transform;

                HideLock();

                Enter(RacerModel, Left);
            }
        }

        // Runs in every case, even when no swap happened.
        LockPanel(false);
        RefitBtn.SetActive(false);
    }

    //隐藏锁
    public void HideLock()
    {
        // Same effect as LockPanel(false).
        UIController.Hide(Lock);
        UIController.Hide(LockTask);
    }

    #endregion
}
