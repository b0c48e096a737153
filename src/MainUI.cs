/*
 * Drives the in-race HUD. Start caches the player singletons and the RoadManager, builds the
 * GameUI and StatsUI helpers, and subscribes to GameStat.StatsEvent. Each frame it refreshes the
 * FPS label and the game UI. When a stats event arrives, the game UI is deactivated and the stats
 * screen is shown with that GameStat.
 */
using UnityEngine;

public class MainUI : MonoBehaviour
{
    private Transform   mTran;
    private PlayerControl control;
    private Player      player;
    private Racer       racer;
    private RoadManager roadManager;
    private GameUI      GameUI;
    private StatsUI     StatsUI;
    

    private UILabel     FPSLabel;
    private UISlider    GameSpeed;
    private UILabel     SpeedLabel;

    void Start()
    {
        mTran           = transform;
        control         = PlayerControl.Self;
        player          = Player.Self;
        racer           = Racer.Self;
        roadManager     = GameObject.Find("Manager").GetComponent<RoadManager>();
        GameUI          = new GameUI(mTran.Find("Main"), this, control, player, racer, roadManager);
        StatsUI         = new StatsUI(mTran.Find("Main/Stats"), this, player);
        FPSLabel        = mTran.Find("Main/Buttons/HideButtons/FPS").GetComponent<UILabel>();
        GameSpeed       = mTran.Find("Main/Buttons/HideButtons/GameSpeed").GetComponent<UISlider>();
        SpeedLabel      = mTran.Find("Main/Buttons/HideButtons/GameSpeed/Label").GetComponent<UILabel>();

        GameStat.StatsEvent += ShowGameStats;
    }

    private void Update()
    {
        FPSLabel.text = "FPS:" + FrameNumber.Rate.ToString("f0");
        GameUI.ShowUI();
        PhoneEvent();
    }

    private void PhoneEvent()
    {
        // Timer.GC runs only on Android, on the frame the Home key goes down.
        if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Home))
        {
            Timer.GC();
        }
    }

    public void ChangeGameSpeed()
    {
        if (GameSpeed)
        {
            // The slider value is scaled by 3, so a value of 0.5 gives a time scale of 1.5 and the
            // label shows "1.50".
            var speed = GameSpeed.value * 3;
            Time.timeScale = speed;
            SpeedLabel.text = speed.ToString("f2");
        }
    }

    void ShowGameStats(GameStat stat)
    {
        GameUI.Active = false;
        StatsUI.ShowUI(stat);
    }

    public void Addtion()
    {
        // The coroutine runs on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(StatsUI.Addtion());
    }

    void OnApplicationPause()
    {
        // The game is paused only while the game UI is active and Guide.isGuide is false.
        if (GameUI.Active && !Guide.isGuide)
            GameUI.PauseGame();
    }

    public void RankCount()
    {
        StartCoroutine(StatsUI.PlayerItem.RankCount());
    }
}
